using System;
using GraphControl;

namespace CurveEditor
{
    /// <summary>
    /// The standard inverse time equation: operate time A / (M^P - 1) + B above a multiple M of 1,
    /// reset time R / (1 - M^T) below it.
    /// </summary>
    public class CurveEquationOpReset : ICurvePointsGenerator
    {
        private double m_A;
        private double m_B;
        private double m_P;
        private double m_R;
        private double m_T;

        public double A
        {
            get { return m_A; }
            set { m_A = value; }
        }

        public double B
        {
            get { return m_B; }
            set { m_B = value; }
        }

        public double P
        {
            get { return m_P; }
            set { m_P = value; }
        }

        public double R
        {
            get { return m_R; }
            set { m_R = value; }
        }

        public double T
        {
            get { return m_T; }
            set { m_T = value; }
        }

        #region ICurvePointsGenerator Members

        public PointList GetCurvePoints(double Start, double End, double Step)
        {
            return GetPoints(Start, End, Step, true);
        }

        public PointList GetCurveResetPoints(double Start, double End, double Step)
        {
            return GetPoints(Start, End, Step, false);
        }

        #endregion

        /// <summary>
        /// Points run from Start up to, but not including, End. A multiple of exactly 1 has no
        /// finite time (it divides by zero) and is left out.
        /// </summary>
        private PointList GetPoints(double Start, double End, double Step, bool Operate)
        {
            PointList NewPointList = new PointList();
            for (int i = 0; Step > 0 && Start + i * Step < End; i++)
            {
                double Setting = Start + i * Step;
                double Time = Operate ? m_A / (Math.Pow(Setting, m_P) - 1) + m_B : m_R / (1 - Math.Pow(Setting, m_T));
                if (!double.IsInfinity(Time) && !double.IsNaN(Time))
                {
                    NewPointList.Add(Setting, Time);
                }
            }
            return NewPointList;
        }
    }
}
