namespace CurveEditor
{
    partial class SplashScreen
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.viewCurveFilesButton = new System.Windows.Forms.Button();
            this.sendCurveFileButton = new System.Windows.Forms.Button();
            this.openProjectButton = new System.Windows.Forms.Button();
            this.ButtonNewVoltageCurve = new System.Windows.Forms.Button();
            this.GroupBoxNew = new System.Windows.Forms.GroupBox();
            this.ButtonNewThermalCurve = new System.Windows.Forms.Button();
            this.ButtonNewCurrentCurve = new System.Windows.Forms.Button();
            this.GroupBoxNew.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(352, 12);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(333, 214);
            this.textBox1.TabIndex = 11;
            // 
            // viewCurveFilesButton
            // 
            this.viewCurveFilesButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.viewCurveFilesButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.viewCurveFilesButton.Image = global::CurveEditor.Properties.Resources.GetFileSmall;
            this.viewCurveFilesButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.viewCurveFilesButton.Location = new System.Drawing.Point(13, 168);
            this.viewCurveFilesButton.Name = "viewCurveFilesButton";
            this.viewCurveFilesButton.Size = new System.Drawing.Size(323, 27);
            this.viewCurveFilesButton.TabIndex = 9;
            this.viewCurveFilesButton.Tag = "Manage curve files on the relay.\\r\\n\\r\\nThis allows curve files on the relay to be downloaded to the PC and curve files can be deleted from the relay.";
            this.viewCurveFilesButton.Text = "Manage Curve Files on Relay";
            this.viewCurveFilesButton.UseVisualStyleBackColor = true;
            this.viewCurveFilesButton.Click += new System.EventHandler(this.viewCurveFilesButton_Click);
            this.viewCurveFilesButton.MouseEnter += new System.EventHandler(this.SplashButton_MouseEnter);
            // 
            // sendCurveFileButton
            // 
            this.sendCurveFileButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.sendCurveFileButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sendCurveFileButton.Image = global::CurveEditor.Properties.Resources.SendFileSmall;
            this.sendCurveFileButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sendCurveFileButton.Location = new System.Drawing.Point(13, 201);
            this.sendCurveFileButton.Name = "sendCurveFileButton";
            this.sendCurveFileButton.Size = new System.Drawing.Size(323, 27);
            this.sendCurveFileButton.TabIndex = 10;
            this.sendCurveFileButton.Tag = "Send an existing curve file to the relay.\\r\\n\\r\\nThis allows a curve file created with the curve editor to be sent to the relay without opening a project.";
            this.sendCurveFileButton.Text = "Send Existing Curve File to Relay";
            this.sendCurveFileButton.UseVisualStyleBackColor = true;
            this.sendCurveFileButton.Click += new System.EventHandler(this.sendCurveFileButton_Click);
            this.sendCurveFileButton.MouseEnter += new System.EventHandler(this.SplashButton_MouseEnter);
            // 
            // openProjectButton
            // 
            this.openProjectButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.openProjectButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.openProjectButton.Image = global::CurveEditor.Properties.Resources.openHS;
            this.openProjectButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.openProjectButton.Location = new System.Drawing.Point(13, 135);
            this.openProjectButton.Name = "openProjectButton";
            this.openProjectButton.Size = new System.Drawing.Size(323, 27);
            this.openProjectButton.TabIndex = 7;
            this.openProjectButton.Tag = "Open an existing curve from a curve project, curve file or csv file.";
            this.openProjectButton.Text = "Open Existing Project";
            this.openProjectButton.UseVisualStyleBackColor = true;
            this.openProjectButton.Click += new System.EventHandler(this.openProjectButton_Click);
            this.openProjectButton.MouseEnter += new System.EventHandler(this.SplashButton_MouseEnter);
            // 
            // ButtonNewVoltageCurve
            // 
            this.ButtonNewVoltageCurve.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonNewVoltageCurve.Dock = System.Windows.Forms.DockStyle.Top;
            this.ButtonNewVoltageCurve.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ButtonNewVoltageCurve.Image = global::CurveEditor.Properties.Resources.NewBlankDocument;
            this.ButtonNewVoltageCurve.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonNewVoltageCurve.Location = new System.Drawing.Point(10, 25);
            this.ButtonNewVoltageCurve.Name = "ButtonNewVoltageCurve";
            this.ButtonNewVoltageCurve.Size = new System.Drawing.Size(323, 27);
            this.ButtonNewVoltageCurve.TabIndex = 12;
            this.ButtonNewVoltageCurve.Text = "Voltage Curve";
            this.ButtonNewVoltageCurve.UseVisualStyleBackColor = true;
            this.ButtonNewVoltageCurve.Click += new System.EventHandler(this.ButtonNewCurve);
            this.ButtonNewVoltageCurve.MouseEnter += new System.EventHandler(this.SplashButton_MouseEnter);
            // 
            // GroupBoxNew
            // 
            this.GroupBoxNew.Controls.Add(this.ButtonNewThermalCurve);
            this.GroupBoxNew.Controls.Add(this.ButtonNewCurrentCurve);
            this.GroupBoxNew.Controls.Add(this.ButtonNewVoltageCurve);
            this.GroupBoxNew.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GroupBoxNew.Location = new System.Drawing.Point(3, 12);
            this.GroupBoxNew.Name = "GroupBoxNew";
            this.GroupBoxNew.Padding = new System.Windows.Forms.Padding(10);
            this.GroupBoxNew.Size = new System.Drawing.Size(343, 117);
            this.GroupBoxNew.TabIndex = 13;
            this.GroupBoxNew.TabStop = false;
            this.GroupBoxNew.Text = "New Curve";
            // 
            // ButtonNewThermalCurve
            // 
            this.ButtonNewThermalCurve.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonNewThermalCurve.Dock = System.Windows.Forms.DockStyle.Top;
            this.ButtonNewThermalCurve.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ButtonNewThermalCurve.Image = global::CurveEditor.Properties.Resources.NewBlankDocument;
            this.ButtonNewThermalCurve.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonNewThermalCurve.Location = new System.Drawing.Point(10, 79);
            this.ButtonNewThermalCurve.Name = "ButtonNewThermalCurve";
            this.ButtonNewThermalCurve.Size = new System.Drawing.Size(323, 27);
            this.ButtonNewThermalCurve.TabIndex = 14;
            this.ButtonNewThermalCurve.Text = "Thermal Curve";
            this.ButtonNewThermalCurve.UseVisualStyleBackColor = true;
            this.ButtonNewThermalCurve.Click += new System.EventHandler(this.ButtonNewCurve);
            this.ButtonNewThermalCurve.MouseEnter += new System.EventHandler(this.SplashButton_MouseEnter);
            // 
            // ButtonNewCurrentCurve
            // 
            this.ButtonNewCurrentCurve.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ButtonNewCurrentCurve.Dock = System.Windows.Forms.DockStyle.Top;
            this.ButtonNewCurrentCurve.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ButtonNewCurrentCurve.Image = global::CurveEditor.Properties.Resources.NewBlankDocument;
            this.ButtonNewCurrentCurve.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.ButtonNewCurrentCurve.Location = new System.Drawing.Point(10, 52);
            this.ButtonNewCurrentCurve.Name = "ButtonNewCurrentCurve";
            this.ButtonNewCurrentCurve.Size = new System.Drawing.Size(323, 27);
            this.ButtonNewCurrentCurve.TabIndex = 13;
            this.ButtonNewCurrentCurve.Text = "Current Curve";
            this.ButtonNewCurrentCurve.UseVisualStyleBackColor = true;
            this.ButtonNewCurrentCurve.Click += new System.EventHandler(this.ButtonNewCurve);
            this.ButtonNewCurrentCurve.MouseEnter += new System.EventHandler(this.SplashButton_MouseEnter);
            // 
            // SplashScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(697, 240);
            this.Controls.Add(this.GroupBoxNew);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.viewCurveFilesButton);
            this.Controls.Add(this.sendCurveFileButton);
            this.Controls.Add(this.openProjectButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(500, 278);
            this.Name = "SplashScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select an Option - Fenlelio Curve Editor";
            this.Load += new System.EventHandler(this.SplashScreen_Load);
            this.GroupBoxNew.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button viewCurveFilesButton;
        private System.Windows.Forms.Button sendCurveFileButton;
        private System.Windows.Forms.Button openProjectButton;
        private System.Windows.Forms.Button ButtonNewVoltageCurve;
        private System.Windows.Forms.GroupBox GroupBoxNew;
        private System.Windows.Forms.Button ButtonNewThermalCurve;
        private System.Windows.Forms.Button ButtonNewCurrentCurve;
    }
}
