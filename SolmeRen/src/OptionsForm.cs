/*
 * Shows the stored default project folder and window-position option in a fixed dialog, and writes
 * them back only when OK is clicked; Cancel leaves the settings as they were. OK and Cancel close
 * the dialog through their DialogResult values, and OK's click handler saves before the form
 * returns.
 */
using System;
using System.Windows.Forms;

namespace SolmeRen
{
    /// <summary>
    /// Edits the user options: the default project folder (where new projects, imports and
    /// exports start) and whether window positions are stored.
    /// </summary>
    class OptionsForm : Form
    {
        private Label defaultProjectPathLabel;
        private TextBox defaultProjectPathTextBox;
        private Button browseButton;
        private CheckBox storeWindowPositionsCheckBox;
        private Button okButton;
        private Button cancelButton;

        public OptionsForm()
        {
            InitializeComponent();
            defaultProjectPathTextBox.Text = Properties.Settings.Default.DefaultProjectPath;
            storeWindowPositionsCheckBox.Checked = Properties.Settings.Default.StoreWindowPositions;
        }

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                // Starts the browser at the folder now typed, so a hand-edited path is used as the
                // starting point.
                folderBrowserDialog.SelectedPath = defaultProjectPathTextBox.Text;
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    defaultProjectPathTextBox.Text = folderBrowserDialog.SelectedPath;
                }
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Spaces around a typed path are dropped before it is stored.
            Properties.Settings.Default.DefaultProjectPath = defaultProjectPathTextBox.Text.Trim();
            Properties.Settings.Default.StoreWindowPositions = storeWindowPositionsCheckBox.Checked;
            Properties.Settings.Default.Save();
        }

        private void InitializeComponent()
        {
            defaultProjectPathLabel = new Label();
            defaultProjectPathTextBox = new TextBox();
            browseButton = new Button();
            storeWindowPositionsCheckBox = new CheckBox();
            okButton = new Button();
            cancelButton = new Button();
            SuspendLayout();
            defaultProjectPathLabel.AutoSize = true;
            defaultProjectPathLabel.Location = new System.Drawing.Point(12, 15);
            defaultProjectPathLabel.Text = "Default project &folder:";
            defaultProjectPathTextBox.Location = new System.Drawing.Point(12, 35);
            defaultProjectPathTextBox.Name = "defaultProjectPathTextBox";
            defaultProjectPathTextBox.Size = new System.Drawing.Size(368, 20);
            browseButton.Location = new System.Drawing.Point(386, 33);
            browseButton.Size = new System.Drawing.Size(75, 23);
            browseButton.Text = "&Browse...";
            browseButton.Click += new EventHandler(browseButton_Click);
            storeWindowPositionsCheckBox.AutoSize = true;
            storeWindowPositionsCheckBox.Location = new System.Drawing.Point(12, 65);
            storeWindowPositionsCheckBox.Name = "storeWindowPositionsCheckBox";
            storeWindowPositionsCheckBox.Text = "&Store window positions";
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new System.Drawing.Point(305, 100);
            okButton.Size = new System.Drawing.Size(75, 23);
            okButton.Text = "OK";
            okButton.Click += new EventHandler(okButton_Click);
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(386, 100);
            cancelButton.Size = new System.Drawing.Size(75, 23);
            cancelButton.Text = "Cancel";
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(473, 135);
            Controls.AddRange(new Control[] { defaultProjectPathLabel, defaultProjectPathTextBox, browseButton, storeWindowPositionsCheckBox, okButton, cancelButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Options";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
