using System;
using System.Xml;
using Fenlelio;
using System.Net;
using System.Text.RegularExpressions;
using SolmeRen.Properties;

namespace SolmeRen
{
    /// <summary>
    /// Helpers that read and edit SCL files (IED names, IP address settings and the embedded
    /// template marker). Each method loads its own copy of the file, so a node returned by one call
    /// is not tied to any other document.
    /// </summary>
    static class SclFileUtilities
    {
        /// <summary>
        /// Returns the name attribute of the first IED in the file, or an empty string when the
        /// file has no IED element.
        /// </summary>
        public static string GetFirstIedNameFromSclFile(string sclFileName)
        {
            string name = string.Empty;
            XmlNode iedNode = GetFirstIedNodeFromSclFile(sclFileName);
            if (iedNode != null)
            {
                name = XmlUtilities.GetXmlAttribute(iedNode, "name");
            }
            return name;
        }

        /// <summary>
        /// Loads the file with no XmlResolver, so external references such as DTDs are not fetched
        /// while parsing. A missing or malformed file throws from Load; this overload does not
        /// catch it.
        /// </summary>
        public static XmlNode GetFirstIedNodeFromSclFile(string sclFileName)
        {
            XmlNode node = null; ;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(sclFileName);
            // The returned node belongs to this freshly loaded document, so changes to it must be
            // written back through iedNode.OwnerDocument, as SetTemplateName does.
            node = GetFirstIedNodeFromSclFile(doc);
            return node;
        }

        /// <summary>
        /// Given an XmlNode representing a device node of a project file, this function will return
        /// the first IED in that SCL file.
        /// </summary>
        /// <param name="projectXmlNode">The Xml Node of the project file the SCL file is associated with</param>
        /// <param name="fullPathToProjectDirectory">The location of the project file</param>
        /// <returns></returns>
        public static XmlNode GetFirstIedNodeFromSclFile(XmlNode projectXmlNode, string fullPathToProjectDirectory)
        {
            XmlNode node = null;
            if (projectXmlNode != null)
            {
                string sclFileName = ProjectFileUtilities.GetFullFilePath(fullPathToProjectDirectory, projectXmlNode);
                // An empty path means the project node gave no usable file, so no load is
                // attempted and null is returned.
                if (sclFileName != string.Empty)
                {
                    node = GetFirstIedNodeFromSclFile(sclFileName);
                }
            }
            return node;
        }

        /// <summary>
        /// SCL elements sit in the SCL namespace, so XPath needs a prefix bound to it; an
        /// unprefixed "//IED" would match nothing. "//" searches the whole document, so this
        /// returns the first IED in document order, wherever it sits.
        /// </summary>
        public static XmlNode GetFirstIedNodeFromSclFile(XmlDocument sclXmlDocument)
        {
            XmlNamespaceManager manager = new XmlNamespaceManager(sclXmlDocument.NameTable);
            manager.AddNamespace("Scl", Resources.SclNamespace);
            XmlNode iedNode = sclXmlDocument.SelectSingleNode("//Scl:IED", manager);
            return iedNode;
        }

        /// <summary>
        /// Searches the SCL file for an IED element with the specified IED name attribute. Returns true if found, false otherwise
        /// </summary>
        /// <param name="iedName"></param>
        /// <param name="sclFileName"></param>
        /// <returns></returns>
        public static bool DoesSclFileContainIedName(string iedName, string sclFileName)
        {
            // Any failure, including a missing or unreadable file, is reported as "not found"
            // rather than thrown.
            bool found = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(sclFileName);
                XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
                manager.AddNamespace("Scl", Resources.SclNamespace);
                // The name is placed between single quotes inside the XPath, so a name containing
                // an apostrophe makes the expression fail; the catch below then turns that into
                // false.
                XmlNode iedNode = doc.SelectSingleNode("//Scl:IED[@name='" + iedName + "']", manager);
                if (iedNode != null)
                {
                    found = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return found;
        }

        /// <summary>
        /// Indicates whether the specified IED name is valid according to 61850-6 naming rules
        /// </summary>
        /// <param name="iedName"></param>
        /// <returns></returns>
        public static bool IsIedNameValid(string iedName)
        {
            // Both null and empty count as invalid.
            bool validity = true;

            if (string.IsNullOrEmpty(iedName))
            {
                // The IED name cannot be an empty string
                validity = false;
            }
            else
            {
                // An IED name may only use the letters "A" ... "Z" and "a" ... "z", the digits "0" ... "9", and the underscore "_" character.
                // The first character of an IED name shall be a letter. 
                Match match = Regex.Match(iedName, @"^[a-zA-Z][a-zA-Z0-9_]{0,7}$");
                validity = match.Success;
            }

            return validity;
        }

        /// <summary>
        /// Replaces oldName with newName across every attribute in the document and saves the file.
        /// Returns false without writing if the root SCL element has no direct IED child. Unlike
        /// the readers, it logs the exception and rethrows it.
        /// </summary>
        public static bool RenameIedInFile(string sclFileName, string oldName, string newName)
        {
            bool renamed = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(sclFileName);
                XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
                manager.AddNamespace("Scl", Resources.SclNamespace);
                // Only an IED directly under the root SCL element counts here, unlike the "//"
                // searches used elsewhere.
                XmlNode iedNode = doc.SelectSingleNode("//Scl:SCL/Scl:IED", manager);
                if (iedNode != null)
                {
                     // The whole document is passed in, not just the IED node, so references to
                     // the name elsewhere (for example in communication sections) are renamed too.
                     RecursivelyReplaceNameInXmlNode(doc, oldName, newName);
                     renamed = XmlUtilities.WriteXmlFile(doc, sclFileName);               
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }
            return renamed;
        }

        public static bool GetIpAddressConfigurationFromSclFile(string sclFileName, string iedName, out string ipAddress, out string gateway, out string subnet)
        {
            bool successful = false;
            ipAddress = "0.0.0.0";
            gateway = "0.0.0.0";
            subnet = "0.0.0.0";
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(sclFileName);
                if (doc != null)
                {                    
                    XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                    ns.AddNamespace("Scl", Resources.SclNamespace);
                    // Locate the ConnectedAP with the matching IED name
                    XmlNode connectedAp = doc.SelectSingleNode("//Scl:ConnectedAP[@iedName='" + iedName + "']", ns);
                    if (connectedAp != null)
                    {
                        // The paths are relative to the ConnectedAP, so only its own Address block
                        // is read. The type values "IP", "IP-SUBNET" and "IP-GATEWAY" must match
                        // the file text exactly.
                        XmlNode ipNode = connectedAp.SelectSingleNode("Scl:Address/Scl:P[@type='IP']", ns);
                        
                            if (ipNode != null)
                            {
                                ipAddress = ipNode.InnerText;
                            }

                        XmlNode subnetNode = connectedAp.SelectSingleNode("Scl:Address/Scl:P[@type='IP-SUBNET']", ns);

                            if (subnetNode != null)
                            {
                                subnet = subnetNode.InnerText;
                            }

                        XmlNode gatewayNode = connectedAp.SelectSingleNode("Scl:Address/Scl:P[@type='IP-GATEWAY']", ns);

                            if (gatewayNode != null)
                            {
                                gateway = gatewayNode.InnerText;
                            }
                        successful = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                throw;
            }
            return successful;
        }

        /// <summary>
        /// Searches through the specified SCL file to locate the device's IP address and returns 
        /// that as an IPAddress if found. Otherwise returns null
        /// </summary>
        /// <param name="sclFileName"></param>
        /// <param name="iedName"></param>
        /// <returns></returns>
        public static IPAddress GetIpAddressFromSclFile(string sclFileName, string iedName)
        {
            IPAddress ipAddress = null;
            string ipAddressString, subnetString, gatewayString;
            if (GetIpAddressConfigurationFromSclFile(sclFileName, iedName, out ipAddressString, out gatewayString, out subnetString))
            {
                IPAddress.TryParse(ipAddressString, out ipAddress);
            }
            return ipAddress;
        }

        /// <summary>
        /// Adds a Private element of type FenlelioTemplateInformation, holding templateName, to the
        /// first IED and rewrites the file. It does nothing if the file has no IED. An existing
        /// marker is not removed first, so calling it twice leaves two markers; GetTemplateName
        /// reads the first one.
        /// </summary>
        public static void SetTemplateName(string sclFile, string templateName)
        {
            XmlNode iedNode = GetFirstIedNodeFromSclFile(sclFile);
            if (iedNode != null)
            {
                // Create a new element to embed the the template information into.
                XmlElement templateComment = iedNode.OwnerDocument.CreateElement("Private", Resources.SclNamespace);
                XmlUtilities.SetXmlAttribute(templateComment, "type", "FenlelioTemplateInformation");
                templateComment.InnerText = templateName;

                // Can't just use AppendChild as the Private element must appear after the 'Services' element in the IED definition.
                // To workaround this, the template information is prepended to the IED element.
                iedNode.PrependChild(templateComment);

                XmlUtilities.WriteXmlFile(iedNode.OwnerDocument, sclFile);
        
            }
        }

        /// <summary>
        /// If the specified IED node has embedded the name of the template it references, then that name will be returned.
        /// Otherwise an empty string is returned
        /// </summary>
        /// <param name="iedNode"></param>
        /// <returns></returns>
        public static string GetTemplateName(XmlNode iedNode)
        {
            // Reads only a Private child directly under this IED. It returns an empty string when
            // there is no marker, so callers cannot tell "no marker" apart from a marker with
            // empty text.
            string templateName = string.Empty;
            XmlNamespaceManager ns = new XmlNamespaceManager(iedNode.OwnerDocument.NameTable);
            ns.AddNamespace("Scl", Resources.SclNamespace);
            XmlNode templateInfo = iedNode.SelectSingleNode("Scl:Private[@type='FenlelioTemplateInformation']", ns);
            if (templateInfo != null)
            {
                templateName = templateInfo.InnerText;
            }
            return templateName;
        }

        /// <summary>
        /// Locate the embedded XML node inside the "Private" element that represents the template the device is using
        /// and remove that information from the device SCL file
        /// </summary>
        /// <param name="sclFile"></param>
        /// <param name="iedName"></param>
        /// <returns></returns>
        public static bool RemoveTemplateName(string sclFile, string iedName)
        {
            bool removed = false;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(sclFile);
                XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
                ns.AddNamespace("Scl", Resources.SclNamespace);
                // Selects every marker on every IED with this name, so duplicates added by
                // repeated SetTemplateName calls are all removed.
                XmlNodeList templateInfoList = doc.SelectNodes("//Scl:IED[@name='" + iedName + "']/" + "Scl:Private[@type='FenlelioTemplateInformation']", ns);
                // The loop walks backwards while removing nodes from the document, taking nodes
                // from the end of the list first.
                for(int i = templateInfoList.Count -1; i >= 0; i--)
                {
                    if (templateInfoList[i].ParentNode != null)
                    {
                        templateInfoList[i].ParentNode.RemoveChild(templateInfoList[i]);
                        removed = true;
                    }
                }
                // The file is rewritten only when something was removed. The result then reflects
                // whether the save succeeded, so false means either nothing was found or the write
                // failed.
                if (removed)
                {
                    // Save the file without the template information
                    removed = XmlUtilities.WriteXmlFile(doc, sclFile);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return removed;
        }

        /// <summary>
        /// Returns the template name embedded in the first IED of the SCL file, or an empty string if none is found
        /// </summary>
        /// <param name="sclFileName"></param>
        /// <returns></returns>
        public static string GetTemplateName(string sclFileName)
        {
            string templateName = string.Empty;
            XmlNode iedNode = GetFirstIedNodeFromSclFile(sclFileName);
            if (iedNode != null)
            {
                templateName = GetTemplateName(iedNode);
            }
            return templateName;
        }

        /// <summary>
        /// Returns the template name of the IED with the specified name in the SCL file
        /// </summary>
        /// <param name="sclFileName"></param>
        /// <param name="iedName"></param>
        /// <returns></returns>
        public static string GetTemplateName(string sclFileName, string iedName)
        {
            // Unlike DoesSclFileContainIedName, this overload does not catch load errors. It
            // returns an empty string when no IED has this name.
            string templateName = string.Empty;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(sclFileName);
            XmlNamespaceManager manager = new XmlNamespaceManager(doc.NameTable);
            manager.AddNamespace("Scl", Resources.SclNamespace);
            XmlNode iedNode = doc.SelectSingleNode("//Scl:IED[@name='" + iedName + "']", manager);
            if (iedNode != null)
            {
                templateName = GetTemplateName(iedNode);
            }
            return templateName;
        }

        /// <summary>
        /// Walks every node below xmlNode depth first. An attribute is changed only when its value
        /// is OldName or starts with OldName followed by "/". Only that leading name is swapped, so
        /// with OldName "TEMPLATE" and NewName "P1", "TEMPLATE/LLN0" becomes "P1/LLN0".
        /// </summary>
        private static void RecursivelyReplaceNameInXmlNode(XmlNode xmlNode, string OldName, string NewName)
        {
            if (xmlNode.Attributes != null)
            {
                foreach (XmlAttribute attrib in xmlNode.Attributes)
                {
                    if (!string.IsNullOrEmpty(OldName) && (attrib.Value == OldName || attrib.Value.StartsWith(OldName + "/", StringComparison.Ordinal)))
                    {
                        attrib.Value = NewName + attrib.Value.Substring(OldName.Length);
                    }
                }
            }
            foreach (XmlNode node in xmlNode.ChildNodes)
            {
                RecursivelyReplaceNameInXmlNode(node, OldName, NewName);
            }
        }
    }
}
