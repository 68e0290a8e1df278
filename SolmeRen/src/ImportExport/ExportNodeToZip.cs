/*
 * Exports a project tree node to a zip file chosen by the user. The zip holds the files in the
 * node's folder plus a temporary Node.xml, which contains a copy of the node's XML without its
 * folder and station attributes. Export writes Node.xml before listing the folder, so the file is
 * included, then compresses, reports the outcome and deletes Node.xml again.
 */
using SolmeRen.Station;
using Fenlelio;
using SolmeRen.SolmeRenTasks;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace SolmeRen.ImportExport
{
    class ExportNodeToZip
    {
        private XmlNode _node;
        private SolmeRenPaths _solmeRenPaths;

        public ExportNodeToZip(SolmeRenPaths solmeRenPaths, XmlNode node)
        {
            _solmeRenPaths = solmeRenPaths;
            _node = node;
        }

        /// <summary>
        /// Exports the selected node to a zip file.
        /// </summary>
        /// <returns>True if exported, false if not.</returns>
        public bool Export()
        {
            bool result = false;
            SaveFileDialog saveFileDialog = new SaveFileDialog();

            saveFileDialog.Title = "Export Cyteno Manager Item";
            saveFileDialog.Filter = "Cyteno Manager Item (*.zip)|*.zip";
            saveFileDialog.InitialDirectory = Properties.Settings.Default.DefaultProjectPath;
            saveFileDialog.OverwritePrompt = true;
            saveFileDialog.RestoreDirectory = true;

            // A null node skips the export and returns false, even when the user picked a file.
            if (saveFileDialog.ShowDialog() == DialogResult.OK && _node != null)
            {
                string folderPath = ProjectFileUtilities.GetFullDirectoryPath(_solmeRenPaths.ProjectDirectory, _node);
                ZipArchiver archive = new ZipArchiver(folderPath);

                // This must run before GetFiles so that Node.xml is in the list. GetFiles takes
                // only top-level files, not subfolders.
                string xmlTempPath = CreateNodeXmlFile();

                string[] filesToCompress = Directory.GetFiles(folderPath);

                archive.AddFiles(filesToCompress);

                if (archive.Compress(saveFileDialog.FileName))
                {
                    MessageBox.Show("Exported to " + saveFileDialog.FileName, "Export Complete", 
                                    MessageBoxButtons.OK, MessageBoxIcon.Information);

                    result = true;
                }
                else
                {
                    MessageBox.Show("Error exporting " + folderPath + " to " + saveFileDialog.FileName, "Export Failed", 
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // The temporary file is deleted whether compression succeeded or failed.
                File.Delete(xmlTempPath);
            }

            saveFileDialog.Dispose();
            return result;
        }

        private string CreateNodeXmlFile()
        {
            string folderPath = ProjectFileUtilities.GetFullDirectoryPath(_solmeRenPaths.ProjectDirectory, _node);
            // Node.xml is written into the node's own folder, so an existing file of that name is
            // overwritten.
            folderPath = Path.Combine(folderPath, "Node.xml");

            XmlDocument xmlDocumentTemp = new XmlDocument();

            // Copy the XML node into a temporary document.
            XmlNode xmlTempNode = xmlDocumentTemp.ImportNode(_node, true);

            // Remove "folder" and "station" attributes from temp node, all others should be harmless.
            XmlUtilities.RemoveNamedAttribute(xmlTempNode, "folder");
            // Removing these attributes changes only the imported copy, not the project document.
            XmlUtilities.RemoveNamedAttribute(xmlTempNode, "station");

            xmlDocumentTemp.AppendChild(xmlTempNode);
            xmlDocumentTemp.Save(folderPath);

            return folderPath;
        }
    }
}
