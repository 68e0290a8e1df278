using System;
using System.IO;
using System.Windows.Forms;
using GraphControl;


namespace CurveEditor
{
    /// <summary>
    /// Represents a current or voltage curve for editing
    /// </summary>
    internal abstract class CurveEditorModeCurrentVoltage : CurveEditorModeBase, ICurveGradingSettings, ICurveTimeMultiplierSettings, ICurveInstOpTimeSettings
    {
        #region ICurveEditorMode Members

        /// <summary>
        /// Get whether the operate part of a current curve can be edited at runtime
        /// </summary>
        public bool AllowOperateCurve
        {
            // Both parts are always editable and exported for current and voltage curves.
            get { return true; }
        }

        /// <summary>
        /// Get whether the reset part of a current curve can be edited at runtime
        /// </summary>
        public bool AllowResetCurve
        {
            get { return true; }
        }

        /// <summary>
        /// Get the curve settings of the mode
        /// </summary>
        public UserControl CurveSettings
        {
            get { return m_CurveSettings; }
        }

        /// <summary>
        /// Returns whether the curve settings are valid
        /// </summary>
        public bool ValidCurveSettings
        {
            // Delegates to the settings control's own validation.
            get { return m_CurveSettings.ValidCurveSettings(); }
        }

        #endregion


        #region ICurveGradingSettings Members

        /// <summary>
        /// Grading margin for operate part of curve
        /// </summary>
        public double OperateGradingMs
        {
            // The settings live in the settings control, so reading and writing these properties
            // goes through that control.
            get { return m_CurveSettings.OperateGradingMs; }
            set { m_CurveSettings.OperateGradingMs = value; }
        }

        /// <summary>
        /// Grading margin for reset part of curve
        /// </summary>
        public double ResetGradingMs
        {
            get { return m_CurveSettings.ResetGradingMs; }
            set { m_CurveSettings.ResetGradingMs = value; }
        }

        #endregion

        #region ICurveTimeMultiplierSettings Members

        /// <summary>
        /// Operate curve time multiplier
        /// </summary>
        public double OperateTimeMultiplier
        {
            get { return m_CurveSettings.TimeMultiplier; }
            set { m_CurveSettings.TimeMultiplier = value; }
        }

        /// <summary>
        /// Instantaneous operate time in ms
        /// </summary>
        public int InstOpTimeMs
        {
            get { return m_CurveSettings.InstOpTime; }
            set { m_CurveSettings.InstOpTime = value; }
        }

        /// <summary>
        /// Get/set max operate level
        /// </summary>
        public double MaxOperateLevel
        {
            get
            {
                return m_CurveSettings.MaxOperateLevel;
            }
            set
            {
                m_CurveSettings.MaxOperateLevel = value;
            }
        }

        /// <summary>
        /// Get/set step size
        /// </summary>
        public double StepSize
        {
            get
            {
                return m_CurveSettings.StepSize;
            }
            set
            {
                m_CurveSettings.StepSize = value;
            }
        }

        /// <summary>
        /// Get/set max time multiplier
        /// </summary>
        public double MaxTimeMultiplier
        {
            get { return m_CurveSettings.MaxTimeMultiplier; }
            set { m_CurveSettings.MaxTimeMultiplier = value; }
        }

        #endregion

        #region ICurveEditorMode Members

        public double MinOperateTimeSeconds
        {
            // Converts milliseconds to seconds, so the default 20 ms gives 0.02 s.
            get { return InstOpTimeMs / 1000.0; }
        }

        public double MinResetTimeSeconds
        {
            // Reset uses the same minimum time as operate.
            get { return MinOperateTimeSeconds; }
        }

        #endregion

        /// <summary>
        /// The configuration of the curve mode
        /// </summary>
        protected CurveConfigCurrentVoltage m_CurveSettings = new CurveConfigCurrentVoltage();

        /// <summary>
        /// Create a new CurveEditorModeCurrentVoltage
        /// </summary>
        public CurveEditorModeCurrentVoltage()
            : base()
        {
            // Settings changes are forwarded as this mode's CurvePointsRequireUpdateEvent.
            SubscribeToConfigUpdateEvent(m_CurveSettings);
        }

        #region ICurveEditorMode Members

        /// <summary>
        /// Clear the curve settings to default
        /// </summary>
        public void ClearCurveSettings()
        {
            m_CurveSettings.DefaultSettings();
        }

        /// <summary>
        /// Apply the settings in a points curve to the curve settings
        /// </summary>
        /// <param name="PointsCurve">The curve containing the settings to apply</param>
        public void ApplySettingsToMode(CurveFromPointsFile PointsCurve)
        {
            // This is the reverse of ApplySettingsToCurve. The two must list the same settings, or
            // a load and save round trip loses values.
            this.OperateGradingMs = PointsCurve.GradingMarginInMs;
            this.ResetGradingMs = PointsCurve.ResetGradingMarginInMs;

            this.OperateTimeMultiplier = PointsCurve.TimeMultiplier;
            this.InstOpTimeMs = PointsCurve.InstOpTime;
            this.MaxOperateLevel = PointsCurve.MaxOperateLevel;
            this.StepSize = PointsCurve.StepSize;
            this.MaxTimeMultiplier = PointsCurve.MaxTimeMultiplier;
        }

        /// <summary>
        /// Apply the curve settings to a points curve
        /// </summary>
        /// <param name="PointsCurve">The curve to apply the settings</param>
        public void ApplySettingsToCurve(CurveFromPointsFile PointsCurve)
        {
            PointsCurve.GradingMarginInMs = this.OperateGradingMs;
            PointsCurve.ResetGradingMarginInMs = this.ResetGradingMs;

            PointsCurve.TimeMultiplier = this.OperateTimeMultiplier;
            PointsCurve.InstOpTime = this.InstOpTimeMs;
            PointsCurve.MaxOperateLevel = this.MaxOperateLevel;
            PointsCurve.StepSize = this.StepSize;
            PointsCurve.MaxTimeMultiplier = this.MaxTimeMultiplier;
        }

        /// <summary>
        /// Returns whether a curve needs to be exported (generated) again. For example, if the curve or settings have not changed since
        /// the last export, this method will return false.
        /// </summary>
        /// <param name="PointsCurve">The curve from points (points file)</param>
        /// <param name="ExportFile">The export file to check against</param>
        /// <returns>Whether the curve needs to be exported again</returns>
        public bool ExportIsRequired(CurveFromPointsFile PointsCurve, string ExportFile)
        {
            // Any failure while generating or comparing counts as a difference, so the file is
            // rewritten rather than kept.
            try
            {
                if (File.Exists(ExportFile) == false)
                {
                    return true;
                }

                StreamReader CurveReader;

                MemoryStream GeneratedCurveMemoryStream = new MemoryStream();
                StreamWriter GeneratedCurveStreamWriter = new StreamWriter(GeneratedCurveMemoryStream);

                // The curve is generated into memory with the export file's name, so the
                // comparison sees exactly what ExportCurve would write.
                ExportCurve(PointsCurve, GeneratedCurveStreamWriter, Path.GetFileName(ExportFile));
                GeneratedCurveStreamWriter.Flush();

                // Rewinds so the reader starts from the first generated byte.
                GeneratedCurveMemoryStream.Seek(0, SeekOrigin.Begin);

                using (StreamReader GeneratedCurveReader = new StreamReader(GeneratedCurveMemoryStream))
                {
                    using (CurveReader = new StreamReader(ExportFile))
                    {
                        return FileFormat_CurveFile.CurveStreamsAreSame(GeneratedCurveReader, CurveReader) == false;
                    }
                }
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Exports the operate and reset points to a desired IED file
        /// </summary>
        /// <param name="PointsCurve">The points curve to export data from</param>
        /// <param name="OutputStream">The output stream</param>
        public bool ExportCurve(CurveFromPointsFile PointsCurve, StreamWriter OutputStream, string Filename)
        {
            bool Result = false;

            CurveFileCreator Creator = new CurveFileCreator();

            PointList ExportOperatePointList = new PointList();
            PointList ExportResetPointList = new PointList();

            if (AllowOperateCurve == true)
            {
                foreach (GraphPoint P in PointsCurve.OperateCurvePoints)
                {
                    // Points are exported with the time multiplier and grading margin applied. New
                    // points are created, so the stored curve keeps its unscaled times.
                    ExportOperatePointList.Add(new GraphPoint(P.X, ApplySettingsToOperatePoint(P.Y)));
                }
            }

            if (AllowResetCurve == true)
            {
                foreach (GraphPoint P in PointsCurve.ResetCurvePoints)
                {
                    ExportResetPointList.Add(new GraphPoint(P.X, ApplySettingsToResetPoint(P.Y)));
                }
            }

            // Operate points are required. A reset-only or empty curve writes nothing and returns
            // false.
            if (ExportResetPointList.Count == 0 && ExportOperatePointList.Count > 0)
            {
                // The overload without a reset list is used when there are no reset points.
                Result = Creator.GenerateCurveFile(ExportOperatePointList.ToArray(),
                                       InstOpTimeMs,
                                       MaxOperateLevel,
                                       StepSize,
                                       MaxTimeMultiplier,
                                       PointsCurve.CurveFileProperties,
                                       OutputStream,
                                       Filename);
            }
            else if (ExportResetPointList.Count > 0 && ExportOperatePointList.Count > 0)
            {
                Result = Creator.GenerateCurveFile(ExportOperatePointList.ToArray(),
                                       InstOpTimeMs,
                                       MaxOperateLevel,
                                       StepSize,
                                       MaxTimeMultiplier,
                                       PointsCurve.CurveFileProperties,
                                       OutputStream,
                                       Filename,
                                       ExportResetPointList.ToArray());
            }

            return Result;
        }

        /// <summary>
        /// Removes the curve settings from a point in the operate curve
        /// </summary>
        /// <param name="Y">The input</param>
        /// <returns>The shifted point</returns>
        public double RemoveSettingsFromOperatePoint(double Y)
        {
            // This is the inverse of ApplySettingsToOperatePoint: the margin is subtracted before
            // dividing. With TM 0.5 and 100 ms, 0.85 s gives (0.85 − 0.1) / 0.5 = 1.5 s. A zero
            // multiplier gives infinity or NaN.
            return (Y - OperateGradingMs / 1000.0) / OperateTimeMultiplier;
        }

        /// <summary>
        /// Removes the curve settings from a point in the reset curve
        /// </summary>
        /// <param name="Y">The input</param>
        /// <returns>The shifted point</returns>
        public double RemoveSettingsFromResetPoint(double Y)
        {
            // Reset times carry only the reset margin; the time multiplier is not applied.
            return Y - ResetGradingMs / 1000.0;
        }

        /// <summary>
        /// Applies the settings to a point in the operate curve
        /// </summary>
        /// <param name="Y">The input</param>
        /// <returns>The shifted point</returns>
        public double ApplySettingsToOperatePoint(double Y)
        {
            // The multiplier is applied first and then the margin, so the margin is not scaled.
            // For example, 1.5 s with TM 0.5 and 100 ms gives 0.75 + 0.1 = 0.85 s.
            return Y * OperateTimeMultiplier + OperateGradingMs / 1000.0;
        }

        /// <summary>
        /// Applies the settings to a point in the reset curve
        /// </summary>
        /// <param name="Y">The input</param>
        /// <returns>The shifted point</returns>
        public double ApplySettingsToResetPoint(double Y)
        {
            // For example, 2.0 s with a 50 ms reset margin gives 2.05 s.
            return Y + ResetGradingMs / 1000.0;
        }

        #endregion

        /// <summary>
        /// Subcribe to the update event of the ICurveConfig
        /// </summary>
        /// <param name="ThisCurveSettings">The curve settings whose update event is subscribed to</param>
        private void SubscribeToConfigUpdateEvent(CurveConfigCurrentVoltage ThisCurveSettings)
        {
            ThisCurveSettings.CurvePointsRequireUpdateEvent += new CurvePointsRequireUpdateEventHandler(CurveSettings_CurvePointsRequireUpdateEvent);
        }

        /// <summary>
        /// Copy all settings from a CurveEditorModeCurrentVoltage to this mode
        /// </summary>
        /// <param name="FromMode">The mode to copy settings from</param>
        protected void CloneProperties(CurveEditorModeCurrentVoltage FromMode)
        {
            // Builds a new settings object so the copy does not share settings with the source
            // mode.
            this.m_CurveSettings = new CurveConfigCurrentVoltage(FromMode.MaxOperateLevel, FromMode.StepSize, FromMode.InstOpTimeMs, FromMode.MaxTimeMultiplier, FromMode.OperateGradingMs, FromMode.ResetGradingMs, FromMode.OperateTimeMultiplier);
            // The new settings object needs its own subscription, or its changes would not raise
            // this mode's update event.
            SubscribeToConfigUpdateEvent(this.m_CurveSettings);
        }

        void CurveSettings_CurvePointsRequireUpdateEvent(object sender, EventArgs e)
        {
            CurvePointsRequireUpdateEventFire();
        }
    }
}
