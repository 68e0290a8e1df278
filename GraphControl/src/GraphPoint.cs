/*
 * Holds one plotted coordinate pair in doubles, with NaN marking an unset value, and orders points
 * by X alone through IComparable. Converting to PointF narrows both values to float, and Clone
 * goes through that conversion.
 */
using System;
using System.Drawing;

namespace GraphControl
{
    public class GraphPoint : IComparable
    {
        #region Member Variables & Properties

        /// <summary>
        /// NaN is the unset marker that IsEmpty tests; the parameterless constructor also sets it
        /// explicitly.
        /// </summary>
        private double _x = double.NaN;
        public double X
        {
            get { return _x; }
            set { _x = value; }
        }


        private double _y = double.NaN;
        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        public bool IsEmpty
        {
            get
            {
                bool bRet = false;

                if (double.IsNaN(_x) || double.IsNaN(_y))
                {
                    bRet = true;
                }

                return bRet;
            }
        }

        /// <summary>
        /// Wider than IsEmpty: a point of (1, +infinity) is not empty but is invalid.
        /// </summary>
        public bool IsInvalid
        {
            get
            {
                bool bRet = false;

                if(double.IsInfinity(this.X) || double.IsInfinity(this.Y) || double.IsNaN(this.X) || double.IsNaN(this.Y))
                {
                    bRet = true;
                }

                return bRet;
            }
        }

        #endregion
        #region Conversions and Clone

        public static implicit operator System.Drawing.PointF(GraphPoint Point)
        {
            PointF point = new PointF((float)Point.X, (float)Point.Y);
            return point;
        }

        public GraphPoint Clone()
        {
            // Rounds through float, so a clone of (0.1, 2) holds about (0.10000000149, 2), and
            // values beyond float range become infinity.
            return new GraphPoint((PointF)this);
        }

        #endregion
        #region IComparable Members

        /// <summary>
        /// Y is ignored, so (1, 5) and (1, 9) compare equal. Null or any object that is not a
        /// GraphPoint throws ArgumentException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if(obj is GraphPoint)
            {
                GraphPoint pnt = (GraphPoint)obj;
                
                return this.X.CompareTo(pnt.X);
            }
            else
            {
                throw new ArgumentException("Object is not a GraphPoint.");
            }
            
        }
        #endregion
        #region CTORs

        public GraphPoint()
            : this(double.NaN, double.NaN) { }
        
        
        public GraphPoint(double x, double y)
        {
         
            this.X = x;
            this.Y = y;
        }

        public GraphPoint(PointF Point) : this((double)Point.X, (double)Point.Y) { }

        #endregion
    }
}
