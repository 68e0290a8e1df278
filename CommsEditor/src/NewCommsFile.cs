/*
 * Dialog that lists the .rpdc templates in a Templates folder beside the program's assembly and
 * returns the full path of the one picked. The OK handler sets the path and closes the dialog only
 * when a template is selected. Double-clicking a list entry runs the same handler.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CommsEditor
{
    /// <summary>
    /// Lets the user pick one of the comms templates (Templates\*.rpdc beside the program) for a
    /// new file. XMLFileName is the chosen template, or "" when none was chosen.
    /// </summary>
    public class NewCommsFile : Form
    {
        private ListBox TemplateList = new ListBox();
        /// <summary>
        /// This stays empty unless OK is pressed with a selection, so callers can test for the
        /// empty string after Cancel.
        /// </summary>
        private string m_XMLFileName = "";

        public string XMLFileName
        {
            get { return m_XMLFileName; }
        }

        public NewCommsFile()
        {
            Text = "New Comms File";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 200);
            TemplateList.SetBounds(10, 10, 280, 150);
            string Folder = Path.Combine(Path.GetDirectoryName(typeof(NewCommsFile).Assembly.Location), "Templates");
            // With no Templates folder the list is empty, and OK then does nothing.
            if (Directory.Exists(Folder))
            {
                foreach (string Template in Directory.GetFiles(Folder, "*.rpdc"))
                {
                    TemplateList.Items.Add(Path.GetFileNameWithoutExtension(Template));
                }
            }
            Button OK = new Button { Text = "OK", Bounds = new Rectangle(134, 168, 75, 23) };
            Button Cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(215, 168, 75, 23) };
            OK.Click += (s, e) =>
            {
                if (TemplateList.SelectedItem != null)
                {
                    // The list shows names without their extension, so the extension is added back
                    // to rebuild the path.
                    m_XMLFileName = Path.Combine(Folder, TemplateList.SelectedItem + ".rpdc");
                    DialogResult = DialogResult.OK;
                }
            };
            TemplateList.DoubleClick += (s, e) => OK.PerformClick();
            Controls.AddRange(new Control[] { TemplateList, OK, Cancel });
            AcceptButton = OK;
            CancelButton = Cancel;
        }
    }
}
