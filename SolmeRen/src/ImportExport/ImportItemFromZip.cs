/*
 * Lets the user pick a zip archive and unpacks it into a new temporary folder under the project
 * directory. It reads the root element of the archive's Node.xml and adds a copy of that element
 * as a child of the parent XML node given to the constructor. Before that, the unpacked folder is
 * renamed to a unique folder whose prefix depends on the node's element name. The node's name and
 * folder attributes are then rewritten to point at that folder and to be unique among the parent's
 * children. ImportItem returns true only when the node was appended.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Fenlelio;
using SolmeRen;

namespace SolmeRen.ImportExport
{
	class ImportItemFromZip
	{
		private XmlNode parentNode;
		private SolmeRenPaths solmeRenPaths;

		public ImportItemFromZip(SolmeRenPaths solmeRenPaths, XmlNode parent)
		{
			this.solmeRenPaths = solmeRenPaths;
			this.parentNode = parent;
		}

		public bool ImportItem()
		{
			bool BeganImport = false;

			OpenFileDialog fileDialog = new OpenFileDialog();
			fileDialog.Title = "Import Cyteno Manager Item";
			fileDialog.Filter = "Cyteno Manager Item (*.zip)|*.zip";
			fileDialog.RestoreDirectory = true;

			if (fileDialog.ShowDialog() == DialogResult.OK && 
				parentNode != null)
			{
				// Returns a bare name such as "TEMP1", or "TEMP2" if a directory named "TEMP1"
				// already exists directly under the project directory. The match is
				// case-sensitive.
				string TempFolder = ProjectFileUtilities.GetNextUniqueFolderName(this.solmeRenPaths.ProjectDirectory, "TEMP");
				TempFolder = Path.Combine(solmeRenPaths.ProjectDirectory, TempFolder);

				// If decompression reports failure, nothing is imported and false is returned.
				if (ZipArchiver.Decompress(fileDialog.FileName, TempFolder) == true)
				{
					string NodeXmlFileName = Path.Combine(TempFolder, "Node.xml");
					// An archive without Node.xml at its top level is rejected with a message, and
					// the temporary folder is left in place.
					if (!File.Exists(NodeXmlFileName))
					{
						string Message = string.Format("File \"{0}\" is an invalid type", fileDialog.FileName);
						MessageBox.Show(Message, "Error Importing Item", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
					else
					{
						//
						// This is a valid CyteNo Manager Item Export file, so
						// import it
						//
						XmlNode ImportNode = GetXmlNodeFromNodeXmlFile(NodeXmlFileName);

						NodeType NodeCfg = NodeTypes.GetNodeTypeConfiguration(ImportNode.Name);

						// An element named FenlelioDevice or ThirdPartyDevice gives folders like
						// "Device3", and Station gives "Station3". Any other element gets an empty
						// prefix, which gives a purely numeric folder name.
						string FolderPrefix = GetFolderPrefixForNodeType(ImportNode);
						string NewFolderName = ProjectFileUtilities.GetNextUniqueFolderName(this.solmeRenPaths.ProjectDirectory, FolderPrefix);


						// Delete the node xml file and then move the temporary folder to the new folder
						File.Delete(NodeXmlFileName);
						Directory.Move(TempFolder, Path.Combine(solmeRenPaths.ProjectDirectory, NewFolderName));


						string UniqueNodeName = XmlUtilities.GetXmlAttribute(ImportNode, "name");
						// The match is case-insensitive. For example, with siblings "Relay" and
						// "relay (1)", the desired name "Relay" becomes "Relay (2)".
						UniqueNodeName = ProjectFileUtilities.GetNextUniqueNodeName(parentNode, UniqueNodeName);
						// Set the new name and Folder
						XmlUtilities.SetXmlAttribute(ImportNode, "name", UniqueNodeName);
						// Stored relative to the project directory, which GetFullDirectoryPath
						// later combines with this value.
						XmlUtilities.SetXmlAttribute(ImportNode, "folder", NewFolderName);

						// Add the node to the parent's node list.
						parentNode.AppendChild(parentNode.OwnerDocument.ImportNode(ImportNode, true));

						BeganImport = true;
					}
				}
			}

			fileDialog.Dispose();
			return BeganImport;
		}

		private XmlNode GetXmlNodeFromNodeXmlFile(string nodeXmlFileName)
		{
			XmlNode ImportNode = null;

			XmlDocument NodeXmlDoc = new XmlDocument();
			// A null resolver stops the parser from fetching external DTDs or entities.
			NodeXmlDoc.XmlResolver = null;
			NodeXmlDoc.Load(nodeXmlFileName);

			if (NodeXmlDoc.DocumentElement != null)
			{
				ImportNode = NodeXmlDoc.DocumentElement;
			}

			return ImportNode;
		}

		private string GetFolderPrefixForNodeType(XmlNode node)
		{
			string FolderPrefix;

			switch (node.Name)
			{
				case "FenlelioDevice":
				case "ThirdPartyDevice":
					FolderPrefix = "Device";
					break;
				case "Station":
					FolderPrefix = "Station";
					break;
				default:
					FolderPrefix = String.Empty;
					break;
			}

			return FolderPrefix;
		}
	}
}
