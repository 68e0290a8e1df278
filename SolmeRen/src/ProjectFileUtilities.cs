using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.Security.Cryptography;
using Fenlelio.SolmeRen.Templates;
using Fenlelio;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace SolmeRen
{
	internal static class ProjectFileUtilities
	{
		private const int STRINGS_MATCH = 0;
		private const String MINOR_REVISION_FILENAME = "MinorRevision.inf";

		/// <summary>
		/// Returns DesiredName if no child's "name" matches it, ignoring case; otherwise the first
		/// free "DesiredName (n)" with n counting up from 1. Example: with "Relay" and "Relay (1)"
		/// present, the result is "Relay (2)". A null parent returns DesiredName unchanged.
		/// </summary>
		public static string GetNextUniqueNodeName(XmlNode ParentNode, string DesiredName)
		{
			string NameToTest = DesiredName;
			int NameIndex = 0;
			int i = 0;

			if (ParentNode != null)
			{
				while (i < ParentNode.ChildNodes.Count)
				{
					string NodeName = XmlUtilities.GetXmlAttribute(ParentNode.ChildNodes[i], "name");
					if (String.Compare(NodeName, NameToTest, true) == STRINGS_MATCH)
					{
						NameIndex++;
						NameToTest = DesiredName + " (" + NameIndex.ToString() + ")";
						// The scan restarts from the first child after each collision because an
						// earlier child may already hold the new candidate name.
						i = 0;
					}
					else
					{
						i++;
					}
				}
			}
			return NameToTest;
		}

		/// <summary>
		/// The comparison ignores case, so "relay" matches "Relay". parentNode must not be null.
		/// </summary>
		public static Boolean DoesNodeNameAlreadyExist(string name, XmlNode parentNode)
		{
			foreach (XmlNode ChildNode in parentNode.ChildNodes)
			{
				string NodeName = XmlUtilities.GetXmlAttribute(ChildNode, "name");
				if (String.Compare(name, NodeName, true) == STRINGS_MATCH)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Matches by reference, not by name or content.
		/// </summary>
		public static bool DoesNodeAlreadyExistInParent(XmlNode node, XmlNode parentNode)
		{
			foreach (XmlNode ChildNode in parentNode.ChildNodes)
			{
				if (ChildNode == node)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Returns the "name" attributes from the outermost element down to this node. The document
		/// node stops the walk, so it adds no entry.
		/// </summary>
		public static string[] GetItemHierarchy(XmlNode node)
		{
			List<string> ItemList = new List<string>();
			while (node != null && !(node is XmlDocument) )
			{
				string NodeName = XmlUtilities.GetXmlAttribute(node, "name");
				ItemList.Insert(0, NodeName);
				node = node.ParentNode;
			}
			return ItemList.ToArray();
		}

		/// <summary>
		/// Returns Station XML Node that the specified XmlNode is associated
		/// with. 
		/// 
		/// If the station is associated, then the specified node is either
		/// the station itself or a device/thirdpartydevice with a "station"
		/// attribute.
		/// </summary>
		/// <param name="node">A node of any type (Project, Station, Device, ThirdPartyDevice, etc.)</param>
		/// <returns>An XmlNode of type Station</returns>
		public static XmlNode GetAssociatedStationNode(XmlNode node)
		{
			XmlNode FoundStationNode = null;

			if (node != null)
			{
				// A Station node is its own station. Any other node must carry a "station"
				// attribute of the form "folder\file" to be matched.
				if (node.Name == "Station")
				{
					FoundStationNode = node;
				}
				else
				{
					string StationPath = XmlUtilities.GetXmlAttribute(node, "station");
					if (StationPath != String.Empty)
					{
						string StationFolder = Path.GetDirectoryName(StationPath);
						string StationFileName = Path.GetFileName(StationPath);
						// The station lookup needs both the file and folder parts to match.
						FoundStationNode = node.OwnerDocument.SelectSingleNode("//Station[@filePath=" + ToXPathLiteral(StationFileName) + " and @folder=" + ToXPathLiteral(StationFolder) + "]");
					}
				}
			}
			return FoundStationNode;
		}

		/// <summary>
		/// Device nodes return their "station" attribute resolved against the project folder.
		/// Station nodes return their own file path. Any other node, or a device with no station,
		/// returns an empty string.
		/// </summary>
		public static string GetFullPathToAssociatedKpfFile(string FullPathToProjectDirectory, XmlNode node)
		{
			string KpfFilePath = String.Empty;
			if (node != null)
			{
				if ((node.Name == "FenlelioDevice") || (node.Name == "ThirdPartyDevice"))
				{
					KpfFilePath = XmlUtilities.GetXmlAttribute(node, "station");
					if (KpfFilePath != String.Empty)
					{
						KpfFilePath = Path.Combine(FullPathToProjectDirectory, KpfFilePath);
					}
				}
				else if (node.Name == "Station")
				{
					KpfFilePath = GetFullFilePath(FullPathToProjectDirectory, node);
				}
			}
			return KpfFilePath;
		}

		/// <summary>
		/// Determines what SCD file the device is associated with.  If a device is associated
		/// with a station, then the SCD file from the station that it is associated with
		/// is returned.  If the device is not associated with a station, then the default
		/// station is used.
		/// </summary>
		/// <param name="FullPathToProjectDirectory">Full Path To Project's Folder</param>
		/// <param name="node">Node for Device Type</param>
		/// <returns>Full Path to SCD File</returns>
		public static string GetFullPathToAssociatedScdFile(string FullPathToProjectDirectory, XmlNode node)
		{
			string ScdFileName = String.Empty;

			if (node != null)
			{
				//
				// Check to see if the node we were passed is a device type
				//
				if ((node.Name == "FenlelioDevice") || (node.Name == "ThirdPartyDevice"))
				{
					string DeviceDirectory = GetFullDirectoryPath(FullPathToProjectDirectory, node);
					string DefaultStationFilename = Path.Combine(DeviceDirectory, Properties.Resources.DefaultStationName);

					// Check to see if this device is associated with a station
					string Station = XmlUtilities.GetXmlAttribute(node, "station");

					if (Station != String.Empty)
					{
						// Device is associated with a station, so set path to station SCD file

						// First, build full path to Station KPF file
						Station = Path.Combine(FullPathToProjectDirectory, Station);

						if (File.Exists(Station))
						{
							// Found Successful, set SCD filename using name of KPF file
							ScdFileName = SolmeRen.Station.ClassKpf.GetScdFileName(Station);
						}
						else
						{
							// Use default station file in this device's folder
							ScdFileName = DefaultStationFilename;
						}
					}
					else if (File.Exists(DefaultStationFilename))
					{
						// Device is not associated with a station, so set path
						// to SCD file in the device's folder
						ScdFileName = DefaultStationFilename;
					}
				}
				else if (node.Name == "Station")
				{
					string StationKpfFilename = GetFullFilePath(FullPathToProjectDirectory, node);
					ScdFileName = SolmeRen.Station.ClassKpf.GetScdFileName(StationKpfFilename);
				}
			}
			return ScdFileName;
		}

		/// <summary>
		/// Checks to see if device/tpd is using the default station.  If the device/tpd is 
		/// associated with an available kpf file, then it is not using the default station.
		/// 
		/// A device/tpd may still use an SCD file even when not associated with a station.
		/// </summary>
		/// <param name="FullPathToProjectDirectory">Full Path to Project Directory</param>
		/// <param name="node">Device/TPD node</param>
		/// <returns>True if the SCD file being used is the default station SCD file; otherwise,
		/// false (for example, an SCD file might be in the default location, but be the SCD file
		/// that is associated with a non-default Station KPF file.</returns>
		public static bool IsDeviceUsingDefaultStation(string FullPathToProjectDirectory, XmlNode node)
		{
			bool IsAssociatedWithDefaultStation = false;

			string KpfFilePath = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(FullPathToProjectDirectory, node);
			if ((KpfFilePath == String.Empty) && (ProjectFileUtilities.GetFullPathToAssociatedScdFile(FullPathToProjectDirectory, node) != String.Empty))
			{
				IsAssociatedWithDefaultStation = true;
			}

			return IsAssociatedWithDefaultStation;
		}

		public static string GetFullPathToDefaultStation(string FullPathToProjectDirectory, XmlNode node)
		{
			string DefaultStationFile = String.Empty;

			// Only FenlelioDevice nodes are checked; ThirdPartyDevice always gives an empty string
			// here.
			if ((node != null) && (node.Name == "FenlelioDevice"))
			{
				//
				// The SCD file must be in the device's folder and
				// be named the same as the const value
				//
				string DeviceDirectory = GetFullDirectoryPath(FullPathToProjectDirectory, node);
				string DefaultStationFilename = Path.Combine(DeviceDirectory, Properties.Resources.DefaultStationName);
				if (File.Exists(DefaultStationFilename))
				{
					DefaultStationFile = DefaultStationFilename;
				}
			}

			return DefaultStationFile;
		}

		/// <summary>
		/// Searchs project to find all devices associated the specified station
		/// </summary>
		/// <param name="stationNode">Station Xml Node</param>
		/// <returns>list of devices</returns>
		public static XmlNodeList GetDevicesAssociatedWithStation(XmlNode stationNode)
		{
			XmlNodeList DeviceListAssociatedWithStation;

			string Folder = XmlUtilities.GetXmlAttribute(stationNode, "folder");
			string Filename = XmlUtilities.GetXmlAttribute(stationNode, "filePath");
			string StationPath = Path.Combine(Folder, Filename);


			// Search the document for all nodes with "station" attribute that matches this one
			DeviceListAssociatedWithStation = stationNode.OwnerDocument.SelectNodes("//*[@station=" + ToXPathLiteral(StationPath) + "]");
			return DeviceListAssociatedWithStation;
		}

		internal static string ToXPathLiteral(string value)
		{
			value = value ?? string.Empty;
			if (value.IndexOf('\'') < 0)
			{
				return "'" + value + "'";
			}
			if (value.IndexOf('"') < 0)
			{
				return "\"" + value + "\"";
			}
			return "concat('" + value.Replace("'", "',\"'\",'") + "')";
		}

		/// <summary>
		/// Returns the version of the specified device template.
		/// </summary>
		/// <param name="fullPathToTemplateDirectory">Template Directory</param>
		/// <param name="templateName">Template Name</param>
		/// <returns>Device Revision</returns>
		public static string GetTemplateRevisionVersion(string fullPathToTemplateDirectory, string templateName)
		{
			string DeviceRevision = string.Empty;

			string FullPathToTemplate = Path.Combine(fullPathToTemplateDirectory, templateName);
			string FullPathToMinorRevisionFile = Path.Combine(FullPathToTemplate, MINOR_REVISION_FILENAME);
			if (File.Exists(FullPathToMinorRevisionFile))
			{
				try
				{
					//
					// We're going to read the file, which looks something like this:
					//
					//	MinorRevision = "8.16.0.147"
					//
					string[] DeviceRevisionLines = File.ReadAllLines(FullPathToMinorRevisionFile);
					Regex MinorRevisionRegularExpression = new Regex(@"(^MinorRevision)(?:\s*)(=)(?:\s*)(.*)", RegexOptions.IgnoreCase);
					foreach (string Line in DeviceRevisionLines)
					{
						MatchCollection MinorRevisionString = MinorRevisionRegularExpression.Matches(Line);
						if ((MinorRevisionString.Count == 1) &&
							(MinorRevisionString[0].Groups.Count == 4))
						{
							DeviceRevision = MinorRevisionString[0].Groups[3].Value.Trim(new char[] { ' ', '"', '\'' });
							return DeviceRevision;
						}
					}
				}
				catch (Exception)
				{
				}
			}

			return DeviceRevision;
		}

		/// <summary>
		/// Returns null for any node other than FenlelioDevice, and also when building the mapping
		/// throws. node must not be null.
		/// </summary>
		public static DeviceTemplateMapping GetDeviceTemplateFromXmlNode(XmlNode node)
		{
			Fenlelio.SolmeRen.Templates.DeviceTemplateMapping TemplateMapping = null;


			if (node.Name == "FenlelioDevice")
			{
				string TemplateName = XmlUtilities.GetXmlAttribute(node, "templateName");
				try
				{
					TemplateMapping = new DeviceTemplateMapping(SolmeRenPaths.TemplateDirectory, TemplateName, SolmeRenPaths.CapabilitiesDirectory);
				}
				catch
				{
				}
			}

			return TemplateMapping;
		}

		/// <summary>
		/// Determines whether a device supports a particular feature.
		/// </summary>
		/// <param name="node">Device/Third Party Device Node</param>
		/// <param name="feature">Feature Name</param>
		/// <returns>True if feature is supported; otherwise false</returns>
		public static bool DeviceSupportsFeature(XmlNode node, string feature)
		{
			bool HasCapability = false;

			DeviceTemplateMapping Family = GetDeviceTemplateFromXmlNode(node);
			if (Family != null)
			{
				HasCapability = Family.HasCapabilityByName(feature);
			}
			return HasCapability;
		}

		/// <summary>
		/// Determines whether a device supports feature is supported or not.  By default, if the
		/// device is a third party device then it is assumed that 61850 is supported.  Otherwise,
		/// the capabilities file is queried.
		/// </summary>
		/// <param name="node">Device/Third Party Device Node</param>
		/// <returns>True if 61850 are supported, otherwise false</returns>
		public static bool DeviceSupports61850(XmlNode node)
		{
			bool IsSupported = false;

			if (node.Name == "ThirdPartyDevice")
			{
				IsSupported = true;
			}
			else
			{
				IsSupported = DeviceSupportsFeature(node, "IEC 61850");
			}
			return IsSupported;
		}

		/// <summary>
		/// Removes the Index files from the specified Device Folder.
		/// </summary>
		public static bool RemoveIndexFilesForDevice(string fullPathToDeviceDirectory)
		{
			bool Successful = false;

			if (Directory.Exists(fullPathToDeviceDirectory))
			{
				Successful = true;

				//
				// Locate any files with an index extension in the device folder and delete
				//
				string[] IndexFiles = Directory.GetFiles(fullPathToDeviceDirectory, "*.index");
				foreach (string IndexFile in IndexFiles)
				{
					try
					{
						File.Delete(IndexFile);
					}
					catch (Exception ex)
					{
						Console.WriteLine(ex.Message);
						Successful = false;
					}
				}
			}

			return Successful;
		}

		/// <summary>
		/// Returns an empty string when the project folder does not exist or the node has no
		/// "filePath".
		/// </summary>
		public static string GetFullFilePath(string FullPathToProjectDirectory, XmlNode node)
		{
			string FullFilePath = String.Empty;

			string FullDirPath = GetFullDirectoryPath(FullPathToProjectDirectory, node);
			if (FullDirPath != String.Empty)
			{
				string Filepath = XmlUtilities.GetXmlAttribute(node, "filePath");
				if (Filepath != String.Empty)
				{
					FullFilePath = Path.Combine(FullDirPath, Filepath);
				}
			}

			return FullFilePath;
		}

		/// <summary>
		/// Returns the project folder itself when the node has no "folder" attribute, because
		/// Path.Combine with an empty second part gives the first part.
		/// </summary>
		public static string GetFullDirectoryPath(string FullPathToProjectDirectory, XmlNode node)
		{
			string FullDirectoryPath = String.Empty;

			if (Directory.Exists(FullPathToProjectDirectory) && (node != null))
			{
				string Dirpath = XmlUtilities.GetXmlAttribute(node, "folder");
				FullDirectoryPath = Path.Combine(FullPathToProjectDirectory, Dirpath);
			}

			return FullDirectoryPath;
		}

		/// <summary>
		/// Searches device folder for a .rsf3 file.  If one is not found, the first
		/// settings template of the device's template is returned.
		/// </summary>
		public static string GetExistingRSF3FileOrTemplate(XmlNode deviceNode, string deviceFolder)
		{
			string RSF3FileOrTemplate = String.Empty;

			string[] RSF3Files = Directory.GetFiles(deviceFolder, "*.rsf3");
			if (RSF3Files.Length > 0)
			{
				RSF3FileOrTemplate = RSF3Files[0];
			}
			else
			{
				DeviceTemplateMapping DeviceTemplate = ProjectFileUtilities.GetDeviceTemplateFromXmlNode(deviceNode);
				if (DeviceTemplate != null)
				{
					string[] SettingsTemplates = Directory.GetFiles(DeviceTemplate.DevicePath, "*.SettingsTemplate");

					if (SettingsTemplates.Length > 0)
					{
						RSF3FileOrTemplate = SettingsTemplates[0];
					}

				}
			}

			return RSF3FileOrTemplate;
		}

		/// <summary>
		/// Converts a long value in bytes to an appropriate base unit that
		/// can be displayed to the user in a readable format 
		/// (Bytes, Kilobytes, Megabytes, Gigabytes)
		/// </summary>
		/// <param name="SizeInBytes">Size in Bytes</param>
		/// <returns>Size in Bytes or Kilobytes or Megabytes or Gigabytes</returns>
		public static string ConvertBytesToAppropriateBase(long SizeInBytes)
		{
			string FormattedAmount = "";

			if (SizeInBytes < 1024)
			{
				FormattedAmount = SizeInBytes.ToString() + " B";
			}
			else if (SizeInBytes < 1048576)
			{
				double Kilobytes = (SizeInBytes / 1024.0);
				FormattedAmount = Kilobytes.ToString("0.00") + " KB";
			}
			else if (SizeInBytes < 1073741824)
			{
				double Megabytes = (SizeInBytes / 1048576.0);
				FormattedAmount = Megabytes.ToString("0.00") + " MB";
			}
			else
			{
				double Gigabytes = (SizeInBytes / 1073741824.0);
				FormattedAmount = Gigabytes.ToString("0.00") + " GB";
			}

			return FormattedAmount;
		}

		/// <summary>
		/// Counts only the top-level files, not subfolders. Any error, such as a missing path,
		/// makes the whole result 0.
		/// </summary>
		public static long GetSizeOfDirectory(string path)
		{
			long TotalSize = 0;

			try
			{
				string[] Files = Directory.GetFiles(path);
				// Add file sizes.
				foreach (string Filename in Files)
				{
					System.IO.FileInfo fi = new System.IO.FileInfo(Filename);
					TotalSize += fi.Length;
				}
			}
			catch
			{
				TotalSize = 0;
			}
			return TotalSize;
		}

		/// <summary>
		/// Generates a string using MD5 Hashing algorithm of the file's contents
		/// </summary>
		/// <param name="fileName">Filename of file to be hashed</param>
		/// <returns>Hash of file represented as a string of HEX characters.</returns>
		public static string GetFileMD5Checksum(string fileName)
		{
			string FileContentHash = string.Empty;

			try
			{
				if (File.Exists(fileName))
				{
					using (var stream = File.OpenRead(fileName))
					{
						MD5 md5 = MD5.Create();
						Byte[] FileHash = md5.ComputeHash(stream);
						FileContentHash = BitConverter.ToString(FileHash).Replace("-", string.Empty);
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			return FileContentHash;
		}

		/// <summary>
		/// Generates a string using MD5 Hashing algorithm of a Station file's contents.
		/// A station file either has .KIOSK extension (which has additional Header info)
		/// or is a SCD file with the standard Header in it.
		/// 
		/// IMPORTANT:  This method discards the Header data before performing the hashing
		/// algorithm as different KPF files may have a different header (Digsi Version/Settings Tool
		/// Version, but have the exact same data content that we're interested in.
		/// </summary>
		/// <param name="fileName">Filename of file to be hashed</param>
		/// <returns>Hash of file represented as a string of HEX characters.</returns>
		public static string GetStationFileMD5Checksum(string fileName)
		{
			string FileContentHash = string.Empty;

			try
			{
				if (File.Exists(fileName))
				{
					string FileContents = File.ReadAllText(fileName);

					//
					// Find the end of the Header, discard everything before it.  Since
					// different KPF files will have different Header data (at the very least
					// the Digsi version at a minimum will be different), we only want to
					// hash the Station data.
					//
					int EndOfHeaderPosition = FileContents.IndexOf("</Header>");
					// A file with no "</Header>", or with it at position 0, gives an empty hash.
					// The hashed text starts at "</Header>" itself, so that tag is part of the
					// hash.
					if (EndOfHeaderPosition > 0)
					{
						FileContents = FileContents.Substring(EndOfHeaderPosition);

						MD5 md5 = MD5.Create();
						Byte[] RawBytes = Encoding.UTF8.GetBytes(FileContents);
						Byte[] FileHash = md5.ComputeHash(RawBytes);
						FileContentHash = BitConverter.ToString(FileHash).Replace("-", string.Empty);
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			return FileContentHash;
		}

		/// <summary>
		/// Generates a string using MD5 Hashing algorithm of a KPF file's Station data.
		/// 
		/// IMPORTANT:  This method generates a hash by removing any IEC61850Station data
		/// and removing all traversal paths to IEC61850 data sets from the station data.
		/// This has the effect of allowing the same determination of equivalence between
		/// two KPF files (e.g. KIOSK file and a .SCD) either with or without the IEC61850
		/// station data.  However, it doesn't mean that 61850 traversal paths should have
		/// been removed because the SCD contains additional data sets not provided in the
		/// KIOSK file, so it is expected that the traversal paths pointed to different
		/// data sets for both files.
		/// </summary>
		/// <param name="fileName">Filename of file to be hashed</param>
		/// <returns>Hash of file represented as a string of HEX characters.</returns>
		public static string GetKpfFileMD5Checksum(string fileName)
		{
			string Md5Checksum = string.Empty;

			try
			{
				if (File.Exists(fileName))
				{
					XmlDocument KpfXmlDocument = new XmlDocument();
					// A null resolver stops external DTDs and entities from being fetched during
					// Load.
					KpfXmlDocument.XmlResolver = null;
					KpfXmlDocument.Load(fileName);

					XmlNamespaceManager nsMgr = new XmlNamespaceManager(KpfXmlDocument.NameTable);
					nsMgr.AddNamespace("Digsi", Properties.Resources.DigsiNamespace);

					XmlNode IEC61850StationNode = KpfXmlDocument.SelectSingleNode("//Digsi:IEC61850Station", nsMgr);
					if (IEC61850StationNode != null)
					{
						IEC61850StationNode.ParentNode.RemoveChild(IEC61850StationNode);
					}

					XmlNodeList list = KpfXmlDocument.SelectNodes("//Digsi:HierName", nsMgr);
					// Nodes are removed in reverse order so that removing one does not shift those
					// not yet processed.
					for (int i = list.Count - 1; i >= 0; i--)
					{
						list[i].ParentNode.RemoveChild(list[i]);
					}

					list = KpfXmlDocument.SelectNodes("//Digsi:Path", nsMgr);
					for (int i = list.Count - 1; i >= 0; i--)
					{
						list[i].ParentNode.RemoveChild(list[i]);
					}
					// The hash covers OuterXml, so any difference in whitespace or attribute order
					// that is kept in the document changes the result.
					Byte[] RawBytes = Encoding.UTF8.GetBytes(KpfXmlDocument.OuterXml);
					MD5 md5 = MD5.Create();
					Byte[] FileHash = md5.ComputeHash(RawBytes);
					Md5Checksum = BitConverter.ToString(FileHash).Replace("-", string.Empty);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex.Message);
			}

			return Md5Checksum;
		}

		/// <summary>
		/// Generates a new SolmeRen Xml file
		/// </summary>
		/// <param name="fileName"></param>
		public static void CreateProjectFile(string fileName)
		{
			XmlDocument d = new XmlDocument();
			XmlDeclaration dec = d.CreateXmlDeclaration("1.0", Encoding.UTF8.HeaderName, "");
			d.InsertBefore(dec, d.DocumentElement);
			XmlElement ProjectNode = d.CreateElement("Project");
			XmlUtilities.SetXmlAttribute(ProjectNode, "fileVersion", "1");
			XmlUtilities.SetXmlAttribute(ProjectNode, "name", Path.GetFileNameWithoutExtension(fileName));
			XmlUtilities.CreateInitialTimeStampAttributes(ProjectNode, System.DateTime.Now);
			XmlUtilities.SetXmlAttribute(ProjectNode, "projectPath", Path.GetFullPath(fileName));
			string GUID = System.Guid.NewGuid().ToString();
			XmlUtilities.SetXmlAttribute(ProjectNode, "guid", GUID);
			d.AppendChild(ProjectNode);
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			XmlWriter w = XmlWriter.Create(fileName, settings);
			d.Save(w);
			w.Close();
		}

		/// <summary>
		/// Returns the GUID associated with the project that this node is a part of
		/// </summary>
		/// <param name="node">Project/Station/Device node</param>
		/// <returns>Project GUID</returns>
		public static string GetProjectGuid(XmlNode node)
		{
			string ProjectGuid = string.Empty;

			if (node != null)
			{
				//
				// Select the root node of the document
				//
				XmlNode Project = node.OwnerDocument.DocumentElement;
				ProjectGuid = XmlUtilities.GetXmlAttribute(Project, "guid");
			}

			return ProjectGuid;
		}

		/// <summary>
		/// Returns prefix + n for the smallest n from 1 whose folder name is not taken. Example:
		/// with TEMP1 and TEMP2 present, the result is TEMP3. The name comparison is
		/// case-sensitive.
		/// </summary>
		public static string GetNextUniqueFolderName(string ProjectDirectory, string folderPrefix)
		{
			int FolderIndex = 1;
			int index = 0;
			string TestFolder = folderPrefix + FolderIndex.ToString();
			string[] DirectoryList = Directory.GetDirectories(ProjectDirectory);

			while (index < DirectoryList.Length)
			{
				string FoundFolder = DirectoryList[index].Substring((DirectoryList[index].LastIndexOf(Path.DirectorySeparatorChar) + 1));
				if (String.Compare(FoundFolder, TestFolder, false) == STRINGS_MATCH)
				{
					FolderIndex++;
					TestFolder = folderPrefix + FolderIndex.ToString();
					index = 0;
				}
				else
				{
					index++;
				}
			}
			return TestFolder;
		}

		public static bool IsDirectoryPathValid(string directory)
		{
			bool IsDirValid = false;
			char[] BadPathCharacters = Path.GetInvalidPathChars();

			try
			{
				if (!String.IsNullOrEmpty(directory))
				{
					// The escaped set of invalid characters is used as one literal pattern. So
					// this only matches that whole sequence, not any single invalid character.
					IsDirValid = !(Regex.IsMatch(directory, Regex.Escape(new String(BadPathCharacters))));

					// Checks to see if root drive is valid. If it is invalid, then GetDirectoryName()
					// will return a null string -- an extra check in case invalid path characters
					// are not spotted by the previous method.
					directory = Path.GetDirectoryName(directory);
					if (IsDirValid && (directory == null))
					{
						IsDirValid = false;
					}
				}
			}
			catch
			{
				IsDirValid = false;
			}

			return IsDirValid;
		}

		/// <summary>
		/// A name with no folder part skips the directory check. Null or empty names return false.
		/// </summary>
		public static bool IsFileNameValid(string fileName)
		{
			bool IsFileNameValid = false;
			bool IsPathValid = true;
			char[] BadFileNameCharacters = Path.GetInvalidFileNameChars();

			// First, check to see if path is valid
			try
			{
				string path = Path.GetDirectoryName(fileName);
				if (!String.IsNullOrEmpty(path))
				{
					IsPathValid = IsDirectoryPathValid(path);
				}
			}
			catch
			{
				IsPathValid = false;
			}

			// Next, check for invalid file name characters if the path is valid
			if (IsPathValid && !String.IsNullOrEmpty(fileName))
			{
				//
				// We have to escape the metacharacters before we pass the array of
				// invalid characters to the Regex object.
				//
				if (Regex.IsMatch(Path.GetFileName(fileName), "[" + Regex.Escape(new String(BadFileNameCharacters)) + "]"))
				{
					IsFileNameValid = false;
				}
				else
				{
					IsFileNameValid = true;
				}
			}

			return IsFileNameValid;
		}

		/// <summary>
		/// Copies files and overwrites any that already exist. A subfolder that already exists at
		/// the destination is skipped, and its contents are not copied.
		/// </summary>
		public static void RecursivelyCopyFilesInDirectory(string sourceDirectory, string destinationDirectory)
		{
			if (sourceDirectory != destinationDirectory)
			{
				// Process subdirectories
				foreach (string SourceSubDir in Directory.GetDirectories(sourceDirectory))
				{
					// Ignore Destination Directory if it is same as the source -- to avoid recursive loop
					if (SourceSubDir != destinationDirectory)
					{
						// Determine path to corresponding destination directory
						string DestinationSubDir = SourceSubDir.Replace(sourceDirectory, destinationDirectory);
						if (!Directory.Exists(DestinationSubDir))
						{
							Directory.CreateDirectory(DestinationSubDir);
							RecursivelyCopyFilesInDirectory(SourceSubDir, DestinationSubDir);
						}
					}

				}

				foreach (string SourceFile in Directory.GetFiles(sourceDirectory))
				{
					string DestinationFile = SourceFile.Replace(sourceDirectory, destinationDirectory);
					File.Copy(SourceFile, DestinationFile, true);
				}
			}
		}

		/// <summary>
		/// Returns the Last Modified TimeStamp found in the directory
		/// </summary>
		/// <param name="directory">Directory path to be searched</param>
		/// <returns>Last Modified TimeStamp</returns>
		public static DateTime GetLastModifiedTimeStampInDirectory(string directory)
		{
			// Returns DateTime.MinValue when the folder is missing. Only top-level files are
			// compared with the folder's own write time.
			DateTime LastModified = new DateTime();

			if (Directory.Exists(directory))
			{
				DirectoryInfo Folder = new DirectoryInfo(directory);
				LastModified = Folder.LastWriteTime;

				foreach (FileInfo File in Folder.GetFiles())
				{
					if (File.LastWriteTime > LastModified)
					{
						LastModified = File.LastWriteTime;
					}
				}
			}

			return LastModified;
		}
	}
}
