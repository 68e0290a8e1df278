/*
 * A modal notes dialog: the constructor fills a multiline text box with the given text, and OK or
 * Cancel closes the form with that DialogResult, which tells the caller whether to read
 * RevisionText.
 */
using System.Windows.Forms;

namespace LanguageEditor
{
    /// <summary>
    /// Shows the project's notes (revision history) for editing. The caller reads RevisionText
    /// after OK.
    /// </summary>
    public class RevisionHistory : Form
    {
        private TextBox revisionTextBox;
        private Button okButton;
        private Button cancelButton;

        public string RevisionText
        {
            get { return revisionTextBox.Text; }
        }

        public RevisionHistory(string revisionText)
        {
            InitializeComponent();
            // Must come after InitializeComponent, which creates the text box.
            revisionTextBox.Text = revisionText;
        }

        private void InitializeComponent()
        {
            this.revisionTextBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.SuspendLayout();
            // 
            // revisionTextBox
            // 
            this.revisionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.revisionTextBox.Location = new System.Drawing.Point(12, 12);
            this.revisionTextBox.Multiline = true;
            this.revisionTextBox.Name = "revisionTextBox";
            this.revisionTextBox.ScrollBars = ScrollBars.Vertical;
            this.revisionTextBox.Size = new System.Drawing.Size(410, 200);
            this.revisionTextBox.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(266, 224);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(347, 224);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "Cancel";
            // 
            // RevisionHistory
            // 
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(434, 259);
            this.Controls.Add(this.revisionTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.MinimizeBox = false;
            this.Name = "RevisionHistory";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Notes (Revision History)";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
