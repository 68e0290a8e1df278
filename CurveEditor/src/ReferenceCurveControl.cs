/*
 * Lets the user edit one reference curve and writes every change straight back into the shared
 * ReferenceCurveObject or its Mode. The constructor copies the object's values into the controls.
 * UpdateReferenceSettingControls then works out which controls are enabled from the active curve's
 * point counts, and it runs again whenever the curve source or a visibility box changes. Grading
 * and multiplier settings exist only when Mode implements the matching interface, so every read
 * and write of them checks the type first. The two View Points buttons open modeless ShowPoints
 * windows that list the adjusted points.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GraphControl;

namespace CurveEditor
{
    /// <summary>
    /// Control for editing the settings of a reference curve
    /// </summary>
    public partial class ReferenceCurveControl : UserControl
    {
        #region Properties
        /// <summary>
        /// Shared object that the handlers change in place, so holders of the same reference see
        /// edits at once without any event being raised.
        /// </summary>
        public ReferenceCurveClass ReferenceCurveObject;
        #endregion

        #region Constructors

        public ReferenceCurveControl(ReferenceCurveClass CurveObject)
        {
            // Must be assigned before the control values below are set, because
            // InitializeComponent has already wired the handlers and setting Text or Checked fires
            // them, and they read this field.
            ReferenceCurveObject = CurveObject;
            InitializeComponent();
            CurveNameTextBox.Text = ReferenceCurveObject.CurveName;
            ShowCurveCheckbox.Checked = ReferenceCurveObject.OperateVisible;
            ShowResetCurveCheckBox.Checked = ReferenceCurveObject.ResetVisible;
            ShowPointsCheckbox.Enabled = ReferenceCurveObject.ResetVisible;
            ShowPointsCheckbox.Checked = ReferenceCurveObject.ShowPoints;
            ColourButton.BackColor = ReferenceCurveObject.LineColour;
            UpdateReferenceSettingControls();
        }
            
        #endregion

        /// <summary>
        /// Keeps a user-typed name and regenerates only names that are empty or start with "Eq: ",
        /// "Template: " or "File: " (compared case-insensitively). For example, a file curve loaded
        /// from a file whose name without extension is feeder becomes "File: feeder". An equation
        /// curve with only the operate part enabled and A=0.14, B=0, P=0.02 becomes "Eq: A=0.14 B=0
        /// P=0.02".
        /// </summary>
        private void SetReferenceCurveName(ReferenceCurveClass ReferenceCurve)
        {
            string available_name=ReferenceCurve.CurveName;
            if (string.IsNullOrEmpty(available_name) || available_name.ToUpper().StartsWith("EQ: ") || available_name.ToUpper().StartsWith("TEMPLATE: ") || available_name.ToUpper().StartsWith("FILE: "))
            {
                if (ReferenceCurve.Mode.ActiveCurve is CurveFromFile)
                {
                    CurveFromFile file = ReferenceCurve.Mode.ActiveCurve as CurveFromFile;
                    available_name=string.Format("{0}: {1}", "File", System.IO.Path.GetFileNameWithoutExtension(file.FilePath));
                }
                else if (ReferenceCurve.Mode.ActiveCurve is CurveFromTemplate)
                {
                    CurveFromTemplate template = ReferenceCurve.Mode.ActiveCurve as CurveFromTemplate;
                    available_name = string.Format("{0}: {1}", "Template", template.Template);
                }
                else if (ReferenceCurve.Mode.ActiveCurve is CurveFromStandardEquation)
                {
                    CurveFromStandardEquation equation = ReferenceCurve.Mode.ActiveCurve as CurveFromStandardEquation;
                    available_name = "Eq:";
                    if (equation.OperateEnabled)
                    { available_name += string.Format(" A={0} B={1} P={2}", equation.A, equation.B, equation.P); }
                    if (equation.ResetEnabled)
                    { available_name += string.Format(" R={0} T={1}", equation.R, equation.T); }
                }
            }
            CurveNameTextBox.Text = available_name;
            // The text box assignment above also raises TextChanged, which stores the same value
            // and refreshes the group caption.
            ReferenceCurveObject.CurveName = available_name;
        }

        #region Control Events

        /// <summary>
        /// The dialog opens on the current colour, and the button and object change only when it
        /// returns OK.
        /// </summary>
        private void ColourButton_Click(object sender, EventArgs e)
        {
            ColorDialog Colour=new ColorDialog();
            Colour.FullOpen = true;
            Colour.Color = ReferenceCurveObject.LineColour;
            if (Colour.ShowDialog() == DialogResult.OK)
            {
                ColourButton.BackColor = Colour.Color;
                ReferenceCurveObject.LineColour=Colour.Color;
                ReferenceCurveObject.LineColour = Colour.Color;
            }
        }


        /// <summary>
        /// Only flags the curve and disables this whole control so it takes no further edits; it
        /// does not remove the curve from any list itself.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Delete Curve?", "Confirm Delete Curve", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ReferenceCurveObject.MarkForDeletion = true;
                this.Enabled = false;
            }
        }


        private void FileSelectionTextBox_Click(object sender, EventArgs e)
        {
            AddCurve FileSelector = new AddCurve(ReferenceCurveObject.Mode, ReferenceCurveObject.Mode.ActiveCurve);
            if (FileSelector.ShowDialog() == DialogResult.OK)
            {
                ReferenceCurveObject.Mode.ActiveCurve = FileSelector.SelectedCurve;                
                UpdateReferenceSettingControls();
            }
            FileSelector.Dispose();
        }

        /// <summary>
        /// Treats a section as usable only when the mode allows it and the active curve has at
        /// least two points there. For example, a reset curve with a single point leaves the reset
        /// label, checkbox, view button and grading box disabled.
        /// </summary>
        public void UpdateReferenceSettingControls()
        {

            bool has_reset_curve_points = ReferenceCurveObject.Mode.AllowResetCurve && ReferenceCurveObject.Mode.ActiveCurve.ResetCurvePoints.Count > 1;
            bool has_operate_curve_points = ReferenceCurveObject.Mode.AllowOperateCurve && ReferenceCurveObject.Mode.ActiveCurve.OperateCurvePoints.Count > 1;


            // Runs before CurveName is read back below, so the text box shows the regenerated
            // name.
            SetReferenceCurveName(ReferenceCurveObject);

            #region Operate Curve Controls
            operateCurveLabel.Enabled=has_operate_curve_points;
            ShowCurveCheckbox.Enabled = has_operate_curve_points;
            ViewPointsButton.Enabled = has_operate_curve_points;
            #endregion

            #region Reset Curve Controls
            resetCurveLabel.Enabled = has_reset_curve_points;
            ShowResetCurveCheckBox.Enabled = has_reset_curve_points;
            ViewResetPointsButton.Enabled = has_reset_curve_points;
            #endregion
            

            // Setting Checked to its current value raises no CheckedChanged, so the visibility
            // handlers that call this method do not loop back into it.
            ShowPointsCheckbox.Enabled = true;
            ShowPointsCheckbox.Checked = ReferenceCurveObject.ShowPoints;
            ShowCurveCheckbox.Checked = ReferenceCurveObject.OperateVisible;
            ShowResetCurveCheckBox.Checked = ReferenceCurveObject.ResetVisible;
            ColourButton.BackColor = ReferenceCurveObject.LineColour;
            CurveNameTextBox.Text = ReferenceCurveObject.CurveName;

            #region Multiplier
            // Assigning Value outside the designer range of 0.01 to 100 throws. Each assignment
            // also raises ValueChanged, which writes the same number back into the mode.
            if (ReferenceCurveObject.Mode is ICurveTimeMultiplierSettings)
            {
                multiplierLabel.Enabled = MultiplierValue.Enabled = has_operate_curve_points;
                MultiplierValue.Value = Convert.ToDecimal(((ICurveTimeMultiplierSettings)ReferenceCurveObject.Mode).OperateTimeMultiplier);
            }
            else
            {
                multiplierLabel.Enabled = MultiplierValue.Enabled = false;
            }
            #endregion 

            #region Grading Settings
            // The grading boxes accept whole numbers from -10000 to 10000. A mode value outside
            // that range throws on assignment.
            if (ReferenceCurveObject.Mode is ICurveGradingSettings)
            {

                resetGradingLabel.Enabled = has_reset_curve_points;
                resetGradingNumericUpDown.Enabled = has_reset_curve_points;
                resetGradingNumericUpDown.Value = Convert.ToDecimal(((ICurveGradingSettings)ReferenceCurveObject.Mode).ResetGradingMs);
                operateGradingLabel.Enabled = has_operate_curve_points;
                operateGradingNumericUpDown.Enabled = has_operate_curve_points;
                operateGradingNumericUpDown.Value = Convert.ToDecimal(((ICurveGradingSettings)ReferenceCurveObject.Mode).OperateGradingMs);
            }
            else
            {
                resetGradingNumericUpDown.Enabled = false;
                resetGradingLabel.Enabled = false;
                operateGradingNumericUpDown.Enabled = false;
                operateGradingLabel.Enabled = false;
            }
            #endregion

        }

        /// <summary>
        /// Runs on every keystroke, so the object's name and the "Curve: " group caption always
        /// match the box.
        /// </summary>
        private void CurveNameTextBox_TextChanged(object sender, EventArgs e)
        {
            ReferenceCurveObject.CurveName = CurveNameTextBox.Text;
            groupBox1.Text = "Curve: " + CurveNameTextBox.Text;
        }

       
        /// <summary>
        /// Resyncs because showing or hiding the operate curve can change what the rest of the
        /// controls display.
        /// </summary>
        private void ShowCurveCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            ReferenceCurveObject.OperateVisible = ShowCurveCheckbox.Checked;
            UpdateReferenceSettingControls();
        }


        /// <summary>
        /// Only stores the flag and does not resync the other controls.
        /// </summary>
        private void ShowPointsCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            ReferenceCurveObject.ShowPoints = ShowPointsCheckbox.Checked;
     
        }

        /// <summary>
        /// Copies each operate point, keeping X and passing Y through the mode's
        /// ApplySettingsToOperatePoint. The stored curve is left unchanged. The multiplier and
        /// grading are also passed on separately so the window can show them, with defaults of 1.0
        /// and 0 when the mode has no such settings.
        /// </summary>
        private void ViewPointsButton_Click(object sender, EventArgs e)
        {
            PointList operate_curve_points= new PointList();
            foreach (GraphPoint point in ReferenceCurveObject.Mode.ActiveCurve.OperateCurvePoints)
            {
                operate_curve_points.Add(new GraphPoint(point.X, ReferenceCurveObject.Mode.ApplySettingsToOperatePoint(point.Y)));
            }
            double grading_margin = 0;
            double time_multiplier = 1.0;
            if (ReferenceCurveObject.Mode is ICurveGradingSettings)
            {
                grading_margin = ((ICurveGradingSettings)ReferenceCurveObject.Mode).OperateGradingMs;
            }
            if (ReferenceCurveObject.Mode is ICurveTimeMultiplierSettings)
            {
                time_multiplier = ((ICurveTimeMultiplierSettings)ReferenceCurveObject.Mode).OperateTimeMultiplier;
            }
            
            ShowPoints show_operate_points = new ShowPoints(operate_curve_points,time_multiplier, grading_margin,ReferenceCurveObject.CurveName);
            show_operate_points.Show();
        }

        /// <summary>
        /// When the mode lacks the interface the input is disabled by
        /// UpdateReferenceSettingControls, and this check keeps any value it raises from being
        /// stored.
        /// </summary>
        private void MultiplierValue_ValueChanged(object sender, EventArgs e)
        {
            if (ReferenceCurveObject.Mode is ICurveTimeMultiplierSettings)
            {
                ((ICurveTimeMultiplierSettings)ReferenceCurveObject.Mode).OperateTimeMultiplier = Convert.ToDouble(MultiplierValue.Value);
            }
        }

        /// <summary>
        /// The decimal in the box is converted to double milliseconds and stored directly on the
        /// mode.
        /// </summary>
        private void operateGradingNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (ReferenceCurveObject.Mode is ICurveGradingSettings)
            {
                ((ICurveGradingSettings)ReferenceCurveObject.Mode).OperateGradingMs = Convert.ToDouble(operateGradingNumericUpDown.Value);            
            }
        }

        /// <summary>
        /// Same as the operate grading handler, but it writes the reset grading value.
        /// </summary>
        private void resetGradingNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (ReferenceCurveObject.Mode is ICurveGradingSettings)
            {
                ((ICurveGradingSettings)ReferenceCurveObject.Mode).ResetGradingMs = Convert.ToDouble(resetGradingNumericUpDown.Value);
            }
        }

       /// <summary>
       /// Stores reset-curve visibility, then resyncs the controls the same way the operate
       /// checkbox does.
       /// </summary>
       private void ShowResetCurveCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ReferenceCurveObject.ResetVisible = ShowResetCurveCheckBox.Checked;
            UpdateReferenceSettingControls();
        }

        /// <summary>
        /// Mirrors the operate view but reads only ResetGradingMs, so the multiplier shown stays
        /// 1.0 even when the mode has one.
        /// </summary>
        private void ViewResetPointsButton_Click(object sender, EventArgs e)
        {
            PointList reset_curve_points = new PointList();
            foreach (GraphPoint point in ReferenceCurveObject.Mode.ActiveCurve.ResetCurvePoints)
            {
                reset_curve_points.Add(new GraphPoint(point.X, ReferenceCurveObject.Mode.ApplySettingsToResetPoint(point.Y)));
            }
            double grading_margin = 0;
            double time_multiplier = 1.0;
            if (ReferenceCurveObject.Mode is ICurveGradingSettings)
            {
                grading_margin = ((ICurveGradingSettings)ReferenceCurveObject.Mode).ResetGradingMs;
            }
            ShowPoints show_operate_points = new ShowPoints(reset_curve_points, time_multiplier, grading_margin, ReferenceCurveObject.CurveName);
            show_operate_points.Show();
        }

        #endregion

        
    }
}
