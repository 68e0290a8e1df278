namespace LanguageEditor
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
            this.openProjectButton = new System.Windows.Forms.Button();
            this.sendLanguageFileButton = new System.Windows.Forms.Button();
            this.newFromTemplateButton = new System.Windows.Forms.Button();
            this.viewLanguageFilesButton = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.blankProjectButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // openProjectButton
            // 
            this.openProjectButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.openProjectButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.openProjectButton.Image = global::LanguageEditor.Properties.Resources.openHS;
            this.openProjectButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.openProjectButton.Location = new System.Drawing.Point(12, 42);
            this.openProjectButton.Name = "openProjectButton";
            this.openProjectButton.Size = new System.Drawing.Size(334, 27);
            this.openProjectButton.TabIndex = 1;
            this.openProjectButton.Text = "Open Existing Project";
            this.openProjectButton.UseVisualStyleBackColor = true;
            this.openProjectButton.Click += new System.EventHandler(this.openProjectButton_Click);
            this.openProjectButton.MouseEnter += new System.EventHandler(this.openProjectButton_MouseEnter);
            // 
            // sendLanguageFileButton
            // 
            this.sendLanguageFileButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.sendLanguageFileButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sendLanguageFileButton.Image = global::LanguageEditor.Properties.Resources.SendFileSmall;
            this.sendLanguageFileButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sendLanguageFileButton.Location = new System.Drawing.Point(12, 141);
            this.sendLanguageFileButton.Name = "sendLanguageFileButton";
            this.sendLanguageFileButton.Size = new System.Drawing.Size(334, 27);
            this.sendLanguageFileButton.TabIndex = 4;
            this.sendLanguageFileButton.Text = "Send Existing Language File to Relay";
            this.sendLanguageFileButton.UseVisualStyleBackColor = true;
            this.sendLanguageFileButton.Click += new System.EventHandler(this.sendLanguageFileButton_Click);
            this.sendLanguageFileButton.MouseEnter += new System.EventHandler(this.sendLanguageFileButton_MouseEnter);
            // 
            // newFromTemplateButton
            // 
            this.newFromTemplateButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.newFromTemplateButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.newFromTemplateButton.Image = global::LanguageEditor.Properties.Resources.NewDocumentHS;
            this.newFromTemplateButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.newFromTemplateButton.Location = new System.Drawing.Point(12, 75);
            this.newFromTemplateButton.Name = "newFromTemplateButton";
            this.newFromTemplateButton.Size = new System.Drawing.Size(334, 27);
            this.newFromTemplateButton.TabIndex = 2;
            this.newFromTemplateButton.Text = "New Project from Template";
            this.newFromTemplateButton.UseVisualStyleBackColor = true;
            this.newFromTemplateButton.Click += new System.EventHandler(this.newFromTemplateButton_Click);
            this.newFromTemplateButton.MouseEnter += new System.EventHandler(this.newFromTemplateButton_MouseEnter);
            // 
            // viewLanguageFilesButton
            // 
            this.viewLanguageFilesButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.viewLanguageFilesButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.viewLanguageFilesButton.Image = global::LanguageEditor.Properties.Resources.GetFileSmall;
            this.viewLanguageFilesButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.viewLanguageFilesButton.Location = new System.Drawing.Point(12, 108);
            this.viewLanguageFilesButton.Name = "viewLanguageFilesButton";
            this.viewLanguageFilesButton.Size = new System.Drawing.Size(334, 27);
            this.viewLanguageFilesButton.TabIndex = 3;
            this.viewLanguageFilesButton.Text = "Manage Language Files on Relay";
            this.viewLanguageFilesButton.UseVisualStyleBackColor = true;
            this.viewLanguageFilesButton.Click += new System.EventHandler(this.viewLanguageFilesButton_Click);
            this.viewLanguageFilesButton.MouseEnter += new System.EventHandler(this.viewLanguageFilesButton_MouseEnter);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.Location = new System.Drawing.Point(352, 9);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ReadOnly = true;
            this.textBox1.Size = new System.Drawing.Size(308, 159);
            this.textBox1.TabIndex = 5;
            // 
            // blankProjectButton
            // 
            this.blankProjectButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.blankProjectButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.blankProjectButton.Image = global::LanguageEditor.Properties.Resources.New_Blank_Document_16_h_p;
            this.blankProjectButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.blankProjectButton.Location = new System.Drawing.Point(12, 9);
            this.blankProjectButton.Name = "blankProjectButton";
            this.blankProjectButton.Size = new System.Drawing.Size(334, 27);
            this.blankProjectButton.TabIndex = 0;
            this.blankProjectButton.Text = "Blank Project";
            this.blankProjectButton.UseVisualStyleBackColor = true;
            this.blankProjectButton.Click += new System.EventHandler(this.blankProjectButton_Click);
            this.blankProjectButton.MouseEnter += new System.EventHandler(this.blankProjectButton_MouseEnter);
            // 
            // SplashScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(672, 174);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.viewLanguageFilesButton);
            this.Controls.Add(this.newFromTemplateButton);
            this.Controls.Add(this.sendLanguageFileButton);
            this.Controls.Add(this.blankProjectButton);
            this.Controls.Add(this.openProjectButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(500, 200);
            this.Name = "SplashScreen";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Select an Option - Fenlelio Language Editor";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button openProjectButton;
        private System.Windows.Forms.Button sendLanguageFileButton;
        private System.Windows.Forms.Button newFromTemplateButton;
        private System.Windows.Forms.Button viewLanguageFilesButton;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Button blankProjectButton;
    }
}
