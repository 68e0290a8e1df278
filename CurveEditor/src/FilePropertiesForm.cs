/*
 * The form holds the object it was given and fills its three boxes from it once
 * InitializeComponent has created them. It copies the boxes back to the object in the OK click
 * handler.
 */
namespace CurveEditor
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Edits the author, company and version of a curve file. OK writes them to the
    /// FilePropertiesClass passed in; Cancel leaves it unchanged.
    /// </summary>
    public class FilePropertiesForm : Form
    {
        private FilePropertiesClass m_FileProperties;
        private TextBox TextBoxAuthor;
        private TextBox TextBoxCompany;
        private TextBox TextBoxVersion;
        private Button ButtonOK;
        private Button ButtonCancel;

        public FilePropertiesForm(FilePropertiesClass FileProperties)
        {
            m_FileProperties = FileProperties;
            // This must run before the boxes are filled, because the text box fields stay null
            // until it creates them.
            InitializeComponent();
            this.TextBoxAuthor.Text = FileProperties.Author;
            this.TextBoxCompany.Text = FileProperties.Company;
            this.TextBoxVersion.Text = FileProperties.Version;
        }

        /// <summary>
        /// This runs on the OK click before the dialog closes, and the button's DialogResult does
        /// the closing.
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            m_FileProperties.Author = this.TextBoxAuthor.Text;
            m_FileProperties.Company = this.TextBoxCompany.Text;
            m_FileProperties.Version = this.TextBoxVersion.Text;
        }

        /// <summary>
        /// Adds a label and a text box on one row.
        /// </summary>
        private TextBox AddRow(string Caption, int Top)
        {
            Label RowLabel = new Label();
            RowLabel.Text = Caption;
            // The label sits 3 pixels below the row top so its text lines up with the text box
            // beside it.
            RowLabel.Location = new Point(12, Top + 3);
            RowLabel.AutoSize = true;
            TextBox RowTextBox = new TextBox();
            // The control name is the caption without its trailing colon, so "Author:" gives
            // TextBoxAuthor.
            RowTextBox.Name = "TextBox" + Caption.TrimEnd(':');
            RowTextBox.Location = new Point(90, Top);
            RowTextBox.Size = new Size(220, 20);
            this.Controls.Add(RowLabel);
            this.Controls.Add(RowTextBox);
            return RowTextBox;
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.TextBoxAuthor = AddRow("Author:", 12);
            this.TextBoxCompany = AddRow("Company:", 38);
            this.TextBoxVersion = AddRow("Version:", 64);
            this.ButtonOK = new Button();
            this.ButtonOK.DialogResult = DialogResult.OK;
            this.ButtonOK.Location = new Point(154, 98);
            this.ButtonOK.Name = "ButtonOK";
            this.ButtonOK.Text = "OK";
            this.ButtonOK.Click += new EventHandler(this.ButtonOK_Click);
            this.ButtonCancel = new Button();
            this.ButtonCancel.DialogResult = DialogResult.Cancel;
            this.ButtonCancel.Location = new Point(235, 98);
            this.ButtonCancel.Name = "ButtonCancel";
            this.ButtonCancel.Text = "Cancel";
            this.Controls.Add(this.ButtonOK);
            this.Controls.Add(this.ButtonCancel);
            this.AcceptButton = this.ButtonOK;
            this.CancelButton = this.ButtonCancel;
            this.ClientSize = new Size(322, 133);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilePropertiesForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "File Properties";
            this.ResumeLayout(false);
        }
    }
}
