namespace CurveEditor
{
    partial class SplashScreen
    {
    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    #region "Windows Form Designer generated code"
    private System.Windows.Forms.TextBox textBox1;
    private System.Windows.Forms.Button viewCurveFilesButton;
    private System.Windows.Forms.Button newFromTemplateButton;
    private System.Windows.Forms.Button sendCurveFileButton;
    private System.Windows.Forms.Button blankProjectButton;
    private System.Windows.Forms.Button openProjectButton;
    #endregion

    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
        this.textBox1 = new System.Windows.Forms.TextBox();
        this.blankProjectButton = new System.Windows.Forms.Button();
        this.viewCurveFilesButton = new System.Windows.Forms.Button();
        this.newFromTemplateButton = new System.Windows.Forms.Button();
        this.sendCurveFileButton = new System.Windows.Forms.Button();
        this.openProjectButton = new System.Windows.Forms.Button();
        this.SuspendLayout();
        //
        //textBox1
        //
        this.textBox1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
        this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.textBox1.Location = new System.Drawing.Point(352, 12);
        this.textBox1.Multiline = true;
        this.textBox1.Name = "textBox1";
        this.textBox1.ReadOnly = true;
        this.textBox1.Size = new System.Drawing.Size(308, 157);
        this.textBox1.TabIndex = 11;
        //
        //blankProjectButton
        //
        this.blankProjectButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.blankProjectButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.blankProjectButton.Image = global::CurveEditor.Properties.Resources.NewBlankDocument;
        this.blankProjectButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.blankProjectButton.Location = new System.Drawing.Point(12, 12);
        this.blankProjectButton.Name = "blankProjectButton";
        this.blankProjectButton.Size = new System.Drawing.Size(334, 27);
        this.blankProjectButton.TabIndex = 6;
        this.blankProjectButton.Text = "Blank Project";
        this.blankProjectButton.UseVisualStyleBackColor = true;
        this.blankProjectButton.Click += new System.EventHandler(this.blankProjectButton_Click);
        this.blankProjectButton.MouseEnter += new System.EventHandler(this.blankProjectButton_MouseEnter);
        //
        //viewCurveFilesButton
        //
        this.viewCurveFilesButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.viewCurveFilesButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.viewCurveFilesButton.Image = global::CurveEditor.Properties.Resources.GetFileSmall;
        this.viewCurveFilesButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.viewCurveFilesButton.Location = new System.Drawing.Point(12, 111);
        this.viewCurveFilesButton.Name = "viewCurveFilesButton";
        this.viewCurveFilesButton.Size = new System.Drawing.Size(334, 27);
        this.viewCurveFilesButton.TabIndex = 9;
        this.viewCurveFilesButton.Text = "Manage Curve Files on Relay";
        this.viewCurveFilesButton.UseVisualStyleBackColor = true;
        this.viewCurveFilesButton.Click += new System.EventHandler(this.viewCurveFilesButton_Click);
        this.viewCurveFilesButton.MouseEnter += new System.EventHandler(this.viewCurveFilesButton_MouseEnter);
        //
        //newFromTemplateButton
        //
        this.newFromTemplateButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.newFromTemplateButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.newFromTemplateButton.Image = global::CurveEditor.Properties.Resources.NewDocumentHS;
        this.newFromTemplateButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.newFromTemplateButton.Location = new System.Drawing.Point(12, 78);
        this.newFromTemplateButton.Name = "newFromTemplateButton";
        this.newFromTemplateButton.Size = new System.Drawing.Size(334, 27);
        this.newFromTemplateButton.TabIndex = 8;
        this.newFromTemplateButton.Text = "New Project from Template/Equation";
        this.newFromTemplateButton.UseVisualStyleBackColor = true;
        this.newFromTemplateButton.Click += new System.EventHandler(this.newFromTemplateButton_Click);
        this.newFromTemplateButton.MouseEnter += new System.EventHandler(this.newFromTemplateButton_MouseEnter);
        //
        //sendCurveFileButton
        //
        this.sendCurveFileButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.sendCurveFileButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.sendCurveFileButton.Image = global::CurveEditor.Properties.Resources.SendFileSmall;
        this.sendCurveFileButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.sendCurveFileButton.Location = new System.Drawing.Point(12, 144);
        this.sendCurveFileButton.Name = "sendCurveFileButton";
        this.sendCurveFileButton.Size = new System.Drawing.Size(334, 27);
        this.sendCurveFileButton.TabIndex = 10;
        this.sendCurveFileButton.Text = "Send Existing Curve File to Relay";
        this.sendCurveFileButton.UseVisualStyleBackColor = true;
        this.sendCurveFileButton.Click += new System.EventHandler(this.sendCurveFileButton_Click);
        this.sendCurveFileButton.MouseEnter += new System.EventHandler(this.sendCurveFileButton_MouseEnter);
        //
        //openProjectButton
        //
        this.openProjectButton.Cursor = System.Windows.Forms.Cursors.Hand;
        this.openProjectButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.openProjectButton.Image = global::CurveEditor.Properties.Resources.openHS;
        this.openProjectButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.openProjectButton.Location = new System.Drawing.Point(12, 45);
        this.openProjectButton.Name = "openProjectButton";
        this.openProjectButton.Size = new System.Drawing.Size(334, 27);
        this.openProjectButton.TabIndex = 7;
        this.openProjectButton.Text = "Open Existing Project";
        this.openProjectButton.UseVisualStyleBackColor = true;
        this.openProjectButton.Click += new System.EventHandler(this.openProjectButton_Click);
        this.openProjectButton.MouseEnter += new System.EventHandler(this.openProjectButton_MouseEnter);
        //
        //SplashScreen
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(672, 181);
        this.Controls.Add(this.textBox1);
        this.Controls.Add(this.viewCurveFilesButton);
        this.Controls.Add(this.newFromTemplateButton);
        this.Controls.Add(this.sendCurveFileButton);
        this.Controls.Add(this.blankProjectButton);
        this.Controls.Add(this.openProjectButton);
        this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        this.MinimumSize = new System.Drawing.Size(500, 210);
        this.Name = "SplashScreen";
        this.Text = "Select an Option - Fenlelio Curve Editor";
        this.ResumeLayout(false);
        this.PerformLayout();

    }
    #endregion
    }
}
