/*
 * Imports an SCD or CID file as a device's local station and can remove it again. On import, the
 * source file must hold the device's IED name (SCD) and match its template name; otherwise an
 * error box is shown and nothing is written. A passing import copies the file into a LocalStation
 * folder, builds a KPF there that points at the copy, adds the device to it and stores the KPF
 * path in the device node's "station" attribute. For a CID, the device's IED name is first changed
 * to the CID's, and that rename is carried into the project files. Removal reverses the steps,
 * deleting the KPF, the SCD or CID it names, and their folder.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using Fenlelio;
using SolmeRen.Station;

namespace SolmeRen
{
    static class LocalStation
    {
        /// <summary>
        /// Returns true only when CreateLocalStation reports success. The extension test ignores
        /// case, so "Plant.SCD" takes the SCD branch. A name ending in anything else matches
        /// neither branch and returns false with no message.
        /// </summary>
        public static bool ImportCidOrScdFileForDevice(XmlNode deviceNode,
            SolmeRenPaths solmeRenPaths, string scdOrCidFileName,
            out string localKpfFileName, out string localStationFile)
        {
            bool successfulImport = false;

            // Out parameters must be set on every path; empty strings tell the caller that no
            // local station was created.
            localKpfFileName = string.Empty;
            localStationFile = string.Empty;

            string nodeIedName = XmlUtilities.GetXmlAttribute(deviceNode, "iedName");

            if (scdOrCidFileName.EndsWith(".scd", StringComparison.InvariantCultureIgnoreCase))
            {
                // An SCD can describe several IEDs, so the IED named on the device node must be
                // present before its template can be looked up by that name.
                if (SclFileUtilities.DoesSclFileContainIedName(nodeIedName, scdOrCidFileName))
                {
                    string nodeTemplateName = XmlUtilities.GetXmlAttribute(deviceNode, "templateName");
                    string scdTemplateName = SclFileUtilities.GetTemplateName(scdOrCidFileName, nodeIedName);
                    // An ordinal, case-sensitive comparison. A mismatch stops the import before
                    // any folder or file is created.
                    if (nodeTemplateName != scdTemplateName)
                    {
                        string message = string.Format("Import failed. The devices are different variants. Only identical variants can be imported.\r\nThe device the import is being performed on is: {0}.\r\nThe device being imported is: {1}.", nodeTemplateName, scdTemplateName);
                        MessageBox.Show(message,
                            "Device Incompatibility", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        successfulImport = CreateLocalStation(solmeRenPaths, scdOrCidFileName, deviceNode, nodeIedName,
                            out localKpfFileName, out localStationFile);
                    }
                }
                else
                {
                    MessageBox.Show("The file does not contain IED name " + nodeIedName + ".", "IED Not Found",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (scdOrCidFileName.EndsWith(".cid", StringComparison.InvariantCultureIgnoreCase))
            {
                // Have to retrieve the template name from the CID file in a different manner (No need for an IED name).
                string nodeTemplateName = XmlUtilities.GetXmlAttribute(deviceNode, "templateName");
                // A CID describes a single device, so its template name is read without an IED
                // name.
                string cidTemplateName = SclFileUtilities.GetTemplateName(scdOrCidFileName);
                if (nodeTemplateName != cidTemplateName)
                {
                    string message = string.Format("Import failed. The devices are different variants. Only identical variants can be imported.\r\nThe device the import is being performed on is: {0}.\r\nThe device being imported is: {1}.", nodeTemplateName, cidTemplateName);
                    MessageBox.Show(message,
                            "Device Incompatibility", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    // Runs only after the template check passes. It may rewrite the node's iedName
                    // and the related project files, so CreateLocalStation gets the CID's IED
                    // name, not the node's old one.
                    string deviceIedName = UpdateDeviceIedNameToMatchCidIedName(scdOrCidFileName, deviceNode, nodeIedName, solmeRenPaths.ProjectDirectory);

                    successfulImport = CreateLocalStation(solmeRenPaths, scdOrCidFileName, deviceNode, deviceIedName,
                        out localKpfFileName, out localStationFile);
                }
            }

            return successfulImport;
        }

        /// <summary>
        /// Returns true once the KPF has been deleted and the station attribute removed. Returns
        /// false if the device has no associated KPF, or if any step up to the KPF and SCD deletes
        /// throws; such exceptions are only written to the console.
        /// </summary>
        public static bool RemoveLocalStationFromDevice(string FullPathToProjectDirectory, XmlNode deviceNode)
        {
            bool localStationRemoved = false;
            try
            {
                string kpfFullPath = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(FullPathToProjectDirectory, deviceNode);

                // An empty path means no KPF is associated with the device, so nothing is changed.
                if (kpfFullPath != string.Empty)
                {
                    // Get the SCD file full path so that it can be deleted.
                    string scdFullPath = ClassKpf.GetScdFileName(kpfFullPath);

                    // Remove the KPF file reference from the device node.
                    XmlUtilities.RemoveNamedAttribute(deviceNode, "station");

                    // Delete the KPF file.
                    System.IO.File.Delete(kpfFullPath);

                    // The SCD or CID path was read from the KPF before the KPF was deleted,
                    // because it cannot be read afterwards. An empty value means the KPF named no
                    // such file.
                    if (scdFullPath != string.Empty)
                    {
                        // Delete the SCD or CID file.
                        System.IO.File.Delete(scdFullPath);
                    }

                    // Remove the containing folder.
                    try
                    {
                        // Recursively deletes the LocalStation folder. It has its own catch, so a
                        // failure here is logged and the removal still counts as done.
                        System.IO.Directory.Delete(System.IO.Path.GetDirectoryName(kpfFullPath), true);
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message, "Failed to delete directory \"" + System.IO.Path.GetDirectoryName(kpfFullPath) + "\"");
                    }

                    // Reached even when the folder delete above failed.
                    localStationRemoved = true;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);

            }

            return localStationRemoved;
        }

        /// <summary>
        /// Builds the paths as device folder plus "LocalStation\LocalStation.kpf". For example, a
        /// device folder "Proj\Bay1\Relay" gives "Proj\Bay1\Relay\LocalStation\LocalStation.kpf".
        /// The bool result comes only from the final IP update; failures in earlier steps surface
        /// as exceptions, not as false.
        /// </summary>
        private static bool CreateLocalStation(SolmeRenPaths solmeRenPaths,
            string scdOrCidFileName, XmlNode deviceNode, string iedName,
            out string localKpfFileName, out string localStationFileName)
        {
            bool successfulImport = false;

            string deviceFolder = ProjectFileUtilities.GetFullDirectoryPath(solmeRenPaths.ProjectDirectory, deviceNode);
            string localStationDirectory = System.IO.Path.Combine(deviceFolder, "LocalStation");
            localKpfFileName = System.IO.Path.Combine(localStationDirectory, "LocalStation.kpf");
            string nodeHierarchy = XmlUtilities.GetXmlNodeHierarchy(deviceNode, " / ");
            string fullPathToDeviceFile = ProjectFileUtilities.GetFullFilePath(solmeRenPaths.ProjectDirectory, deviceNode);
            string nodeName = XmlUtilities.GetXmlAttribute(deviceNode, "name");

            // The copy must come before the KPF is created, because the KPF records the copied
            // file's path, and the copy step also creates the LocalStation folder.
            localStationFileName = CopyScdOrCidFileToDeviceFolder(scdOrCidFileName, localStationDirectory);

            // CyteNo Manager node kind of fields.
            string stationKpfFileNodeValue = solmeRenPaths.GetRelativePathIfInsideProjectDirectory(localKpfFileName);
            
            // Station KPF directives.
            ClassKpf.CreateKpfFile(localKpfFileName, "Local Station", nodeHierarchy, localStationFileName);

            // Registers the device in the new KPF under the IED name passed in, which for a CID is
            // the name already taken from the file.
            ClassKpf.AddDeviceToStation(localKpfFileName, iedName, nodeName, nodeHierarchy, true,
                fullPathToDeviceFile);

            // Update the CyteNo Manager node kind of fields.
            XmlUtilities.SetXmlAttribute(deviceNode, "station", stationKpfFileNodeValue);

            // Update the device's IP Addresses
            string ipAddress1;
            string ipAddress2;
            string subnet;
            // Reads the IP settings from the source file rather than the copy; the two have the
            // same content because the copy has just been made.
            SclFileUtilities.GetIpAddressConfigurationFromSclFile(scdOrCidFileName, iedName,
                out ipAddress1, out subnet, out ipAddress2);
            successfulImport = ClassKpf.UpdateKpfDeviceIP(localKpfFileName, iedName, ipAddress1, subnet, ipAddress2);
                
            return successfulImport;
        }

        /// <summary>
        /// Creates the target folder if needed, then copies the file under its original name,
        /// overwriting any file already there. For example, "C:\in\IED1.cid" becomes
        /// "&lt;localStationDirectory&gt;\IED1.cid", and that full path is returned.
        /// </summary>
        private static string CopyScdOrCidFileToDeviceFolder(string scdOrCidFileName, string localStationDirectory)
        {
            // Local Station directory must exist in order to copy the file into it.
            if (!System.IO.Directory.Exists(localStationDirectory))
            {
                System.IO.Directory.CreateDirectory(localStationDirectory);
            }

            string fullLocalScdCidFileName = System.IO.Path.Combine(localStationDirectory,System.IO.Path.GetFileName(scdOrCidFileName));

            System.IO.File.Copy(scdOrCidFileName, fullLocalScdCidFileName, true);
            return fullLocalScdCidFileName;
        }

        /// <summary>
        /// Returns the first IED name found in the CID. Only when it differs from the node's
        /// current name does this change the node attribute and rename the IED in the KPF, SCD, IXD
        /// and default station files; otherwise nothing is written.
        /// </summary>
        private static string UpdateDeviceIedNameToMatchCidIedName(string cidFileName, XmlNode deviceNode, string nodeIedName,
            string projectDirectory)
        {
            string cidIedName = SclFileUtilities.GetFirstIedNameFromSclFile(cidFileName);

            if (cidIedName != nodeIedName)
            {
                // Update the device node IED Name.
                XmlUtilities.SetXmlAttribute(deviceNode, "iedName", cidIedName);

                // Update the KPF, IXD and station file.
                string scdFilename = ProjectFileUtilities.GetFullFilePath(projectDirectory, deviceNode);
                // The IXD sits beside the device file with its extension changed, for example
                // "Relay.scd" becomes "Relay.ixd".
                string ixdFilename = System.IO.Path.ChangeExtension(scdFilename, ".ixd");
                string projectStationKpfFile = ProjectFileUtilities.GetFullPathToDefaultStation(projectDirectory, deviceNode);

                // Rename the IED in the KPF.
                string kpfFilename = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(projectDirectory, deviceNode);
                if (kpfFilename != string.Empty && System.IO.File.Exists(kpfFilename))
                {
                    // This call takes the new name first and the old name second, the reverse of
                    // the RenameIedInFile calls below.
                    ClassKpf.UpdateKpfDeviceIedName(kpfFilename, cidIedName, nodeIedName);
                }

                // Rename the IED in the SCD
                SclFileUtilities.RenameIedInFile(scdFilename, nodeIedName, cidIedName);

                // Rename the IED in the IXD
                if (System.IO.File.Exists(ixdFilename))
                {
                    // The IXD is renamed only if it exists, whereas the SCD rename above runs
                    // unconditionally.
                    SclFileUtilities.RenameIedInFile(ixdFilename, nodeIedName, cidIedName);
                }

                // Rename the IED in the default station
                if (projectStationKpfFile != string.Empty)
                {
                    SclFileUtilities.RenameIedInFile(projectStationKpfFile, nodeIedName, cidIedName);
                }
            }

            return cidIedName;
        }
    }
}
