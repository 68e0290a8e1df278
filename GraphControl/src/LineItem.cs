/*
 * Bundles one plotted line's display settings (name, colour, visibility, legend entry and marker
 * style) with the point list it draws. Points are held by reference, so a list that is passed in
 * or assigned is shared with its caller, and edits to it show up in the line.
 */
using System.Drawing;

namespace GraphControl
{
    public class LineItem
    {
        #region Nested Types

        public enum PointMarker
        {
            None,
            Cross,
            Circle
        }

        #endregion

        #region Member Variables & Properties

        private string _name = "";

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        private bool _isVisibile = true;

        public bool IsVisible
        {
            get { return _isVisibile; }
            set { _isVisibile = value; }
        }

        private bool _showPointMarkers;
     

        public bool ShowPointMarkers
        {
            get { return _showPointMarkers; }
            set { _showPointMarkers = value; }
        }

        /// <summary>
        /// Defaults to None, the enum's first member, when never set.
        /// </summary>
        private PointMarker _pointMarkerType;
        public LineItem.PointMarker PointMarkerType
        {
            get { return _pointMarkerType; }
            set { _pointMarkerType = value; }
        }

        private Color _lineColour = Color.Red;

        public Color LineColour
        {
            get { return _lineColour; }
            set { _lineColour = value; }
        }

        private bool _showInLegend = true;
        public bool ShowInLegend
        {
            get { return _showInLegend; }
            set { _showInLegend = value; }
        }
        
        
        private PointListInterface _points;

        public PointListInterface Points
        {
            get { return _points; }
            set { _points = value; }
        }


        
        /// <summary>
        /// Reads through Points, so a line built with the parameterless constructor needs Points
        /// set before Count is read, because that constructor leaves it null.
        /// </summary>
        public int Count
        {
            get
            {
                return this.Points.Count;
            }
        }
        #endregion
        #region CTORs

        /// <summary>
        /// Leaves Points null and keeps the field defaults: a red line, visible, shown in the
        /// legend, with an empty name.
        /// </summary>
        public LineItem()
        {
        }

        public LineItem(string Name)
        {
            _name = Name;
            _lineColour = Color.Red;
            _points = new PointList();
        }

        public LineItem(string Name,  Color LineColour)
        {
            _name = Name;
           
            _lineColour = LineColour;
            _points = new PointList();
        }

        public LineItem(string Name,  Color LineColour,  PointListInterface Points)
        {
            _name = Name;
        
            _lineColour = LineColour;
            // A null list is replaced by an empty PointList, so Points is never null after this
            // constructor.
            if (Points == null)
            {
                _points = new PointList();
            }
            else
            {
                _points = Points;
            }
 
        }
        #endregion
    }
}
