/*
 * Carries per-draw settings passed to DiagramDrawing; it holds only whether the item is drawn as
 * selected, false by default.
 */
using Fenlelio.LogicProjectFile;
using Fenlelio.RLD;
using Fenlelio.Controls;

namespace RLExpress
{
    public class DrawingOptions
    {
        bool m_Selected;

        public bool Selected
        {
            get { return m_Selected; }
            set { m_Selected = value; }
        }

        public DrawingOptions()
        {

        }

        public DrawingOptions( bool Selected )
        {
            m_Selected = Selected;
        }
    }
}
