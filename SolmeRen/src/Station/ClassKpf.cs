using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security;
using Fenlelio;
using SolmeRen.Properties;

namespace SolmeRen.Station
{
    /// <summary>
    /// Reads and rewrites the station project file. Every method loads the file again, so no
    /// XmlDocument is kept between calls. Most methods log an exception to the console and throw it
    /// again, so callers still get it.
    /// </summary>
    static class ClassKpf
    {
        #region KPF File Handling

        /// <summary>
        /// Creates the KPF file.
        /// </summary>
        /// <param name="kpfFileName">The KPF file name.</param>
        /// <param name="stationName">Name of the station.</param>
        /// <param name="hierarchyPath">The hierarchy path.</param>
        /// <param name="stationFileName">Name of the station file.</param>
        /// <returns></returns>
        public static bool CreateKpfFile(string kpfFileName, string stationName, string hierarchyPath, string stationFileName)
        {
            bool returnOk = false;

            try
            {
                //create a new xmldoc
                XmlDocument xmlDoc = new XmlDocument();

                //add xml declaration with utf-8
                XmlDeclaration xmlDecl = xmlDoc.CreateXmlDeclaration("1.0", System.Text.Encoding.UTF8.WebName, "");
                xmlDoc.AppendChild(xmlDecl);

                //add SyskonProject node and specific xml namespaces
                XmlElement syskonProjectElement = xmlDoc.CreateElement("SyskonProject");
                // The xmlns attributes are set as plain attributes on an element made with no
                // namespace. The element's own name stays in no namespace in memory, and the
                // default namespace takes effect only when the file is read back.
                XmlUtilities.SetXmlAttribute(syskonProjectElement, "xmlns:xsd", "http://www.w3.org/2001/XMLSchema");
                XmlUtilities.SetXmlAttribute(syskonProjectElement, "xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
                // This attribute is created with the instance namespace URI so it is written with
                // the xsi prefix declared above.
                XmlAttribute xmlAttSchemaLocation = xmlDoc.CreateAttribute("xsi:schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
                xmlAttSchemaLocation.Value = "Siemens.Digsi.Syskon SyskonProjectFileSchema.xsd";
                syskonProjectElement.Attributes.Append(xmlAttSchemaLocation);
                // Later reads look for nodes in the Resources.DigsiNamespace namespace. That
                // lookup only finds these nodes if this value matches that resource.
                XmlUtilities.SetXmlAttribute(syskonProjectElement, "xmlns", "Siemens.Digsi.Syskon");
                xmlDoc.AppendChild(syskonProjectElement);

                //add station element
                XmlElement stationElement = xmlDoc.CreateElement("IEC61850Station");
                syskonProjectElement.AppendChild(stationElement);

                //set station name(make 32 chars or less for digsi comaptibility)
                stationName = GetDeviceName32CharactersMax(stationName);
                XmlUtilities.SetXmlNodeValue(stationElement, "Name", stationName);
                XmlUtilities.SetXmlNodeValue(stationElement, "HierName", hierarchyPath);
                XmlUtilities.SetXmlNodeValue(stationElement, "ObjectName", stationName);
                // The station takes ObjectID 0. GetNextAvailableObjectId then starts devices above
                // the node count, so a device never reuses 0.
                XmlUtilities.SetXmlNodeValue(stationElement, "ObjectID", "0");
                XmlUtilities.SetXmlNodeValue(stationElement, "ObjectType", "Station");
                // Path joins the directory of the new kpf with the station file name. When
                // kpfFileName has no directory part, only stationFileName is stored.
                string stationIcdSubPath = Path.Combine(Path.GetDirectoryName(kpfFileName), stationFileName);
                XmlUtilities.SetXmlNodeValue(stationElement, "Path", stationIcdSubPath);

                //add shutdown flag
                XmlUtilities.SetXmlNodeValue(syskonProjectElement, "GracefullyShutdown", "false");

                //write out the file
                returnOk = XmlUtilities.WriteXmlFile(xmlDoc, kpfFileName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return returnOk;
        }

        /// <summary>
        /// Determines whether [is station OK] [the specified KPF file name].
        /// </summary>
        /// <param name="kpfFileName">Name of the KPF file.</param>
        /// <returns>
        ///   <c>true</c> if [is station OK] [the specified KPF file name]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsStationOK(string kpfFileName)
        {
            bool isOk = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(kpfFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                // A file with no GracefullyShutdown node makes SelectSingleNode return null. That
                // throws here; it does not return false.
                isOk = xmlDoc.SelectSingleNode("//DIGSI:SyskonProject/DIGSI:GracefullyShutdown", nSpaceMgr).InnerText == "true";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return isOk;
        }

        /// <summary>
        /// Replaces the absolute file references.
        /// </summary>
        /// <param name="kpfFileName">Name of the KPF file.</param>
        /// <param name="oldDirectory">The old directory.</param>
        /// <param name="newDirectory">The new directory.</param>
        /// <returns></returns>
        public static bool ReplaceAbsoluteFileReferences(string kpfFileName, string oldDirectory, string newDirectory)
        {
            bool returnOk = false;

            // A null or empty directory leaves the file untouched and returns false.
            if (!string.IsNullOrEmpty(oldDirectory) && !string.IsNullOrEmpty(newDirectory))
            {
                try
                {
                    XmlDocument xmlDoc = ReadXmlDoc(kpfFileName);

                    XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                    nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                    XmlNodeList xmlPathNodes = xmlDoc.SelectNodes("//DIGSI:Path", nSpaceMgr);
                    foreach (XmlNode pathNode in xmlPathNodes)
                    {
                        // Only paths that start with oldDirectory are changed. Replace then swaps
                        // every occurrence in that path, not just the leading one. For example,
                        // with old "C:\A" and new "D:\B", the path "C:\A\x.icd" becomes
                        // "D:\B\x.icd".
                        if (pathNode.InnerText.StartsWith(oldDirectory))
                        {
                            pathNode.InnerText = pathNode.InnerText.Replace(oldDirectory, newDirectory);
                            returnOk = true;
                        }
                    }

                    // The file is written only when some path changed. The result of that write is
                    // not used for the return value.
                    if (returnOk)
                    {
                        XmlUtilities.WriteXmlFile(xmlDoc, kpfFileName);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    throw;
                }
            }

            return returnOk;
        }

        /// <summary>
        /// Gets the station IED nodes.
        /// </summary>
        /// <param name="kpfFileName">Name of the KPF file.</param>
        /// <returns></returns>
        public static XmlNodeList GetStationIEDNodes(string kpfFileName)
        {
            XmlNodeList xmlNodeList;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(kpfFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                // The list belongs to a document that lives only inside this call. Changing these
                // nodes is never saved to disk.
                xmlNodeList = xmlDoc.SelectNodes("//DIGSI:IED", nSpaceMgr);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return xmlNodeList;
        }

        /// <summary>
        /// Gets the name of the SCD file.
        /// </summary>
        /// <param name="kpfFileName">Name of the KPF file.</param>
        /// <returns></returns>
        public static string GetScdFileName(string kpfFileName)
        {
            // Returns an empty string when the station has no Path node. When the node exists, the
            // stored text is returned as it is, which may be relative or absolute.
            string scdFilename = string.Empty;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(kpfFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                XmlNode pathNode = xmlDoc.SelectSingleNode("//DIGSI:IEC61850Station/DIGSI:Path", nSpaceMgr);

                if (pathNode != null)
                {
                    scdFilename = pathNode.InnerText;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return scdFilename;
        }

        /// <summary>
        /// Updates the name of the KPF station.
        /// </summary>
        /// <param name="stationFileName">Name of the station node file.</param>
        /// <param name="newName">The new name.</param>
        /// <param name="oldName">The old name.</param>
        /// <returns></returns>
        public static bool UpdateKpfStationName(string stationFileName, string newName, string oldName)
        {
            bool returnOk = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(stationFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                XmlNode stationHierarchyNode = xmlDoc.SelectSingleNode("//DIGSI:SyskonProject/DIGSI:IEC61850Station/DIGSI:HierName", nSpaceMgr);
                if (stationHierarchyNode != null)
                {
                    // The hierarchy is renamed with the full names, before they are cut to 32
                    // characters below, so HierName keeps its whole length.
                    stationHierarchyNode.InnerText = RenameHierarchyEnding(newName, oldName, stationHierarchyNode.InnerText);
                }

                //set station name(make 32 chars or less for digsi comaptibility)
                oldName = GetDeviceName32CharactersMax(oldName);
                newName = GetDeviceName32CharactersMax(newName);

                //HierName is <IED_1>.<IED_2>.<IED_3>.<Station Name> and has no length restrictions, but Name and ObjectName both have a
                //32 char limit and must only have letters, numbers and underscores
                xmlDoc.SelectSingleNode("//DIGSI:SyskonProject/DIGSI:IEC61850Station/DIGSI:Name", nSpaceMgr).InnerText = newName;
                xmlDoc.SelectSingleNode("//DIGSI:SyskonProject/DIGSI:IEC61850Station/DIGSI:ObjectName", nSpaceMgr).InnerText = newName;

                returnOk = XmlUtilities.WriteXmlFile(xmlDoc, stationFileName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return returnOk;
        }

        /// <summary>
        /// Updates the KPF station hierarchy.
        /// </summary>
        /// <param name="stationFileName">Name of the station file.</param>
        /// <param name="hierarchy">The hierarchy.</param>
        /// <returns></returns>
        /// <remarks>Changes the HierName node in a station to the specified heirarchy</remarks>
        public static bool UpdateKpfStationHierarchy(string stationFileName, string hierarchy)
        {
            bool returnOk = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(stationFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                XmlNode stationHierarchyNode = xmlDoc.SelectSingleNode("//DIGSI:SyskonProject/DIGSI:IEC61850Station/DIGSI:HierName", nSpaceMgr);
                // Without a HierName node, nothing is written and the method returns false.
                if (stationHierarchyNode != null)
                {
                    stationHierarchyNode.InnerText = hierarchy;
                    returnOk = XmlUtilities.WriteXmlFile(xmlDoc, stationFileName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return returnOk;
        }

        /// <summary>
        /// Updates the KPF station SCD path.
        /// </summary>
        /// <param name="stationFileName">Name of the station file.</param>
        /// <param name="newScdPath">The new SCD path.</param>
        /// <returns></returns>
        /// <remarks>Changes the SCD file name the station is using</remarks>
        public static bool UpdateKpfStationScdPath(string stationFileName, string newScdPath)
        {
            bool returnOk = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(stationFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                XmlNode stationScdFileNode = xmlDoc.SelectSingleNode("//DIGSI:SyskonProject/DIGSI:IEC61850Station/DIGSI:Path", nSpaceMgr);
                if (stationScdFileNode != null)
                {
                    //scd file could be outside the folder tree, so use full path
                    stationScdFileNode.InnerText = Path.GetFullPath(newScdPath);
                    returnOk = XmlUtilities.WriteXmlFile(xmlDoc, stationFileName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return returnOk;
        }

        /// <summary>
        /// Removes the temporary system configurator files.
        /// </summary>
        /// <param name="fullPathToStationDirectory">The full path to station directory.</param>
        /// <returns>Ture if no error has occurred</returns>
        /// <remarks>Removes the kpf.* and scd.* files and the SessionMemory folder</remarks>
        public static bool RemoveTemporarySystemConfiguratorFiles(string fullPathToStationDirectory)
        {
            // Starts as true and turns false on any failed delete. A missing or empty directory
            // also returns false.
            bool returnOk = true; //error deleteing these files is not that important

            if (!string.IsNullOrEmpty(fullPathToStationDirectory) && Directory.Exists(fullPathToStationDirectory))
            {
                //remove kpf.* and scd.* and .bak files
                foreach (string filePath in Directory.GetFiles(fullPathToStationDirectory))
                {
                    // Matches names such as "x.scd.1" or "x.kpf.tmp", where something follows the
                    // .scd/.kpf part, and any file ending in .bak. Plain "x.kpf" and "x.scd" do
                    // not match and are kept.
                    if (Regex.IsMatch(filePath, @"\.(?:scd|kpf)\..+$|(?:\.bak)$", RegexOptions.IgnoreCase))
                    {
                        try
                        {
                            // A file that cannot be deleted is skipped and the loop goes on, so
                            // one locked file does not stop the others.
                            File.Delete(filePath);
                        }
                        catch
                        {
                            returnOk = false;
                        }
                    }
                }
                //delete SessionMemory folder
                string sessionMemoryDir = Path.Combine(fullPathToStationDirectory, "SessionMemory");
                if (Directory.Exists(sessionMemoryDir))
                {
                    try
                    {
                        // Deletes the folder recursively, with everything inside it.
                        Directory.Delete(sessionMemoryDir, true);
                    }
                    catch
                    {
                        returnOk = false;
                    }
                }
            }
            else
            {
                returnOk = false;
            }

            return returnOk;
        }

        /// <summary>
        /// Adds the device to the station.
        /// </summary>
        /// <param name="stationFileName">Name of the station file.</param>
        /// <param name="iedName">Name of the IED.</param>
        /// <param name="deviceName">Name of the device.</param>
        /// <param name="hierarchy">The hierarchy.</param>
        /// <param name="isEN100">if set to <c>true</c> [is EN100].</param>
        /// <param name="FileName">Name of the icd file.</param>
        /// <returns></returns>
        public static bool AddDeviceToStation(string stationFileName, string iedName, string deviceName, string hierarchy, bool isEN100, string FileName)
        {
            bool returnOK = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(stationFileName);

                // The id is computed before the new IED node is appended, so the new node is not
                // counted in it.
                int xmlObjectId = GetNextAvailableObjectId(xmlDoc);

                XmlElement xmlIedNode = xmlDoc.CreateElement("IED", Resources.DigsiNamespace);
                // The element is created in the DIGSI namespace so the XPath queries with the
                // DIGSI prefix can find it.
                xmlDoc.DocumentElement.AppendChild(xmlIedNode);

                //NonSIPROTECDevice - no TCP/IP settings
                //SIPROTECDevice - has TCP/IP settings
                string objectType = "NonSIPROTECDevice";
                if (isEN100)
                {
                    objectType = "SIPROTECDevice";
                }

                //set device name  (make 32 chars or less for digsi comaptibility)
                deviceName = GetDeviceName32CharactersMax(deviceName);

                //add key/value pairs
                XmlUtilities.SetXmlNodeValue(xmlIedNode, "Name", iedName);
                XmlUtilities.SetXmlNodeValue(xmlIedNode, "ObjectName", deviceName);
                XmlUtilities.SetXmlNodeValue(xmlIedNode, "HierName", hierarchy);
                // IedId and ObjectID share one number. For example, with id 3 this gives "IED_3"
                // and "3".
                XmlUtilities.SetXmlNodeValue(xmlIedNode, "IedId", "IED_" + xmlObjectId.ToString());
                XmlUtilities.SetXmlNodeValue(xmlIedNode, "ObjectID", xmlObjectId.ToString());
                XmlUtilities.SetXmlNodeValue(xmlIedNode, "ObjectType", objectType);
                XmlUtilities.SetXmlNodeValue(xmlIedNode, "Path", FileName);
                // Both flags start as true for every new device. UpdateKpfDeviceNeedReimportFlag
                // clears NeedReimport later.
                XmlUtilities.SetXmlNodeValue(xmlIedNode, "NeedUpdate", "true");
                XmlUtilities.SetXmlNodeValue(xmlIedNode, "NeedReimport", "true");

                //add fake default NEVER USED values
                XmlElement xmlIPInfoNode = xmlDoc.CreateElement("IPInfo", Resources.DigsiNamespace);
                xmlIedNode.AppendChild(xmlIPInfoNode);
                XmlUtilities.SetXmlNodeValue(xmlIPInfoNode, "IPAddress", "0.0.0.0");
                XmlUtilities.SetXmlNodeValue(xmlIPInfoNode, "SubnetMask", "0.0.0.0");
                XmlUtilities.SetXmlNodeValue(xmlIPInfoNode, "StandardGateway", "0.0.0.0");

                //write file
                returnOK = XmlUtilities.WriteXmlFile(xmlDoc, stationFileName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return returnOK;
        }

        /// <summary>
        /// Removes the device from station.
        /// </summary>
        /// <param name="stationFileName">Name of the station file.</param>
        /// <param name="iedName">Name of the IED.</param>
        /// <returns></returns>
        public static bool RemoveDeviceFromStation(string stationFileName, string iedName)
        {
            bool returnOk = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(stationFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                // The search covers only direct IED children of the root, and removes only the
                // first match.
                XmlNode iedNode = xmlDoc.DocumentElement.SelectSingleNode("DIGSI:IED[DIGSI:Name='" + iedName + "']", nSpaceMgr);
                if (iedNode != null)
                {
                    // This true is overwritten by the result of the write below. The file is
                    // written even when no IED matched.
                    iedNode.ParentNode.RemoveChild(iedNode);
                    returnOk = true;
                }

                //save changes
                returnOk = XmlUtilities.WriteXmlFile(xmlDoc, stationFileName);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return returnOk;
        }

        /// <summary>
        /// Does the name of the IED name already exist.
        /// </summary>
        /// <param name="kpfFileName">Name of the KPF file.</param>
        /// <param name="iedName">Name of the IED.</param>
        /// <returns></returns>
        public static bool DoesIedNameAlreadyExist(string kpfFileName, string iedName)
        {
            bool exists = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(kpfFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                // The name is placed inside single quotes in the XPath. A name that contains an
                // apostrophe makes the expression invalid, and the query throws.
                XmlNodeList iedNodes = xmlDoc.SelectNodes("//DIGSI:IED[DIGSI:Name='" + iedName + "']", nSpaceMgr);

                if (iedNodes.Count > 0)
                {
                    exists = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return exists;
        }

        /// <summary>
        /// Does the device exist in a station.
        /// </summary>
        /// <param name="kpfFileName">Name of the KPF file.</param>
        /// <param name="iedName">Name of the IED.</param>
        /// <param name="icdFileName">Name of the icd file.</param>
        /// <returns></returns>
        public static bool DoesDeviceExistInStation(string kpfFileName, string iedName, string icdFileName)
        {
            bool exists = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(kpfFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                // Both Name and Path must match exactly as text. The same ICD given by another
                // path form, such as relative or different case, is not a match.
                XmlNode iedNode = xmlDoc.SelectSingleNode("//DIGSI:IED[DIGSI:Name='" + iedName + "' and DIGSI:Path=" + ProjectFileUtilities.ToXPathLiteral(icdFileName) + "]", nSpaceMgr);

                if (iedNode != null)
                {
                    exists = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return exists;
        }

        /// <summary>
        /// Gets the ip address configuration.
        /// </summary>
        /// <param name="kpfFileName">Name of the KPF file.</param>
        /// <param name="iedName">Name of the IED.</param>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="subnetAddress">The subnet address.</param>
        /// <param name="gatewayAddress">The gateway address.</param>
        /// <returns></returns>
        public static bool GetIpAddressConfiguration(string kpfFileName, string iedName,
            out string ipAddress, out string subnetAddress, out string gatewayAddress)
        {
            bool iedFound = false;
            ipAddress = string.Empty;
            subnetAddress = string.Empty;
            gatewayAddress = string.Empty;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(kpfFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                // Uses the first IED with this name. Children with other names are ignored, and
                // missing children leave their output empty.
                XmlNode ipInfoNode = xmlDoc.SelectSingleNode("//DIGSI:IED[DIGSI:Name='" + iedName + "']/DIGSI:IPInfo", nSpaceMgr);
                if (ipInfoNode != null)
                {
                    foreach (XmlNode ipNode in ipInfoNode.ChildNodes)
                    {
                        switch (ipNode.Name)
                        {
                            case "IPAddress":
                                ipAddress = ipNode.InnerText;
                                break;
                            case "SubnetMask":
                                subnetAddress = ipNode.InnerText;
                                break;
                            case "StandardGateway":
                                gatewayAddress = ipNode.InnerText;
                                break;
                            // Children are matched by their qualified Name. A prefixed element
                            // such as "x:IPAddress" would not match any case.
                            default:
                                //do nothing
                                break;
                        }
                    }

                    // Found means the IPInfo node exists, even when it holds none of the three
                    // values.
                    iedFound = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return iedFound;
        }

        /// <summary>
        /// Updates the KPF device need reimport flag.
        /// </summary>
        /// <param name="kpfFileName">Name of the station file.</param>
        /// <param name="iedName">Name of the IED.</param>
        /// <param name="needReimport">if set to <c>true</c> [need reimport].</param>
        /// <returns></returns>
        public static bool UpdateKpfDeviceNeedReimportFlag(string kpfFileName, string iedName, bool needReimport)
        {
            bool returnOK = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(kpfFileName);

                // ReadXmlDoc never returns null, so this check always passes. A read failure
                // throws instead.
                if (xmlDoc != null)
                {
                    XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                    nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                    XmlNode reimportNode = xmlDoc.SelectSingleNode("//DIGSI:SyskonProject/DIGSI:IED[DIGSI:Name='" + iedName + "']/DIGSI:NeedReimport", nSpaceMgr);

                    if (reimportNode != null)
                    {
                        if (needReimport)
                        {
                            reimportNode.InnerText = "true";
                        }
                        else
                        {
                            reimportNode.InnerText = "false";
                        }

                        returnOK = XmlUtilities.WriteXmlFile(xmlDoc, kpfFileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return returnOK;
        }

        /// <summary>
        /// Updates the KPF device IP address.
        /// </summary>
        /// <param name="kpfFileName">Name of the station file.</param>
        /// <param name="iedName">Name of the IED.</param>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="gateway">The gateway.</param>
        /// <param name="subnet">The subnet.</param>
        /// <returns></returns>
        public static bool UpdateKpfDeviceIP(string kpfFileName, string iedName, string ipAddress, string gateway, string subnet)
        {
            bool returnOK = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(kpfFileName);

                if (xmlDoc != null)
                {
                    XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                    nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                    XmlNode ipInfoNode = xmlDoc.SelectSingleNode("//DIGSI:SyskonProject/DIGSI:IED[DIGSI:Name='" + iedName + "']/DIGSI:IPInfo", nSpaceMgr);
                    if (ipInfoNode != null)
                    {
                        // A null or empty value leaves that field as it is, so a field can never
                        // be cleared through this method.
                        if (!string.IsNullOrEmpty(ipAddress))
                        {
                            XmlUtilities.SetXmlNodeValue(ipInfoNode, "IPAddress", ipAddress);
                        }
                        if (!string.IsNullOrEmpty(subnet))
                        {
                            XmlUtilities.SetXmlNodeValue(ipInfoNode, "SubnetMask", subnet);
                        }
                        if (!string.IsNullOrEmpty(gateway))
                        {
                            XmlUtilities.SetXmlNodeValue(ipInfoNode, "StandardGateway", gateway);
                        }

                        // The file is written once the IPInfo node exists, even when all three
                        // values were empty.
                        returnOK = XmlUtilities.WriteXmlFile(xmlDoc, kpfFileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return returnOK;
        }

        /// <summary>
        /// Updates the KPF device.
        /// </summary>
        /// <param name="newName">The new name.</param>
        /// <param name="oldName">The old name.</param>
        /// <param name="stationFileName">Name of the station file.</param>
        /// <param name="icdFileName">Name of the icd file.</param>
        /// <returns></returns>
        public static bool UpdateKpfDeviceName(string stationFileName, string newName, string oldName, string icdFileName)
        {
            bool returnOK = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(stationFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                //set device name  (make 32 chars or less for digsi comaptibility)
                string oldObjectName = GetDeviceName32CharactersMax(oldName);
                string newObjectName = GetDeviceName32CharactersMax(newName);

                //multiple IED nodes may exist with same ObjectName so need to go through
                //nodes one at a time to be sure using same ICD
                XmlNodeList objectNameNodes = xmlDoc.SelectNodes("//DIGSI:IED[DIGSI:ObjectName=" + ProjectFileUtilities.ToXPathLiteral(oldObjectName) +
                    " and DIGSI:Path=" + ProjectFileUtilities.ToXPathLiteral(icdFileName) + "]/DIGSI:ObjectName", nSpaceMgr);
                foreach (XmlNode objectNameNode in objectNameNodes)
                {
                    if (oldObjectName == objectNameNode.InnerText)
                    {
                        objectNameNode.InnerText = newObjectName;
                        XmlNode hierarchyNode = objectNameNode.SelectSingleNode("../DIGSI:HierName", nSpaceMgr);
                        if (hierarchyNode != null)
                        {
                            hierarchyNode.InnerText = RenameHierarchyEnding(newName, oldName, hierarchyNode.InnerText);
                        }

                        returnOK = true;
                    }
                }

                // The file is written only when at least one node matched. Otherwise it returns
                // false and the file is not touched.
                if (returnOK == true)
                {
                    returnOK = XmlUtilities.WriteXmlFile(xmlDoc, stationFileName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return returnOK;
        }

        /// <summary>
        /// Updates the KPF device hierarchy.
        /// </summary>
        /// <param name="stationFileName">Name of the station file.</param>
        /// <param name="iedName">Name of the IED.</param>
        /// <param name="hierarchy">The hierarchy.</param>
        /// <returns></returns>
        public static bool UpdateKpfDeviceHierarchy(string stationFileName, string iedName, string hierarchy)
        {
            bool returnOK = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(stationFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                // Only the first IED with this name is changed.
                XmlNode iedHierarchyNode = xmlDoc.SelectSingleNode("//DIGSI:IED[DIGSI:Name='" + iedName + "']/DIGSI:HierName", nSpaceMgr);

                if (iedHierarchyNode != null)
                {
                    iedHierarchyNode.InnerText = hierarchy;
                    returnOK = XmlUtilities.WriteXmlFile(xmlDoc, stationFileName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return returnOK;
        }

        /// <summary>
        /// Updates the device name in the kpf for a particular IED.
        /// </summary>
        /// <param name="stationFileName">Name of the station file.</param>
        /// <param name="newName">The new name.</param>
        /// <param name="oldName">The old name.</param>
        /// <returns></returns>
        /// <remarks>Changes the name (the IED name) of an IED into station</remarks>
        public static bool UpdateKpfDeviceIedName(string stationFileName, string newName, string oldName)
        {
            bool returnOK = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(stationFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                // Only Name is changed. ObjectName, HierName, IedId and ObjectID keep their old
                // values.
                XmlNode nameNode = xmlDoc.SelectSingleNode("//DIGSI:SyskonProject/DIGSI:IED[DIGSI:Name='" + oldName + "']/DIGSI:Name", nSpaceMgr);

                if (nameNode != null)
                {
                    nameNode.InnerText = newName;
                    returnOK = XmlUtilities.WriteXmlFile(xmlDoc, stationFileName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return returnOK;
        }

        /// <summary>
        /// Updates the device SCD path.
        /// </summary>
        /// <param name="stationFileName">Name of the station file.</param>
        /// <param name="iedName">Name of the IED.</param>
        /// <param name="newIcdPath">The new icd path.</param>
        /// <returns></returns>
        /// <remarks>Changes the ICD of an IED into station</remarks>
        public static bool UpdateKpfDeviceIcdPath(string stationFileName, string iedName, string newIcdPath)
        {
            bool returnOK = false;

            try
            {
                XmlDocument xmlDoc = ReadXmlDoc(stationFileName);

                XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
                nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);

                XmlNode icdFilePathNode = xmlDoc.SelectSingleNode("//DIGSI:SyskonProject/DIGSI:IED[DIGSI:Name='" + iedName + "']/DIGSI:Path", nSpaceMgr);

                if (icdFilePathNode != null)
                {
                    //icd file could be outside the folder tree, so use full path
                    icdFilePathNode.InnerText = Path.GetFullPath(newIcdPath);
                    returnOK = XmlUtilities.WriteXmlFile(xmlDoc, stationFileName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }

            return returnOK;
        }

        /// <summary>
        /// Performs the station update.
        /// </summary>
        /// <param name="kpfFileName">Name of the KPF file.</param>
        /// <returns></returns>
        public static bool PerformStationUpdate(string kpfFileName)
        {
            bool returnOK = false;
            string digsiPath = SolmeRenNode.GetPathOfExternalApplication("System Configurator");

            // An empty path means the configurator is not set up, so the method returns false and
            // shows no message.
            if (digsiPath != String.Empty)
            {
                if (!File.Exists(digsiPath))
                {
                    MessageBox.Show("Could not find System Configurator in " + digsiPath + ".", "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // One copy running from this same path blocks a new launch. A copy running
                    // from another path does not.
                    if (IsSystemConfiguratorOpen())
                    {
                        MessageBox.Show("System Configurator is already open.", "System Configurator Open");
                    }
                    else
                    {
                        // Every argument is put in double quotes. A quote inside kpfFileName would
                        // break how the arguments are split.
                        string args = string.Format("\"{0}\" \"{1}\" \"{2}\" \"{3}\"", kpfFileName, "B", "/L:en-US", @"/AutoUpdate");

                        Process digsiKpf = new Process();
                        digsiKpf.StartInfo = new ProcessStartInfo(digsiPath, args);

                        //begin launching digsi
                        digsiKpf.Start();
                        // Blocks the calling thread, including the UI thread, until the
                        // configurator exits. The return value does not reflect its exit code.
                        digsiKpf.WaitForExit();
                        returnOK = true;
                    }
                }
            }

            return returnOK;
        }

        /// <summary>
        /// Determines whether [is system configurator available].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is system configurator available]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSystemConfiguratorAvailable()
        {
            bool returnOk = false;

            string digsiPath = SolmeRenNode.GetPathOfExternalApplication("System Configurator");

            if (digsiPath != String.Empty)
            {
                returnOk = File.Exists(digsiPath);
            }

            return returnOk;
        }

        /// <summary>
        /// Determines whether [is system configurator open].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is system configurator open]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsSystemConfiguratorOpen()
        {
            bool isOpen = false;

            string digsiPath = SolmeRenNode.GetPathOfExternalApplication("System Configurator");

            if (digsiPath != String.Empty)
            {
                // Try to get any processes named IEC61850Conf.exe
                Process[] processes = Process.GetProcessesByName("IEC61850Conf");
                foreach (Process process in processes)
                {
                    // MainModule can throw for a process of another bitness or one that needs more
                    // rights. Such a process is skipped. The comparison is exact and case
                    // sensitive.
                    try
                    {
                        if (process.MainModule.FileName == digsiPath)
                        {
                            isOpen = true;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.ToString());
                    }
                }
            }

            return isOpen;
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Reads the XML doc.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        private static XmlDocument ReadXmlDoc(string fileName)
        {
            // The reader is opened before the try block. If Create throws, there is nothing to
            // close. If Load fails, finally still closes the file.
            XmlReader xmlReader = XmlReader.Create(fileName);
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                xmlDoc.Load(xmlReader);
            }
            finally
            {
                xmlReader.Close();
            }

            return xmlDoc;
        }

        /// <summary>
        /// Gets the current number of nodes in the station, so we can set the next available oject id.
        /// </summary>
        /// <param name="xmlDoc">The XML doc.</param>
        /// <returns></returns>
        /// <remarks>each node in station has a unique object id and has a specific notation so be sure to
        /// set these unique ids</remarks>
        private static int GetNextAvailableObjectId(XmlDocument xmlDoc)
        {
            int availableId = 0;

            XmlNamespaceManager nSpaceMgr = new XmlNamespaceManager(xmlDoc.NameTable);
            nSpaceMgr.AddNamespace("DIGSI", Resources.DigsiNamespace);
            // The union selects the station and all IED nodes. Count + 1 is the lowest candidate
            // id. For example, with a station (0) and devices 1 and 2, the count is 3 and the id
            // starts at 4.
            XmlNodeList xmlDigsiNodes = xmlDoc.SelectNodes("//DIGSI:IEC61850Station|//DIGSI:IED", nSpaceMgr);
            availableId = xmlDigsiNodes.Count + 1;

            foreach (XmlNode xmlNode in xmlDigsiNodes)
            {
                XmlNode objectIdNode = xmlNode.SelectSingleNode("DIGSI:ObjectID", nSpaceMgr);
                if (objectIdNode != null)
                {
                    int objectNumber;
                    bool valid = int.TryParse(objectIdNode.InnerText, out objectNumber);
                    // Moves past the highest numeric ObjectID. For example, with count 3 but an
                    // ObjectID of 7 present, the result is 8. Ids that are not numbers are
                    // ignored.
                    if (valid && objectNumber >= availableId)
                    {
                        availableId = objectNumber + 1;
                    }
                }
            }

            return availableId;
        }

        /// <summary>
        /// Renames the hierarchy ending.
        /// </summary>
        /// <param name="newName">The new name.</param>
        /// <param name="oldName">The old name.</param>
        /// <param name="hierarchyText">The hierarchy text.</param>
        /// <returns></returns>
        private static string RenameHierarchyEnding(string newName, string oldName, string hierarchyText)
        {
            string newHierarchyText = hierarchyText;

            int index = hierarchyText.LastIndexOf(oldName);
            // An index of 0 is skipped, so a hierarchy that starts with oldName is left as it is.
            // oldName must also be a non-empty string, or LastIndexOf throws.
            if (index > 0)
            {
                // Every occurrence is replaced from one character before the last match onward.
                // For example, with "S.A.A", old "A" and new "B", the result is "S.B.B".
                newHierarchyText = hierarchyText.Substring(0, index - 1) + hierarchyText.Substring(index - 1).Replace(oldName, newName);
            }

            return newHierarchyText;
        }

        /// <summary>
        /// Gets the device name 32 characters max.
        /// </summary>
        /// <param name="desiredName">Name of the desired.</param>
        /// <returns></returns>
        private static string GetDeviceName32CharactersMax(string desiredName)
        {
            string actualName = desiredName;

            // Cuts to the first 32 UTF-16 characters. It does not remove characters outside
            // letters, digits and underscores. A null name throws.
            if (desiredName.Length > 32)
            {
                actualName = desiredName.Substring(0, 32);
            }

            return actualName;
        }

        #endregion
    }
}
