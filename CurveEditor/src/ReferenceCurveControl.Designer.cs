namespace CurveEditor
{
    partial class ReferenceCurveControl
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ColourButton = new System.Windows.Forms.Button();
            this.ShowPointsCheckbox = new System.Windows.Forms.CheckBox();
            this.ShowCurveCheckbox = new System.Windows.Forms.CheckBox();
            this.DeleteButton = new System.Windows.Forms.Button();
            this.ViewPointsButton = new System.Windows.Forms.Button();
            this.CurveNameTextBox = new System.Windows.Forms.TextBox();
            this.FileSelectionTextBox = new System.Windows.Forms.Button();
            this.MultiplierValue = new System.Windows.Forms.NumericUpDown();
            this.ShowResetCurveCheckBox = new System.Windows.Forms.CheckBox();
            this.ViewResetPointsButton = new System.Windows.Forms.Button();
            this.resetGradingNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.operateGradingNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.resetCurveLabel = new System.Windows.Forms.Label();
            this.operateCurveLabel = new System.Windows.Forms.Label();
            this.multiplierLabel = new System.Windows.Forms.Label();
            this.operateGradingLabel = new System.Windows.Forms.Label();
            this.resetGradingLabel = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.referenceCurveNameLabel = new System.Windows.Forms.Label();
            this.referenceCurveLabel = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.MultiplierValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.resetGradingNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.operateGradingNumericUpDown)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // ColourButton
            // 
            this.ColourButton.Location = new System.Drawing.Point(364, 18);
            this.ColourButton.Name = "ColourButton";
            this.ColourButton.Size = new System.Drawing.Size(22, 20);
            this.ColourButton.TabIndex = 4;
            this.toolTip1.SetToolTip(this.ColourButton, "Select the colour of this curve");
            this.ColourButton.UseVisualStyleBackColor = true;
            this.ColourButton.Click += new System.EventHandler(this.ColourButton_Click);
            // 
            // ShowPointsCheckbox
            // 
            this.ShowPointsCheckbox.AutoSize = true;
            this.ShowPointsCheckbox.Location = new System.Drawing.Point(392, 20);
            this.ShowPointsCheckbox.Name = "ShowPointsCheckbox";
            this.ShowPointsCheckbox.Size = new System.Drawing.Size(139, 17);
            this.ShowPointsCheckbox.TabIndex = 5;
            this.ShowPointsCheckbox.Text = "Show Crosses for points";
            this.toolTip1.SetToolTip(this.ShowPointsCheckbox, "Shows a \"x\" for each point on the curve");
            this.ShowPointsCheckbox.UseVisualStyleBackColor = true;
            this.ShowPointsCheckbox.CheckedChanged += new System.EventHandler(this.ShowPointsCheckbox_CheckedChanged);
            // 
            // ShowCurveCheckbox
            // 
            this.ShowCurveCheckbox.AutoSize = true;
            this.ShowCurveCheckbox.Location = new System.Drawing.Point(392, 46);
            this.ShowCurveCheckbox.Name = "ShowCurveCheckbox";
            this.ShowCurveCheckbox.Size = new System.Drawing.Size(84, 17);
            this.ShowCurveCheckbox.TabIndex = 12;
            this.ShowCurveCheckbox.Text = "Show Curve";
            this.toolTip1.SetToolTip(this.ShowCurveCheckbox, "Shows or hides the Operate Curve on the graph");
            this.ShowCurveCheckbox.UseVisualStyleBackColor = true;
            this.ShowCurveCheckbox.CheckedChanged += new System.EventHandler(this.ShowCurveCheckbox_CheckedChanged);
            // 
            // DeleteButton
            // 
            this.DeleteButton.Location = new System.Drawing.Point(542, 18);
            this.DeleteButton.Name = "DeleteButton";
            this.DeleteButton.Size = new System.Drawing.Size(83, 20);
            this.DeleteButton.TabIndex = 6;
            this.DeleteButton.Text = "Delete Curve";
            this.toolTip1.SetToolTip(this.DeleteButton, "Delete this curve from the list of reference curves");
            this.DeleteButton.UseVisualStyleBackColor = true;
            this.DeleteButton.Click += new System.EventHandler(this.DeleteButton_Click);
            // 
            // ViewPointsButton
            // 
            this.ViewPointsButton.Location = new System.Drawing.Point(542, 44);
            this.ViewPointsButton.Name = "ViewPointsButton";
            this.ViewPointsButton.Size = new System.Drawing.Size(83, 20);
            this.ViewPointsButton.TabIndex = 13;
            this.ViewPointsButton.Text = "View Points";
            this.toolTip1.SetToolTip(this.ViewPointsButton, "View the Operate Curve points");
            this.ViewPointsButton.UseVisualStyleBackColor = true;
            this.ViewPointsButton.Click += new System.EventHandler(this.ViewPointsButton_Click);
            // 
            // CurveNameTextBox
            // 
            this.CurveNameTextBox.Location = new System.Drawing.Point(139, 18);
            this.CurveNameTextBox.Name = "CurveNameTextBox";
            this.CurveNameTextBox.Size = new System.Drawing.Size(189, 20);
            this.CurveNameTextBox.TabIndex = 2;
            this.toolTip1.SetToolTip(this.CurveNameTextBox, "The name of the curve, as it appears on the graph legend");
            this.CurveNameTextBox.TextChanged += new System.EventHandler(this.CurveNameTextBox_TextChanged);
            // 
            // FileSelectionTextBox
            // 
            this.FileSelectionTextBox.Location = new System.Drawing.Point(334, 18);
            this.FileSelectionTextBox.Name = "FileSelectionTextBox";
            this.FileSelectionTextBox.Size = new System.Drawing.Size(24, 20);
            this.FileSelectionTextBox.TabIndex = 3;
            this.FileSelectionTextBox.Text = "...";
            this.toolTip1.SetToolTip(this.FileSelectionTextBox, "Select the curve to use for this reference curve");
            this.FileSelectionTextBox.UseVisualStyleBackColor = true;
            this.FileSelectionTextBox.Click += new System.EventHandler(this.FileSelectionTextBox_Click);
            // 
            // MultiplierValue
            // 
            this.MultiplierValue.DecimalPlaces = 2;
            this.MultiplierValue.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.MultiplierValue.Location = new System.Drawing.Point(307, 44);
            this.MultiplierValue.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.MultiplierValue.Name = "MultiplierValue";
            this.MultiplierValue.Size = new System.Drawing.Size(51, 20);
            this.MultiplierValue.TabIndex = 11;
            this.toolTip1.SetToolTip(this.MultiplierValue, "Sets a multiplier to scale each operate point by. Default is 1.00");
            this.MultiplierValue.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.MultiplierValue.ValueChanged += new System.EventHandler(this.MultiplierValue_ValueChanged);
            // 
            // ShowResetCurveCheckBox
            // 
            this.ShowResetCurveCheckBox.AutoSize = true;
            this.ShowResetCurveCheckBox.Location = new System.Drawing.Point(392, 72);
            this.ShowResetCurveCheckBox.Name = "ShowResetCurveCheckBox";
            this.ShowResetCurveCheckBox.Size = new System.Drawing.Size(84, 17);
            this.ShowResetCurveCheckBox.TabIndex = 17;
            this.ShowResetCurveCheckBox.Text = "Show Curve";
            this.toolTip1.SetToolTip(this.ShowResetCurveCheckBox, "Shows or hides the Reset Curve on the graph");
            this.ShowResetCurveCheckBox.UseVisualStyleBackColor = true;
            this.ShowResetCurveCheckBox.CheckedChanged += new System.EventHandler(this.ShowResetCurveCheckBox_CheckedChanged);
            // 
            // ViewResetPointsButton
            // 
            this.ViewResetPointsButton.Location = new System.Drawing.Point(542, 70);
            this.ViewResetPointsButton.Name = "ViewResetPointsButton";
            this.ViewResetPointsButton.Size = new System.Drawing.Size(83, 20);
            this.ViewResetPointsButton.TabIndex = 18;
            this.ViewResetPointsButton.Text = "View Points";
            this.toolTip1.SetToolTip(this.ViewResetPointsButton, "View the reset curve points");
            this.ViewResetPointsButton.UseVisualStyleBackColor = true;
            this.ViewResetPointsButton.Click += new System.EventHandler(this.ViewResetPointsButton_Click);
            // 
            // resetGradingNumericUpDown
            // 
            this.resetGradingNumericUpDown.Location = new System.Drawing.Point(177, 70);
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
            this.resetGradingNumericUpDown.Size = new System.Drawing.Size(51, 20);
            this.resetGradingNumericUpDown.TabIndex = 16;
            this.toolTip1.SetToolTip(this.resetGradingNumericUpDown, "Sets a grading margin for each point on the reset curve. Default is 0.");
            this.resetGradingNumericUpDown.ValueChanged += new System.EventHandler(this.resetGradingNumericUpDown_ValueChanged);
            // 
            // operateGradingNumericUpDown
            // 
            this.operateGradingNumericUpDown.Location = new System.Drawing.Point(177, 44);
            this.operateGradingNumericUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.operateGradingNumericUpDown.Minimum = new decimal(new int[] {
            10000,
            0,
            0,
            -2147483648});
            this.operateGradingNumericUpDown.Name = "operateGradingNumericUpDown";
            this.operateGradingNumericUpDown.Size = new System.Drawing.Size(51, 20);
            this.operateGradingNumericUpDown.TabIndex = 9;
            this.toolTip1.SetToolTip(this.operateGradingNumericUpDown, "Sets a grading margin for each point on the operate curve. Default is 0.");
            this.operateGradingNumericUpDown.ValueChanged += new System.EventHandler(this.operateGradingNumericUpDown_ValueChanged);
            // 
            // resetCurveLabel
            // 
            this.resetCurveLabel.AutoSize = true;
            this.resetCurveLabel.Location = new System.Drawing.Point(11, 74);
            this.resetCurveLabel.Name = "resetCurveLabel";
            this.resetCurveLabel.Size = new System.Drawing.Size(69, 13);
            this.resetCurveLabel.TabIndex = 14;
            this.resetCurveLabel.Text = "Reset Curve:";
            // 
            // operateCurveLabel
            // 
            this.operateCurveLabel.AutoSize = true;
            this.operateCurveLabel.Location = new System.Drawing.Point(11, 48);
            this.operateCurveLabel.Name = "operateCurveLabel";
            this.operateCurveLabel.Size = new System.Drawing.Size(79, 13);
            this.operateCurveLabel.TabIndex = 7;
            this.operateCurveLabel.Text = "Operate Curve:";
            // 
            // multiplierLabel
            // 
            this.multiplierLabel.AutoSize = true;
            this.multiplierLabel.Location = new System.Drawing.Point(250, 48);
            this.multiplierLabel.Name = "multiplierLabel";
            this.multiplierLabel.Size = new System.Drawing.Size(51, 13);
            this.multiplierLabel.TabIndex = 10;
            this.multiplierLabel.Text = "Multiplier:";
            // 
            // operateGradingLabel
            // 
            this.operateGradingLabel.AutoSize = true;
            this.operateGradingLabel.Location = new System.Drawing.Point(102, 48);
            this.operateGradingLabel.Name = "operateGradingLabel";
            this.operateGradingLabel.Size = new System.Drawing.Size(69, 13);
            this.operateGradingLabel.TabIndex = 8;
            this.operateGradingLabel.Text = "Grading (ms):";
            // 
            // resetGradingLabel
            // 
            this.resetGradingLabel.AutoSize = true;
            this.resetGradingLabel.Location = new System.Drawing.Point(102, 74);
            this.resetGradingLabel.Name = "resetGradingLabel";
            this.resetGradingLabel.Size = new System.Drawing.Size(69, 13);
            this.resetGradingLabel.TabIndex = 15;
            this.resetGradingLabel.Text = "Grading (ms):";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.resetGradingLabel);
            this.groupBox1.Controls.Add(this.CurveNameTextBox);
            this.groupBox1.Controls.Add(this.operateGradingLabel);
            this.groupBox1.Controls.Add(this.ColourButton);
            this.groupBox1.Controls.Add(this.multiplierLabel);
            this.groupBox1.Controls.Add(this.FileSelectionTextBox);
            this.groupBox1.Controls.Add(this.ShowPointsCheckbox);
            this.groupBox1.Controls.Add(this.referenceCurveNameLabel);
            this.groupBox1.Controls.Add(this.referenceCurveLabel);
            this.groupBox1.Controls.Add(this.operateCurveLabel);
            this.groupBox1.Controls.Add(this.DeleteButton);
            this.groupBox1.Controls.Add(this.resetCurveLabel);
            this.groupBox1.Controls.Add(this.MultiplierValue);
            this.groupBox1.Controls.Add(this.ShowResetCurveCheckBox);
            this.groupBox1.Controls.Add(this.ViewPointsButton);
            this.groupBox1.Controls.Add(this.operateGradingNumericUpDown);
            this.groupBox1.Controls.Add(this.ShowCurveCheckbox);
            this.groupBox1.Controls.Add(this.ViewResetPointsButton);
            this.groupBox1.Controls.Add(this.resetGradingNumericUpDown);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(628, 98);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "groupBox1";
            // 
            // referenceCurveNameLabel
            // 
            this.referenceCurveNameLabel.AutoSize = true;
            this.referenceCurveNameLabel.Location = new System.Drawing.Point(102, 22);
            this.referenceCurveNameLabel.Name = "referenceCurveNameLabel";
            this.referenceCurveNameLabel.Size = new System.Drawing.Size(38, 13);
            this.referenceCurveNameLabel.TabIndex = 1;
            this.referenceCurveNameLabel.Text = "Name:";
            // 
            // referenceCurveLabel
            // 
            this.referenceCurveLabel.AutoSize = true;
            this.referenceCurveLabel.Location = new System.Drawing.Point(11, 22);
            this.referenceCurveLabel.Name = "referenceCurveLabel";
            this.referenceCurveLabel.Size = new System.Drawing.Size(91, 13);
            this.referenceCurveLabel.TabIndex = 0;
            this.referenceCurveLabel.Text = "Reference Curve:";
            // 
            // ReferenceCurveControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "ReferenceCurveControl";
            this.Size = new System.Drawing.Size(628, 98);
            ((System.ComponentModel.ISupportInitialize)(this.MultiplierValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.resetGradingNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.operateGradingNumericUpDown)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button ColourButton;
        private System.Windows.Forms.CheckBox ShowPointsCheckbox;
        private System.Windows.Forms.CheckBox ShowCurveCheckbox;
        private System.Windows.Forms.Button DeleteButton;
        private System.Windows.Forms.Button ViewPointsButton;
        private System.Windows.Forms.TextBox CurveNameTextBox;
        private System.Windows.Forms.Button FileSelectionTextBox;
        private System.Windows.Forms.NumericUpDown MultiplierValue;
        private System.Windows.Forms.CheckBox ShowResetCurveCheckBox;
        private System.Windows.Forms.Button ViewResetPointsButton;
        private System.Windows.Forms.NumericUpDown resetGradingNumericUpDown;
        private System.Windows.Forms.NumericUpDown operateGradingNumericUpDown;
        private System.Windows.Forms.Label resetCurveLabel;
        private System.Windows.Forms.Label operateCurveLabel;
        private System.Windows.Forms.Label multiplierLabel;
        private System.Windows.Forms.Label operateGradingLabel;
        private System.Windows.Forms.Label resetGradingLabel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label referenceCurveLabel;
        private System.Windows.Forms.Label referenceCurveNameLabel;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
