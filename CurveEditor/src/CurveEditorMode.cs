using System;
using System.IO;
using System.Windows.Forms;
using GraphControl;

namespace CurveEditor
{
    /// <summary>
    /// Shared state for editor modes: the points-update event, the active curve and the registered
    /// file handlers.
    /// </summary>
    internal abstract class CurveEditorModeBase 
    {
        #region Variables

        /*
        * Curve Points require update event
        * This event is triggered whenever any of the settings in a control becomes
        * invalid or if any of the settings are changed. This allows the point
        * lists to be kept in sync with the list entries on screen.     
        */
        public event CurvePointsRequireUpdateEventHandler CurvePointsRequireUpdateEvent;

        private bool m_CurvePointsRequireUpdateEventEnabled = true;
        /// <summary>
        /// While this is false, update events are dropped rather than queued. Nothing replays them
        /// when it is set back to true.
        /// </summary>
        public bool CurvePointsRequireUpdateEventEnabled
        {
            get { return m_CurvePointsRequireUpdateEventEnabled; }
            set { m_CurvePointsRequireUpdateEventEnabled = value; }
        }

        private Curve m_ActiveCurve = null;
        public Curve ActiveCurve
        {
            get { return m_ActiveCurve; }
            set { m_ActiveCurve = value; }
        }

        protected CurveFileHandlerCollection m_FileHandlers = new CurveFileHandlerCollection();
        public CurveFileHandlerCollection FileHandlers
        {
            get { return m_FileHandlers; }
        }

        #endregion

        #region Methods

        protected void CurvePointsRequireUpdateEventFire()
        {
            if (m_CurvePointsRequireUpdateEventEnabled == false)
                return;

            EventArgs Events = new EventArgs();
            if(CurvePointsRequireUpdateEvent != null)
            {
                CurvePointsRequireUpdateEvent(this, Events);
            }
        }

        /// <summary>
        /// Replaces the collection so the clone does not add to the source's list. The handlers
        /// themselves are shared, and their Mode still refers to FromMode.
        /// </summary>
        protected void CloneFileHandlers(ICurveEditorMode FromMode)
        {
            m_FileHandlers = new CurveFileHandlerCollection();
            m_FileHandlers.AddHandler(FromMode.FileHandlers);
        }
        #endregion
    }

    
    #region Curve Editor Mode: Thermal Curve
    
    /// <summary>
    /// Thermal mode has an operate curve only. Operate times are scaled by the Tauh setting.
    /// </summary>
    internal class CurveEditorModeThermal : CurveEditorModeBase, ICurveEditorMode, ICurveTimeMultiplierSettings
    {
        #region Mode Properties & Settings

        public string ModeName
        {
            get { return "Thermal Curve"; }
        }

        public string ModeDisplayName
        {
            get { return ModeName; }
        }

        public string ModeCreateNewDescription
        {
            // Trim removes the leading and trailing line breaks and the trailing space.
            get { return "\r\nCreate a new thermal curve.\r\n\r\nThermal curves can be applied to the '49 Thermal Overload' element.\r\n ".Trim(); }
        }

        public string ExportExtension
        {
            get { return ".THERM_CRV"; }
        }

        public bool AllowOperateCurve
        {
            get { return true; }
        }

        public bool AllowResetCurve
        {
            get { return false; }
        }

        public double MaxOperateLevel
        {
            get { return 10.0; }
        }

        public double MinOperateTimeSeconds
        {
            get { return 0.0; }
        }

        public double MinResetTimeSeconds
        {
            get { return MinOperateTimeSeconds; }
        }

        public ICurveTemplateProvider TemplateProvider
        {
            get { return new CurveTemplateProviderThermal(); }
        }

        public UserControl CurveSettings
        {
            get { return m_CurveSettings; }
        }

        /// <summary>
        /// For this mode the time multiplier is the Tauh setting.
        /// </summary>
        public double OperateTimeMultiplier
        {
            get { return m_CurveSettings.Tauh; }
            set { m_CurveSettings.Tauh = value; }
        }

        public bool ValidCurveSettings
        {
            get { return m_CurveSettings.ValidCurveSettings(); }
        }

        #endregion

        #region Mode Variables

        private CurveConfigThermal m_CurveSettings = new CurveConfigThermal();

        #endregion

        #region Mode Methods

        public CurveEditorModeThermal()
        {
            m_FileHandlers.AddHandler(new CurveFileHandler(
                ".THERM_CRV", 
                "Thermal Curve",
                FileFormat_CurveFile.ReadCurveFile, 
                this));
            // Settings changes are re-raised through the base event, so the point lists stay in
            // step with the settings.
            SubscribeToCurveSettingsUpdateEvent();
        }

        public void ClearCurveSettings()
        {
            m_CurveSettings.DefaultSettings();
        }

        /// <summary>
        /// Copy settings from the file and apply to the curve editor mode.
        /// </summary>
        /// <param name="PointsCurve">Curve to copy settings from.</param>
        public void ApplySettingsToMode(CurveFromPointsFile PointsCurve)
        {
            // Only the time multiplier is carried from the file; the other header values are not
            // applied to the mode.
            m_CurveSettings.Tauh = PointsCurve.TimeMultiplier;
            
        }

        /// <summary>
        /// Copy settings from the current curve editor mode to the curve.
        /// </summary>
        /// <param name="PointsCurve">Curve to copy the settings to.</param>
        public void ApplySettingsToCurve(CurveFromPointsFile PointsCurve)
        {
            PointsCurve.TimeMultiplier = m_CurveSettings.Tauh;
        }

        /// <summary>
        /// Function to determine if curve need to be re-exported.
        /// This can speed up the process of writing back to the protection std. files.
        /// </summary>
        public bool ExportIsRequired(CurveFromPointsFile PointsCurve, string ExportFile)
        {
            // Returns true when the export file is missing, when a fresh export differs from it,
            // or when any step throws. Every doubt therefore leads to a re-export.
            try
            {
                if (File.Exists(ExportFile) == false)
                {
                    return true;
                }

                MemoryStream OutputStream = new MemoryStream();
                StreamWriter OutputWriter = new StreamWriter(OutputStream);

                // Only the file name is passed, without the directory.
                ExportCurve(PointsCurve, OutputWriter, Path.GetFileName(ExportFile));

                // Rewinds the stream so the reader starts at the first line written.
                OutputStream.Seek(0, SeekOrigin.Begin);
                using (StreamReader NewFileReader = new StreamReader(OutputStream))
                using (StreamReader OldFileReader = new StreamReader(ExportFile))
                {
                    return !FileFormat_CurveFile.CurveStreamsAreSame(NewFileReader, OldFileReader);
                }
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Function to determine details of how to export a curve file.
        /// </summary>
        /// <param name="PointsCurve">Curve to export.</param>
        /// <param name="CurveStream">Stream to write the exported curve to.</param>
        /// <param name="Filename">Name of the exported file.</param>
        public bool ExportCurve(
            CurveFromPointsFile PointsCurve,
            StreamWriter CurveStream,
            string Filename
            )
        {            
            CurveFileCreator FileCreator = new CurveFileCreator();
            // The points are passed exactly as stored, without ApplySettingsToOperatePoint.
            return FileCreator.GenerateCurveFile(PointsCurve.OperateCurvePoints.ToArray(), 0.0, MaxOperateLevel, 0.01, 1.0, PointsCurve.CurveFileProperties, CurveStream, Filename);
        }

        /// <summary>
        /// Removes settings associated with the curve editor mode.
        /// </summary>
        public double RemoveSettingsFromOperatePoint(double Y)
        { 
            // This is the inverse of ApplySettingsToOperatePoint. With Tauh 2, 6 s becomes 3 s. A
            // Tauh of 0 gives infinity, or NaN for 0/0.
            return Y / m_CurveSettings.Tauh;      
        }

        /// <summary>
        /// Removes settings associated with the curve editor mode.
        /// </summary>
        public double RemoveSettingsFromResetPoint(double Y)
        {
            // Reset points are not scaled, because this mode has no reset curve.
            return Y;
        }

        /// <summary>
        /// Apply settings associated with the curve editor mode.
        /// </summary>
        public double ApplySettingsToOperatePoint(double Y)
        {
            return Y * m_CurveSettings.Tauh;            
        }

        /// <summary>
        /// Apply settings associated with the curve editor mode.
        /// </summary>
        public double ApplySettingsToResetPoint(double Y)
        {
            return Y;
        }

        /// <summary>
        /// Clone the current curve editor mode.
        /// </summary>
        /// <param name="Settings">Clone settings as well.</param>
        public ICurveEditorMode CloneMode(bool Settings)
        {
            CurveEditorModeThermal NewMode = new CurveEditorModeThermal();

            // This replaces the handler and subscription that the constructor set up.
            NewMode.CloneFileHandlers(this);
            // Gives the clone its own settings control, copied from Tauh, so editing one mode does
            // not change the other.
            NewMode.CloneProperties(this);
            // When settings are not wanted, the copied Tauh is reset to the defaults.
            if (Settings == false)
            {
                NewMode.ClearCurveSettings();
            }
            return NewMode;
        }

        protected void CloneProperties(CurveEditorModeThermal FromMode)
        {
            m_CurveSettings = new CurveConfigThermal(
                FromMode.m_CurveSettings.Tauh
                );
            // The new control needs its own subscription; without it, changes made in the clone
            // would raise no update event.
            SubscribeToCurveSettingsUpdateEvent();
        }
        #endregion

        #region Subscriptions

        private void SubscribeToCurveSettingsUpdateEvent()
        {
            m_CurveSettings.CurvePointsRequireUpdateEvent += new CurvePointsRequireUpdateEventHandler(CurveSettings_CurvePointsRequireUpdateEvent);
        }

        /// <summary>
        /// Handles event to refresh the curve editor.
        /// This event is fired whenever the settings within the curve editor control
        /// have changed.
        /// </summary>
        private void CurveSettings_CurvePointsRequireUpdateEvent(object sender, EventArgs e)
        {
            CurvePointsRequireUpdateEventFire();
        }

        #endregion
    }

    #endregion 

    #region Curve Editor Mode Support Classes

    /// <summary>
    /// Min and Max are not checked against each other.
    /// </summary>
    public class CurveRange
    {
        private double m_Min;

        private double m_Max;

        public double Min
        {
            get { return m_Min; }
            set { m_Min = value; }
        }

        public double Max
        {
            get { return m_Max; }
            set { m_Max = value; }
        }

        public CurveRange(double Min, double Max)
        {
            m_Min = Min;
            m_Max = Max;
        }
    }

    #endregion

    #region CurveFromCurveFile

    internal class CurveFromCurveFile : CurveFromFile
    {
        public CurveFromCurveFile(string FilePath) : base(FilePath)
        {
            // The points are loaded after the base constructor has run with the same path.
            FileFormat_CurveFile.ReadCurveFile(FilePath, out m_OperatePoints, out m_ResetPoints);
        }
    }

    #endregion
}
