/*
 * Modal password prompt whose text box masks what is typed. Callers must check the dialog's result
 * to tell OK from Cancel, because Entered is read straight from the box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CommsEditor
{
    /// <summary>
    /// Asks for the relay password. Entered holds the text typed, however the window was closed.
    /// </summary>
    public class TextEntry : Form
    {
        private TextBox EntryBox = new TextBox();

        /// <summary>
        /// This reads the box at the moment of the call, so the value is whatever text the box
        /// holds then.
        /// </summary>
        public string Entered
        {
            get { return EntryBox.Text; }
        }

        public TextEntry()
        {
            Text = "Enter the relay password";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(250, 70);
            EntryBox.SetBounds(10, 10, 230, 20);
            EntryBox.UseSystemPasswordChar = true;
            Button OK = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(84, 40, 75, 23) };
            Button Cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(165, 40, 75, 23) };
            Controls.AddRange(new Control[] { EntryBox, OK, Cancel });
            // Enter confirms through OK and Escape cancels.
            AcceptButton = OK;
            CancelButton = Cancel;
        }
    }
}
