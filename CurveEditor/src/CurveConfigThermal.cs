namespace CurveEditor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using GraphControl;

    /// <summary>
    /// A user control class for a Thermal Curve Configuration. 
    /// </summary>
    public class CurveConfigThermal : UserControl
    {
        // 100 minutes is a valid default Tauh and used by RED500 design.
        // Also used when a .Prinoro file is imported to create a .pts file.
        public static readonly double DefaultCurveTauh = 100;

        /// <summary>
        /// While true, changing Tauh updates the control without raising
        /// CurvePointsRequireUpdateEvent.
        /// </summary>
        private bool m_InhibitCurveUpdateEvent;
        private IContainer components;
        private Label label3;
        private NumericUpDown NumericUpDownTauh;
        private GroupBox GroupBoxCurveSettings;

        /// <summary>
        /// The Thermal curve parameter τh has been updated.
        /// </summary>
        public event CurvePointsRequireUpdateEventHandler CurvePointsRequireUpdateEvent;
        
        /// <summary>
        /// Creates a user control with thermal curve configuration settings.
        /// </summary>
        /// <param name="Tauh">The heating parameter of a thermal curve equation.</param>
        public CurveConfigThermal(double Tauh)
        {
            InitializeComponent();
            // This fires the update event, but during construction nothing can be subscribed yet.
            this.Tauh = Tauh;
        }

        /// <summary>
        /// Creates a user control with thermal curve configuration settings.
        /// </summary>
        public CurveConfigThermal()
            : this(DefaultCurveTauh)
        {
        }


        /// <summary>
        /// Configures all not user controlled settings to default values.
        /// </summary>
        public void DefaultSettings()
        {
            // The caller's inhibit state is saved and restored so that a caller who inhibited
            // events stays inhibited.
            bool bInhibitCurveUpdateEvent = m_InhibitCurveUpdateEvent;

            // Disable the retrigger curve update event.
            m_InhibitCurveUpdateEvent = true;

            this.Tauh = DefaultCurveTauh;

            // Reset internal state.
            m_InhibitCurveUpdateEvent = bInhibitCurveUpdateEvent;

            // Generate the correct template points.
            this.CurvePointsRequireUpdateEventFire();
        }

        /// <summary>
        /// Determines if the curve configuration has valid data in the configuration.
        /// </summary>
        public bool ValidCurveSettings()
        {
            return true;
        }


        /// <summary>
        /// Heating element of thermal curve Tauh property.
        /// </summary>
        public double Tauh
        {
            get
            {
                return Convert.ToDouble(this.NumericUpDownTauh.Value);
            }
            set
            {
                // Update curve template with this.
                decimal ConvertedValue = Math.Max(
                    Convert.ToDecimal(value),
                    this.NumericUpDownTauh.Minimum);
                ConvertedValue = Math.Min(ConvertedValue, this.NumericUpDownTauh.Maximum);

                // Update control.
                this.NumericUpDownTauh.Value = ConvertedValue;

                // Regenerate curve.
                this.CurvePointsRequireUpdateEventFire();
            }
        }

        /// <summary>
        /// Calls the event function when the curve update process is ready to take place.
        /// </summary>
        private void CurvePointsRequireUpdateEventFire()
        {
            // Abort if curve event update disabled.
            if (m_InhibitCurveUpdateEvent) return;

            // Raise update event.
            EventArgs eventargs = new EventArgs();
            if (CurvePointsRequireUpdateEvent != null)
            {
                CurvePointsRequireUpdateEvent(this, eventargs);
            }

        }

        /// <summary>
        /// Sets the changed Tauh property.
        /// </summary>
        private void NumericUpDownTauh_ValueChanged(object sender, EventArgs e)
        {
            // Writing back the same value does not raise ValueChanged again, so this does not
            // recurse. It routes user edits through the setter so that the update event fires.
            this.Tauh = Convert.ToDouble(this.NumericUpDownTauh.Value);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls of the user control.
        /// </summary>
        private void InitializeComponent()
        {
            this.label3 = new Label();
            this.NumericUpDownTauh = new NumericUpDown();
            this.GroupBoxCurveSettings = new GroupBox();
            ((ISupportInitialize)(this.NumericUpDownTauh)).BeginInit();
            this.GroupBoxCurveSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(6, 16);
            this.label3.Name = "label3";
            this.label3.Size = new Size(153, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "τh Heating Constant (Minutes):";
            // 
            // NumericUpDownTauh
            // 
            this.NumericUpDownTauh.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.NumericUpDownTauh.DecimalPlaces = 1;
            this.NumericUpDownTauh.Location = new Point(178, 14);
            this.NumericUpDownTauh.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.NumericUpDownTauh.Minimum = new decimal(new int[] { 5, 0, 0, 65536 });
            this.NumericUpDownTauh.Name = "NumericUpDownTauh";
            this.NumericUpDownTauh.Size = new Size(117, 20);
            this.NumericUpDownTauh.TabIndex = 10;
            this.NumericUpDownTauh.ThousandsSeparator = true;
            this.NumericUpDownTauh.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.NumericUpDownTauh.ValueChanged += new EventHandler(this.NumericUpDownTauh_ValueChanged);
            // 
            // GroupBoxCurveSettings
            // 
            this.GroupBoxCurveSettings.Controls.Add(this.NumericUpDownTauh);
            this.GroupBoxCurveSettings.Controls.Add(this.label3);
            this.GroupBoxCurveSettings.Dock = DockStyle.Top;
            this.GroupBoxCurveSettings.Location = new Point(0, 0);
            this.GroupBoxCurveSettings.Name = "GroupBoxCurveSettings";
            this.GroupBoxCurveSettings.Size = new Size(301, 48);
            this.GroupBoxCurveSettings.TabIndex = 1;
            this.GroupBoxCurveSettings.TabStop = false;
            this.GroupBoxCurveSettings.Text = "Curve Settings";
            // 
            // CurveConfigThermal
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.GroupBoxCurveSettings);
            this.Name = "CurveConfigThermal";
            this.Size = new Size(301, 54);
            ((ISupportInitialize)(this.NumericUpDownTauh)).EndInit();
            this.GroupBoxCurveSettings.ResumeLayout(false);
            this.GroupBoxCurveSettings.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
