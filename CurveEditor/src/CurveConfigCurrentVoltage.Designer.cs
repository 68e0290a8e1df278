namespace CurveEditor
{
    partial class CurveConfigCurrentVoltage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.GroupBoxCurveSettings = new System.Windows.Forms.GroupBox();
            this.WarningLabel = new System.Windows.Forms.Label();
            this.CurvePointsLabel = new System.Windows.Forms.Label();
            this.maxTimeMultiplierNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.MaxOperateLevelValue = new System.Windows.Forms.NumericUpDown();
            this.InstOpTimeValue = new System.Windows.Forms.NumericUpDown();
            this.UnitIncrements = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.resetCurveGroupBox = new System.Windows.Forms.GroupBox();
            this.defaultResetGradingMarginButton = new System.Windows.Forms.Button();
            this.resetGradingNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.operateCurveGroupBox = new System.Windows.Forms.GroupBox();
            this.defaultTimeMultiplierButton = new System.Windows.Forms.Button();
            this.defaultGradingMarginButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.gradingMarginNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.timeMultiplierNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.GroupBoxCurveSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.maxTimeMultiplierNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaxOperateLevelValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InstOpTimeValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnitIncrements)).BeginInit();
            this.resetCurveGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resetGradingNumericUpDown)).BeginInit();
            this.operateCurveGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradingMarginNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeMultiplierNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // GroupBoxCurveSettings
            // 
            this.GroupBoxCurveSettings.Controls.Add(this.WarningLabel);
            this.GroupBoxCurveSettings.Controls.Add(this.CurvePointsLabel);
            this.GroupBoxCurveSettings.Controls.Add(this.maxTimeMultiplierNumericUpDown);
            this.GroupBoxCurveSettings.Controls.Add(this.MaxOperateLevelValue);
            this.GroupBoxCurveSettings.Controls.Add(this.InstOpTimeValue);
            this.GroupBoxCurveSettings.Controls.Add(this.UnitIncrements);
            this.GroupBoxCurveSettings.Controls.Add(this.label3);
            this.GroupBoxCurveSettings.Controls.Add(this.label4);
            this.GroupBoxCurveSettings.Controls.Add(this.label2);
            this.GroupBoxCurveSettings.Controls.Add(this.label1);
            this.GroupBoxCurveSettings.Dock = System.Windows.Forms.DockStyle.Top;
            this.GroupBoxCurveSettings.Location = new System.Drawing.Point(0, 0);
            this.GroupBoxCurveSettings.Name = "GroupBoxCurveSettings";
            this.GroupBoxCurveSettings.Size = new System.Drawing.Size(301, 176);
            this.GroupBoxCurveSettings.TabIndex = 0;
            this.GroupBoxCurveSettings.TabStop = false;
            this.GroupBoxCurveSettings.Text = "Curve Settings";
            // 
            // WarningLabel
            // 
            this.WarningLabel.AutoSize = true;
            this.WarningLabel.ForeColor = System.Drawing.Color.Red;
            this.WarningLabel.Location = new System.Drawing.Point(6, 141);
            this.WarningLabel.Name = "WarningLabel";
            this.WarningLabel.Size = new System.Drawing.Size(169, 13);
            this.WarningLabel.TabIndex = 18;
            this.WarningLabel.Text = "Maximum number of points is 1600";
            // 
            // CurvePointsLabel
            // 
            this.CurvePointsLabel.AutoSize = true;
            this.CurvePointsLabel.Location = new System.Drawing.Point(6, 119);
            this.CurvePointsLabel.Name = "CurvePointsLabel";
            this.CurvePointsLabel.Size = new System.Drawing.Size(70, 13);
            this.CurvePointsLabel.TabIndex = 17;
            this.CurvePointsLabel.Text = "Curve Points:";
            // 
            // maxTimeMultiplierNumericUpDown
            // 
            this.maxTimeMultiplierNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.maxTimeMultiplierNumericUpDown.DecimalPlaces = 2;
            this.maxTimeMultiplierNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.maxTimeMultiplierNumericUpDown.Location = new System.Drawing.Point(178, 92);
            this.maxTimeMultiplierNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.maxTimeMultiplierNumericUpDown.Name = "maxTimeMultiplierNumericUpDown";
            this.maxTimeMultiplierNumericUpDown.Size = new System.Drawing.Size(117, 20);
            this.maxTimeMultiplierNumericUpDown.TabIndex = 16;
            this.maxTimeMultiplierNumericUpDown.ThousandsSeparator = true;
            this.maxTimeMultiplierNumericUpDown.Value = new decimal(new int[] {
            16,
            0,
            0,
            65536});
            // 
            // MaxOperateLevelValue
            // 
            this.MaxOperateLevelValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MaxOperateLevelValue.DecimalPlaces = 3;
            this.MaxOperateLevelValue.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.MaxOperateLevelValue.Location = new System.Drawing.Point(178, 66);
            this.MaxOperateLevelValue.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.MaxOperateLevelValue.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.MaxOperateLevelValue.Name = "MaxOperateLevelValue";
            this.MaxOperateLevelValue.Size = new System.Drawing.Size(117, 20);
            this.MaxOperateLevelValue.TabIndex = 14;
            this.MaxOperateLevelValue.ThousandsSeparator = true;
            this.MaxOperateLevelValue.Value = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.MaxOperateLevelValue.ValueChanged += new System.EventHandler(this.MaxOperateLevel_ValueChanged);
            // 
            // InstOpTimeValue
            // 
            this.InstOpTimeValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.InstOpTimeValue.Location = new System.Drawing.Point(178, 14);
            this.InstOpTimeValue.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.InstOpTimeValue.Name = "InstOpTimeValue";
            this.InstOpTimeValue.Size = new System.Drawing.Size(117, 20);
            this.InstOpTimeValue.TabIndex = 10;
            this.InstOpTimeValue.ThousandsSeparator = true;
            this.InstOpTimeValue.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.InstOpTimeValue.ValueChanged += new System.EventHandler(this.InstOpTimeValue_ValueChanged);
            // 
            // UnitIncrements
            // 
            this.UnitIncrements.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.UnitIncrements.DecimalPlaces = 3;
            this.UnitIncrements.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.UnitIncrements.Location = new System.Drawing.Point(178, 40);
            this.UnitIncrements.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.UnitIncrements.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.UnitIncrements.Name = "UnitIncrements";
            this.UnitIncrements.Size = new System.Drawing.Size(117, 20);
            this.UnitIncrements.TabIndex = 12;
            this.UnitIncrements.ThousandsSeparator = true;
            this.UnitIncrements.Value = new decimal(new int[] {
            2,
            0,
            0,
            131072});
            this.UnitIncrements.ValueChanged += new System.EventHandler(this.UnitIncrements_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(166, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "Instantaneous Operate Time (ms):";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 95);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(124, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "Maximum Time Multiplier:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(124, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "Maximum Operate Level:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 42);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(84, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Unit Increments:";
            // 
            // resetCurveGroupBox
            // 
            this.resetCurveGroupBox.Controls.Add(this.defaultResetGradingMarginButton);
            this.resetCurveGroupBox.Controls.Add(this.resetGradingNumericUpDown);
            this.resetCurveGroupBox.Controls.Add(this.label7);
            this.resetCurveGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.resetCurveGroupBox.Location = new System.Drawing.Point(0, 248);
            this.resetCurveGroupBox.Name = "resetCurveGroupBox";
            this.resetCurveGroupBox.Size = new System.Drawing.Size(301, 48);
            this.resetCurveGroupBox.TabIndex = 3;
            this.resetCurveGroupBox.TabStop = false;
            this.resetCurveGroupBox.Text = "Reset Curve";
            // 
            // defaultResetGradingMarginButton
            // 
            this.defaultResetGradingMarginButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.defaultResetGradingMarginButton.Location = new System.Drawing.Point(220, 17);
            this.defaultResetGradingMarginButton.Name = "defaultResetGradingMarginButton";
            this.defaultResetGradingMarginButton.Size = new System.Drawing.Size(75, 20);
            this.defaultResetGradingMarginButton.TabIndex = 2;
            this.defaultResetGradingMarginButton.Text = "Default";
            this.defaultResetGradingMarginButton.UseVisualStyleBackColor = true;
            this.defaultResetGradingMarginButton.Click += new System.EventHandler(this.defaultResetGradingMarginButton_Click);
            // 
            // resetGradingNumericUpDown
            // 
            this.resetGradingNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.resetGradingNumericUpDown.Location = new System.Drawing.Point(116, 17);
            this.resetGradingNumericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.resetGradingNumericUpDown.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.resetGradingNumericUpDown.Name = "resetGradingNumericUpDown";
            this.resetGradingNumericUpDown.Size = new System.Drawing.Size(98, 20);
            this.resetGradingNumericUpDown.TabIndex = 1;
            this.resetGradingNumericUpDown.ThousandsSeparator = true;
            this.resetGradingNumericUpDown.ValueChanged += new System.EventHandler(this.resetGradingNumericUpDown_ValueChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 19);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(104, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Grading Margin (ms):";
            // 
            // operateCurveGroupBox
            // 
            this.operateCurveGroupBox.Controls.Add(this.defaultTimeMultiplierButton);
            this.operateCurveGroupBox.Controls.Add(this.defaultGradingMarginButton);
            this.operateCurveGroupBox.Controls.Add(this.label5);
            this.operateCurveGroupBox.Controls.Add(this.label6);
            this.operateCurveGroupBox.Controls.Add(this.gradingMarginNumericUpDown);
            this.operateCurveGroupBox.Controls.Add(this.timeMultiplierNumericUpDown);
            this.operateCurveGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.operateCurveGroupBox.Location = new System.Drawing.Point(0, 176);
            this.operateCurveGroupBox.Name = "operateCurveGroupBox";
            this.operateCurveGroupBox.Size = new System.Drawing.Size(301, 72);
            this.operateCurveGroupBox.TabIndex = 2;
            this.operateCurveGroupBox.TabStop = false;
            this.operateCurveGroupBox.Text = "Operate Curve";
            // 
            // defaultTimeMultiplierButton
            // 
            this.defaultTimeMultiplierButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.defaultTimeMultiplierButton.Location = new System.Drawing.Point(220, 47);
            this.defaultTimeMultiplierButton.Name = "defaultTimeMultiplierButton";
            this.defaultTimeMultiplierButton.Size = new System.Drawing.Size(75, 20);
            this.defaultTimeMultiplierButton.TabIndex = 5;
            this.defaultTimeMultiplierButton.Text = "Default";
            this.defaultTimeMultiplierButton.UseVisualStyleBackColor = true;
            this.defaultTimeMultiplierButton.Click += new System.EventHandler(this.defaultTimeMultiplierButton_Click);
            // 
            // defaultGradingMarginButton
            // 
            this.defaultGradingMarginButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.defaultGradingMarginButton.Location = new System.Drawing.Point(220, 19);
            this.defaultGradingMarginButton.Name = "defaultGradingMarginButton";
            this.defaultGradingMarginButton.Size = new System.Drawing.Size(75, 20);
            this.defaultGradingMarginButton.TabIndex = 2;
            this.defaultGradingMarginButton.Text = "Default";
            this.defaultGradingMarginButton.UseVisualStyleBackColor = true;
            this.defaultGradingMarginButton.Click += new System.EventHandler(this.defaultGradingMarginButton_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(104, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Grading Margin (ms):";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 47);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(77, 13);
            this.label6.TabIndex = 3;
            this.label6.Text = "Time Multiplier:";
            // 
            // gradingMarginNumericUpDown
            // 
            this.gradingMarginNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gradingMarginNumericUpDown.Location = new System.Drawing.Point(116, 19);
            this.gradingMarginNumericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.gradingMarginNumericUpDown.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.gradingMarginNumericUpDown.Name = "gradingMarginNumericUpDown";
            this.gradingMarginNumericUpDown.Size = new System.Drawing.Size(98, 20);
            this.gradingMarginNumericUpDown.TabIndex = 1;
            this.gradingMarginNumericUpDown.ThousandsSeparator = true;
            this.gradingMarginNumericUpDown.ValueChanged += new System.EventHandler(this.gradingMarginNumericUpDown_ValueChanged);
            // 
            // timeMultiplierNumericUpDown
            // 
            this.timeMultiplierNumericUpDown.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.timeMultiplierNumericUpDown.DecimalPlaces = 3;
            this.timeMultiplierNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.timeMultiplierNumericUpDown.Location = new System.Drawing.Point(116, 45);
            this.timeMultiplierNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.timeMultiplierNumericUpDown.Name = "timeMultiplierNumericUpDown";
            this.timeMultiplierNumericUpDown.Size = new System.Drawing.Size(98, 20);
            this.timeMultiplierNumericUpDown.TabIndex = 4;
            this.timeMultiplierNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.timeMultiplierNumericUpDown.ValueChanged += new System.EventHandler(this.timeMultiplierNumericUpDown_ValueChanged);
            // 
            // CurveConfigCurrentVoltage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.resetCurveGroupBox);
            this.Controls.Add(this.operateCurveGroupBox);
            this.Controls.Add(this.GroupBoxCurveSettings);
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "CurveConfigCurrentVoltage";
            this.Size = new System.Drawing.Size(301, 300);
            this.GroupBoxCurveSettings.ResumeLayout(false);
            this.GroupBoxCurveSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.maxTimeMultiplierNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaxOperateLevelValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InstOpTimeValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnitIncrements)).EndInit();
            this.resetCurveGroupBox.ResumeLayout(false);
            this.resetCurveGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.resetGradingNumericUpDown)).EndInit();
            this.operateCurveGroupBox.ResumeLayout(false);
            this.operateCurveGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gradingMarginNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeMultiplierNumericUpDown)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox GroupBoxCurveSettings;
        private System.Windows.Forms.Label CurvePointsLabel;
        private System.Windows.Forms.NumericUpDown maxTimeMultiplierNumericUpDown;
        private System.Windows.Forms.NumericUpDown MaxOperateLevelValue;
        private System.Windows.Forms.NumericUpDown InstOpTimeValue;
        private System.Windows.Forms.NumericUpDown UnitIncrements;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label WarningLabel;
        private System.Windows.Forms.GroupBox resetCurveGroupBox;
        private System.Windows.Forms.Button defaultResetGradingMarginButton;
        private System.Windows.Forms.NumericUpDown resetGradingNumericUpDown;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.GroupBox operateCurveGroupBox;
        private System.Windows.Forms.Button defaultTimeMultiplierButton;
        private System.Windows.Forms.Button defaultGradingMarginButton;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown gradingMarginNumericUpDown;
        private System.Windows.Forms.NumericUpDown timeMultiplierNumericUpDown;
    }
}
