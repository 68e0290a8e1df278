/*
 * Lets the user import a zipped project by picking an archive and a destination folder, extracting
 * it there and recording the single .rpf project file found. ImportProjectFromArchive drives the
 * dialogs and calls ExtractProjectFile, which sets _projectFileName only when extraction succeeds.
 * ProjectDirectory and ProjectFileName read that field afterwards and return an empty string until
 * an import has succeeded.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Fenlelio;
using SolmeRen.SolmeRenTasks;
using System.Diagnostics;

namespace SolmeRen.ImportExport
{
    class ImportProject
    {
        private string _projectFileName;

        #region Public Properties

        /// <summary>
        /// Derived from the stored project file path, for example Projects\A\site.rpf gives
        /// Projects\A.
        /// </summary>
        public string ProjectDirectory
        {
            get
            {
                string projectDir = String.Empty;

                if (!String.IsNullOrEmpty(_projectFileName))
                {
                    try
                    {
                        projectDir = Path.GetDirectoryName(_projectFileName);
                    }
                    catch
                    {
                        // Path.GetDirectoryName throws on invalid path characters; the failure is
                        // only logged, and the empty string is returned.
                        Debug.WriteLine("Unable to find/extract project directory");
                    }
                }

                return projectDir;
            }
        }

        public string ProjectFileName
        {
            get
            {
                string projectFileName = String.Empty;

                // Never returns null: an unset field yields String.Empty.
                if (!String.IsNullOrEmpty(_projectFileName))
                {
                    projectFileName = _projectFileName;
                }

                return projectFileName;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns false when the dialog is cancelled, the file is not an archive, or extraction
        /// fails; in the last two cases an error box is shown first.
        /// </summary>
        public bool ImportProjectFromArchive()
        {
            bool projectImported = false;

            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "Import Cyteno Manager Project";

                ofd.Filter = "Cyteno Manager Project Zip (*.zip)|*.zip";
                ofd.RestoreDirectory = true;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    // Only the archive format is checked here; the project content is checked
                    // after extraction, in ExtractProjectFile.
                    if (ZipArchiver.IsArchive(ofd.FileName))
                    {
                        // The user selected a Cyteno Manager archive file so extract it to the 
                        // selected destination directory

                        projectImported = ExtractProjectFile(ofd.FileName);

                        if (!projectImported)
                        {
                            MessageBox.Show("The selected project could not be imported.",
                                            "Error Importing Project",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        string errorMessage = String.Format("{0} is not a valid Cyteno Manager project archive",ofd.FileName);
                        MessageBox.Show(errorMessage,
                                        "Invalid Project Archive",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }
                }
            }

            return projectImported;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns true only if decompression succeeds and the chosen folder then holds exactly one
        /// .rpf file at its top level, whose path becomes _projectFileName. Cancelling the folder
        /// dialog or declining the prompt returns false.
        /// </summary>
        private bool ExtractProjectFile(string projectFileName)
        {
            bool extracted = false;

            using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.ShowNewFolderButton = true;
                // Browsing starts at the saved default project path.
                folderBrowserDialog.SelectedPath = Properties.Settings.Default.DefaultProjectPath;
                folderBrowserDialog.Description = "Select the folder where the project file should be imported to.";

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    // Check if there is a project file already in this directory
                    bool saveAndClose = true;
                    // Only the top level of the folder is searched; an existing project file there
                    // blocks the import without asking.
                    string[] files = Directory.GetFiles(folderBrowserDialog.SelectedPath, "*.rpf");

                    if (files.Length > 0)
                    {
                        saveAndClose = false;
                        MessageBox.Show("A Cyteno Manager project already exists in this directory.",
                                        "Existing Cyteno Manager Project",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Error);
                    }
                    else
                    {
                        // Any other top-level file needs the user's confirmation, while an empty
                        // folder is extracted into without a prompt.
                        files = Directory.GetFiles(folderBrowserDialog.SelectedPath);

                        if (files.Length > 0)
                        {
                            DialogResult result = MessageBox.Show("Files already exist in this directory. Extract files here?",
                                                                  "Existing Files in Directory",
                                                                  MessageBoxButtons.YesNo,
                                                                  MessageBoxIcon.Question);
                            if (result != DialogResult.Yes)
                            {
                                saveAndClose = false;
                            }
                        }
                    }

                    if (saveAndClose)
                    {
                        // Extract the files to this location 
                        extracted = ZipArchiver.Decompress(projectFileName, folderBrowserDialog.SelectedPath);

                        if (extracted)
                        {
                            files = Directory.GetFiles(folderBrowserDialog.SelectedPath, "*.rpf");

                            // Zero or several project files leave _projectFileName unchanged and
                            // turn the result into false.
                            if (files.Length == 1)
                            {
                                // This is a valid location so store the imported project file
                                _projectFileName = files[0];
                            }
                            else
                            {
                                extracted = false;
                            }
                        }
                    }
                }
            }

            return extracted;
        }
        #endregion
    }
}
