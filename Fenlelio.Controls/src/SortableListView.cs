/*
 * Extends ListView so a header click sorts by that column, toggling between ascending and
 * descending, and draws the native sort arrow through Win32 header messages. One
 * ListViewColumnSorter holds the current column and order. SortByColumn changes it, and Sort
 * applies it, redraws the arrows and, when groups are shown, reorders them by header text. Columns
 * can be snapshotted and put back, and a ListViewState wrapper reads and writes view, selection
 * and layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    public partial class SortableListView : ListView
    {
        /// <summary>
        /// These are the values for the native header control: the header handle is fetched from
        /// the list view, then each header item's format bits are read and written.
        /// </summary>
        const int HDI_FORMAT = 4;
        const int HDF_SORTUP = 0x400;
        const int HDF_SORTDOWN = 0x200;
        const uint LVM_FIRST = 0x1000;
        const uint LVM_GETHEADER = LVM_FIRST + 31;
        const int HDM_FIRST = 0x1200;
        const int HDM_GETITEM = HDM_FIRST + 11;
        const int HDM_SETITEM = HDM_FIRST + 12;

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);


        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessageLVCOLUMN(IntPtr hWnd, int Msg, IntPtr wParam, ref LVCOLUMN lPLVCOLUMN);
        /// <summary>
        /// Serves as the item buffer for the header get and set messages; SetSortIcon sets or reads
        /// only mask and fmt.
        /// </summary>
        private struct LVCOLUMN
        {
            public int mask;
            public int cx;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pszText;
            public IntPtr hbm;
            public int cchTextMax;
            public int fmt;
            public int iSubItem;
            public int iImage;
            public int iOrder;
        }

        /// <summary>
        /// Reads each column's format bits, then sets the up or down bit on ColumnIndex and clears
        /// both bits on every other column, so at most one arrow shows. Passing SortOrder.None
        /// clears all arrows.
        /// </summary>
        private static void SetSortIcon(ListView ListViewControl, int ColumnIndex, SortOrder Order)
        {
            IntPtr ColumnHeader = SendMessage(ListViewControl.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
            for (int ColumnNumber = 0; ColumnNumber <= ListViewControl.Columns.Count - 1; ColumnNumber++)
            {
                IntPtr ColumnPtr = new IntPtr(ColumnNumber);
                LVCOLUMN lvColumn = default(LVCOLUMN);
                lvColumn.mask = HDI_FORMAT;
                SendMessageLVCOLUMN(ColumnHeader, HDM_GETITEM, ColumnPtr, ref lvColumn);
                if (Order != SortOrder.None && ColumnNumber == ColumnIndex)
                {
                    switch (Order)
                    {
                        case SortOrder.Ascending:
                            lvColumn.fmt &= ~HDF_SORTDOWN;
                            lvColumn.fmt |= HDF_SORTUP;
                            break;
                        case SortOrder.Descending:
                            lvColumn.fmt &= ~HDF_SORTUP;
                            lvColumn.fmt |= HDF_SORTDOWN;
                            break;
                    }
                }
                else
                {
                    lvColumn.fmt &= ~HDF_SORTDOWN & ~HDF_SORTUP;
                }
                SendMessageLVCOLUMN(ColumnHeader, HDM_SETITEM, ColumnPtr, ref lvColumn);
            }
        }

        private ListViewColumnSorter _columnSorter = new ListViewColumnSorter();

        /// <summary>
        /// Cleared on the first assignment to View, whichever view it is, so the automatic column
        /// fit runs only once.
        /// </summary>
        private bool FirstTimeShowingDetails = true;

        private List<ListViewColumnState> listViewColumnState = new List<ListViewColumnState>();


        [Category("Behavior"),
         Browsable(true),
         DefaultValue(SortOrder.Ascending)]
        public SortOrder GroupSorting
        {
            get
            {
                return _groupSorting;
            }
            set
            {
                _groupSorting = value;
            }
        }
        
        [Category("Behavior"),
        Browsable(true)]
        public bool GroupsSupported
        {
            get
            {
                return _groupsSupported;
            }
        }

        /// <summary>
        /// Evaluated once when the control is created; groups are reordered only when themes are
        /// present.
        /// </summary>
        private bool _groupsSupported = OSFeature.Feature.IsPresent(OSFeature.Themes);

        [Category("Behavior"),
        Browsable(true)]
        public ColumnHeader SortedColumn
        {
            get
            {
                ColumnHeader _sorted = null;
                // Returns null when the sorter's column lies outside the current columns, for
                // example after columns were removed.
                if (ColumnSorter.SortColumn >= 0 && ColumnSorter.SortColumn < Columns.Count)
                {
                    _sorted = Columns[ColumnSorter.SortColumn];
                }
                return _sorted;
            }
        }
        [Category("Behavior"),
        Browsable(true)]
        public SortOrder Sorting
        {
            get
            {
                return ColumnSorter.SortOrder;
            }
            set
            {
                // Keeps the current column and changes only the direction, then re-sorts. None
                // removes the arrow, and the sorter then treats every pair as equal.
                ColumnSorter.SortOrder = value;
                SetSortIcon(this, ColumnSorter.SortColumn, ColumnSorter.SortOrder);
                Sort();
            }
        }

        private SortOrder _groupSorting = SortOrder.Ascending;



        [Browsable(true), Category("Behavior")]
        public new View View
        {
            get
            {
                return base.View;
            }
            set
            {
                base.View = value;
                SetSortIcon(this, ColumnSorter.SortColumn, ColumnSorter.SortOrder);
                if (FirstTimeShowingDetails)
                {
                    AutoResizeColumnsToFit();
                    FirstTimeShowingDetails = false;
                }
            }
        }


        private ListViewState _listViewState;

        public ListViewState ListViewState
        {
            get
            {
                return _listViewState;
            }
            set
            {
                _listViewState = value;
            }
        }

        public ListViewColumnSorter ColumnSorter
        {
            get
            {
                return _columnSorter;
            }
            set
            {
                _columnSorter = value;
                // The new sorter must also become ListViewItemSorter, because base.Sort uses that
                // property rather than this one.
                this.ListViewItemSorter = _columnSorter;
                SetSortIcon(this, _columnSorter.SortColumn, _columnSorter.SortOrder);
            }
        }

        public SortableListView()
        {
            InitializeComponent();

            this.ListViewItemSorter = ColumnSorter;
            // No columns exist yet, so the guard in SortByColumn makes this call do nothing. The
            // first click on column 0 then finds the same column with order None and sorts
            // descending.
            SortByColumn(ColumnSorter.SortColumn);

            this._listViewState = new ListViewState(this);
        }

        private void SortableListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            SortByColumn(e.Column);
        }

        /// <summary>
        /// Toggles direction when the same column is chosen again and starts a new column
        /// ascending. For example, from column 2 ascending, clicking 2 gives descending, then
        /// clicking 0 gives column 0 ascending. Indices outside 0..Columns.Count-1 are ignored.
        /// </summary>
        private void SortByColumn(int SortColumn)
        {
            if (Columns.Count > 0 && Columns.Count > SortColumn && SortColumn >= 0)
            {
                // Clears the old column's arrow before the column may change, so no stale arrow
                // remains.
                SetSortIcon(this, ColumnSorter.SortColumn, SortOrder.None );
                if (SortColumn == ColumnSorter.SortColumn)
                {
                    if (ColumnSorter.SortOrder == SortOrder.Descending)
                    {
                        ColumnSorter.SortOrder = SortOrder.Ascending;
                    }
                    else
                    {
                        ColumnSorter.SortOrder = SortOrder.Descending;
                    }
                }
                else
                {
                    ColumnSorter.SortColumn = SortColumn;
                    ColumnSorter.SortOrder = SortOrder.Ascending;
                }

                SetSortIcon(this, SortColumn, ColumnSorter.SortOrder);
                Sort();
            }
        }

        private void SortGroups()
        {
            // Copies the groups out, sorts them with GroupSorter and replaces the collection with
            // the sorted array.
            List<ListViewGroup> groups = new List<ListViewGroup>();
            foreach (ListViewGroup group in Groups)
            {
                groups.Add(group);
            }
            groups.Sort(GroupSorter);

            Groups.Clear();
            Groups.AddRange(groups.ToArray());

        }

        /// <summary>
        /// Orders groups by header text under culture rules. Descending reverses the order, and any
        /// other GroupSorting value, None included, sorts ascending.
        /// </summary>
        private int GroupSorter(ListViewGroup groupA, ListViewGroup groupB)
        {
            int retVal = 0;

            if (groupA == null || groupB == null)
            {
                retVal = 0;
            }
            else if (GroupSorting == SortOrder.Descending)
            {
                retVal = string.Compare(groupB.Header, groupA.Header);
            }
            else
            {
                retVal = string.Compare(groupA.Header, groupB.Header);
            }
            return retVal;

        }

        /// <summary>
        /// Hides ListView.Sort so that every sort through this control also redraws the arrow and,
        /// when themes and ShowGroups are on, reorders groups.
        /// </summary>
        public new void Sort()
        {
            base.Sort();
            SetSortIcon(this, ColumnSorter.SortColumn, ColumnSorter.SortOrder);

            if(GroupsSupported && ShowGroups )
            {
                SortGroups(); 
            }

        }

        public void AutoResizeColumnsToFit()
        {
            // Autoresize works great.  But not if there are 2 columns where the size of header
            // and content exceed either.  So workaround that by getting the length of content
            // first and then comparing it with the header.
            List<int> contentColumnWidth = new List<int>(this.Columns.Count);
            this.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            for (int index = 0; index < this.Columns.Count; index++)
            {
                contentColumnWidth.Add(this.Columns[index].Width);
            }

            this.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
            for (int index = 0; index < this.Columns.Count; index++)
            {
                // For example, if the content needs 120 and the header 80, the first pass records
                // 120, the header pass sets 80, and 120 is put back. Each column ends at the wider
                // of the two widths.
                if (contentColumnWidth[index] > this.Columns[index].Width)
                {
                    this.Columns[index].Width = contentColumnWidth[index];
                }
            }
            contentColumnWidth.Clear();
        }

        public void Sort(ColumnHeader column)
        {
            // Uses the same toggle as a header click.
            SortByColumn(column.Index);
        }
        /// <summary>
        /// Keeps the header objects themselves plus a snapshot of each one's index, display
        /// position and width. A later call replaces the previous snapshot.
        /// </summary>
        public void StoreListViewColumns()
        {
            listViewColumnState.Clear();
            foreach (ColumnHeader column in Columns)
            {
                listViewColumnState.Add(new ListViewColumnState(column));

            }
        }

        /// <summary>
        /// Puts back exactly the stored header objects, dropping columns added since, and reapplies
        /// only the stored display order. Widths are whatever the header objects hold at that time.
        /// With nothing stored, all columns are removed.
        /// </summary>
        public void RestoreListViewColumns()
        {
            // remove all columns
            Columns.Clear();

            // readd all columns
            foreach (ListViewColumnState columnState in listViewColumnState)
            {
                Columns.Add(columnState.Column);
            }

            // restore column orders
            for (int i = 0; i < Columns.Count; i++)
            {
                // Matches by object reference, since the re-added headers are the very instances
                // that were stored.
                ListViewColumnState columnState = listViewColumnState.Find(state => state.Column == Columns[i]);
                columnState.Column.DisplayIndex = Math.Min(columnState.Display.DisplayIndex, this.Columns.Count);  // can not be set to larger numbers than columns currently exists
            }

            SetSortIcon(this, ColumnSorter.SortColumn, ColumnSorter.SortOrder);
        }
    }
}
