/*
 * Holds a curve's operate and reset points together with the per-curve settings a mode applies on
 * export: time multiplier, operate and reset grading margins in milliseconds, instantaneous
 * operate time, maximum operate level, step size, maximum time multiplier, a mode-name hint and
 * file properties. One constructor fills everything from a points or CSV file; the other copies
 * points from any Curve and leaves the settings at their defaults. CurveEditorModeCurrentVoltage
 * moves these values to and from its own settings with ApplySettingsToMode and
 * ApplySettingsToCurve.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using GraphControl;

namespace CurveEditor
{
    public class CurveFromPointsFile : CurveFromFile,ICloneable
    {
        private FilePropertiesClass m_CurveFileProperties = new FilePropertiesClass();
        /// <summary>
        /// With the default multiplier of 1.0 and zero margins, operate points are unchanged when a
        /// mode computes Y * multiplier + margin / 1000. With 0.5 and 100 ms, a 2 s point becomes
        /// 1.1 s.
        /// </summary>
        private double m_TimeMultiplier = 1.0;
        private double m_GradingMarginInMs;
        private double m_ResetGradingMarginInMs;
        /// <summary>
        /// Modes treat this as milliseconds: CurveEditorModeCurrentVoltage divides it by 1000, so
        /// 20 gives a 0.02 s minimum operate and reset time.
        /// </summary>
        private int m_InstOpTime = 20;
        private string m_ModeNameHint = String.Empty;
        private double m_MaxOperateLevel = 20;
        private double m_MaxTimeMultiplier = 20;
        private double m_StepSize = 0.02;
        
        public double TimeMultiplier
        {
            get { return m_TimeMultiplier; }
            set { m_TimeMultiplier = value; }
        }

        public double GradingMarginInMs
        {
            get { return m_GradingMarginInMs; }
            set { m_GradingMarginInMs = value; }
        }

        public double ResetGradingMarginInMs
        {
            get { return m_ResetGradingMarginInMs; }
            set { m_ResetGradingMarginInMs = value; }
        }

        public FilePropertiesClass CurveFileProperties
        {
            get { return m_CurveFileProperties; }
        }

        public string ModeNameHint
        {
            get { return m_ModeNameHint; }
            set { m_ModeNameHint = value; }
        }

        public int InstOpTime
        {
            get { return m_InstOpTime; }
            set { m_InstOpTime = value; }
        }

        public double MaxOperateLevel
        {
            get { return m_MaxOperateLevel; }
            set { m_MaxOperateLevel = value; }
        }

        public double MaxTimeMultiplier
        {
            get { return m_MaxTimeMultiplier; }
            set { m_MaxTimeMultiplier = value; }
        }

        public double StepSize
        {
            get { return m_StepSize; }
            set { m_StepSize = value; }
        }

        /// <summary>
        /// Load curve from file
        /// </summary>
        /// <param name="PointsFilePath">The path of the points file to open</param>
        public CurveFromPointsFile(string PointsFilePath)
            : base(PointsFilePath)
        {
            //Create holders for the operate points and reset points from the file
            PointList OperatePoints = new PointList();
            // Every settings field is passed as an out argument below, so a file-loaded curve
            // never keeps the field initializer defaults.
            PointList ResetPoints = new PointList();

            //File is a points file? Open up normally
            FileFormat_PointsFile.ReadPointsFromPointsFileOrCSVFile(PointsFilePath,    //file path
                                                         out m_CurveFileProperties, //settings at top of points file
                                                         ref OperatePoints,         //operate points of file
                                                         ref ResetPoints,           //reset points of file
                                                         out m_TimeMultiplier,
                                                         out m_GradingMarginInMs,
                                                         out m_ResetGradingMarginInMs,
                                                         out m_ModeNameHint,
                                                         out m_InstOpTime,
                                                         out m_MaxOperateLevel,
                                                         out m_StepSize,
                                                         out m_MaxTimeMultiplier);

            //New curve created from file, populate points
            this.OperateCurvePoints.AddRange(OperatePoints);
            this.ResetCurvePoints.Add(ResetPoints);
        }

        /// <summary>
        /// Only the points and the hint come from the source Curve. All settings keep their field
        /// defaults and the file properties are a new FilePropertiesClass, so callers such as Clone
        /// set the settings afterwards.
        /// </summary>
        public CurveFromPointsFile(Curve Curve, string Filename, string ModeNameHint)
            : base(Filename)
        {
            //New curve created from file, populate points
            this.OperateCurvePoints.AddRange(Curve.OperateCurvePoints);
            this.ResetCurvePoints.AddRange(Curve.ResetCurvePoints);
            this.m_ModeNameHint = ModeNameHint;
        }

        #region ICloneable Members

        public object Clone()
        {
            CurveFromPointsFile NewCurve = new CurveFromPointsFile(this, this.FilePath, this.ModeNameHint);


            // Settings are copied after construction because the copying constructor does not take
            // them. CurveFileProperties has no setter and is not copied here.
            NewCurve.TimeMultiplier = this.m_TimeMultiplier;
            NewCurve.GradingMarginInMs = this.m_GradingMarginInMs;
            NewCurve.ResetGradingMarginInMs = this.ResetGradingMarginInMs;
            NewCurve.InstOpTime = this.InstOpTime;
            NewCurve.MaxOperateLevel = this.MaxOperateLevel;
            NewCurve.MaxTimeMultiplier = this.MaxTimeMultiplier;
            NewCurve.StepSize = this.StepSize;

            return NewCurve;
        }

        #endregion
    }
}
