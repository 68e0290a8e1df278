/*
 * Defines the voltage-curve mode the same way as the current mode: name strings, the .V_CRV export
 * extension, a .V_CRV file handler and a template provider. Scaling, export and settings are
 * inherited from CurveEditorModeCurrentVoltage. CloneMode copies settings, optionally resets them,
 * then copies file handlers.
 */
using System;

namespace CurveEditor
{
    internal class CurveEditorModeVoltage : CurveEditorModeCurrentVoltage, ICurveEditorMode
    {
        #region ICurveEditorMode Members

        /// <summary>
        /// Program's /mode= switch matches this text, ignoring case.
        /// </summary>
        public string ModeName
        {
            get { return "Voltage Curve"; }
        }

        public string ModeDisplayName
        {
            get { return ModeName; }
        }

        public string ModeCreateNewDescription
        {
            get
            {
                return @"
Create a new voltage curve.

Voltage curves can be applied to IDMTL voltage elements.
 ".Trim();
            }
        }

        public string ExportExtension
        {
            get { return ".V_CRV"; }
        }

        /// <summary>
        /// Field initializers run before the constructor body, so TemplateProvider returns the
        /// CurveTemplateVoltageIDMTL set in the constructor rather than this folder-based provider.
        /// </summary>
        ICurveTemplateProvider m_Provider = new CurveTemplateProviderFiles(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Voltage Templates"));
        public ICurveTemplateProvider TemplateProvider
        {
            get { return m_Provider; }
        }

        #endregion

        public CurveEditorModeVoltage()
        {
            //.V_CRV
            this.m_FileHandlers.AddHandler(new CurveFileHandler(".V_CRV", "Voltage Curve", new CurveFileHandler.ReadCurveHandler(FileFormat_CurveFile.ReadCurveFile), this));
            m_Provider = new CurveTemplateVoltageIDMTL();
        }

        #region ICurveEditorMode Members

        public ICurveEditorMode CloneMode(bool Settings)
        {
            CurveEditorModeVoltage NewMode = new CurveEditorModeVoltage();
            NewMode.CloneProperties(this);
            if (Settings == false)
            {
                // Runs after CloneProperties, which would otherwise overwrite the defaults with
                // copied values.
                NewMode.ClearCurveSettings();
            }
            NewMode.CloneFileHandlers(this);
            return NewMode;
        }

        #endregion
    }
}
