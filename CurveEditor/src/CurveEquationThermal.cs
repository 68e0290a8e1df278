/*
 * Computes a thermal overload operate time from a setting with a fixed logarithmic formula and
 * samples it into point lists. The reset side is not modelled: it returns zero time and no points.
 */
using System;
using GraphControl;

namespace CurveEditor
{
    /// <summary>
    /// A thermal overload equation
    /// </summary>
    public class CurveEquationThermal : ICurveEquation
    {
        private string m_EquationName = "Thermal Overload Equation";

        #region ICurveEquation Members

        public string EquationName
        {
            get { return m_EquationName; }
        }

        public double GetEquationTimeFromSetting(double Setting)
        {
            // Time is 60 * ln(S² / (S² − 1)); for S = 2 that is 60 * ln(4/3), about 17.26. S = 1
            // divides by zero and gives infinity, and 0 < |S| < 1 gives a negative ratio whose
            // logarithm is NaN.
            double EquationResult = 60 * Math.Log(Math.Pow(Setting, 2) / (Math.Pow(Setting, 2) - 1));
            return EquationResult;
        }

        public double GetEquationResetTimeFromSetting(double Setting)
        {
            return 0;
        }

        #endregion

        #region ICurvePointsGenerator Members

        public PointList GetCurvePoints(double Start, double End, double Step)
        {
            //Create point list
            PointList NewPointList = new PointList();
            bool Reverse = false;

            if (Start > End)
            {
                Reverse = true;
            }

            Step = Math.Abs(Step);

            if (Step == 0)
            {
                return NewPointList;
            }

            // End is never included: Start 2, End 5, Step 1 gives 2, 3, 4, and Start 5, End 2
            // gives 5, 4, 3. Equal Start and End give no points.
            for (double Setting = Start; (Reverse == true ? (Setting > End) : (Setting < End)); Setting += (Reverse == true ? -Step : Step))
            {
                double Time = GetEquationTimeFromSetting(Setting);
                NewPointList.Add(Setting, Time);
            }

            return NewPointList;
        }

        public PointList GetCurveResetPoints(double Start, double End, double Step)
        {
            //Create point list
            PointList NewPointList = new PointList();
            return NewPointList;
        }

        #endregion
    }
}
