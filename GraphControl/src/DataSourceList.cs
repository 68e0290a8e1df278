/*
 * Presents the rows of a BindingSource as graph points. The indexer reads the configured X and Y
 * columns of a row and converts them to float, and Add appends a row through the binding source.
 * The indexer builds a fresh GraphPoint on each read, so changing a returned point does not alter
 * the underlying row. The column names must be set for the indexer to give anything but zero
 * coordinates.
 */
using System;
using System.Windows.Forms;
using System.Data;

namespace GraphControl
{
    public class DataSourceList : PointListInterface
    {
        /// <summary>
        /// Created in the constructor and not replaced afterwards; assigning DataSource only swaps
        /// what this one binding source lists.
        /// </summary>
        private BindingSource _bindingSource;
        private string _xData;
        private string _yData;

        public object DataSource
        {
            get
            {
                return _bindingSource.DataSource;
            }
            set
            {
                // Setting a DataTable or DataView makes each item a DataRowView, the only row type
                // GetFloatValueFromRow can read; rows of other sources become points of (0, 0).
                _bindingSource.DataSource = value;
            }
        }

        public string XDataColumn
        {
            get { return _xData; }
            set { _xData = value; }
        }

        public string YDataColumn
        {
            get { return _yData; }
            set { _yData = value; }
        }

        public int Count
        {
            get
            {
                int nNumRows = 0;

                if (_bindingSource != null)
                {
                    nNumRows = _bindingSource.Count;
                }

                return nNumRows;
            }
        }



        #region IPointList Members

        public GraphPoint this[int index]
        {
            get
            {
                // Bounds are checked against the binding source's live count, so rows added or
                // removed through it change the valid range at once.
                if (index < 0 || index >= _bindingSource.Count)
                {
                    throw new ArgumentOutOfRangeException("Error: Specified index is out of range");
                }

                object row = _bindingSource[index];
                float xVal = GetFloatValueFromRow(row, _xData);
                float yVal = GetFloatValueFromRow(row, _yData);

                GraphPoint currentPoint = new GraphPoint(xVal, yVal);
                return currentPoint;
            }

           
        }

       #endregion
        #region CTORs

        public DataSourceList()
        {
            _bindingSource = new BindingSource();
            _xData = string.Empty;
            _yData = string.Empty;
           
        }

        #endregion
        #region Utils

        /// <summary>
        /// Returns 0 when the column name is null or empty, the row is not a DataRowView, or the
        /// cell is null or DBNull. Only float, double and int cells convert, so a decimal or long
        /// column also reads as 0.
        /// </summary>
        private float GetFloatValueFromRow(object row, string dataColumn)
        {
            float value = 0.0f;

            if (dataColumn != null && dataColumn != "")
            {
                DataRowView viewRow = row as DataRowView;
                if (viewRow != null)
                {
                    object dataValue = viewRow[dataColumn];
                    if (dataValue != null)
                    {
                        if (dataValue != DBNull.Value)
                        {
                            if (dataValue.GetType() == typeof(System.Single))
                            {
                                value = Convert.ToSingle(dataValue);
                            }
                            else if (dataValue.GetType() == typeof(System.Double))
                            {
                                // Narrowing to float keeps about seven significant digits, so a
                                // double of 1234.56789 becomes 1234.5679.
                                Double dValue = Convert.ToDouble(dataValue);
                                value = (float)dValue;
                            }
                            else if (dataValue.GetType() == typeof(System.Int32))
                            {
                                // Ints above 2^24 lose precision as float; for example, 16777217
                                // becomes 16777216.
                                Int32 intValue = Convert.ToInt32(dataValue);
                                value = (float)intValue;
                            }
                        }

                    }
                }
            }

            return value;
        }
        #endregion

        #region IPointList Members


        public void Add(double x, double y)
        {
            try
            {
                // Writes x to XDataColumn and y to YDataColumn; when a name is empty, the first or
                // second column is used instead. Any failure, including a row that is not a
                // DataRowView, is shown in a message box and not passed to the caller.
                object newRow = _bindingSource.AddNew();
                if (string.IsNullOrEmpty(_xData)) (newRow as DataRowView)[0] = x; else (newRow as DataRowView)[_xData] = x;
                if (string.IsNullOrEmpty(_yData)) (newRow as DataRowView)[1] = y; else (newRow as DataRowView)[_yData] = y;
                
            }
            catch(Exception ex)
            {
                MessageBox.Show("Error adding new data row:\n" + ex.Message);
            }
        }

        /// <summary>
        /// Goes through the double overload, so the point is written with the same column fallback
        /// and error handling.
        /// </summary>
        public void Add(GraphPoint point)
        {
            Add(point.X, point.Y);
        }

        public void Clear()
        {
            _bindingSource.Clear();
        }

        #endregion
    }
}
