/*
 * Holds a column's index in the Columns collection, its position in the header order and its width
 * as plain integers, so a column layout can be copied out of a ListView and later written back.
 */
using System;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    public class ListViewColumnDisplay
    {
        private int _columnIndex;
        private int _displayIndex;
        private int _columnWidth;

        public int ColumnIndex
        {
            get
            {
                return _columnIndex;
            }
            set
            {
                _columnIndex = value;
            }
        }

        public int DisplayIndex
        {
            get
            {
                return _displayIndex;
            }
            set
            {
                _displayIndex = value;
            }
        }

        public int ColumnWidth
        {
            get
            {
                return _columnWidth;
            }
            set
            {
                _columnWidth = value;
            }
        }

        public ListViewColumnDisplay()
        { }

        /// <summary>
        /// Copies the three values once; later changes to the header do not reach this object.
        /// </summary>
        public ListViewColumnDisplay(ColumnHeader column)
        {
            _columnIndex = column.Index;
            _displayIndex = column.DisplayIndex;
            _columnWidth = column.Width;
        }
    }
}
