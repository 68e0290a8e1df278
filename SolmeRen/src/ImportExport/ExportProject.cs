/*
 * Lets the user choose a zip file name and packs the whole project folder into it, then shows a
 * message box saying whether it worked. The constructor stores the folder, and ExportToZipFile
 * returns true only when the dialog was confirmed and Compress reported success.
 */
using System.Windows.Forms;
using Fenlelio;

namespace SolmeRen.ImportExport
{
    class ExportProject
    {
        private string _projectDirectory;

        public ExportProject(string projectDirectory)
        {
            _projectDirectory = projectDirectory;
        }

        public bool ExportToZipFile()
        {
            bool retVal = false;
            using (var saveFileDialog1 = new SaveFileDialog())
            {
                saveFileDialog1.Title = "Export Cyteno Manager Project";
                saveFileDialog1.Filter = "Cyteno Manager Project Zip (*.zip)|*.zip";
                saveFileDialog1.InitialDirectory = Properties.Settings.Default.DefaultProjectPath;
                // An existing zip of the same name is replaced only after the user confirms the
                // overwrite prompt.
                saveFileDialog1.OverwritePrompt = true;
                saveFileDialog1.RestoreDirectory = true;

                // Cancelling the dialog skips the export, so the result stays false.
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    ZipArchiver archive = new ZipArchiver(_projectDirectory);

                    archive.AddDirectory(_projectDirectory, true);

                    // A false return from Compress shows the error box and leaves the result
                    // false.
                    if (archive.Compress(saveFileDialog1.FileName))
                    {
                        MessageBox.Show("Exported to " + saveFileDialog1.FileName, "Export Complete", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        retVal = true;
                    }
                    else
                    {
                        MessageBox.Show("Error exporting " + _projectDirectory + " to " + saveFileDialog1.FileName, "Export Failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }

            return retVal;
        }
    }
}
