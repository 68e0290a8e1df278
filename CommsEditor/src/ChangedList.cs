/*
 * Tracks grid rows paired with cell positions, so a caller can ask whether a cell's current text
 * still matches the value held in a stored row. RowList and PositionList are parallel lists: the
 * position at index n belongs to the row at index n, so callers must add to both in the same
 * order. ValueUnchanged finds the first matching position and compares against that row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace CommsEditor
{
    class ChangedList
    {
        /// <summary>
        /// Row at index n is the one whose tracked cell sits at PositionList[n].
        /// </summary>
        private List<DataGridViewRow> m_RowList = new List<DataGridViewRow>(15);
        private List<Point> m_PositionList = new List<Point>();

        #region Properties

        public List<DataGridViewRow> RowList
        {
            get
            {
                return m_RowList;
            }
            set
            {
                m_RowList = value;
            }
        }
        public List<Point> PositionList
        {
            get
            {
                return m_PositionList;
            }
            set
            {
                m_PositionList = value;
            }
        }

        
        #endregion

        /// <summary>
        /// Returns true only when P is tracked and the stored cell at column P.Y holds Value as
        /// text, or holds null while Value is null; an untracked P gives false. E.g. a stored 5
        /// with Value "5" gives true.
        /// </summary>
        public bool ValueUnchanged(Point P, string Value)
        {
            bool noChange = false;
            if (PositionList.Contains(P))
            {
                int Index = PositionList.IndexOf(P);
                // P.Y is used as a column index into the stored row's cells, so it must be within
                // that row's cell count.
                if (RowList[Index].Cells[P.Y].Value != null)
                {
                    if (RowList[Index].Cells[P.Y].Value.ToString() == Value)
                    {
                        noChange = true;
                    }
                    else
                    {
                        noChange = false;
                    }
                }
                else
                {
                    if (Value == null)
                    {
                        noChange = true;
                    }
                    else
                    {
                        noChange = false;
                    }
                }
            }
            else
            {
                noChange = false;
            }
            return noChange;
        }
    }
}
