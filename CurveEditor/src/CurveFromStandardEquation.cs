using System;
using System.Collections.Generic;
using GraphControl;

namespace CurveEditor
{
    /// <summary>
    /// A curve whose points are generated from standard equation coefficients: A, B and P for the
    /// operate part, R and T for the reset part.
    /// </summary>
    public class CurveFromStandardEquation : Curve
    {
        private double m_OpA = 0;
        private double m_OpB = 0;
        private double m_OpP = 0;
        private double m_ResR = 0;
        private double m_ResT = 0;

        private bool m_OperateEnabled;
        private bool m_ResetEnabled;
        private CurveRange m_OperateRange;
        private CurveRange m_ResetRange;
        private double m_Step;


        /// <summary>
        /// The A coefficient of the curve
        /// </summary>
        public double A
        {
            get { return m_OpA; }
            set { m_OpA = value; }
        }

        /// <summary>
        /// The B coefficient of the curve
        /// </summary>
        public double B
        {
            get { return m_OpB; }
            set { m_OpB = value; }
        }

        /// <summary>
        /// The P coefficient of the curve
        /// </summary>
        public double P
        {
            get { return m_OpP; }
            set { m_OpP = value; }
        }

        /// <summary>
        /// The R coefficient of the curve
        /// </summary>
        public double R
        {
            get { return m_ResR; }
            set { m_ResR = value; }
        }

        /// <summary>
        /// The T coefficient of the curve
        /// </summary>
        public double T
        {
            get { return m_ResT; }
            set { m_ResT = value; }
        }

        /// <summary>
        /// Whether the operate part of the curve is defined
        /// </summary>
        public bool OperateEnabled
        {
            get { return m_OperateEnabled; }
        }

        /// <summary>
        /// Whether the reset part of the curve is defined
        /// </summary>
        public bool ResetEnabled
        {
            get { return m_ResetEnabled; }
        }

        /// <summary>
        /// Create curve from standard equation, operate part only
        /// </summary>
        /// <param name="A">The A coefficient</param>
        /// <param name="B">The B coefficient</param>
        /// <param name="P">The P coefficient</param>
        public CurveFromStandardEquation(double A, double B, double P,
                                         CurveRange OperateRange,
                                         double Step)
            : this(true, false, A, B, P, 0, 0, OperateRange, null, Step)
        {
            //No additional functionality beyond the main constructor
        }

        /// <summary>
        /// Create curve from standard equation, reset part only
        /// </summary>
        /// <param name="R">The R coefficient</param>
        /// <param name="T">The T coefficient</param>
        public CurveFromStandardEquation(double R, double T,
                                         CurveRange ResetRange,
                                         double Step)
            : this(false, true, 0, 0, 0, R, T, null, ResetRange, Step)
        {
            //No additional functionality beyond the main constructor
        }

        /// <summary>
        /// Create curve from standard equation
        /// </summary>
        /// <param name="Operate">Whether to include the operate part</param>
        /// <param name="Reset">Whether to include the reset part</param>
        /// <param name="A">the A coefficient</param>
        /// <param name="B">the B coefficient</param>
        /// <param name="P">the P coefficient</param>
        /// <param name="R">the R coefficient</param>
        /// <param name="T">the T coefficient</param>
        /// <param name="OperateRange">The range of the operate part</param>
        /// <param name="ResetRange">The range of the reset part</param>
        /// <param name="Step">The points are generated iteratively, this step size defines the increment level</param>
        public CurveFromStandardEquation(bool Operate, bool Reset,
                                         double A, double B, double P,
                                         double R, double T,
                                         CurveRange OperateRange,
                                         CurveRange ResetRange,
                                         double Step)
        {
            // Coefficients start at zero, so a disabled part keeps zero coefficients whatever
            // values were passed in.
            m_OpA = 0;
            m_OpB = 0;
            m_OpP = 0;
            m_ResR = 0;
            m_ResT = 0;
            m_OperateEnabled = Operate;
            m_ResetEnabled = Reset;
            // Ranges are stored even when their part is disabled, so either one may be null.
            m_OperateRange = OperateRange;
            m_ResetRange = ResetRange;
            m_Step = Step;

            // A range is required only for an enabled part. A disabled part may pass null.
            if (Operate == true)
            {
                m_OpA = A;
                m_OpB = B;
                m_OpP = P;
                // This check runs after the fields are set but before any points are generated, so
                // a missing range fails before the point lists are touched.
                if (OperateRange == null)
                {
                    throw new ArgumentNullException("OperateRange");
                }
            }

            if (Reset == true)
            {
                m_ResR = R;
                m_ResT = T;
                if (ResetRange == null)
                {
                    throw new ArgumentNullException("ResetRange");
                }
            }

            //Create curve equation from standard equation...
            CurveEquationOpReset IEQCurve = new CurveEquationOpReset();
            // All five coefficients are set even when one part is disabled. The disabled part's
            // values are zero and its points are never requested.
            IEQCurve.A = m_OpA;
            IEQCurve.B = m_OpB;
            IEQCurve.P = m_OpP;
            IEQCurve.R = m_ResR;
            IEQCurve.T = m_ResT;

            if (Operate == true)
            {
                // The same Step is used for both the operate and reset parts.
                OperateCurvePoints.AddRange(IEQCurve.GetCurvePoints(m_OperateRange.Min, m_OperateRange.Max, Step));
            }

            if (Reset == true)
            {
                ResetCurvePoints.AddRange(IEQCurve.GetCurveResetPoints(m_ResetRange.Min, m_ResetRange.Max, Step));
            }
        }
    }
}
