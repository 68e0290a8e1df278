/*
 * An About dialog showing the editor name and the version of the assembly holding AboutBox.
 */
using System.Windows.Forms;

namespace LanguageEditor
{
    public class AboutBox : Form
    {
        private Label aboutLabel;
        private Button okButton;

        public AboutBox()
        {
            InitializeComponent();
            // Set after InitializeComponent, which creates the label.
            aboutLabel.Text = string.Format("Fenlelio Language Editor\r\nVersion {0}", typeof(AboutBox).Assembly.GetName().Version);
        }

        private void InitializeComponent()
        {
            this.aboutLabel = new Label();
            this.okButton = new Button();
            this.SuspendLayout();
            // 
            // aboutLabel
            // 
            this.aboutLabel.Location = new System.Drawing.Point(12, 12);
            this.aboutLabel.Name = "aboutLabel";
            this.aboutLabel.Size = new System.Drawing.Size(270, 40);
            this.aboutLabel.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(207, 60);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            // 
            // AboutBox
            // 
            this.AcceptButton = this.okButton;
            this.ClientSize = new System.Drawing.Size(294, 95);
            this.Controls.Add(this.aboutLabel);
            this.Controls.Add(this.okButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AboutBox";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About Fenlelio Language Editor";
            this.ResumeLayout(false);
        }
    }
}
