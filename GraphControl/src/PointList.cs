/*
 * Stores graph points in a List. Points added singly or from another PointList are copied, while
 * the coordinate overloads build new points at full double precision.
 */
using System.Collections.Generic;

namespace GraphControl
{
    public class PointList : List<GraphPoint>, PointListInterface
    {
        #region CTORs

        public PointList()
        {
        }

        public PointList(double[] x, double[] y)
        {
            Add(x, y);
        }

        #endregion
        /// <summary>
        /// Stores a clone, so later edits to the caller's point do not reach the list, though the
        /// clone is rounded to float precision.
        /// </summary>
        public void Add(GraphPoint Point)
        {
            base.Add(Point.Clone());
        }

        public void Add(PointList PointList)
        {
            foreach(GraphPoint point in PointList)
            {
                Add(point);
            }
        }


        /// <summary>
        /// Adds nothing when either array is null or their lengths differ, so mismatched input is
        /// dropped without error.
        /// </summary>
        public void Add(double[] x, double[] y)
        {
            if(x != null && y != null && x.Length == y.Length)
            {
                for(int i=0; i<x.Length; i++)
                {
                    GraphPoint point = new GraphPoint(x[i], y[i]);
                    base.Add(point);
                }
            }
        }


        #region PointListInterface Members

        public void Add(double x, double y)
        {
            GraphPoint point = new GraphPoint(x, y);
            base.Add(point);
        }

        #endregion
    }
}
