using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Fenlelio.ImportScd
{
    /// <summary>
    /// Imports a System IED Configuration File (SCD) into individual Ieds
    /// </summary>
    public class ImportScdFile
    {
        #region Private Constants

        /// <summary>
        /// SCL Namespace value
        /// </summary>
        private const string SclNamespace = @"http://www.iec.ch/61850/2003/SCL";
        #endregion

        #region Private Fields
        /// <summary>
        /// The scd document
        /// </summary>
        private static XmlDocument scdXmlDoc;

        /// <summary>
        /// The xml name space manager for the scd file.
        /// </summary>
        private static XmlNamespaceManager manager;
        #endregion

        #region public Methods

        /// <summary>
        /// Import a SCD file, extracting all IED configuration into individual IED files.
        /// </summary>
        /// <param name="scdFileName">system configuration file</param>
        /// <returns>List of imported Ieds</returns>
        public static ImportedIcd[] ImportScd(string scdFileName)
        {
            // Created before the try so that a load or parse failure returns an empty array rather
            // than null. A failure part-way through parsing also returns empty, because this list
            // is replaced only when ParseScdFile returns.
            List<ImportedIcd> importedIcds = new List<ImportedIcd>();

            try
            {
                // Load the System IED Configuration File
                scdXmlDoc = new XmlDocument();
                // Load throws on a missing file or malformed XML. The catch below handles both,
                // and the only report is the message written to the console.
                scdXmlDoc.Load(scdFileName);

                manager = new XmlNamespaceManager(scdXmlDoc.NameTable);
                // Every XPath in this class uses the prefix "SclNamespace", so it must be
                // registered here before any query runs. The prefix in a query only has to match
                // this one, not any prefix used in the file.
                manager.AddNamespace("SclNamespace", SclNamespace);

                // scdXmlDoc and manager are static, so two imports running at the same time would
                // overwrite each other's document and namespace manager.
                importedIcds = ParseScdFile();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }

            return importedIcds.ToArray();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Parse an SCD file exporting all Primary IEDs
        /// </summary>
        private static List<ImportedIcd> ParseScdFile()
        {
            // One entry is added per IED element, in document order. An SCD with no IED elements
            // gives an empty list.
            List<ImportedIcd> iedDocuments = new List<ImportedIcd>();

            // Get a list of all the IED elements from the xml document
            XmlNodeList iedNodes = scdXmlDoc.SelectNodes(@"//SclNamespace:IED", manager);

            // Get the Data Type Templates
            XmlNode dataTypeTemplateNode = scdXmlDoc.SelectSingleNode(@"//SclNamespace:DataTypeTemplates", manager);

            // When the SCD has no DataTypeTemplates, dataTypeTemplateNode is null. ImportNode in
            // CreateNewIedXmlDocument then throws, and that exception ends the whole import.
            foreach (XmlNode iedNode in iedNodes)
            {
                string iedName = Fenlelio.XmlUtilities.GetXmlAttribute(iedNode, @"name");
                string templateName = ExtractTemplateName(iedNode);
                // The IED counts as third party exactly when ExtractTemplateName returns an empty
                // string, that is, when no template-information Private element is present or it
                // has no text.
                bool isThirdPartyIcd = true;
                if (templateName != string.Empty)
                {
                    isThirdPartyIcd = false;
                }

                Console.WriteLine("Processing IED " + iedName);
                Console.WriteLine();

                // Get the Communications Node.
                XmlNode iedCommunicationNode = scdXmlDoc.SelectSingleNode(@"//SclNamespace:Communication[SclNamespace:SubNetwork/SclNamespace:ConnectedAP[@iedName='" + iedName + @"']]", manager);

                // Create a new XML Document for the Ied
                XmlDocument iedXmlDoc = CreateNewIedXmlDocument(iedName, iedNode, iedCommunicationNode, dataTypeTemplateNode);
                // The document passed in has already been fully rebuilt and pruned. The IP values
                // are added to the object afterwards and are never written back into that
                // document.
                ImportedIcd importedIcd = new ImportedIcd(iedName, templateName, isThirdPartyIcd, iedXmlDoc);
                // This runs the same Communication lookup again, so an IED with no ConnectedAP
                // keeps null IP values. In that case CreateNewIedXmlDocument above leaves out the
                // Communication element.
                ExtractAndSetIpAddress(importedIcd, iedCommunicationNode);

                iedDocuments.Add(importedIcd);

                Console.WriteLine();
                Console.WriteLine();
            }

            return iedDocuments;
        }

        /// <summary>
        /// Extracts the template name from the IED Node
        ///  e.g. '&lt;Private type="FenlelioTemplateInformation"&gt;RPC/4TH1_SR_A1_BF_TEMP@ICD&lt;/Private&gt;'
        /// </summary>
        /// <param name="iedNode">the IED node to extract the template name from</param>
        /// <returns>template name if it can be found, otherwise empty string</returns>
        private static string ExtractTemplateName(XmlNode iedNode)
        {
            // Stays empty when there is no matching Private child. Callers read empty as no
            // template.
            string templateName = string.Empty;
            // The path is relative, so only a direct Private child of this IED is matched. Private
            // elements deeper in the IED are ignored.
            XmlNode templateInfoNode = iedNode.SelectSingleNode(@"SclNamespace:Private[@type='FenlelioTemplateInformation']", manager);
            if (templateInfoNode != null)
            {
                // InnerText takes the whole text content, so any surrounding whitespace or nested
                // markup text becomes part of the template name.
                templateName = templateInfoNode.InnerText;
            }

            return templateName;
        }

        /// <summary>
        /// Extracts the Ip Address from the scd file and applies it to the imported Ied
        /// </summary>
        /// <param name="importedIcdDoc">the imported ied</param>
        /// <param name="iedCommuncationNode">the xml node to extract ip address information from</param>
        private static void ExtractAndSetIpAddress(ImportedIcd importedIcdDoc, XmlNode iedCommuncationNode)
        {
            // These start empty so that a missing Address/P entry becomes an empty argument, and
            // SetIpAddrress skips empty arguments.
            string ipAddress = string.Empty;
            string subnet = string.Empty;
            string gateway = string.Empty;

            // With no Communication section, or no ConnectedAP for this IED, nothing is set and
            // the IP properties stay null.
            if (iedCommuncationNode != null && importedIcdDoc != null)
            {
                // Get the IED's access point
                XmlNode iedAccessPointNode = iedCommuncationNode.SelectSingleNode(@"SclNamespace:SubNetwork/SclNamespace:ConnectedAP[@iedName='" + importedIcdDoc.IedName + @"']", manager);

                if (iedAccessPointNode != null)
                {
                    // Only the first P element of each type is read. Duplicates are ignored.
                    XmlNode ipAddressNode = iedAccessPointNode.SelectSingleNode(@"SclNamespace:Address/SclNamespace:P[@type='IP']", manager);
                    if (ipAddressNode != null)
                    {
                        ipAddress = ipAddressNode.InnerText;
                    }

                    XmlNode ipSubnetNode = iedAccessPointNode.SelectSingleNode(@"SclNamespace:Address/SclNamespace:P[@type='IP-SUBNET']", manager);
                    if (ipSubnetNode != null)
                    {
                        subnet = ipSubnetNode.InnerText;
                    }

                    XmlNode ipGatewayNode = iedAccessPointNode.SelectSingleNode(@"SclNamespace:Address/SclNamespace:P[@type='IP-GATEWAY']", manager);
                    if (ipGatewayNode != null)
                    {
                        gateway = ipGatewayNode.InnerText;
                    }

                    // Called once with all three values, so a partial address still sets whichever
                    // parts were found.
                    importedIcdDoc.SetIpAddrress(ipAddress, subnet, gateway);
                }
            }
        }

        /// <summary>
        /// Create a new ICD xml document based upon the IED node
        /// </summary>
        /// <param name="iedName">Name of the IED</param>
        /// <param name="iedNode">Xml Node representing the IED</param>
        /// <param name="iedCommuncationNode">The IED Communication Node</param>
        /// <param name="scdDataTypeTemplatesNode">The Data Type Templates Node</param>
        /// <returns>The Ied Xml Document</returns>
        private static XmlDocument CreateNewIedXmlDocument(string iedName, XmlNode iedNode, XmlNode iedCommuncationNode, XmlNode scdDataTypeTemplatesNode)
        {
            XmlDocument iedXmlDoc = new XmlDocument();
            // Whitespace is not preserved, which lets the indentation inserted later for report
            // controls be dropped when the document is parsed or saved.
            iedXmlDoc.PreserveWhitespace = false;

            XmlDeclaration xmldecl;
            // The declaration is inserted before DocumentElement while that is still null, so it
            // becomes the first child. It must go in before the root element is appended.
            xmldecl = iedXmlDoc.CreateXmlDeclaration("1.0", Encoding.UTF8.HeaderName, "");
            iedXmlDoc.InsertBefore(xmldecl, iedXmlDoc.DocumentElement);

            // Create the SCL Element
            XmlElement rootNode = iedXmlDoc.CreateElement("SCL", SclNamespace);
            // The default namespace is written as an explicit attribute as well, because
            // CreateElement with a namespace does not add an xmlns attribute by itself.
            Fenlelio.XmlUtilities.SetXmlAttribute(rootNode, "xmlns", SclNamespace);
            Fenlelio.XmlUtilities.SetXmlAttribute(rootNode, "xmlns:xsi", "http://www.w3.org/2001/XMLSchema-instance");
            // The attribute is created with the XSI namespace URI so that it serialises with the
            // xsi prefix declared above.
            XmlAttribute schemaLocationAttribute = iedXmlDoc.CreateAttribute("xsi:schemaLocation", "http://www.w3.org/2001/XMLSchema-instance");
            schemaLocationAttribute.Value = "http://www.iec.ch/61850/2003/SCL SCL.xsd";
            rootNode.Attributes.Append(schemaLocationAttribute);
            iedXmlDoc.AppendChild(rootNode);

            // Create the Header Element
            XmlElement headerNode = iedXmlDoc.CreateElement("Header", SclNamespace);
            // The IED element's "type" attribute is reused as the Header id. An IED without it
            // gives whatever GetXmlAttribute returns for a missing attribute.
            string icdSchemaVersion = Fenlelio.XmlUtilities.GetXmlAttribute(iedNode, "type");
            Fenlelio.XmlUtilities.SetXmlAttribute(headerNode, "id", icdSchemaVersion);
            Fenlelio.XmlUtilities.SetXmlAttribute(headerNode, "nameStructure", @"IEDName");
            rootNode.AppendChild(headerNode);

            // Create the Communications Element
            if (iedCommuncationNode != null)
            {
                XmlNode communicationNode = iedXmlDoc.ImportNode(iedCommuncationNode, false);
                rootNode.AppendChild(communicationNode);

                // Now get the subnetwork node that contains this IED
                XmlNode subNetworkNode = iedCommuncationNode.SelectSingleNode(@"SclNamespace:SubNetwork[SclNamespace:ConnectedAP[@iedName='" + iedName + @"']]", manager);

                //Add the subnetwork node to the new xml document
                XmlNode subnetworkXmlNode = iedXmlDoc.ImportNode(subNetworkNode, false);
                communicationNode.AppendChild(subnetworkXmlNode);

                // Add the IED connection node to the new xml document
                XmlNode iedConnectionNode = subNetworkNode.SelectSingleNode(@"SclNamespace:ConnectedAP[@iedName='" + iedName + @"']", manager);
                // A deep import keeps this IED's full Address, GSE and other children. GSE is stripped
                // later by RemoveNodesNotPermittedInIcd.
                XmlNode iedConnectionXmlNode = iedXmlDoc.ImportNode(iedConnectionNode, true);
                subnetworkXmlNode.AppendChild(iedConnectionXmlNode);
            }

            // Copy the IED definition.
            XmlNode iedXmlNode = iedXmlDoc.ImportNode(iedNode, true);
            rootNode.AppendChild(iedXmlNode);

            // Copy the Datatype Templates
            XmlNode dataTypeTemplatesXmlNode = iedXmlDoc.ImportNode(scdDataTypeTemplatesNode, true);
            rootNode.AppendChild(dataTypeTemplatesXmlNode);

            // Eliminate Ied Definition Nodes that are only used by the SCD definition file.
            RemoveNodesNotPermittedInIcd(iedXmlDoc);

            // Replace Siemens Control Block Storage nodes with equivalent report control blocks in the ied xml
            ReplaceSiemensControlBlockStorageWithReportControlNodes(iedXmlDoc);

            // Remove unreferenced DataType Templates Nodes
            RemoveUnreferencedDataTypeTemplateDefinitions(iedXmlDoc, dataTypeTemplatesXmlNode);

            // Rename Data Type Node Id to same as ied name.
            dataTypeTemplatesXmlNode = RenameDataTypeTemplateTypesToMatchIedName(iedName, iedXmlDoc, dataTypeTemplatesXmlNode);

            // The node may have been moved by the rename step, so the returned reference is the
            // one checked and removed. When every type was pruned, the empty DataTypeTemplates
            // element is dropped.
            if (dataTypeTemplatesXmlNode.ChildNodes.Count == 0)
            {
                rootNode.RemoveChild(dataTypeTemplatesXmlNode);
            }

            return iedXmlDoc;
        }

        /// <summary>
        /// Rename all DataTemplate node type ids to the IED Name
        /// </summary>
        /// <param name="iedName">Ied Name</param>
        /// <param name="iedXmlDoc">Ied Xml Doc</param>
        /// <param name="dataTypeTemplates">Data Type Templates node</param>
        /// <returns>Data Type Templates xml node</returns>
        private static XmlNode RenameDataTypeTemplateTypesToMatchIedName(string iedName, XmlDocument iedXmlDoc, XmlNode dataTypeTemplates)
        {
            // This starts as the same node and only becomes the result of a remove and re-append.
            // The final reference returned is the node CreateNewIedXmlDocument must use.
            XmlNode returnTemplates = dataTypeTemplates;

            XmlNodeList lNodeTypeNodes = dataTypeTemplates.SelectNodes(@"SclNamespace:LNodeType", manager);
            foreach (XmlNode lNodeTypeNode in lNodeTypeNodes)
            {
                string logicalNodeId = Fenlelio.XmlUtilities.GetXmlAttribute(lNodeTypeNode, "id");

                // Types with no id are left untouched.
                if (logicalNodeId != string.Empty)
                {
                    // Only the text before the first slash is treated as the prefix to replace.
                    int indexOfSlash = logicalNodeId.IndexOf("/");

                    // A slash at index 0 is skipped, so an id that starts with "/" is never
                    // renamed. The second test always holds once a slash has been found.
                    if ((indexOfSlash > 0) && (indexOfSlash < logicalNodeId.Length))
                    {
                        // e.g. RPC/4CST3_FA1
                        string logicalNodePrefix = logicalNodeId.Substring(0, indexOfSlash);
                        // The prefix is swapped for the IED name and the slash is kept. For
                        // example, "RPC/4CST3_FA1" for IED "IED1" becomes "IED1/4CST3_FA1".
                        string newLogicalNodeId = iedName + logicalNodeId.Substring(indexOfSlash);

                        // Ids that already start with this IED's name are not touched again.
                        if (logicalNodeId != newLogicalNodeId)
                        {
                            // Need to rename the actual node, which will have to be added after dataTypeTemplates
                            returnTemplates = RenameDataTypeTemplateTypeIfPossible(iedName, iedXmlDoc, dataTypeTemplates, lNodeTypeNode,
                                 logicalNodeId, logicalNodePrefix, newLogicalNodeId);
                        }
                    }
                }
            }

            return returnTemplates;
        }

        /// <summary>
        /// Attempt to rename all references to the old node to use the new name
        /// </summary>
        /// <returns>New dataTypeTemplates</returns>
        private static XmlNode RenameDataTypeTemplateTypeIfPossible(string iedName, XmlDocument iedXmlDoc, XmlNode dataTypeTemplates,
                                                                    XmlNode lNodeTypeNode, string logicalNodeId,
                                                                    string logicalNodePrefix, string newLogicalNodeId)
        {
            XmlNode returnTemplates = dataTypeTemplates;

            // Node Type Id already in use? Otherwise go ahead and update it.
            XmlNodeList lNodeTypeIdNodes = dataTypeTemplates.SelectNodes(@"SclNamespace:LNodeType[@id='" + newLogicalNodeId + @"']", manager);
            if (lNodeTypeIdNodes.Count == 0)
            {
                UpdateNodesToUseNewPrefix(iedName, iedXmlDoc, lNodeTypeNode, logicalNodeId, logicalNodePrefix, newLogicalNodeId);
            }
            else
            {
                // Target Id already used. Is there another LN Class that we can use instead?
                if (!AttemptToRenameUsingDifferentLNClass(iedName, iedXmlDoc, lNodeTypeNode, logicalNodeId, logicalNodePrefix, newLogicalNodeId))
                {
                    // Need to modify the LN Class type in use to allow us to use this one.
                    AttemptToRenameByRenamingExistingLNClass(iedName, iedXmlDoc, lNodeTypeNode, logicalNodeId, logicalNodePrefix, newLogicalNodeId);
                }
            }

            // Remove and re-insert lnNodeType at end of list to handle problems with LN0 always being before other LN nodes.
            XmlNode dataTypeTemplatesParentNode = dataTypeTemplates.ParentNode;
            // The whole DataTypeTemplates element is moved to the end of its parent, after the
            // IED, and this happens once per renamed type. The removed node is the one appended
            // back, so only its position changes.
            dataTypeTemplatesParentNode.RemoveChild(dataTypeTemplates);
            returnTemplates = dataTypeTemplatesParentNode.AppendChild(returnTemplates);
            return returnTemplates;
        }

        /// <summary>
        /// Attempt to use another LNClass in the Node Id
        /// </summary>
        /// <param name="iedName">Ied Name.</param>
        /// <param name="iedXmlDoc">Ied Xml Doc</param>
        /// <param name="lNodeTypeNode">node being examined</param>
        /// <param name="logicalNodeId">id of node being examined</param>
        /// <param name="logicalNodePrefix">prefix of node being examined</param>
        /// <param name="newLogicalNodeId">other node that we attempting to rename too</param>
        /// <returns>true if renaming has been done</returns>
        private static bool AttemptToRenameUsingDifferentLNClass(string iedName, XmlDocument iedXmlDoc, XmlNode lNodeTypeNode,
                                                                 string logicalNodeId, string logicalNodePrefix,
                                                                 string newLogicalNodeId)
        {
            bool renamingDone = false;
            // These are all elements in the document that still reference the type under its
            // original id.
            XmlNodeList lnNodes = iedXmlDoc.SelectNodes(@"//SclNamespace:*[@lnType='" + logicalNodeId + @"']", manager);
            foreach (XmlNode lnNode in lnNodes)
            {
                string lnClassDesired = Fenlelio.XmlUtilities.GetXmlAttribute(lnNode, "lnClass");

                // The type is used by an LN whose class does not appear after a slash in the id.
                // For that case the prefix is replaced textually across the whole id instead of
                // only at the front.
                if (!logicalNodeId.Contains(@"/" + lnClassDesired))
                {
                    // Try alternate LNClass type to avoid conflict.
                    newLogicalNodeId = logicalNodeId.Replace(logicalNodePrefix, iedName + "/");
                    // Replace swaps every occurrence of the prefix, not just the first one.
                    // Because the prefix and the slash after it are both replaced, the resulting
                    // id has a single slash after the IED name.
                    UpdateNodesToUseNewPrefix(iedName, iedXmlDoc, lNodeTypeNode, logicalNodeId, logicalNodePrefix, newLogicalNodeId);
                    // Stops at the first qualifying LN, so the type is renamed only once.
                    renamingDone = true;
                    break;
                }
            }

            return renamingDone;
        }

        /// <summary>
        /// Attempt to use modify the LNClass in the original Node Id
        /// </summary>
        /// <param name="iedName">Ied Name.</param>
        /// <param name="iedXmlDoc">Ied Xml Doc</param>
        /// <param name="lNodeTypeNode">node being examined</param>
        /// <param name="logicalNodeId">id of node being examined</param>
        /// <param name="logicalNodePrefix">prefix of node being examined</param>
        /// <param name="newLogicalNodeId">other node that we attempting to rename too</param>
        private static void AttemptToRenameByRenamingExistingLNClass(string iedName, XmlDocument iedXmlDoc, XmlNode lNodeTypeNode,
                                                                     string logicalNodeId, string logicalNodePrefix,
                                                                     string newLogicalNodeId)
        {
            // Need to modify the LN class type to be the same as the lnClass. Only do this if we can't find one that is already in use.
            XmlNodeList lnNodes = iedXmlDoc.SelectNodes(@"//SclNamespace:*[@lnType='" + newLogicalNodeId + @"']", manager);
            foreach (XmlNode lnNode in lnNodes)
            {
                // The instance wanted is the "inst" of the enclosing LDevice, taken from the
                // parent of the LN.
                string desiredInstance = Fenlelio.XmlUtilities.GetXmlAttribute(lnNode.ParentNode, "inst");
                string currentInstance = ExtractInstanceTypeFromLogicalNodeId(newLogicalNodeId);
                // The middle segment is swapped. For example, "IED1/01/X" with current "01" and an
                // LDevice inst of "02" gives "IED1/02/X".
                string newDesiredLnType = newLogicalNodeId.Replace(@"/" + currentInstance + @"/", @"/" + desiredInstance + @"/");
                Console.WriteLine("Currently " + currentInstance + ", Desired " + desiredInstance + ", lnType " + newDesiredLnType);
                XmlNodeList lnTypeNodeList = iedXmlDoc.SelectNodes(@"//SclNamespace:LNodeType[@id='" + newDesiredLnType + @"']", manager);
                // The change goes ahead only if no LNodeType already has the new id. Otherwise the
                // next LN is tried.
                if (lnTypeNodeList.Count == 0)
                {
                    XmlNode existingLNodeTypeNode = iedXmlDoc.SelectSingleNode(@"//SclNamespace:LNodeType[@id='" + newLogicalNodeId + @"']", manager);

                    // The type being processed takes the target id that was in conflict. The LNs
                    // that held that id are moved to newDesiredLnType just below.
                    UpdateNodesToUseNewPrefix(iedName, iedXmlDoc, lNodeTypeNode, logicalNodeId, logicalNodePrefix, newLogicalNodeId);

                    foreach (XmlNode updateLnNode in lnNodes)
                    {
                        string oldLnType = Fenlelio.XmlUtilities.GetXmlAttribute(updateLnNode, "lnType");
                        Console.WriteLine("Renaming " + oldLnType + " to " + newDesiredLnType);
                        Fenlelio.XmlUtilities.SetXmlAttribute(updateLnNode, "lnType", newDesiredLnType);
                        UpdateReportControlNodes(updateLnNode, logicalNodePrefix, iedName);
                    }

                    // The type that held the conflicting id is given newDesiredLnType, so it
                    // stays matched with the LNs moved above.
                    Fenlelio.XmlUtilities.SetXmlAttribute(existingLNodeTypeNode, "id", newDesiredLnType);
                    // Only the first workable instance is used. If none works, nothing is renamed
                    // and the id clash stays.
                    break;
                }
            }
        }

        /// <summary>
        /// Extract Instance type from a logical node id.
        /// </summary>
        /// <param name="logicalNodeId">logical node id.</param>
        /// <returns>instance</returns>
        private static string ExtractInstanceTypeFromLogicalNodeId(string logicalNodeId)
        {
            string instance = string.Empty;

            // Logical node Ids are of the form XXXXX/01/Ned where the instance is the second part.
            int indexOfSlash = logicalNodeId.IndexOf(@"/");
            // Worked example: "XXXXX/01/Ned" has a first slash at index 5 and a next slash at 8,
            // so Substring(6, 2) gives "01". An id with fewer than two slashes gives an empty
            // string.
            if ((indexOfSlash > 0) && (indexOfSlash < logicalNodeId.Length))
            {
                int indexOfNextSlash = logicalNodeId.IndexOf(@"/", indexOfSlash + 1);
                if (indexOfNextSlash > 0)
                {
                    indexOfSlash = indexOfSlash + 1;
                    instance = logicalNodeId.Substring(indexOfSlash, indexOfNextSlash - indexOfSlash);
                }
            }

            return instance;
        }

        /// <summary>
        /// Update all nodes in the xml document that match the current logical node type id to the new one that is being proposed.
        /// </summary>
        /// <param name="iedName">ied name</param>
        /// <param name="iedXmlDoc">xml document</param>
        /// <param name="lNodeTypeNode">logical node type node</param>
        /// <param name="logicalNodeId">initial logical node id</param>
        /// <param name="logicalNodePrefix">initial logical node prefix</param>
        /// <param name="newLogicalNodeId">proposed logical node id</param>
        private static void UpdateNodesToUseNewPrefix(string iedName, XmlDocument iedXmlDoc, XmlNode lNodeTypeNode, string logicalNodeId,
                                                      string logicalNodePrefix, string newLogicalNodeId)
        {
            // Get all instances of the logical node and the new logical node to the new prefix.
            XmlNodeList lnNodes = iedXmlDoc.SelectNodes(@"//SclNamespace:*[@lnType='" + logicalNodeId + @"']", manager);
            foreach (XmlNode lnNode in lnNodes)
            {
                Fenlelio.XmlUtilities.SetXmlAttribute(lnNode, "lnType", newLogicalNodeId);
                UpdateReportControlNodes(lnNode, logicalNodePrefix, iedName);
            }

            // The type id is changed after its references, which keeps each LN and its LNodeType
            // in step.
            Fenlelio.XmlUtilities.SetXmlAttribute(lNodeTypeNode, "id", newLogicalNodeId);
        }

        /// <summary>
        /// Switch all report controls of logical node using an old prefix to a new prefix
        /// </summary>
        /// <param name="logicalNode">logical node</param>
        /// <param name="oldIedPrefix">old ied name</param>
        /// <param name="newIedPrefix">new ied name</param>
        private static void UpdateReportControlNodes(XmlNode logicalNode, string oldIedPrefix, string newIedPrefix)
        {
            // Only direct ReportControl children whose rptID starts with the old prefix are
            // changed.
            XmlNodeList reportControlNodes = logicalNode.SelectNodes(@"SclNamespace:ReportControl[@rptID[starts-with(.,'" + oldIedPrefix + @"')]]", manager);
            foreach (XmlNode reportControlNode in reportControlNodes)
            {
                string reportControlId = Fenlelio.XmlUtilities.GetXmlAttribute(reportControlNode, "rptID");
                // Replace changes every occurrence of the prefix anywhere in rptID, not only the
                // leading one.
                reportControlId = reportControlId.Replace(oldIedPrefix, newIedPrefix);
                Fenlelio.XmlUtilities.SetXmlAttribute(reportControlNode, "rptID", reportControlId);
            }
        }

        /// <summary>
        /// Remove all unreferenced DataType Template definitions.
        /// This must be done before referenced datatype templates are renamed to the ied name.
        /// </summary>
        /// <param name="iedXmlDoc">The ied xml document.</param>
        /// <param name="dataTypeTemplates">Data Type Template that are to be cleaned.</param>
        private static void RemoveUnreferencedDataTypeTemplateDefinitions(XmlDocument iedXmlDoc, XmlNode dataTypeTemplates)
        {
            // A snapshot is taken before any removal, so removing types while the loop runs does
            // not disturb it.
            XmlNodeList lNodeTypeNodes = dataTypeTemplates.SelectNodes(@"SclNamespace:LNodeType", manager);
            foreach (XmlNode lNodeTypeNode in lNodeTypeNodes)
            {
                string logicalNodeTypeId = Fenlelio.XmlUtilities.GetXmlAttribute(lNodeTypeNode, "id");

                // Determine if LNodeType is referenced, if not then remove it as its no-longer needed.
                XmlNodeList lnNodes = iedXmlDoc.SelectNodes(@"//SclNamespace:LN[@lnType='" + logicalNodeTypeId + @"']|//SclNamespace:LN0[@lnType='" + logicalNodeTypeId + @"']", manager);
                if (lnNodes.Count == 0)
                {
                    RemoveUnusedLNodeTypeDefinition(dataTypeTemplates, lNodeTypeNode, logicalNodeTypeId);
                }
            }

            // These passes run in this order so that DOTypes are removed first and free the
            // DATypes and EnumTypes they held, and enum pruning then sees what remains.
            RemoveRemainingUnreferencedDOTypeNodeDefinitions(dataTypeTemplates);
            RemoveRemainingUnreferencedDATypeAndEnumTypeNodeDefinitions(dataTypeTemplates);
            RemoveUnreferencedEnumTypeDefinitions(dataTypeTemplates);
        }

        /// <summary>
        /// Remove unused logical node definition from the data type templates.
        /// </summary>
        /// <param name="dataTypeTemplates">data type template node</param>
        /// <param name="logicalNodeType">logical node type definition</param>
        /// <param name="logicalNodeTypeId">logical node type</param>
        private static void RemoveUnusedLNodeTypeDefinition(XmlNode dataTypeTemplates, XmlNode logicalNodeType, string logicalNodeTypeId)
        {
            XmlNodeList doNodes = logicalNodeType.SelectNodes(@"SclNamespace:DO", manager);
            foreach (XmlNode doNode in doNodes)
            {
                string doTypeId = Fenlelio.XmlUtilities.GetXmlAttribute(doNode, "type");

                // Check to see if the DOType is referenced in another LNType
                XmlNodeList lnNodeTypes = dataTypeTemplates.SelectNodes(@"SclNamespace:LNodeType[SclNamespace:DO[@type='" + doTypeId + @"']]", manager);
                // A count of 1 is the LNodeType being removed itself, so 1 or fewer means no other
                // LNodeType uses this DOType.
                if (lnNodeTypes.Count <= 1)
                {
                    XmlNode doTypeNode = dataTypeTemplates.SelectSingleNode(@"SclNamespace:DOType[@id='" + doTypeId + @"']", manager);
                    if (doTypeNode != null)
                    {
                        RemoveUnusedDOTypeNodeDefinition(dataTypeTemplates, doTypeNode, doTypeId);
                    }
                }
            }

            // The LNodeType is removed only after its DOTypes have been examined, so the count
            // above still includes it.
            dataTypeTemplates.RemoveChild(logicalNodeType);
            Console.WriteLine("Removed LNType " + logicalNodeTypeId);
        }

        /// <summary>
        /// Remove an unused DOType node definition from the Data Template
        /// </summary>
        /// <param name="dataTypeTemplates">Data Type Template node</param>
        /// <param name="doTypeNode">Do Type Node</param>
        /// <param name="doType">DO Type</param>
        private static void RemoveUnusedDOTypeNodeDefinition(XmlNode dataTypeTemplates, XmlNode doTypeNode, string doType)
        {
            // This walks the DOType's children, such as DA and SDO, and follows each typed child
            // to the definition it points to.
            foreach (XmlNode childNodeToBeRemoved in doTypeNode)
            {
                string nodeType = Fenlelio.XmlUtilities.GetXmlAttribute(childNodeToBeRemoved, "type");

                if (nodeType != string.Empty)
                {
                    // Only Name is compared, so a prefixed "SDO" would be treated as a DA.
                    if (childNodeToBeRemoved.Name == @"SDO")
                    {
                        // Check to see if it needs to be removed.
                        XmlNode doTypeNodeToRemove = dataTypeTemplates.SelectSingleNode(@"//SclNamespace:DOType[@id='" + nodeType + @"']", manager);
                        if (doTypeNodeToRemove != null)
                        {
                            if (ShouldDoTypeNodeBeRemoved(dataTypeTemplates, doTypeNode, nodeType))
                            {
                                RemoveUnusedDOTypeNodeDefinition(dataTypeTemplates, doTypeNodeToRemove, nodeType);
                            }
                        }
                    }
                    else
                    {
                        // Determine if this one is still referenced elsewhere.
                        XmlNodeList daTypeNode = dataTypeTemplates.SelectNodes(@"SclNamespace:DOType[SclNamespace:DA[@type='" + nodeType + @"']]|SclNamespace:DAType[SclNamespace:BDA[@type='" + nodeType + @"']]", manager);
                        // A count of 1 or less means only the DOType being removed, or nothing,
                        // references this type. A BDA reference inside a DAType counts the same
                        // way.
                        if (daTypeNode.Count <= 1)
                        {
                            RemoveUnusedDaTypeOrEnumTypeDefinitions(dataTypeTemplates, childNodeToBeRemoved, nodeType, doTypeNode, doType);
                        }
                    }
                }
            }

            // The DOType itself is always removed, even when some of its children's types were
            // kept.
            dataTypeTemplates.RemoveChild(doTypeNode);
            Console.WriteLine("Removed DOType " + doType);
        }

        /// <summary>
        /// Remove an unused DA or Enum Type node from the data type templates.
        /// </summary>
        /// <param name="dataTypeTemplates">data type templates node</param>
        /// <param name="daTypeOrEnumTypeNode">da type</param>
        /// <param name="nodeType">node type</param>
        /// <param name="doTypeNode">the do type node that this node is being deleted from, may be empty.</param>
        /// <param name="doType">the do type</param>
        private static void RemoveUnusedDaTypeOrEnumTypeDefinitions(XmlNode dataTypeTemplates, XmlNode daTypeOrEnumTypeNode, string nodeType, XmlNode doTypeNode, string doType)
        {
            // Then delete any DAType or EnumType that only contains the definition.
            XmlNodeList daTypes = dataTypeTemplates.SelectNodes(@"SclNamespace:*[@id='" + nodeType + @"']", manager);
            // Any child with this id is removed, whether it is a DAType or an EnumType, and a
            // duplicate id removes all of them.
            foreach (XmlNode daType in daTypes)
            {
                RemoveUnusedDATypeDefinitions(dataTypeTemplates, daType, daTypeOrEnumTypeNode, nodeType, doTypeNode, doType);
                Console.WriteLine("Removed " + daType.Name + " " + Fenlelio.XmlUtilities.GetXmlAttribute(daType, "id"));
                // Nested types are cleared first, while this node is still in place to be counted.
                dataTypeTemplates.RemoveChild(daType);
            }
        }

        /// <summary>
        /// Remove unused DA or Enum Type Definitions. This is a recursive function that travels throughout the node tree
        /// </summary>
        /// <param name="dataTypeTemplates">The Data Types Template Nodes</param>
        /// <param name="nodeToRemove">The Node that is to be removed if appropriate</param>
        /// <param name="daTypeNode">The node that the nodeToRemove is being deleted from.</param>
        /// <param name="daType">the type of the daTypeNode</param>
        /// <param name="doTypeNode">The node that the daTypeNode which is going to be removed resides on. Can be null if its from a daType and not a doType.</param>
        /// <param name="doType">The doType of the daType being removed. If the inNodeRemoveis a daType then this is going to be null.</param>
        private static void RemoveUnusedDATypeDefinitions(XmlNode dataTypeTemplates, XmlNode nodeToRemove, XmlNode daTypeNode, string daType, XmlNode doTypeNode, string doType)
        {
            // Each typed child of the definition is checked. A child whose type has no other users
            // is removed recursively.
            foreach (XmlNode nodeChild in nodeToRemove.ChildNodes)
            {
                string nodeType = Fenlelio.XmlUtilities.GetXmlAttribute(nodeChild, "type");
                if (nodeType != string.Empty)
                {
                    if (ShouldDaTypeOrEnumNodeBeRemoved(dataTypeTemplates, nodeToRemove, nodeType, daTypeNode, daType, doTypeNode, doType))
                    {
                        RemoveUnusedDaTypeOrEnumTypeDefinitions(dataTypeTemplates, nodeChild, nodeType, doTypeNode, doType);
                    }
                }
            }
        }

        /// <summary>
        /// Determine if a DaTypeNode or EnumDefinition Node should be deleted or not.
        /// </summary>
        /// <param name="dataTypeTemplates">The Templates node</param>
        /// <param name="nodeToRemove">The node to removed that is being examined</param>
        /// <param name="type">The Type of the node being examined</param>
        /// <param name="daTypeNode">The node that is going to be removed.</param>
        /// <param name="daType">daTypeNode Type.</param>
        /// <param name="doTypeNode">Node that this is to be removed from if necessary. May be empty.</param>
        /// <param name="doType">The doTypeNode.</param>
        /// <returns>true if it should be removed; false otherwise.</returns>
        private static bool ShouldDaTypeOrEnumNodeBeRemoved(XmlNode dataTypeTemplates, XmlNode nodeToRemove, string type, XmlNode daTypeNode, string daType, XmlNode doTypeNode, string doType)
        {
            bool shouldNodeBeRemoved = false;
            string searchCriteria = @"SclNamespace:*[@type='" + type + @"']";

            // Figure out how many of these nodes there should be after the initial node is removed.
            XmlNodeList resultNodes = dataTypeTemplates.SelectNodes(@"//" + searchCriteria, manager);
            int nodeCount = resultNodes.Count;

            // Remove count of any nodes that match criteria on node to be removed.
            resultNodes = nodeToRemove.SelectNodes(searchCriteria, manager);
            nodeCount = nodeCount - resultNodes.Count;

            // Remove count of any nodes that match criteria on parent da node.
            if (daTypeNode != nodeToRemove)
            {
                resultNodes = daTypeNode.SelectNodes(searchCriteria, manager);
                nodeCount = nodeCount - resultNodes.Count;
            }

            // Remove count of any nodes that match criteria on parent do node, if appropriate.
            if (doTypeNode != null)
            {
                resultNodes = doTypeNode.SelectNodes(searchCriteria, manager);
                nodeCount = nodeCount - resultNodes.Count;
            }

            // A count of exactly 0 means the only references were inside nodes being removed. A
            // negative count, from overlapping nodes, is treated as still in use.
            if (nodeCount == 0)
            {
                // No more nodes are being used, so it can be removed.
                shouldNodeBeRemoved = true;
            }

            return shouldNodeBeRemoved;
        }

        /// <summary>
        /// Determine if a DoType Node Definition can be removed
        /// </summary>
        /// <param name="dataTypeTemplates">The Templates node</param>
        /// <param name="doTypeNode">Node that this is to be removed from if necessary. May be empty.</param>
        /// <param name="doType">The doType of the node being examined</param>
        /// <returns>true if it should be removed; false otherwise.</returns>
        private static bool ShouldDoTypeNodeBeRemoved(XmlNode dataTypeTemplates, XmlNode doTypeNode, string doType)
        {
            bool shouldNodeBeRemoved = false;
            string searchCriteria = @"SclNamespace:*[@type='" + doType + @"']";

            // Figure out how many of these nodes there should be after the DoType node is removed.
            XmlNodeList resultNodes = dataTypeTemplates.SelectNodes(@"//" + searchCriteria, manager);
            // Every reference in the document is counted, minus those held in the parent DOType
            // that is about to go.
            int nodeCount = resultNodes.Count;

            // Remove count of any nodes that match criteria on parent do node.
            resultNodes = doTypeNode.SelectNodes(searchCriteria, manager);
            nodeCount = nodeCount - resultNodes.Count;

            if (nodeCount == 0)
            {
                // No more nodes are being used, so it can be removed.
                shouldNodeBeRemoved = true;
            }

            return shouldNodeBeRemoved;
        }

        /// <summary>
        /// Remove any unreferenced DOType Node Definitions - typically any that weren't referenced by the DOType or LNodeType being removed previously in this code
        /// but also referenced by another LNodetype removed.
        /// </summary>
        /// <param name="dataTypeTemplates">Data Type Templates Node</param>
        private static void RemoveRemainingUnreferencedDOTypeNodeDefinitions(XmlNode dataTypeTemplates)
        {
            // This catches DOTypes that became unreachable only after earlier removals. It is a
            // single pass, so a DOType freed by a later removal in the same loop stays.
            XmlNodeList doTypeNodes = dataTypeTemplates.SelectNodes(@"SclNamespace:DOType", manager);
            foreach (XmlNode doTypeNode in doTypeNodes)
            {
                string doTypeId = Fenlelio.XmlUtilities.GetXmlAttribute(doTypeNode, "id");

                // See if this DOType Node Definition is referenced anywhere else in the file
                int referenceCount = dataTypeTemplates.SelectNodes(@"//SclNamespace:*[@type='" + doTypeId + @"']", manager).Count;
                // The search starts at the document root, so references from the IED section count
                // as well, not just those inside DataTypeTemplates.
                if (referenceCount == 0)
                {
                    // No references to the DOType node, so remove it.
                    Console.WriteLine("Remove unused DOType node: " + doTypeId);
                    RemoveUnusedDOTypeNodeDefinition(dataTypeTemplates, doTypeNode, doTypeId);
                }
            }
        }

        /// <summary>
        /// Remove any unreferenced DAType & EnumType Node Definitions
        /// </summary>
        /// <param name="dataTypeTemplates">Data Type Templates Node</param>
        private static void RemoveRemainingUnreferencedDATypeAndEnumTypeNodeDefinitions(XmlNode dataTypeTemplates)
        {
            // DAType and EnumType share one pass because both are referenced through a type
            // attribute.
            XmlNodeList daTypeNodes = dataTypeTemplates.SelectNodes(@"SclNamespace:DAType|SclNamespace:EnumType", manager);
            foreach (XmlNode daTypeNode in daTypeNodes)
            {
                string daTypeId = Fenlelio.XmlUtilities.GetXmlAttribute(daTypeNode, "id");

                // See if this DAType or EnumType Node Definition is referenced anywhere else in the file
                int referenceCount = dataTypeTemplates.SelectNodes(@"//SclNamespace:*[@type='" + daTypeId + @"']", manager).Count;
                if (referenceCount == 0)
                {
                    // No references to the DAType or EnumType node, so remove it.
                    Console.WriteLine("Remove unused " + daTypeNode.Name + " " + daTypeId);
                    // Passing null means there is no owning DO or DA node to subtract. The whole
                    // matching definition is removed, along with any nested types that have no
                    // other users.
                    RemoveUnusedDaTypeOrEnumTypeDefinitions(dataTypeTemplates, daTypeNode, daTypeId, null, null);
                }
            }
        }

        /// <summary>
        /// Remove EnumType Node Definitions that are no longer referenced.
        /// </summary>
        /// <param name="dataTypeTemplates">Data Type Templates Node</param>
        private static void RemoveUnreferencedEnumTypeDefinitions(XmlNode dataTypeTemplates)
        {
            XmlNodeList enumTypeNodes = dataTypeTemplates.SelectNodes(@"SclNamespace:EnumType", manager);
            foreach (XmlNode enumNode in enumTypeNodes)
            {
                string enumTypeId = Fenlelio.XmlUtilities.GetXmlAttribute(enumNode, "id");

                // An EnumType is kept only if some DA or BDA has bType "Enum" together with its
                // id. A reference in any other form does not keep it.
                string bdaSearchCriteria = String.Format(@"@bType='Enum' and @type='{0}'", enumTypeId);
                string nodeSearchCriteria = String.Format(@"//{0}:BDA[{1}]|//{0}:DA[{1}]", "SclNamespace", bdaSearchCriteria);
                XmlNodeList result = dataTypeTemplates.SelectNodes(nodeSearchCriteria, manager);

                // No enum-typed DA or BDA references this EnumType, so it is removed.
                if (result.Count == 0)
                {
                    Console.WriteLine("Removing unused Enum Type " + enumTypeId);
                    enumNode.ParentNode.RemoveChild(enumNode);
                }
            }
        }

        /// <summary>
        /// Some vendors(e.g. Siemens) use a report control that is nested into the resources section. This nesting needs
        /// to be transferred out to the outer section to make the xml less vendor specific and also to be consumed
        /// </summary>
        /// <param name="iedXmlDoc">The Ied xml doc to process</param>
        private static void ReplaceSiemensControlBlockStorageWithReportControlNodes(XmlDocument iedXmlDoc)
        {
            // Fix Siemens-ISD CtrBlksStorage-Storage information 
            XmlNodeList lnNodes = iedXmlDoc.SelectNodes(@"//SclNamespace:LN|//SclNamespace:LN0", manager);
            foreach (XmlNode lnNode in lnNodes)
            {
                // The Private text holds escaped ReportControl markup after a leading header that
                // ends at the first pipe.
                XmlNodeList siemensCtrBlockNodes = lnNode.SelectNodes(@"SclNamespace:Private[@type='Siemens-ControlBlockStorage']", manager);
                StringBuilder replaceStr = new StringBuilder();
                // The list is a snapshot from SelectNodes, so removing each node inside the loop
                // does not shift the indexes.
                for (int i = 0; i < siemensCtrBlockNodes.Count; i++)
                {
                    string nodeText = siemensCtrBlockNodes[i].InnerText;
                    // Everything up to and including the first pipe is dropped. Text with no pipe
                    // is used whole.
                    int indexOfPipe = nodeText.IndexOf("|");
                    if ((indexOfPipe >= 0) && (nodeText.Length > indexOfPipe))
                    {
                        nodeText = nodeText.Substring(indexOfPipe + 1);
                    }

                    // Replace &lt with < and &gt with >
                    nodeText = nodeText.Replace("/&lt", "<");
                    nodeText = nodeText.Replace("/&gt", ">");
                    // The predefined-control-block marker is removed before parsing so that it
                    // never shows up as an element in the output.
                    nodeText = nodeText.Replace("<Private type=\"Siemens-PredefinedControlBlock\"/>", "");
                    // These three replacements only reflow whitespace into one element per line.
                    // They do not change which elements are parsed.
                    nodeText = nodeText.Replace("  ", " ");
                    nodeText = nodeText.Replace("> ", ">\r\n");
                    nodeText = nodeText.Replace("  \r\n", "");

                    replaceStr.Append(nodeText);
                    // The Private element is removed only after its text has been read.
                    lnNode.RemoveChild(siemensCtrBlockNodes[i]);
                }

                // The extra indentation lines the report controls up inside the LN when the
                // document is written out.
                replaceStr = replaceStr.Replace("\n", "\n              ");
                replaceStr = replaceStr.Replace("              </ReportControl>", "            </ReportControl>");

                XmlDocumentFragment xfrag = iedXmlDoc.CreateDocumentFragment();

                // Putting ReportControlNodes under the Dummy node so it parses correctly
                replaceStr.Insert(0, "<Dummy xmlns=\"http://www.iec.ch/61850/2003/SCL\">");
                // The text can hold several sibling elements, so a wrapper element is added to
                // give the fragment a single root. The wrapper's xmlns puts the parsed elements
                // into the SCL namespace.
                replaceStr.Append("</Dummy>");
                // Assigning InnerXml throws on markup that is not well formed, and the importer's
                // outer catch then ends the whole import.
                xfrag.InnerXml = replaceStr.ToString();
                XmlNodeList nodeList = xfrag.SelectNodes(@"SclNamespace:Dummy/*", manager);
                // Each element is prepended to the LN, so the report controls end up ahead of any
                // Inputs, but in reverse order.
                foreach (XmlNode reportControlNode in nodeList)
                {
                    // Adding the ReportControl Child node infront of Inputs Child node else it would not be considered compliant with SCL Schema
                    lnNode.PrependChild(reportControlNode);
                }
            }
        }

        /// <summary>
        /// Remove nodes that are only used by the System Integration phase or otherwise not permitted in an ICD.
        /// </summary>
        /// <param name="iedXmlDoc">The Ied xml doc to process</param>
        private static void RemoveNodesNotPermittedInIcd(XmlDocument iedXmlDoc)
        {
            // Removed Inputs xml element
            RemoveAllNodesOfType(@"Inputs", iedXmlDoc);

            // Remove GSEControl xml element
            RemoveAllNodesOfType(@"GSEControl", iedXmlDoc);

            // Remove DataSet xml element
            RemoveAllNodesOfType(@"DataSet", iedXmlDoc);

            // Remove GSE xml element
            RemoveAllNodesOfType(@"GSE", iedXmlDoc);

            // Remove GSE application information as its no longer required
            XmlNodeList gseControlNodeList = iedXmlDoc.SelectNodes(@"//SclNamespace:Private[@type='Siemens-Application-GSEControl']", manager);
            // This Private data describes GSE controls that were removed above, so it has no
            // purpose once they are gone.
            foreach (XmlNode gseControlNode in gseControlNodeList)
            {
                // The check guards against a node that has already been detached by an earlier
                // removal.
                if (gseControlNode.ParentNode != null)
                {
                    gseControlNode.ParentNode.RemoveChild(gseControlNode);
                }
            }

            // Remove the DataSet attribute from Report Control nodes, as we no longer have a dataset to use.
            XmlNodeList reportControlList = iedXmlDoc.SelectNodes(@"//SclNamespace:ReportControl[@datSet]", manager);
            foreach (XmlNode reportControlNode in reportControlList)
            {
                // The datSet attribute is taken out because every DataSet element has been
                // removed.
                Fenlelio.XmlUtilities.RemoveNamedAttribute(reportControlNode, "datSet");

                // Remove predefinedControlBlock
                XmlNodeList predefinedCtrlBlkList = reportControlNode.SelectNodes(@"SclNamespace:Private[@type='Siemens-PredefinedControlBlock']", manager);
                // Removal runs from the end of the snapshot towards the start.
                for (int i = predefinedCtrlBlkList.Count - 1; i >= 0; i--)
                {
                    reportControlNode.RemoveChild(predefinedCtrlBlkList[i]);
                }
            }
        }

        /// <summary>
        /// Remove all nodes of a particular name from the xml document
        /// </summary>
        /// <param name="nodeName">name of node to be removed</param>
        /// <param name="iedXmlDoc">xml document to remove it from</param>
        private static void RemoveAllNodesOfType(string nodeName, XmlDocument iedXmlDoc)
        {
            // The query matches elements in the SCL namespace only.
            XmlNodeList inputsNodes = iedXmlDoc.SelectNodes(@"//SclNamespace:" + nodeName, manager);
            // Going backwards means a child is removed before its ancestor. A nested match whose
            // ancestor was already removed would still have a ParentNode.
            for (int i = inputsNodes.Count - 1; i >= 0; i--)
            {
                // The Name check excludes prefixed elements, because an element written with a
                // prefix has a Name that differs from nodeName.
                if ((inputsNodes[i].Name == nodeName) && inputsNodes[i].ParentNode != null)
                {
                    inputsNodes[i].ParentNode.RemoveChild(inputsNodes[i]);
                }
            }
        }
        #endregion
    }
}
