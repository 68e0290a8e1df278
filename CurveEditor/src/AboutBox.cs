/*
 * About dialog that pairs a fixed product name, in both the title and the label, with the version
 * read from the running assembly's metadata.
 */
namespace CurveEditor
{
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows the program's name and version.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            Label LabelAbout = new Label();
            LabelAbout.Name = "LabelAbout";
            LabelAbout.Location = new Point(12, 12);
            LabelAbout.Size = new Size(260, 40);
            // Only the version comes from the assembly, so the name stays the same if the assembly
            // is renamed.
            LabelAbout.Text = "Fenlelio Curve Editor\r\nVersion " + typeof(AboutBox).Assembly.GetName().Version;
            Button ButtonOK = new Button();
            ButtonOK.DialogResult = DialogResult.OK;
            ButtonOK.Location = new Point(197, 60);
            ButtonOK.Text = "OK";
            this.Controls.Add(LabelAbout);
            this.Controls.Add(ButtonOK);
            // Only an accept button is set, so Enter closes the dialog with OK.
            this.AcceptButton = ButtonOK;
            this.ClientSize = new Size(284, 95);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "About Fenlelio Curve Editor";
        }
    }
}
