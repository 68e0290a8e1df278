/*
 * Modal dialog that shows the program's assembly name and version, both read from the running
 * assembly's metadata when the dialog is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommsEditor
{
    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            // The name fills both the window title and the label, so renaming the assembly changes
            // both.
            System.Reflection.AssemblyName Program = typeof(AboutBox).Assembly.GetName();
            Text = "About " + Program.Name;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 90);
            Label Info = new Label { Bounds = new Rectangle(10, 10, 280, 40), Text = Program.Name + "\r\nVersion " + Program.Version };
            Button OK = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(215, 58, 75, 23) };
            Controls.AddRange(new Control[] { Info, OK });
            // OK is both the accept and the cancel button, so Enter and Escape each close the
            // dialog with DialogResult.OK.
            AcceptButton = CancelButton = OK;
        }
    }
}
