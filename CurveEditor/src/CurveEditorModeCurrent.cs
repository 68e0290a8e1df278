/*
 * Defines the current-curve mode: its name strings, the .I_CRV export extension, a template
 * provider and a .I_CRV file handler. Point scaling, export and settings come from
 * CurveEditorModeCurrentVoltage. CloneMode copies settings into a new instance, optionally resets
 * them, then copies file handlers.
 */
using System;
using GraphControl;
using System.IO;

namespace CurveEditor
{
    internal class CurveEditorModeCurrent : CurveEditorModeCurrentVoltage, ICurveEditorMode
    {
        #region ICurveEditorMode Members

        /// <summary>
        /// Program's /mode= switch is compared with this text, ignoring case.
        /// </summary>
        public string ModeName
        {
            get { return "Current Curve"; }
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
Create a new current curve.

Current curves can be applied to IDMTL current elements.
 ".Trim();
            }
        }

        public string ExportExtension
        {
            get { return ".I_CRV"; }
        }

        /// <summary>
        /// Built from the application base directory, so changing the current directory with /wf=
        /// does not move the template folder.
        /// </summary>
        protected ICurveTemplateProvider m_Provider = new CurveTemplateProviderFiles(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates"));
        /// <summary>
        /// Returns the class used to acquire curve templates
        /// </summary>
        public ICurveTemplateProvider TemplateProvider
        {
            get { return m_Provider; }
        }

        #endregion

        public CurveEditorModeCurrent()
        {
            //.I_CRV
            this.m_FileHandlers.AddHandler(new CurveFileHandler(".I_CRV", "Current Curve", new CurveFileHandler.ReadCurveHandler(FileFormat_CurveFile.ReadCurveFile), this));
        }

        #region ICurveEditorMode Members

        public virtual ICurveEditorMode CloneMode(bool Settings)
        {
            CurveEditorModeCurrent NewMode = new CurveEditorModeCurrent();
            // CloneProperties swaps in a new settings object holding this mode's values, so the
            // reset below must come after it to take effect.
            NewMode.CloneProperties(this);
            if (Settings == false)
            {
                NewMode.ClearCurveSettings();
            }
            NewMode.CloneFileHandlers(this);
            return NewMode;
        }

        #endregion
    }
}
