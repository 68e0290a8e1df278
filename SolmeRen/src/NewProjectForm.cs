/*
 * Collects a name and a parent folder for a new project and, on OK, creates the project's folder;
 * the caller then reads ProjectFileName for the file's path. The location starts as the saved
 * default project path, or the user's documents folder when none is saved, and Browse replaces it
 * with a chosen folder. The dialog closes with OK only after the name and location pass the checks
 * in okButton_Click.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace SolmeRen
{
    /// <summary>
    /// Asks for the name and location of a new project. Each project gets a folder of its own,
    /// named after it, which holds the project file and the folders of its items.
    /// </summary>
    class NewProjectForm : Form
    {
        private Label nameLabel;
        private TextBox nameTextBox;
        private Label locationLabel;
        private TextBox locationTextBox;
        private Button browseButton;
        private Button okButton;
        private Button cancelButton;

        /// <summary>
        /// The project file to create: LOCATION\NAME\NAME.rpf.
        /// </summary>
        public string ProjectFileName
        {
            get
            {
                // Both fields are trimmed here and in okButton_Click, so the path that is checked
                // and the path returned agree. Example: name "Plant" and location C:\Work give
                // C:\Work\Plant\Plant.rpf.
                string name = nameTextBox.Text.Trim();
                return Path.Combine(Path.Combine(locationTextBox.Text.Trim(), name), name + ".rpf");
            }
        }

        public NewProjectForm()
        {
            InitializeComponent();
            locationTextBox.Text = Properties.Settings.Default.DefaultProjectPath;
            if (locationTextBox.Text == string.Empty)
            {
                locationTextBox.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.SelectedPath = locationTextBox.Text;
                folderBrowserDialog.Description = "Select the folder in which to create the project.";
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    locationTextBox.Text = folderBrowserDialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Creates the project's folder; an invalid name or an existing project keeps the dialog
        /// open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            string name = nameTextBox.Text.Trim();
            // The name becomes both a folder name and a file name, so any character that is
            // invalid in a file name rejects it.
            if (name == string.Empty || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !ProjectFileUtilities.IsDirectoryPathValid(locationTextBox.Text.Trim()))
            {
                MessageBox.Show("Enter a valid project name and location.", "New Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (File.Exists(ProjectFileName))
            {
                MessageBox.Show(string.Format("Project \"{0}\" already exists.", ProjectFileName), "New Project", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                // Creates the LOCATION\NAME folder along with any missing parent folders; the
                // project file itself is not written here.
                Directory.CreateDirectory(Path.GetDirectoryName(ProjectFileName));
                DialogResult = DialogResult.OK;
            }
        }

        private void InitializeComponent()
        {
            nameLabel = new Label();
            nameTextBox = new TextBox();
            locationLabel = new Label();
            locationTextBox = new TextBox();
            browseButton = new Button();
            okButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            nameLabel.AutoSize = true;
            nameLabel.Location = new System.Drawing.Point(12, 15);
            nameLabel.Text = "&Name:";
            nameTextBox.Location = new System.Drawing.Point(80, 12);
            nameTextBox.Name = "nameTextBox";
            nameTextBox.Size = new System.Drawing.Size(300, 20);
            locationLabel.AutoSize = true;
            locationLabel.Location = new System.Drawing.Point(12, 45);
            locationLabel.Text = "&Location:";
            locationTextBox.Location = new System.Drawing.Point(80, 42);
            locationTextBox.Name = "locationTextBox";
            locationTextBox.Size = new System.Drawing.Size(300, 20);
            browseButton.Location = new System.Drawing.Point(386, 40);
            browseButton.Size = new System.Drawing.Size(75, 23);
            browseButton.Text = "&Browse...";
            browseButton.Click += new EventHandler(browseButton_Click);
            okButton.Location = new System.Drawing.Point(305, 80);
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.Text = "OK";
            okButton.Click += new EventHandler(okButton_Click);
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(386, 80);
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.Text = "Cancel";
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(473, 115);
            Controls.AddRange(new Control[] { nameLabel, nameTextBox, locationLabel, locationTextBox, browseButton, okButton, cancelButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "New Project";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
