/*
 * Binds one ReferenceCurveClass to a row of WinForms inputs. The constructor copies the object's
 * name, visibility, colour, multiplier and gradings into the controls, and each handler writes the
 * edited value straight back into that same object. Changing the multiplier or a grading, or
 * picking a curve file, rebuilds the displayed operate and reset points from the source curve
 * points in AddOrUpdateScaledPointsOnGraph. The instantaneous operate time, step size and maximum
 * operate level are kept only to hand to AddCurve when a file is chosen.
 */
using System;
using System.Windows.Forms;
using GraphControl;

namespace CurveEditor
{
    public partial class ReferenceCurveControl : UserControl
    {
        /// <summary>
        /// Shared with the caller: the handlers mutate this object in place rather than a copy.
        /// </summary>
        public ReferenceCurveClass ReferenceCurveObject;
        private double InstOpTimeInMs;
        private double StepSize = .02;
        private double MaxOperateLevel = 20;

        /// <summary>
        /// ReferenceCurveObject must be assigned before the controls are filled in, because setting
        /// their values fires the handlers wired in InitializeComponent, and those dereference it.
        /// </summary>
        public ReferenceCurveControl(ReferenceCurveClass CurveObject, double InstOpTime, double StepSize, double MaxOperateLevel)
        {
            ReferenceCurveObject = CurveObject;
            InitializeComponent();
            
            CurveNameTextBox.Text = ReferenceCurveObject.OperateCurve.Name;
            ShowCurveCheckbox.Checked = ReferenceCurveObject.OperateCurve.IsVisible;
            ShowResetCurveCheckBox.Checked = ReferenceCurveObject.ResetCurve.IsVisible;
            // Points checkbox availability follows operate visibility only here; afterwards the
            // show-curve handlers can enable it but never disable it.
            ShowPointsCheckbox.Enabled = ReferenceCurveObject.OperateCurve.IsVisible;
            ShowPointsCheckbox.Checked = ReferenceCurveObject.OperateCurve.ShowPointMarkers;
            ColourButton.BackColor = ReferenceCurveObject.OperateCurve.LineColour;
            // A changed Value fires MultiplierValue_ValueChanged, which rebuilds the scaled
            // points. A multiplier or grading outside the range set in InitializeComponent makes
            // the setter throw ArgumentOutOfRangeException.
            MultiplierValue.Value = Convert.ToDecimal(ReferenceCurveObject.Multiplier);
            operateGradingNumericUpDown.Value = Convert.ToDecimal(ReferenceCurveObject.OperateGrading);
            resetGradingNumericUpDown.Value = Convert.ToDecimal(ReferenceCurveObject.ResetGrading);
            InstOpTimeInMs = InstOpTime;
            this.StepSize = StepSize;
            this.MaxOperateLevel = MaxOperateLevel;
        }

        public void SetReferenceCurveName(string CurveName)
        {
            CurveNameTextBox.Text = CurveName;
        }

        /// <summary>
        /// One colour is applied to both the operate and reset curves; cancelling the dialog leaves
        /// everything unchanged.
        /// </summary>
        private void ColourButton_Click(object sender, EventArgs e)
        {
            ColorDialog cDlg = new ColorDialog();
            cDlg.FullOpen = true;
            cDlg.Color = ReferenceCurveObject.OperateCurve.LineColour;
            if (cDlg.ShowDialog() == DialogResult.OK)
            {
                ColourButton.BackColor = cDlg.Color;
                ReferenceCurveObject.OperateCurve.LineColour = cDlg.Color;
                ReferenceCurveObject.ResetCurve.LineColour = cDlg.Color;
            }
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // Deletion only sets MarkForDeletion and disables this control; the object stays in
            // place here.
            if (MessageBox.Show("Delete Curve?", "Confirm Delete Curve", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                ReferenceCurveObject.MarkForDeletion = true;
                this.Enabled = false;
            }
        }

        private void FileSelectionTextBox_Click(object sender, EventArgs e)
        {
            // AddCurve is given the existing CurveObject to load into, plus the stored generation
            // settings.
            AddCurve crvFile = new AddCurve(ReferenceCurveObject.CurveObject, InstOpTimeInMs, StepSize, MaxOperateLevel);
            if (crvFile.LoadCurve())
            {
                // Nothing here runs when LoadCurve returns false, so the name and enabled state
                // stay as they were.
                ReferenceCurveObject.OperateCurve.Name = ReferenceCurveObject.CurveObject.DisplayName;
                SetOperateAndResetControlVisibility();
                // Writing the text box fires CurveNameTextBox_TextChanged, which also refreshes
                // the group box title.
                SetReferenceCurveName(ReferenceCurveObject.OperateCurve.Name);
            }
            crvFile.Dispose();


            // Runs even when loading failed or was cancelled, so the points are rebuilt from
            // whatever CurveObject currently holds.
            AddOrUpdateScaledPointsOnGraph();
        }

        /// <summary>
        /// Each operate control is enabled by ContainsOperateCurve and each reset control by
        /// ContainsResetCurve, so a file holding only one curve greys out the other row.
        /// </summary>
        public void SetOperateAndResetControlVisibility()
        {
            operateCurveLabel.Enabled = ReferenceCurveObject.CurveObject.ContainsOperateCurve;
            operateGradingLabel.Enabled = ReferenceCurveObject.CurveObject.ContainsOperateCurve;
            operateGradingNumericUpDown.Enabled = ReferenceCurveObject.CurveObject.ContainsOperateCurve;
            multiplierLabel.Enabled = ReferenceCurveObject.CurveObject.ContainsOperateCurve;
            MultiplierValue.Enabled = ReferenceCurveObject.CurveObject.ContainsOperateCurve;
            ShowCurveCheckbox.Enabled = ReferenceCurveObject.CurveObject.ContainsOperateCurve;
            ViewPointsButton.Enabled = ReferenceCurveObject.CurveObject.ContainsOperateCurve;

            resetCurveLabel.Enabled = ReferenceCurveObject.CurveObject.ContainsResetCurve;
            resetGradingLabel.Enabled = ReferenceCurveObject.CurveObject.ContainsResetCurve;
            resetGradingNumericUpDown.Enabled = ReferenceCurveObject.CurveObject.ContainsResetCurve;
            ShowResetCurveCheckBox.Enabled = ReferenceCurveObject.CurveObject.ContainsResetCurve;
            ViewResetPointsButton.Enabled = ReferenceCurveObject.CurveObject.ContainsResetCurve;
        }

        private void CurveNameTextBox_TextChanged(object sender, EventArgs e)
        {
            ReferenceCurveObject.OperateCurve.Name = CurveNameTextBox.Text;
            this.groupBox1.Text = "Curve: " + CurveNameTextBox.Text;
        }

        private void ShowCurveCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // Operate visibility also drives its legend entry; the reset handler does not touch
            // the legend.
            ReferenceCurveObject.OperateCurve.IsVisible = ShowCurveCheckbox.Checked;
            ReferenceCurveObject.OperateCurve.ShowInLegend = ShowCurveCheckbox.Checked;
            if (ShowCurveCheckbox.Checked)
            {
                ShowPointsCheckbox.Enabled = true;
            }
        }

        private void ShowPointsCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            // The one checkbox sets markers on both curves.
            ReferenceCurveObject.OperateCurve.ShowPointMarkers = ShowPointsCheckbox.Checked;
            ReferenceCurveObject.ResetCurve.ShowPointMarkers = ShowPointsCheckbox.Checked;
        }

        private void ViewPointsButton_Click(object sender, EventArgs e)
        {
            // Passes the already scaled operate points together with the multiplier and grading
            // used to build them.
            ShowPoints points = new ShowPoints(ReferenceCurveObject.OperateCurve.Points, 
                ReferenceCurveObject.Multiplier,
                ReferenceCurveObject.OperateGrading,
                ReferenceCurveObject.CurveObject.DisplayName);
            points.Show();
        }

        private void MultiplierValue_ValueChanged(object sender, EventArgs e)
        {
            ReferenceCurveObject.Multiplier = Convert.ToDouble(MultiplierValue.Value);
            AddOrUpdateScaledPointsOnGraph();
        }

        /// <summary>
        /// Clears both lists first so repeated calls replace rather than append. X values are
        /// copied unchanged. Operate Y becomes (Y + grading/1000) * multiplier, e.g. Y 0.5, grading
        /// 100 ms, multiplier 2 gives (0.5 + 0.1) * 2 = 1.2. Reset Y only gets the grading offset,
        /// e.g. Y 0.5 with grading 100 gives 0.6.
        /// </summary>
        public void AddOrUpdateScaledPointsOnGraph()
        {
            ReferenceCurveObject.OperateCurve.Points.Clear();
            ReferenceCurveObject.ResetCurve.Points.Clear();
            foreach (GraphPoint point in ReferenceCurveObject.CurveObject.OperateCurvePoints)
            {
                double scaledYVal = point.Y;
                // Grading is a double, so the division by 1000 keeps fractions, e.g. 25 ms adds
                // 0.025.
                scaledYVal += (ReferenceCurveObject.OperateGrading / 1000);
                scaledYVal *= ReferenceCurveObject.Multiplier;

                ReferenceCurveObject.OperateCurve.Points.Add(point.X, scaledYVal);
            }
            foreach (GraphPoint point in ReferenceCurveObject.CurveObject.ResetCurvePoints)
            {
                double scaledYVal = point.Y;
                scaledYVal += (ReferenceCurveObject.ResetGrading / 1000);

                ReferenceCurveObject.ResetCurve.Points.Add(point.X, scaledYVal);
            }
        }

        private void operateGradingNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            // The decimal from the spinner is cast to double to match the grading field used in
            // the rebuild.
            ReferenceCurveObject.OperateGrading = (double)operateGradingNumericUpDown.Value;
            AddOrUpdateScaledPointsOnGraph();
        }

        private void resetGradingNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ReferenceCurveObject.ResetGrading = (double)resetGradingNumericUpDown.Value;
            AddOrUpdateScaledPointsOnGraph();
        }

        private void ShowResetCurveCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ReferenceCurveObject.ResetCurve.IsVisible = ShowResetCurveCheckBox.Checked;
            if (ShowResetCurveCheckBox.Checked)
            {
                ShowPointsCheckbox.Enabled = true;
            }
        }

        private void ViewResetPointsButton_Click(object sender, EventArgs e)
        {
            // Multiplier 1 is passed because reset points are never scaled by the multiplier.
            ShowPoints points = new ShowPoints(ReferenceCurveObject.ResetCurve.Points,
                1,
                ReferenceCurveObject.ResetGrading,
                ReferenceCurveObject.CurveObject.DisplayName);
            points.Show();
        }

    }
}
