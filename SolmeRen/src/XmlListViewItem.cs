/*
 * Shows one project XML node as a list-view row and keeps the row and the node in step. The
 * constructor wraps the node, sets the row's name, image and text from it, then builds eight named
 * sub-items. Their values come from node attributes and from three helpers: the latest
 * modification time, the device status and the IP address read from an associated SCD file.
 * UpdateListViewItemDetails refreshes those same columns by sub-item name, and both paths end by
 * rebuilding the tooltip from whatever sub-items are non-empty. Assigning Text through this class
 * also writes the node's "name" attribute, so renaming the row renames the node.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;

using SolmeRen.SolmeRenTasks;
using SolmeRen.Station;
using SolmeRen.Compile;
using Fenlelio.Settings;
using Fenlelio;
using Fenlelio.SolmeRen.Templates;
using Fenlelio.Comms.Utils;
using Fenlelio.SolmeRen.DeviceIndex;
using Fenlelio.ImportScd;

#endregion

namespace SolmeRen
{
	internal class XmlListViewItem : ListViewItem, ISolmeRenNode
	{
		#region Attributes

		/// <summary>
		/// Holds the wrapped XML node and its node type; the delete, rename and move properties
		/// below read straight through to it.
		/// </summary>
		SolmeRenNode _solmeRenNode;
		/// <summary>
		/// Supplies the project directory that the timestamp, status and IP helpers resolve device
		/// folders and SCD files against.
		/// </summary>
		SolmeRenPaths _solmeRenPaths;
			
		#endregion

		#region Public Access

		public XmlNode XmlNode
		{
			get
			{
				return _solmeRenNode.XmlNode;
			}
		}

		public SolmeRenNode SolmeRenNode
		{
			get
			{
				return _solmeRenNode;
			}
		}

		/// <summary>
		/// Hides ListViewItem.Text rather than overriding it, so only assignments made through an
		/// XmlListViewItem reference update the XML "name" attribute; assignments through a
		/// ListViewItem reference change the display alone.
		/// </summary>
		public new string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				XmlUtilities.SetXmlAttribute(_solmeRenNode.XmlNode, "name", value);
			}
		}

		public bool CanBeDeleted
		{
			get
			{
				return _solmeRenNode.CanBeDeleted;
			}
		}

		public bool CanBeRenamed
		{
			get
			{
				return _solmeRenNode.CanBeRenamed;
			}
		}

		public bool CanBeMoved
		{
			get
			{
				return _solmeRenNode.CanBeMoved;
			}
		}

		#endregion

		#region Constructors

		public XmlListViewItem(NodeType configNode, XmlNode node, SolmeRenPaths solmeRenPaths, ITaskPaneItem[] availableTasks)
		{
          _solmeRenNode = new SolmeRenNode(node, availableTasks);
		  // Must be assigned before PopulateListViewSubItemsFromXmlNode runs, because the helpers
		  // it calls dereference _solmeRenPaths.
		  _solmeRenPaths = solmeRenPaths;

		  // Name holds the node type's name, which GetItemStatus tests for "FenlelioDevice", so it
		  // must be set before the sub-items are built.
		  Name = _solmeRenNode.NodeType.NodeName;
		  ImageKey = _solmeRenNode.NodeType.ImageKey;
		  // Goes through the hiding Text setter, so the "name" attribute just read is written back
		  // to the node unchanged.
		  Text = XmlUtilities.GetXmlAttribute(_solmeRenNode.XmlNode, "name");
		  
		  PopulateListViewSubItemsFromXmlNode(SolmeRenNode.XmlNode, SolmeRenNode.NodeType);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Re-reads each column by matching the sub-item's Name; "type" has no case, so the type
		/// column keeps the value set at construction.
		/// </summary>
		public void UpdateListViewItemDetails(SolmeRenPaths solmeRenPaths)
		{
			foreach (ListViewSubItem subItem in this.SubItems)
			{
				switch (subItem.Name)
				{
					case "author":
						subItem.Text = XmlUtilities.GetXmlAttribute(this.XmlNode, "author");
						break;
					case "comment":
						subItem.Text = XmlUtilities.GetXmlAttribute(this.XmlNode, "comment");
						break;
					case "lastModified":
						subItem.Text = GetLastModifiedTimeStamp();
						break;
					case "status":
						subItem.Text = GetItemStatus();
						break;
					case "iedName":
						subItem.Text = XmlUtilities.GetXmlAttribute(this.XmlNode, "iedName");
						break;
          case "mlfb":
            // Keeps only the part after the last backslash, e.g. "Templates\ABC" gives "ABC"; with
            // no backslash LastIndexOf returns -1 and Substring(0) returns the whole name.
            string templateName = XmlUtilities.GetXmlAttribute(this.XmlNode, "templateName");
            int slashPos = templateName.LastIndexOf('\\');
            if ( (slashPos < (templateName.Length + 1)) == true )
            {
              subItem.Text = templateName.Substring(slashPos + 1);
            }
            break;
          case "ipAddress":
            subItem.Text = GetIpAddress();
            break;
				}
			}

			// Rebuilt last so it reflects the refreshed sub-item texts.
			ToolTipText = GetToolTipText();
		}


		/// <summary>
		/// Creates every column with empty text (type excepted), fills author, comment, IED name
		/// and model from whichever attributes exist, then computes the rest.
		/// </summary>
		private void PopulateListViewSubItemsFromXmlNode(XmlNode xmlNode, NodeType configNode)
		{
			ListViewSubItem iedNameSubItem = new ListViewSubItem(this, string.Empty);
			ListViewSubItem typeSubItem = new ListViewSubItem(this, configNode.Description);
			ListViewSubItem authorSubItem = new ListViewSubItem(this, string.Empty);
			ListViewSubItem lastModifiedSubItem = new ListViewSubItem(this, string.Empty);
			ListViewSubItem descriptionSubItem = new ListViewSubItem(this, string.Empty);
        ListViewSubItem statusSubItem = new ListViewSubItem(this, string.Empty);
        ListViewSubItem mlfbSubItem = new ListViewSubItem(this, string.Empty);
        ListViewSubItem ipAddressSubItem = new ListViewSubItem(this, string.Empty);

			iedNameSubItem.Name = "iedName";
			typeSubItem.Name = "type";
			authorSubItem.Name = "author";
			descriptionSubItem.Name = "comment";
			lastModifiedSubItem.Name = "lastModified";
        statusSubItem.Name = "status";
        mlfbSubItem.Name = "mlfb";
        ipAddressSubItem.Name = "ipAddress";

			// Attributes the node lacks leave their column as the empty string it was created
			// with.
			foreach (XmlAttribute xmlAttribute in xmlNode.Attributes)
			{
				switch (xmlAttribute.Name)
				{
					case "author":
						authorSubItem.Text = xmlAttribute.Value;
						break;
					case "comment":
						descriptionSubItem.Text = xmlAttribute.Value;
						break;
					case "iedName":
						iedNameSubItem.Text = xmlAttribute.Value;
						break;
          case "templateName":
            string templateName = xmlAttribute.Value;
            int slashPos = templateName.LastIndexOf('\\');
            if ( (slashPos < (templateName.Length + 1)) == true )
            {
              mlfbSubItem.Text = templateName.Substring(slashPos + 1);
            }
            break;
				}
			}

			lastModifiedSubItem.Text = GetLastModifiedTimeStamp();
			statusSubItem.Text = GetItemStatus();
        ipAddressSubItem.Text = GetIpAddress();

        // The array order here fixes the sub-items' positions after the item's own text column.
        SubItems.AddRange(new ListViewSubItem[] { iedNameSubItem, 
													  typeSubItem, 
													  authorSubItem, 
													  lastModifiedSubItem, 
													  descriptionSubItem, 
                            statusSubItem,
                            mlfbSubItem,
                            ipAddressSubItem});

			// Must follow AddRange, since GetToolTipText walks SubItems and would see none of the
			// new columns before it.
			ToolTipText = GetToolTipText();
		}

    /// <summary>
    /// Returns an empty string when the node has no associated SCD path, the file is absent, or the
    /// SCL read reports failure, so callers never get an exception from it.
    /// </summary>
    string GetIpAddress()
    {
      string ipAddress = string.Empty;

      string pathToScdFile = ProjectFileUtilities.GetFullPathToAssociatedScdFile(_solmeRenPaths.ProjectDirectory, XmlNode);
      if ((string.IsNullOrEmpty(pathToScdFile) == false) && (File.Exists(pathToScdFile) == true))
      {
        string iedName = XmlUtilities.GetXmlAttribute(XmlNode, "iedName");
        string subnet;
        string subnetType;
        if (SclFileUtilities.GetIpAddressConfigurationFromSclFile(pathToScdFile, iedName, out ipAddress, out subnet, out subnetType) == false)
        {
          ipAddress = string.Empty;
          // There was an error reading the IP address from the SCD file - we can do nothing here,
          // and we want the tool tip to be able to be generated without an exception, so just
          // default to an empty string
        }
      }

      return ipAddress;
    }
    /// <summary>
    /// Builds one "Label: value" line per non-empty sub-item; any name without a case, including
    /// the item's own first column and the author and comment columns, gets the "Name: " label.
    /// </summary>
    string GetToolTipText()
		{
			string text = string.Empty;

			foreach (ListViewSubItem subItem in SubItems)
			{
				if (subItem.Text != string.Empty)
				{
					switch (subItem.Name)
					{
						case "type":
							text += "Type: ";
							break;
						case "lastModified":
							text += "Last Modified: ";
							break;
						case "status":
							text += "Status: ";
							break;
						case "iedName":
							text += "IED Name: ";
							break;
						case "mlfb":
							text += "MLFB: ";
							break;
						case "ipAddress":
							text += "IP Address: ";
							break;
						default:
							text += "Name: ";
							break;
					}

					// The order of lines follows the sub-item order set in
					// PopulateListViewSubItemsFromXmlNode.
					text = text + subItem.Text + Environment.NewLine;
				}

			}

			string templateName = XmlUtilities.GetXmlAttribute(this.XmlNode, "templateName");
			if (templateName != string.Empty)
			{
				// Appended without a trailing newline, so it is the last line when present.
				text += string.Format("Model: {0}", templateName);
			}

			// Trim drops the final newline left by the loop when no model line is added.
			return text.Trim();
		}


		/// <summary>
		/// Starts from the node's "lastModified" attribute; for nodes with a "folder" attribute, a
		/// newer file in the device directory wins, e.g. attribute 10:00 and newest file 11:30
		/// shows 11:30. Both are formatted with DateTime.ToString in the current culture.
		/// </summary>
		string GetLastModifiedTimeStamp()
		{
			DateTime lastModifiedTimeStamp = XmlUtilities.ConvertDateTimeFromAttributeFormat(XmlUtilities.GetXmlAttribute(this.XmlNode, "lastModified"));
			string timeStamp = lastModifiedTimeStamp.ToString();

			if (XmlUtilities.GetXmlAttribute(this.XmlNode, "folder") != string.Empty)
			{
				string pathToDeviceFolder = ProjectFileUtilities.GetFullDirectoryPath(_solmeRenPaths.ProjectDirectory, this.XmlNode);
				DateTime fileTime =
					ProjectFileUtilities.GetLastModifiedTimeStampInDirectory(pathToDeviceFolder);

				if (fileTime > lastModifiedTimeStamp)
				{
					timeStamp = fileTime.ToString();
				}
			}

			return timeStamp;
		}

		/// <summary>
		/// Only "FenlelioDevice" rows get a status; for other rows it returns an empty string and
		/// leaves ForeColor untouched.
		/// </summary>
		string GetItemStatus()
		{
			string alertString = string.Empty;

			if (Name == "FenlelioDevice")
			{
				string templateName = XmlUtilities.GetXmlAttribute(this.XmlNode, "templateName");

				string pathToDeviceFolder = ProjectFileUtilities.GetFullDirectoryPath(_solmeRenPaths.ProjectDirectory, this.XmlNode);
				string pathToTemplateFolder = Path.Combine(SolmeRenPaths.TemplateDirectory, templateName);

				DeviceTemplateMapping templateMapping = new DeviceTemplateMapping(SolmeRenPaths.TemplateDirectory, templateName, SolmeRenPaths.CapabilitiesDirectory);

				// Checks run in priority order and the first match wins: missing template folder
				// and version or revision mismatch in red, then station update and capability sync
				// in blue, otherwise "Up to Date" in the normal text colour.
				if (Directory.Exists(pathToTemplateFolder) == false)
				{
					alertString = "Device Template Missing";
					ForeColor = Color.Red;
				}
				else
				{
					// On a mismatch the out parameter already holds the message; otherwise it is
					// empty and one of the later branches overwrites it.
					if (DoesDeviceVersionOrRevisionDiffer(templateMapping, out alertString))
					{
						ForeColor = Color.Red;
					}
					else if (RecompileStatus.IsStationUpdateRequired(_solmeRenPaths.ProjectDirectory, XmlNode))
					{
						// Determine if KPF.exe can be run and displayed the correct text accordingly
						if (ClassKpf.IsSystemConfiguratorAvailable())
						{
							alertString = "Station Update Required";
						}
						else
						{
							alertString = "Station Needs Updating & Reimporting";
						}

						ForeColor = Color.Blue;
					}
					else if (IsDeviceOutOfSync(pathToDeviceFolder, templateName))
					{
						alertString = "Device Sync Required";
						ForeColor = Color.Blue;
					}
					else
					{
						alertString = "Up to Date";
						ForeColor = SystemColors.WindowText;
					}
				}
			}

			return alertString;
		}

		/// <summary>
		/// Compares the version first and looks at the revision only when the versions are equal.
		/// Missing or non-numeric values parse to 0, e.g. node version 2 revision 5 against
		/// template version 2 revision 3 gives "Device revision newer than template".
		/// </summary>
		bool DoesDeviceVersionOrRevisionDiffer(DeviceTemplateMapping templateMapping, out string status)
		{
			bool differs = false;
			status = string.Empty;

			string templateVersion = XmlUtilities.GetXmlAttribute(_solmeRenNode.XmlNode, "templateVersion");
			string templateRevision = XmlUtilities.GetXmlAttribute(_solmeRenNode.XmlNode, "templateRevision");

			int xmlTemplateVersionNumber;
			int.TryParse(templateVersion, out xmlTemplateVersionNumber);

			int templateVersionNumber;
			int.TryParse(templateMapping.TemplateVersion, out templateVersionNumber);

			if (xmlTemplateVersionNumber > templateVersionNumber)
			{
				differs = true;
				// The node's own version number is what appears after "R" in the message.
				status = string.Format("Device version newer than template. Install template {0} {1} R{2}.", templateMapping.TemplateName.ProductName, templateMapping.TemplateName.Version, xmlTemplateVersionNumber);
			}
			else if (xmlTemplateVersionNumber < templateVersionNumber)
			{
				differs = true;
				status = string.Format("Newer template installed. Migrate device to template version {0}.", templateVersionNumber);
			}
			else
			{
				int xmlTemplateRevisionNumber;
				int.TryParse(templateRevision, out xmlTemplateRevisionNumber);

				int templateRevisionNumber;
				int.TryParse(templateMapping.TemplateRevision, out templateRevisionNumber);

				if (xmlTemplateRevisionNumber > templateRevisionNumber)
				{
					differs = true;
					status = "Device revision newer than template. Install the latest template.";
				}
				else if (xmlTemplateRevisionNumber < templateRevisionNumber)
				{
					differs = true;
					status = "Newer template revision installed. Migrate device.";
				}
			}

			return differs;
		}


		/// <summary>
		/// ORs the per-capability index checks together, so one outdated capability index marks the
		/// whole device out of sync.
		/// </summary>
		bool IsDeviceOutOfSync(string deviceFolder, string templateName)
		{
			DeviceTemplateMapping templateMapping = new DeviceTemplateMapping(SolmeRenPaths.TemplateDirectory, templateName, SolmeRenPaths.CapabilitiesDirectory);
			bool isOutOfSync = false;

			foreach (DeviceCapability capability in templateMapping.Capabilities)
			{
				try
				{
					DeviceIndexDiff diff = capability.IndexForDeviceOutOfDate(deviceFolder);
					isOutOfSync |= diff.IndexDiffers;
				}
				catch (Exception e)
				{
					// A capability whose check throws has its message written to the console, does
					// not affect the result, and does not stop the remaining capabilities being
					// checked.
					System.Console.WriteLine(e.Message);
				}
			}

			return isOutOfSync;
		}
		#endregion

	}
}
