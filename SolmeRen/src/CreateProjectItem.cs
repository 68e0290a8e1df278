using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Fenlelio;
using SolmeRen.Station;
using Fenlelio.SolmeRen.Templates;

namespace SolmeRen
{
    /// <summary>
    /// This class provides static methods for adding items to the specified parent node in an existing XmlDocument instance.
    /// </summary>
    static class CreateProjectItem
    {
        /// <summary>
        /// Creates a new Fenlelio device in the project folder, adds it as an XmlNode to the SubstationConfigurator XML file, and outputs the new XML node.
        /// </summary>
        public static XmlNode CreateFenlelioDevice(string projectDirectory, DeviceTemplateMapping template, string deviceName, string iedName, XmlNode parentNode)
        {
            XmlNode childNode = null;
            if (parentNode != null)
            {
                // Every device gets its own uniquely named folder based on "Device" in the project
                // directory.
                string folderName = ProjectFileUtilities.GetNextUniqueFolderName(projectDirectory, "Device");
                string deviceFolder = Path.Combine(projectDirectory, folderName);
                Directory.CreateDirectory(deviceFolder);

                // Copy template project items to new folder.
                if (!template.CopyTo(template.DevicePath, deviceFolder))
                {
                    // The folder created above is left on disk when this exception is thrown.
                    throw new Exception("Failed to copy device template \"" + template.DevicePath + "\" to \"" + deviceFolder + "\"");
                }

                childNode = parentNode.OwnerDocument.CreateElement("FenlelioDevice");

                string iedFile = Path.Combine(deviceFolder, "device.icd");

                XmlUtilities.SetXmlAttribute(childNode, "name", deviceName);
                XmlUtilities.SetXmlAttribute(childNode, "folder", folderName);
                // The file path and IED name start empty and are set only when the template has
                // IEC 61850 capability and provides device.icd.
                XmlUtilities.SetXmlAttribute(childNode, "filePath", string.Empty);    // These are updated on copying device template.
                XmlUtilities.CreateInitialTimeStampAttributes(childNode, DateTime.Now);
                XmlUtilities.SetXmlAttribute(childNode, "iedName", string.Empty);
                XmlUtilities.SetXmlAttribute(childNode, "templateName", template.TemplateName.FullName);
                XmlUtilities.SetXmlAttribute(childNode, "templateRevision", template.TemplateRevision);
                XmlUtilities.SetXmlAttribute(childNode, "templateVersion", template.TemplateVersion);

                if (template.HasCapabilityByName("IEC 61850") && File.Exists(iedFile))
                {
                    XmlUtilities.SetXmlAttribute(childNode, "filePath", Path.GetFileName(iedFile));
                    XmlUtilities.SetXmlAttribute(childNode, "iedName", iedName);
                   
                    // The new \device.icd file is taken from the template device's project directory and contains the device
                    // template name so when the device is de-associated from its station (by deleting the .kpf file), the
                    // template name can be used to reform the .kpf file.
                    SclFileUtilities.SetTemplateName(iedFile, template.TemplateName.FullName);

                    // Also set the template name in any SCD file copied from the template.
                    string[] sclFiles = Directory.GetFileSystemEntries(deviceFolder, "*.scd");
                    // Only the first SCD file found is updated; any others keep their old template
                    // name.
                    if (sclFiles.Length > 0)
                    {
                        SclFileUtilities.SetTemplateName(sclFiles[0], template.TemplateName.FullName);
                    }
                }

                // Add child node to existing project file
                parentNode.AppendChild(childNode);
            }

            return childNode;
        }

        /// <summary>
        /// Creates a new <ThirdPartyDevice> node in the project folder, copies the specified IED file to the project folder and adds it as
        /// an XmlNode to the SubstationConfigurator XML file.
        /// </summary>
        public static XmlNode CreateThirdPartyDevice(string projectDirectory, string deviceName, string  iedName, string icdFileName, XmlNode parentNode)
        {
            XmlNode childNode = null;
            if (parentNode != null)
            {
                // The user's path is made absolute, so the file name and copy source are resolved
                // against the current directory.
                icdFileName = Path.GetFullPath(icdFileName);      // Ensure that any './', '../' links are expanded.
                string folderName = ProjectFileUtilities.GetNextUniqueFolderName(projectDirectory, "Device");
                string deviceIedFile = Path.Combine(projectDirectory, Path.Combine(folderName, Path.GetFileName(icdFileName)));
                
                Directory.CreateDirectory(Path.GetDirectoryName(deviceIedFile));
                // Overwrites any file of the same name, though the folder comes from
                // GetNextUniqueFolderName.
                File.Copy(icdFileName, deviceIedFile, true);

                childNode = parentNode.OwnerDocument.CreateElement("ThirdPartyDevice");
                // Unlike the device path, this node is appended before its attributes are set.
                parentNode.AppendChild(childNode);

                XmlUtilities.SetXmlAttribute(childNode, "name", deviceName);
                XmlUtilities.SetXmlAttribute(childNode, "folder", folderName);
                XmlUtilities.SetXmlAttribute(childNode, "filePath", Path.GetFileName(icdFileName));
                XmlUtilities.CreateInitialTimeStampAttributes(childNode, DateTime.Now);
                XmlUtilities.SetXmlAttribute(childNode, "iedName", iedName);
            }

            return childNode;
        }

        /// <summary>
        /// Creates a new station folder with its KPF file in the project folder and adds a <Station> node for it.
        /// </summary>
        public static XmlNode CreateStation(string projectDirectory, string stationName, XmlNode parentNode)
        {
            XmlNode childNode = null;
            if (parentNode != null)
            {
                string stationFullName = XmlUtilities.GetXmlNodeHierarchy(parentNode, " / ") + " / " + stationName;
                string folderName = ProjectFileUtilities.GetNextUniqueFolderName(projectDirectory, "Station");
                string stationFolder = Path.Combine(projectDirectory, folderName);
                string kpfFile = Path.Combine(stationFolder, "Station.kpf");
                Directory.CreateDirectory(stationFolder);

                // When the KPF file cannot be written, the empty station folder is removed and
                // null is returned.
                if (!ClassKpf.CreateKpfFile(kpfFile, stationName, stationFullName, "Station.scd"))
                {
                    Directory.Delete(stationFolder);
                }
                else
                {
                    childNode = parentNode.OwnerDocument.CreateElement("Station");
                    parentNode.AppendChild(childNode);

                    XmlUtilities.SetXmlAttribute(childNode, "name", stationName);
                    XmlUtilities.SetXmlAttribute(childNode, "folder", folderName);
                    XmlUtilities.SetXmlAttribute(childNode, "filePath", "Station.kpf");
                    XmlUtilities.CreateInitialTimeStampAttributes(childNode, DateTime.Now);
                }
            }

            return childNode;
        }

        /// <summary>
        /// Creates a new <Folder> node under the parent node, to organise the project hierarchy.
        /// </summary>
        public static XmlNode CreateFolder(string folderName, XmlNode parentNode)
        {
            XmlNode childNode = null;
            if (parentNode != null)
            {
                // Folders are nodes in the project XML only; no directory is created on disk.
                childNode = parentNode.OwnerDocument.CreateElement("Folder");
                parentNode.AppendChild(childNode);

                XmlUtilities.SetXmlAttribute(childNode, "name", folderName);
                XmlUtilities.CreateInitialTimeStampAttributes(childNode, DateTime.Now);
            }

            return childNode;
        }
    }
}
