/*
 * Orders ListView items by the text of one subitem, ascending or descending, and is meant to be a
 * ListView's item sorter. Items that lack the sort column, null items and an order of None all
 * compare as equal.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace Fenlelio.Controls
{
    public class ListViewColumnSorter : IComparer
    {
        private SortOrder _sortOrder;
        private int _colIndex;

        public SortOrder SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

        public int SortColumn
        {
            get { return _colIndex; }
            set { _colIndex = value; }
        }

        public ListViewColumnSorter()
        {
            _colIndex = 0;
            _sortOrder = SortOrder.None;
        }

        /// <summary>
        /// Compares as text under culture rules, so numbers sort as strings: "10" comes before "9".
        /// An argument that is not a ListViewItem makes the cast throw.
        /// </summary>
        public int Compare(object objA, object objB)
        {
            int retVal;
            ListViewItem itemA = (ListViewItem)objA;
            ListViewItem itemB = (ListViewItem)objB;

            if(itemA == null || itemB == null)
            {
                retVal = 0;
            } 
            else if (SortColumn >= itemA.SubItems.Count || SortColumn >= itemB.SubItems.Count) {
                retVal = 0;
            }
            else if (SortOrder == SortOrder.Ascending)
            {
                retVal = string.Compare(itemA.SubItems[SortColumn].Text, itemB.SubItems[SortColumn].Text);
            }
            else if (SortOrder == SortOrder.Descending)
            {
                // The arguments are swapped to reverse the ascending order.
                retVal = string.Compare(itemB.SubItems[SortColumn].Text, itemA.SubItems[SortColumn].Text);
            }
            else
            {
                retVal = 0;
            }
            return retVal;
        }
    }
}
