/*
 * Exports a project's ICD or SCD file by copying it to a place the user picks in a save dialog.
 * Both methods follow the same path: resolve the file from the task's project directory and the
 * node, show an error if it is absent, otherwise copy it over any existing target and report
 * success. They take a task and its node, the way RunInternalTask.RunTask invokes its handler.
 * Each one always ends by calling NotifyTaskExit on the task, whether the export succeeded, was
 * cancelled or failed.
 */
using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using Fenlelio;

namespace SolmeRen.SolmeRenTasks.InternalTasks
{
    static class TaskExportFile
    {
        #region ExportFile

        /// <summary>
        /// The task must be a RunInternalTask, because the finally block casts it to call
        /// NotifyTaskExit. That call runs on success, cancel, missing file and error alike.
        /// </summary>
        static public void ExportIcdFile(ISolmeRenTask task, XmlNode node)
        {
            try
            {
                string icdFile = ProjectFileUtilities.GetFullFilePath(task.Paths.ProjectDirectory, node);

                if (File.Exists(icdFile))
                {
                    // Do export via save file dialog.
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    // The node's name attribute becomes the suggested file name.
                    saveFileDialog.FileName = XmlUtilities.GetXmlAttribute(node, "name");
                    saveFileDialog.Filter = "ICD File (*.icd)|*.icd";
                    saveFileDialog.Title = "Export ICD File";
                    saveFileDialog.InitialDirectory = Properties.Settings.Default.DefaultProjectPath;
                    saveFileDialog.RestoreDirectory = true;
                    saveFileDialog.OverwritePrompt = true;

                    // Overwrite is passed as true because OverwritePrompt has already asked the
                    // user about replacing an existing file; cancelling copies nothing and shows
                    // nothing.
                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Do export by copy file.
                        File.Copy(icdFile, saveFileDialog.FileName, true);

                        // Tell the user what happened.
                        string report = string.Format("Successfully exported file to '{0}'.", saveFileDialog.FileName);
                        MessageBox.Show(report, "Export Complete", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    saveFileDialog.Dispose();
                }
                else
                {
                    string tekst = string.Format("ICD file '{0}' does not exist.", icdFile);
                    MessageBox.Show(tekst, "ICD File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception x)
            {
                // Any failure, including a failed copy, is shown as a bare message box and the
                // method still reaches the finally block.
                MessageBox.Show(x.Message);
            }
            finally
            {
                ((RunInternalTask)task).NotifyTaskExit();
            }
        }

        /// <summary>
        /// Same flow as ExportIcdFile, except the path is resolved through
        /// GetFullPathToAssociatedScdFile instead of GetFullFilePath, and the filter and messages
        /// name SCD.
        /// </summary>
        static public void ExportScdFile(ISolmeRenTask task, XmlNode node)
        {
            try
            {
                string scdFile = ProjectFileUtilities.GetFullPathToAssociatedScdFile(task.Paths.ProjectDirectory, node);

                if (File.Exists(scdFile))
                {
                    // Do export via save file dialog.
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.FileName = XmlUtilities.GetXmlAttribute(node, "name");
                    saveFileDialog.Filter = "SCD File (*.scd)|*.scd";
                    saveFileDialog.Title = "Export SCD File";
                    saveFileDialog.InitialDirectory = Properties.Settings.Default.DefaultProjectPath;
                    saveFileDialog.RestoreDirectory = true;
                    saveFileDialog.OverwritePrompt = true;

                    if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // Do export by copy file.
                        File.Copy(scdFile, saveFileDialog.FileName, true);

                        // Tell the user what happened.
                        string report = string.Format("Successfully exported file to '{0}'.", saveFileDialog.FileName);
                        MessageBox.Show(report, "Export Complete", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }

                    saveFileDialog.Dispose();
                }
                else
                {
                    string tekst = string.Format("SCD file '{0}' does not exist.", scdFile);
                    MessageBox.Show(tekst, "SCD File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception x)
            {
                MessageBox.Show(x.Message);
            }
            finally
            {
                ((RunInternalTask)task).NotifyTaskExit();
            }
        }

        #endregion
    }
}
