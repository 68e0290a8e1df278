/*
 * Builds a fixed-size About dialog in code that shows the program name and the executing
 * assembly's version. Its single OK button is both the accept and the cancel button, so Enter and
 * Esc both close it with OK.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace RLExpress
{
    /// <summary>
    /// Help > About: the program's name and version.
    /// </summary>
    internal class FormAbout : Form
    {
        private Label LabelAbout = new Label();
        private Button ButtonOK = new Button();

        public FormAbout()
        {
            Text = "About Brarivik Express";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 100);

            LabelAbout.SetBounds(12, 12, 276, 40);
            // The version is read from the running assembly's own metadata, so it matches the
            // build that is running.
            LabelAbout.Text = String.Format("Brarivik Express\nVersion {0}", Assembly.GetExecutingAssembly().GetName().Version);

            ButtonOK.SetBounds(213, 65, 75, 23);
            ButtonOK.Text = "OK";
            ButtonOK.DialogResult = DialogResult.OK;

            Controls.AddRange(new Control[] { LabelAbout, ButtonOK });
            AcceptButton = CancelButton = ButtonOK;
        }
    }
}
