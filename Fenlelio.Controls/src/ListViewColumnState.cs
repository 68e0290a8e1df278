/*
 * Pairs a column header with a snapshot of its index, display position and width taken at
 * construction. The snapshot stays fixed while the header object itself can be re-added later.
 */
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    class ListViewColumnState
    {
        private ColumnHeader _column;
        private ListViewColumnDisplay _columnDisplay;

        public ColumnHeader Column
        {
            get
            {
                return this._column;
            }

        }
        public ListViewColumnDisplay Display
        {
            get
            {
                return this._columnDisplay;
            }

        }

        public ListViewColumnState(ColumnHeader column)
        {
            this._column = column;
            this._columnDisplay = new ListViewColumnDisplay(column);
        }
    }
}
