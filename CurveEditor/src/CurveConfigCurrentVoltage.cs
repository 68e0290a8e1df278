/*
 * A user control that holds the numeric inputs for a current/voltage curve and keeps subscribers
 * informed when any of them changes. Each public property reads its NumericUpDown directly, and
 * its setter goes through ApplyValue, which clamps the value to the control's range and raises
 * CurvePointsRequireUpdateEvent unless m_InhibitCurveUpdateEvent is set. The control's
 * ValueChanged handlers route user edits back through those same setters. The point count is
 * derived as (max operate level - 1) / step size, and a red label appears when that count falls
 * outside the range 2 to 1600.
 */
using System;
using System.Windows.Forms;

namespace CurveEditor
{
    /// <summary>
    /// A custom dialog that incorporates controls for setting current/Voltage curve parameters, and also provides
    /// a method for validating those parameters.
    /// </summary>
    public partial class CurveConfigCurrentVoltage : UserControl
    {
        /// <summary>
        /// Defaults used by the parameterless constructor, DefaultSettings and the Default buttons;
        /// a level of 20 with a step of 0.02 gives (20 - 1) / 0.02 = 950 points.
        /// </summary>
        public static readonly double DefaultCurveMaxLevel = 20;
        public static readonly double DefaultCurveStepSize = .02;
        public static readonly int DefaultCurveInstOpTime = 20;
        public static readonly double DefaultCurveMaxMultiplier = 20;
        public static readonly double DefaultCurveOperateGradingMs = 0;
        public static readonly double DefaultCurveResetGradingMs = 0;
        public static readonly double DefaultCurveTimeMultiplier = 1;

        /// <summary>
        /// While true, CurvePointsRequireUpdateEventFire returns without raising, so several values
        /// can be applied as one change.
        /// </summary>
        private bool m_InhibitCurveUpdateEvent;

        /// <summary>
        /// Explicit accessors keep the handlers in this field so the fire method can invoke the
        /// combined delegate; it stays null until someone subscribes.
        /// </summary>
        private CurvePointsRequireUpdateEventHandler m_CurvePointsRequireUpdateEvent;
        public event CurvePointsRequireUpdateEventHandler CurvePointsRequireUpdateEvent
        {
            add { m_CurvePointsRequireUpdateEvent += value; }
            remove { m_CurvePointsRequireUpdateEvent -= value; }
        }

        public double MaxOperateLevel { get { return Convert.ToDouble(MaxOperateLevelValue.Value); } set { ApplyValue((Decimal)value, MaxOperateLevelValue); } }
        public double StepSize { get { return Convert.ToDouble(UnitIncrements.Value); } set { ApplyValue((Decimal)value, UnitIncrements); } }
        public int InstOpTime { get { return Convert.ToInt32(InstOpTimeValue.Value); } set { ApplyValue((Decimal)value, InstOpTimeValue); } }
        public double MaxTimeMultiplier { get { return Convert.ToDouble(maxTimeMultiplierNumericUpDown.Value); } set { ApplyValue((Decimal)value, maxTimeMultiplierNumericUpDown); } }
        public double OperateGradingMs { get { return Convert.ToDouble(gradingMarginNumericUpDown.Value); } set { ApplyValue((Decimal)value, this.gradingMarginNumericUpDown); } }
        public double ResetGradingMs { get { return Convert.ToDouble(resetGradingNumericUpDown.Value); } set { ApplyValue((Decimal)value, this.resetGradingNumericUpDown); } }
        public double TimeMultiplier { get { return Convert.ToDouble(timeMultiplierNumericUpDown.Value); } set { ApplyValue((Decimal)value, this.timeMultiplierNumericUpDown); } }

        public CurveConfigCurrentVoltage()
            : this(DefaultCurveMaxLevel, DefaultCurveStepSize, DefaultCurveInstOpTime, DefaultCurveMaxMultiplier, DefaultCurveOperateGradingMs, DefaultCurveResetGradingMs, DefaultCurveTimeMultiplier)
        {
        }

        /// <summary>
        /// InstOpTime is accepted as a double here and converted to decimal before it reaches the
        /// control.
        /// </summary>
        public CurveConfigCurrentVoltage(double ExistingMaxLevel, double ExistingStepSize, double ExistingInstOpTime, double ExistingMaxMultiplier, double ExistingOperateGradingMs, double ExistingResetGradingMs, double ExistingTimeMultiplier)
        {
            // This must run first: it creates the controls, sets their ranges and wires their
            // ValueChanged handlers. The assignments below trigger those handlers, but no
            // subscriber can exist yet.
            this.InitializeComponent();
            try
            {
                this.TimeMultiplier = ExistingTimeMultiplier;
                this.OperateGradingMs = ExistingOperateGradingMs;
                this.ResetGradingMs = ExistingResetGradingMs;
                // Only the lower bound is checked here, so a step of 0.005 is replaced by the
                // minimum of 0.01.
                if (ExistingStepSize >= (Double)this.UnitIncrements.Minimum)
                    this.UnitIncrements.Value = Convert.ToDecimal(ExistingStepSize);
                else
                    this.UnitIncrements.Value = this.UnitIncrements.Minimum;
                if (ExistingMaxLevel >= (Double)this.MaxOperateLevelValue.Minimum)
                    this.MaxOperateLevelValue.Value = Convert.ToDecimal(ExistingMaxLevel);
                else
                    this.MaxOperateLevelValue.Value = this.MaxOperateLevelValue.Minimum;
                if (ExistingInstOpTime >= (Double)this.InstOpTimeValue.Minimum)
                    this.InstOpTimeValue.Value = Convert.ToDecimal(ExistingInstOpTime);
                else
                    this.InstOpTimeValue.Value = this.InstOpTimeValue.Minimum;
                if (ExistingMaxMultiplier >= (Double)this.maxTimeMultiplierNumericUpDown.Minimum)
                    this.maxTimeMultiplierNumericUpDown.Value = Convert.ToDecimal(ExistingMaxMultiplier);
                else
                    this.maxTimeMultiplierNumericUpDown.Value = this.maxTimeMultiplierNumericUpDown.Minimum;
            }
            catch (Exception exc)
            {
                // The message is written to the console, and any assignments after the one that
                // threw keep their designer values.
                Console.WriteLine(exc.Message);
            }
            // The count label and warning are refreshed from the values that ended up in the
            // controls.
            this.WarnIfNumberOfPointsIncorrect();
        }

        public void DefaultSettings()
        {
            // The old state is saved and restored rather than cleared, so a caller that had
            // already inhibited events stays inhibited. The single fire at the end is then
            // suppressed as well.
            bool ExistingInhibitState = m_InhibitCurveUpdateEvent;
            m_InhibitCurveUpdateEvent = true;
            this.MaxOperateLevel = DefaultCurveMaxLevel;
            this.StepSize = DefaultCurveStepSize;
            this.InstOpTime = DefaultCurveInstOpTime;
            this.MaxTimeMultiplier = DefaultCurveMaxMultiplier;
            this.OperateGradingMs = DefaultCurveOperateGradingMs;
            this.ResetGradingMs = DefaultCurveResetGradingMs;
            this.TimeMultiplier = DefaultCurveTimeMultiplier;
            m_InhibitCurveUpdateEvent = ExistingInhibitState;
            this.CurvePointsRequireUpdateEventFire();
        }

        /// <summary>
        /// Settings are valid when the derived count is above 1 and at most 1600; the count itself
        /// is discarded here.
        /// </summary>
        public bool ValidCurveSettings()
        {
            decimal Ignored;
            bool Ok = true;
            Ok &= !this.CurveSettingsDefineTooManyPoints(out Ignored);
            Ok &= !this.CurveSettingsDefineTooFewPoints(out Ignored);
            return Ok;
        }

        public void MakeResetSettingsInvisible()
        {
            // Only the group is hidden; ResetGradingMs can still be read and set.
            this.resetCurveGroupBox.Visible = false;
        }

        /// <summary>
        /// Clamping first keeps NumericUpDown from rejecting out-of-range values; for example, 30
        /// applied to UnitIncrements (maximum 1) becomes 1. The event fires even when the value did
        /// not change.
        /// </summary>
        private void ApplyValue(Decimal Value, NumericUpDown Control)
        {
            Value = Math.Min(Value, Control.Maximum);
            Value = Math.Max(Value, Control.Minimum);
            Control.Value = Value;
            this.CurvePointsRequireUpdateEventFire();
        }

        private void CurvePointsRequireUpdateEventFire()
        {
            if (m_InhibitCurveUpdateEvent) { return; }
            System.EventArgs e = new System.EventArgs();
            if (this.m_CurvePointsRequireUpdateEvent != null) { this.m_CurvePointsRequireUpdateEvent(this, e); }
        }

        private void WarnIfNumberOfPointsIncorrect()
        {
            // The label is hidden first so it shows only when a check fails. The count shown comes
            // from the last check that ran and is rounded up, so 19 / 0.03 = 633.33 is shown as
            // 634.
            WarningLabel.Visible = false;
            decimal NumberOfPoints;
            if (this.CurveSettingsDefineTooManyPoints(out NumberOfPoints))
            {
                WarningLabel.Text = "Maximum number of points is 1600";
                WarningLabel.Visible = true;
            }
            else if (this.CurveSettingsDefineTooFewPoints(out NumberOfPoints))
            {
                WarningLabel.Text = "Minimum number of points is 2";
                WarningLabel.Visible = true;
            }
            CurvePointsLabel.Text = "Number of Curve Points: " + Math.Ceiling(NumberOfPoints).ToString();
        }

        private bool CurveSettingsDefineTooFewPoints(out decimal NumberOfPoints)
        {
            // The count is recomputed through the too-many check, and that check's result is
            // ignored. For example, 1.02 with a step of 0.02 gives exactly 1 point, which counts
            // as too few.
            this.CurveSettingsDefineTooManyPoints(out NumberOfPoints);
            return NumberOfPoints <= 1;
        }

        private bool CurveSettingsDefineTooManyPoints(out decimal NumberOfPoints)
        {
            bool TooMany = false;
            // With a level of 20, a step of 0.01 gives 1900 points, which exceeds 1600. The step's
            // minimum of 0.01 keeps the divisor non-zero.
            NumberOfPoints = (MaxOperateLevelValue.Value - 1) / UnitIncrements.Value;
            TooMany = NumberOfPoints > 1600;
            return TooMany;
        }

        private void UnitIncrements_ValueChanged(object sender, EventArgs e)
        {
            // The step enters the point count, so the label is refreshed before subscribers are
            // told.
            WarnIfNumberOfPointsIncorrect();
            this.CurvePointsRequireUpdateEventFire();
        }

        private void MaxOperateLevel_ValueChanged(object sender, EventArgs e)
        {
            WarnIfNumberOfPointsIncorrect();
            // Reassigning through the property makes ApplyValue raise the update event. The value
            // is already in range, and NumericUpDown does not raise ValueChanged for an unchanged
            // value, so this does not recurse.
            MaxOperateLevel = Convert.ToDouble(((NumericUpDown)sender).Value);
        }

        private void InstOpTimeValue_ValueChanged(object sender, EventArgs e)
        {
            // The instantaneous operate time does not enter the point count, so only the
            // notification path runs.
            InstOpTime = Convert.ToInt32(((NumericUpDown)sender).Value);
        }

        private void gradingMarginNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            OperateGradingMs = Convert.ToDouble(((NumericUpDown)sender).Value);
        }

        private void timeMultiplierNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            TimeMultiplier = Convert.ToDouble(((NumericUpDown)sender).Value);
        }

        private void resetGradingNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            ResetGradingMs = Convert.ToDouble(((NumericUpDown)sender).Value);
        }

        private void defaultGradingMarginButton_Click(object sender, EventArgs e)
        {
            // Going through the property also triggers the control's ValueChanged handler when the
            // value changes. Subscribers are then notified once from the handler's nested call and
            // once from this outer call.
            OperateGradingMs = DefaultCurveOperateGradingMs;
        }

        private void defaultTimeMultiplierButton_Click(object sender, EventArgs e)
        {
            TimeMultiplier = DefaultCurveTimeMultiplier;
        }

        private void defaultResetGradingMarginButton_Click(object sender, EventArgs e)
        {
            ResetGradingMs = DefaultCurveResetGradingMs;
        }
    }
}
