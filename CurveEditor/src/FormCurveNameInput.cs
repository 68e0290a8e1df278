/*
 * Asks for a new curve name and checks it when the dialog closes with any result other than
 * Cancel. The text is trimmed, then must be non-empty, at most 20 characters, and made only of
 * letters, digits, underscore, hyphen and space. A failed check shows an error and cancels the
 * close so the user can correct the name. EnteredName reads and writes the text box directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CurveEditor
{
    public partial class FormCurveNameInput : Form
    {
        /// <summary>
        /// The name entered to the form
        /// </summary>
        public string EnteredName
        {
            get { return TextBoxName.Text; }
            set { TextBoxName.Text = value; }
        }

        /// <summary>
        /// Create a curve name input form
        /// </summary>
        public FormCurveNameInput()
        {
            InitializeComponent();
        }

        private void FormCurveNameInput_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult == DialogResult.Cancel)
            {
                return;
            }

            // Writing the trimmed text back means EnteredName returns it trimmed, and the length
            // check counts characters after trimming.
            TextBoxName.Text = TextBoxName.Text.Trim();

            if (String.IsNullOrEmpty(TextBoxName.Text) == true)
            {
                MessageBox.Show("A curve cannot have an empty name.", "Invalid Curve Name", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }

            if (TextBoxName.Text.Length > 20)
            {
                MessageBox.Show(String.Format("Length of curve name ({0}) exceeds the maximum curve name length (20).", TextBoxName.Text.Length), "Invalid Curve Name", MessageBoxButtons.OK, MessageBoxIcon.Error);
                e.Cancel = true;
                return;
            }

            List<char> ApprovedChars = new List<char>();
            ApprovedChars.Add('_');
            ApprovedChars.Add('-');
            ApprovedChars.Add(' ');

            foreach (char C in TextBoxName.Text.ToCharArray())
            {
                if (Char.IsLetterOrDigit(C) == false && ApprovedChars.Contains(C) == false)
                {
                    MessageBox.Show(String.Format("Curve name contains invalid character: '{0}'", C), "Invalid Curve Name", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    e.Cancel = true;
                    // Only the first bad character is reported; for 'Curve#1' the message names
                    // '#'.
                    break;
                }
            }
        }
    }
}
