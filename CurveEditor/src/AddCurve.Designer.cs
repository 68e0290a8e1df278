namespace CurveEditor
{
    partial class AddCurve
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCurve));
            this.FileButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.CurveFilenameTextbox = new System.Windows.Forms.TextBox();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.label2 = new System.Windows.Forms.Label();
            this.StatusLabel = new System.Windows.Forms.Label();
            this.TemplateComboBox = new System.Windows.Forms.ComboBox();
            this.PointsFileRadioButton = new System.Windows.Forms.RadioButton();
            this.TemplateRadioButton = new System.Windows.Forms.RadioButton();
            this.equationRadioButton = new System.Windows.Forms.RadioButton();
            this.operateCurveEquationGroupBox = new System.Windows.Forms.GroupBox();
            this.PanelOperateEquation = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.eqANumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.eqPNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.eqBNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.useOperateCurveCheckBox = new System.Windows.Forms.CheckBox();
            this.resetCurveEquationGroupBox = new System.Windows.Forms.GroupBox();
            this.eqTNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.eqRNumericUpDown = new System.Windows.Forms.NumericUpDown();
            this.useResetCurveCheckBox = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.operateCurveEquationGroupBox.SuspendLayout();
            this.PanelOperateEquation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eqANumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eqPNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eqBNumericUpDown)).BeginInit();
            this.resetCurveEquationGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eqTNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eqRNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // FileButton
            // 
            this.FileButton.Location = new System.Drawing.Point(221, 26);
            this.FileButton.Name = "FileButton";
            this.FileButton.Size = new System.Drawing.Size(24, 20);
            this.FileButton.TabIndex = 2;
            this.FileButton.Text = "...";
            this.FileButton.UseVisualStyleBackColor = true;
            this.FileButton.Click += new System.EventHandler(this.FileButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(129, 374);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(116, 23);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Enabled = false;
            this.okButton.Location = new System.Drawing.Point(9, 374);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(116, 23);
            this.okButton.TabIndex = 10;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // CurveFilenameTextbox
            // 
            this.CurveFilenameTextbox.Location = new System.Drawing.Point(9, 26);
            this.CurveFilenameTextbox.Name = "CurveFilenameTextbox";
            this.CurveFilenameTextbox.ReadOnly = true;
            this.CurveFilenameTextbox.Size = new System.Drawing.Size(203, 20);
            this.CurveFilenameTextbox.TabIndex = 1;
            // 
            // colorDialog1
            // 
            this.colorDialog1.FullOpen = true;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 356);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(40, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Status:";
            // 
            // StatusLabel
            // 
            this.StatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.StatusLabel.AutoSize = true;
            this.StatusLabel.Location = new System.Drawing.Point(52, 356);
            this.StatusLabel.Name = "StatusLabel";
            this.StatusLabel.Size = new System.Drawing.Size(79, 13);
            this.StatusLabel.TabIndex = 9;
            this.StatusLabel.Text = "No File Loaded";
            // 
            // TemplateComboBox
            // 
            this.TemplateComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.TemplateComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.TemplateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.TemplateComboBox.Enabled = false;
            this.TemplateComboBox.FormattingEnabled = true;
            this.TemplateComboBox.Location = new System.Drawing.Point(9, 79);
            this.TemplateComboBox.Name = "TemplateComboBox";
            this.TemplateComboBox.Size = new System.Drawing.Size(236, 21);
            this.TemplateComboBox.TabIndex = 4;
            this.TemplateComboBox.SelectedIndexChanged += new System.EventHandler(this.TemplateComboBox_SelectedIndexChanged);
            // 
            // PointsFileRadioButton
            // 
            this.PointsFileRadioButton.AutoSize = true;
            this.PointsFileRadioButton.Checked = true;
            this.PointsFileRadioButton.Location = new System.Drawing.Point(9, 3);
            this.PointsFileRadioButton.Name = "PointsFileRadioButton";
            this.PointsFileRadioButton.Size = new System.Drawing.Size(106, 17);
            this.PointsFileRadioButton.TabIndex = 0;
            this.PointsFileRadioButton.TabStop = true;
            this.PointsFileRadioButton.Text = "User Defined File";
            this.PointsFileRadioButton.UseVisualStyleBackColor = true;
            this.PointsFileRadioButton.CheckedChanged += new System.EventHandler(this.PointsFileRadioButton_CheckedChanged);
            // 
            // TemplateRadioButton
            // 
            this.TemplateRadioButton.AutoSize = true;
            this.TemplateRadioButton.Location = new System.Drawing.Point(9, 56);
            this.TemplateRadioButton.Name = "TemplateRadioButton";
            this.TemplateRadioButton.Size = new System.Drawing.Size(69, 17);
            this.TemplateRadioButton.TabIndex = 3;
            this.TemplateRadioButton.Text = "Template";
            this.TemplateRadioButton.UseVisualStyleBackColor = true;
            this.TemplateRadioButton.CheckedChanged += new System.EventHandler(this.TemplateRadioButton_CheckedChanged);
            // 
            // equationRadioButton
            // 
            this.equationRadioButton.AutoSize = true;
            this.equationRadioButton.Location = new System.Drawing.Point(9, 110);
            this.equationRadioButton.Name = "equationRadioButton";
            this.equationRadioButton.Size = new System.Drawing.Size(67, 17);
            this.equationRadioButton.TabIndex = 5;
            this.equationRadioButton.Text = "Equation";
            this.equationRadioButton.UseVisualStyleBackColor = true;
            this.equationRadioButton.CheckedChanged += new System.EventHandler(this.equationRadioButton_CheckedChanged);
            // 
            // operateCurveEquationGroupBox
            // 
            this.operateCurveEquationGroupBox.Controls.Add(this.PanelOperateEquation);
            this.operateCurveEquationGroupBox.Controls.Add(this.useOperateCurveCheckBox);
            this.operateCurveEquationGroupBox.Location = new System.Drawing.Point(9, 130);
            this.operateCurveEquationGroupBox.Name = "operateCurveEquationGroupBox";
            this.operateCurveEquationGroupBox.Size = new System.Drawing.Size(236, 120);
            this.operateCurveEquationGroupBox.TabIndex = 6;
            this.operateCurveEquationGroupBox.TabStop = false;
            this.operateCurveEquationGroupBox.Text = "Operate Curve Equation";
            // 
            // PanelOperateEquation
            // 
            this.PanelOperateEquation.Controls.Add(this.pictureBox1);
            this.PanelOperateEquation.Controls.Add(this.label1);
            this.PanelOperateEquation.Controls.Add(this.eqANumericUpDown);
            this.PanelOperateEquation.Controls.Add(this.eqPNumericUpDown);
            this.PanelOperateEquation.Controls.Add(this.label3);
            this.PanelOperateEquation.Controls.Add(this.label4);
            this.PanelOperateEquation.Controls.Add(this.eqBNumericUpDown);
            this.PanelOperateEquation.Location = new System.Drawing.Point(12, 38);
            this.PanelOperateEquation.Name = "PanelOperateEquation";
            this.PanelOperateEquation.Size = new System.Drawing.Size(218, 76);
            this.PanelOperateEquation.TabIndex = 12;
            // 
            // pictureBox1
            // 
            this.pictureBox1.ErrorImage = null;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.InitialImage = null;
            this.pictureBox1.Location = new System.Drawing.Point(131, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(82, 56);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 13;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 1);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(17, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "A:";
            // 
            // eqANumericUpDown
            // 
            this.eqANumericUpDown.DecimalPlaces = 6;
            this.eqANumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.eqANumericUpDown.Location = new System.Drawing.Point(26, -1);
            this.eqANumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.eqANumericUpDown.Name = "eqANumericUpDown";
            this.eqANumericUpDown.Size = new System.Drawing.Size(99, 20);
            this.eqANumericUpDown.TabIndex = 12;
            this.eqANumericUpDown.ThousandsSeparator = true;
            this.eqANumericUpDown.Value = new decimal(new int[] {
            515,
            0,
            0,
            262144});
            this.eqANumericUpDown.ValueChanged += new System.EventHandler(this.equationNumericUpDown_ValueChanged);
            // 
            // eqPNumericUpDown
            // 
            this.eqPNumericUpDown.DecimalPlaces = 6;
            this.eqPNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.eqPNumericUpDown.Location = new System.Drawing.Point(26, 51);
            this.eqPNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.eqPNumericUpDown.Name = "eqPNumericUpDown";
            this.eqPNumericUpDown.Size = new System.Drawing.Size(99, 20);
            this.eqPNumericUpDown.TabIndex = 13;
            this.eqPNumericUpDown.ThousandsSeparator = true;
            this.eqPNumericUpDown.Value = new decimal(new int[] {
            2,
            0,
            0,
            131072});
            this.eqPNumericUpDown.ValueChanged += new System.EventHandler(this.equationNumericUpDown_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 27);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(17, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "B:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(17, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "P:";
            // 
            // eqBNumericUpDown
            // 
            this.eqBNumericUpDown.DecimalPlaces = 6;
            this.eqBNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.eqBNumericUpDown.Location = new System.Drawing.Point(26, 25);
            this.eqBNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.eqBNumericUpDown.Name = "eqBNumericUpDown";
            this.eqBNumericUpDown.Size = new System.Drawing.Size(99, 20);
            this.eqBNumericUpDown.TabIndex = 13;
            this.eqBNumericUpDown.ThousandsSeparator = true;
            this.eqBNumericUpDown.Value = new decimal(new int[] {
            114,
            0,
            0,
            196608});
            this.eqBNumericUpDown.ValueChanged += new System.EventHandler(this.equationNumericUpDown_ValueChanged);
            // 
            // useOperateCurveCheckBox
            // 
            this.useOperateCurveCheckBox.AutoSize = true;
            this.useOperateCurveCheckBox.Checked = true;
            this.useOperateCurveCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.useOperateCurveCheckBox.Location = new System.Drawing.Point(13, 19);
            this.useOperateCurveCheckBox.Name = "useOperateCurveCheckBox";
            this.useOperateCurveCheckBox.Size = new System.Drawing.Size(131, 17);
            this.useOperateCurveCheckBox.TabIndex = 0;
            this.useOperateCurveCheckBox.Text = "Enable Operate Curve";
            this.useOperateCurveCheckBox.UseVisualStyleBackColor = true;
            this.useOperateCurveCheckBox.CheckedChanged += new System.EventHandler(this.useOperateCurveCheckBox_CheckedChanged);
            // 
            // resetCurveEquationGroupBox
            // 
            this.resetCurveEquationGroupBox.Controls.Add(this.eqTNumericUpDown);
            this.resetCurveEquationGroupBox.Controls.Add(this.pictureBox2);
            this.resetCurveEquationGroupBox.Controls.Add(this.eqRNumericUpDown);
            this.resetCurveEquationGroupBox.Controls.Add(this.useResetCurveCheckBox);
            this.resetCurveEquationGroupBox.Controls.Add(this.label7);
            this.resetCurveEquationGroupBox.Controls.Add(this.label8);
            this.resetCurveEquationGroupBox.Location = new System.Drawing.Point(9, 256);
            this.resetCurveEquationGroupBox.Name = "resetCurveEquationGroupBox";
            this.resetCurveEquationGroupBox.Size = new System.Drawing.Size(236, 97);
            this.resetCurveEquationGroupBox.TabIndex = 7;
            this.resetCurveEquationGroupBox.TabStop = false;
            this.resetCurveEquationGroupBox.Text = "Reset Curve Equation";
            // 
            // eqTNumericUpDown
            // 
            this.eqTNumericUpDown.DecimalPlaces = 6;
            this.eqTNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.eqTNumericUpDown.Location = new System.Drawing.Point(34, 70);
            this.eqTNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.eqTNumericUpDown.Name = "eqTNumericUpDown";
            this.eqTNumericUpDown.Size = new System.Drawing.Size(100, 20);
            this.eqTNumericUpDown.TabIndex = 13;
            this.eqTNumericUpDown.ThousandsSeparator = true;
            this.eqTNumericUpDown.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.eqTNumericUpDown.ValueChanged += new System.EventHandler(this.equationNumericUpDown_ValueChanged);
            // 
            // pictureBox2
            // 
            this.pictureBox2.ErrorImage = null;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.InitialImage = null;
            this.pictureBox2.Location = new System.Drawing.Point(140, 33);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(59, 56);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 13;
            this.pictureBox2.TabStop = false;
            // 
            // eqRNumericUpDown
            // 
            this.eqRNumericUpDown.DecimalPlaces = 6;
            this.eqRNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.eqRNumericUpDown.Location = new System.Drawing.Point(34, 43);
            this.eqRNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.eqRNumericUpDown.Name = "eqRNumericUpDown";
            this.eqRNumericUpDown.Size = new System.Drawing.Size(100, 20);
            this.eqRNumericUpDown.TabIndex = 13;
            this.eqRNumericUpDown.ThousandsSeparator = true;
            this.eqRNumericUpDown.Value = new decimal(new int[] {
            485,
            0,
            0,
            131072});
            this.eqRNumericUpDown.ValueChanged += new System.EventHandler(this.equationNumericUpDown_ValueChanged);
            // 
            // useResetCurveCheckBox
            // 
            this.useResetCurveCheckBox.AutoSize = true;
            this.useResetCurveCheckBox.Checked = true;
            this.useResetCurveCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.useResetCurveCheckBox.Location = new System.Drawing.Point(13, 19);
            this.useResetCurveCheckBox.Name = "useResetCurveCheckBox";
            this.useResetCurveCheckBox.Size = new System.Drawing.Size(121, 17);
            this.useResetCurveCheckBox.TabIndex = 0;
            this.useResetCurveCheckBox.Text = "Enable Reset Curve";
            this.useResetCurveCheckBox.UseVisualStyleBackColor = true;
            this.useResetCurveCheckBox.CheckedChanged += new System.EventHandler(this.useResetCurveCheckBox_CheckedChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 72);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(17, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "T:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(10, 45);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(18, 13);
            this.label8.TabIndex = 1;
            this.label8.Text = "R:";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.DefaultExt = "pts";
            this.openFileDialog1.Filter = "Points File (*.pts)|*.pts|Fenlelio Curve File (*.CRV, *.I_CRV, *.V_CRV,*.THERM_CRV)|*.*crv|CSV File (*.csv)|*.csv|Text File (*.txt)|*.txt|Omicron DCC File (*.dcc)|*.dcc|All files (*.*)|*.*";
            this.openFileDialog1.InitialDirectory = global::CurveEditor.Properties.Settings.Default.DefaultCurveDir;
            this.openFileDialog1.Title = "Open Curve Points File";
            // 
            // AddCurve
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(653, 402);
            this.Controls.Add(this.resetCurveEquationGroupBox);
            this.Controls.Add(this.operateCurveEquationGroupBox);
            this.Controls.Add(this.equationRadioButton);
            this.Controls.Add(this.TemplateRadioButton);
            this.Controls.Add(this.PointsFileRadioButton);
            this.Controls.Add(this.TemplateComboBox);
            this.Controls.Add(this.StatusLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.CurveFilenameTextbox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.FileButton);
            this.MinimumSize = new System.Drawing.Size(550, 429);
            this.Name = "AddCurve";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add Curve";
            this.Load += new System.EventHandler(this.AddCurve_Load);
            this.Shown += new System.EventHandler(this.AddCurve_Shown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.AddCurve_FormClosed);
            this.operateCurveEquationGroupBox.ResumeLayout(false);
            this.operateCurveEquationGroupBox.PerformLayout();
            this.PanelOperateEquation.ResumeLayout(false);
            this.PanelOperateEquation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eqANumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eqPNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eqBNumericUpDown)).EndInit();
            this.resetCurveEquationGroupBox.ResumeLayout(false);
            this.resetCurveEquationGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eqTNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eqRNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button FileButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.TextBox CurveFilenameTextbox;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label StatusLabel;
        private System.Windows.Forms.ComboBox TemplateComboBox;
        private System.Windows.Forms.RadioButton PointsFileRadioButton;
        private System.Windows.Forms.RadioButton TemplateRadioButton;
        private System.Windows.Forms.RadioButton equationRadioButton;
        private System.Windows.Forms.GroupBox operateCurveEquationGroupBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox resetCurveEquationGroupBox;
        private System.Windows.Forms.CheckBox useResetCurveCheckBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox useOperateCurveCheckBox;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.NumericUpDown eqANumericUpDown;
        private System.Windows.Forms.NumericUpDown eqBNumericUpDown;
        private System.Windows.Forms.NumericUpDown eqPNumericUpDown;
        private System.Windows.Forms.NumericUpDown eqRNumericUpDown;
        private System.Windows.Forms.NumericUpDown eqTNumericUpDown;
        private System.Windows.Forms.Panel PanelOperateEquation;
    }
}
