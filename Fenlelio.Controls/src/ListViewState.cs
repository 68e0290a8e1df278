/*
 * Exposes a SortableListView's view style, selection, sorter and column layout as properties, so
 * they can be read out as values and applied again. Selection is expressed as item texts and
 * columns as ListViewColumnDisplay snapshots. Each getter builds a fresh array and each setter
 * writes to the live control.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    public class ListViewState
    {
        private SortableListView _listView;

        private const int STRINGS_MATCH = 0;

        public View ListViewStyle
        {
            get
            {
                return this._listView.View;
            }
            set
            {
                this._listView.View = value;
            }
        }

        public string[] SelectedItems
        {
            get
            {
                List<string> _selectedItems = new List<string>();
                if (_listView.SelectedItems.Count > 0)
                {
                    foreach (ListViewItem item in _listView.SelectedItems)
                    {
                        _selectedItems.Add(item.Text);
                    }
                }

                return _selectedItems.ToArray();

            }
            set
            {
                // Clearing first makes the result exactly the listed texts that match an item.
                // Texts with no match are skipped, and where items share a text only the first is
                // selected.
                _listView.SelectedItems.Clear();

                foreach (string selectedItem in value)
                {
                    ListViewItem foundItem = FindItemWithText(selectedItem);
                    if (foundItem != null)
                    {
                        foundItem.Selected = true;
                        // Scrolls each match into view, so the list ends scrolled to the last one
                        // handled.
                        foundItem.EnsureVisible();
                    }
                }
            }
        }

        public ListViewColumnSorter ColumnSorter
        {
            get
            {
                return this._listView.ColumnSorter;
            }
            set
            {
                this._listView.ColumnSorter = value;
            }
        }
        public ListViewColumnDisplay[] ListViewColumnDisplays
        {
            get
            {
                List<ListViewColumnDisplay> _ListViewColumnDisplays = new List<ListViewColumnDisplay>();
                foreach (ColumnHeader item in _listView.Columns)
                {
                    _ListViewColumnDisplays.Add(new ListViewColumnDisplay(item));
                }

                return _ListViewColumnDisplays.ToArray();

            }
            set
            {

                foreach (ListViewColumnDisplay listViewColumnDisplay in value)
                {
                    // Columns are located by ColumnIndex, so the array must describe the same set
                    // of columns. Width and display position are then copied onto that header.
                    ColumnHeader foundItem = _listView.Columns[listViewColumnDisplay.ColumnIndex];
                    if (foundItem != null)
                    {
                        foundItem.Width = listViewColumnDisplay.ColumnWidth;
                        foundItem.DisplayIndex = listViewColumnDisplay.DisplayIndex;
                    }
                }
            }

        }


        public ListViewState(SortableListView listView)
        {
            this._listView = listView;
        }

        private ListViewItem FindItemWithText(string text)
        {
            ListViewItem _found = null;
            foreach (ListViewItem _item in _listView.Items)
            {
                // The comparison is case-sensitive under culture rules, and the first item in list
                // order wins.
                if (string.Compare(_item.Text, text) == STRINGS_MATCH)
                {
                    _found = _item;
                    break;
                }
            }
            return _found;
        }

    }
}
