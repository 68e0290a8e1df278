/*
 * Start-up menu that records which action the user picked and, for the file-based actions, the
 * chosen path, then closes itself. The caller reads Choice and Filename after the form closes;
 * Choice stays Cancel if the window is closed without a button, and Filename is set only when a
 * file dialog is confirmed. Hovering over a button puts its description in the read-only text box.
 */
using System;
using System.Windows.Forms;

namespace LanguageEditor
{
    public partial class SplashScreen : Form
    {
        /// <summary>
        /// The values are explicit, so their numbers stay fixed if the members are reordered.
        /// </summary>
        public enum SplashChoices
        {
            OpenFromTemplate = 0,
            OpenProject = 1,
            SendFile = 2,
            ViewGetFiles = 3,
            Cancel = 4,
            BlankProject = 5
        }

        private SplashChoices _choice = SplashChoices.Cancel;
        private string _fileName = string.Empty;


        #region Public Properties

        public SplashChoices Choice
        {
            get { return _choice; }
        }

        public string Filename
        {
            get { return _fileName; }
        }

        #endregion

        #region Constructor

        public SplashScreen()
        {
            InitializeComponent();
        }
        #endregion


        #region Event Handlers
        private void openProjectButton_Click(object sender, EventArgs e)
        {
            if (SelectProjectFile(false))
            {
                _choice = SplashChoices.OpenProject;
                this.Close();
            }
        }



        /// <summary>
        /// Opens a dialog that allows selection of a project file
        /// </summary>
        private bool SelectProjectFile(bool IsTemplate)
        {
            // Returns true and stores the path in _fileName only when the dialog is confirmed; a
            // cancelled dialog leaves the previous value and the form stays open.
            bool bRetVal = false;
            using (OpenFileDialog dlgOpenProject = new OpenFileDialog())
            {
                dlgOpenProject.Filter = "Fenlelio Language Project File (*.rlp)|*.rlp";
                dlgOpenProject.Title = "Select Fenlelio Language Project";
                dlgOpenProject.FileName = "";
                dlgOpenProject.CheckFileExists = true;
                dlgOpenProject.DefaultExt = "*.rlp";
                dlgOpenProject.AddExtension = true;
                dlgOpenProject.RestoreDirectory = true;
                
                if (IsTemplate)
                {
                    // Templates open in a folder under the application's start-up directory, named
                    // by the TemplateDir setting; ordinary projects start in the current working
                    // directory.
                    string dir = Application.StartupPath + @"\" + Properties.Settings.Default.TemplateDir;
                    dlgOpenProject.InitialDirectory = dir;
                }
                else
                {
                    dlgOpenProject.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
                }

                if (dlgOpenProject.ShowDialog() == DialogResult.OK)
                {
                    _fileName = dlgOpenProject.FileName;
                    bRetVal = true;
                }
                dlgOpenProject.Dispose();
            }
            return bRetVal;
        }

        private void newFromTemplateButton_Click(object sender, EventArgs e)
        {
            if (SelectProjectFile(true))
            {
                _choice = SplashChoices.OpenFromTemplate;
                this.Close();
            }
        }

        private void sendLanguageFileButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlgSelectLanguageFile = new OpenFileDialog();
            dlgSelectLanguageFile.Title = "Select Language File";
            dlgSelectLanguageFile.Filter = "Fenlelio Language File (*.lng)|*.lng";
            dlgSelectLanguageFile.FileName = "";
            dlgSelectLanguageFile.CheckFileExists = true;
            dlgSelectLanguageFile.DefaultExt = "lng";
            dlgSelectLanguageFile.AddExtension = true;

            // Like the project buttons, the path and the choice are set only on OK, so a cancelled
            // dialog leaves both unchanged.
            if (dlgSelectLanguageFile.ShowDialog() == DialogResult.OK)
            {
                _choice = SplashChoices.SendFile;
                _fileName = dlgSelectLanguageFile.FileName;
                this.Close();
            }
        }

        /// <summary>
        /// These two choices need no file, so the form closes at once without a dialog.
        /// </summary>
        private void viewLanguageFilesButton_Click(object sender, EventArgs e)
        {
            _choice = SplashChoices.ViewGetFiles;
            this.Close();
        }

        private void blankProjectButton_Click(object sender, EventArgs e)
        {
            _choice = SplashChoices.BlankProject;
            this.Close();
        }

        private void openProjectButton_MouseEnter(object sender, EventArgs e)
        {
            textBox1.Text = "Open an existing project file.";
        }

        private void newFromTemplateButton_MouseEnter(object sender, EventArgs e)
        {
            textBox1.Text = "Create a new language project from a template.";
        }

        private void sendLanguageFileButton_MouseEnter(object sender, EventArgs e)
        {
            textBox1.Text = "Send an existing language file to the relay.\r\n\r\nThis allows a language file created with the language editor to be sent to the relay without opening a project.";
        }

        private void viewLanguageFilesButton_MouseEnter(object sender, EventArgs e)
        {
            textBox1.Text = "Manage language files on the relay.\r\n\r\nThis allows language files on the relay to be downloaded to the PC and language files can be deleted from the relay.";
        }

        private void blankProjectButton_MouseEnter(object sender, EventArgs e)
        {
            textBox1.Text = "Open the language editor without loading a project or language file.\r\n\r\n";
        }
        #endregion

    }
}
