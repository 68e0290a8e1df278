/*
 * Builds one sync record per device node and keeps a second set of state objects for devices that
 * support IEC 61850, so that station updates, EN100 binary recompiles and SCD/ICD date checks can
 * later decide again whether each device may be synchronized. The constructors fill _devicesToSync
 * through GetDeviceSyncData, which also fills _iec61850Devices and _iec61850SyncList. The public
 * methods then work only on those two IEC 61850 collections. A device is blocked by recording a
 * reason on its DeviceDataForSync. SetSyncDisabledReasonIfRequired first re-enables the device and
 * then applies its checks again, so calling it after a station update or recompile can lift an
 * earlier block.
 */
using Fenlelio;
using Fenlelio.Comms.Utils;
using Fenlelio.SolmeRen.DeviceSync;
using Fenlelio.SolmeRen.Templates;
using SolmeRen.Compile;
using SolmeRen.Properties;
using SolmeRen.Station;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace SolmeRen
{
    /// <summary>
    /// Contains a collection of <see cref="DeviceDataForSync"/> objects.
    /// </summary>
    internal class DeviceSyncList
    {
        /// <summary>
        /// One record per device node passed to the constructor, in the order the nodes were given;
        /// this is what Devices exposes to callers.
        /// </summary>
        private List<DeviceDataForSync> _devicesToSync;
        /// <summary>
        /// Holds only the devices for which DeviceSupports61850 was true, in the same relative
        /// order as _devicesToSync.
        /// </summary>
        private List<Iec61850DeviceState> _iec61850Devices;
        /// <summary>
        /// Links each IEC 61850 state to the sync record built alongside it, so later rechecks
        /// change the same object that callers hold through Devices.
        /// </summary>
        private Dictionary<Iec61850DeviceState, DeviceDataForSync> _iec61850SyncList;
        /// <summary>
        /// Base folder used to resolve each device's KPF, SCD and ICD paths after construction.
        /// </summary>
        private string _projectDirectory;

        /// <summary>
        /// Gets the list of device synchronization objects.
        /// </summary>
        public List<DeviceDataForSync> Devices
        {
            get { return _devicesToSync; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceSyncList"/> class.
        /// </summary>
        /// <param name="projectDirectory">The path to the current project.</param>
        /// <param name="fenlelioDevices">A list of <see cref="XmlNode"/> objects that represent the available devices.</param>
        public DeviceSyncList(string projectDirectory, XmlNodeList fenlelioDevices)
            : this(projectDirectory, fenlelioDevices, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceSyncList"/> class.
        /// </summary>
        /// <param name="projectDirectory">The path to the current project.</param>
        /// <param name="fenlelioDevices">A list of <see cref="XmlNode"/> objects that represent the available devices.</param>
        /// <param name="selectedDevice">The selected device node.</param>
        public DeviceSyncList(string projectDirectory, XmlNodeList fenlelioDevices, XmlNode selectedDevice)
        {
            // Both IEC 61850 collections must exist before GetDeviceSyncData runs, because that
            // method adds to them.
            _iec61850Devices = new List<Iec61850DeviceState>();
            _iec61850SyncList = new Dictionary<Iec61850DeviceState, DeviceDataForSync>();
            _projectDirectory = projectDirectory;
            _devicesToSync = GetDeviceSyncData(projectDirectory, fenlelioDevices, selectedDevice);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceSyncList"/> class.
        /// </summary>
        /// <param name="projectDirectory">The path to the current project.</param>
        /// <param name="singleDeviceToSync">Device node to sync.</param>
        public DeviceSyncList(string projectDirectory, XmlNode singleDeviceToSync)
        {
            _iec61850Devices = new List<Iec61850DeviceState>();
            _iec61850SyncList = new Dictionary<Iec61850DeviceState, DeviceDataForSync>();
            _projectDirectory = projectDirectory;
            _devicesToSync = new List<DeviceDataForSync>();

            // Runs the same per-device checks as the list constructor, but this lone device is
            // always marked as selected.
            DeviceDataForSync deviceToSync = GetDeviceSyncData(projectDirectory, singleDeviceToSync);
            deviceToSync.SelectedDevice = true;

            _devicesToSync.Add(deviceToSync);
        }

        /// <summary>
        /// This method will perform a station update for any station requiring one. If the
        /// user cancels the station update, this method will set updateStationCancelledByUser
        /// to true.
        /// </summary>
        /// <param name="updateStationCancelledByUser"></param>
        public void UpdateRequiredStations(out bool updateStationCancelledByUser)
        {
            // Each station appears once, and only if at least one of its IEC 61850 devices reports
            // StationUpdateRequired.
            List<XmlNode> stationsToUpdate = GetStationNodesToUpdate();
            updateStationCancelledByUser = false;

            if (stationsToUpdate.Count > 0)
            {
                // With the System Configurator available, the user is offered an automatic station
                // update. Without it, the user only gets an explanation, and the affected devices
                // stay blocked by the reasons set earlier.
                if (ClassKpf.IsSystemConfiguratorAvailable() == true)
                {
                    string msg = "A station update is required to update the IEC 61850 configuration.\r\n" +
                                    "It will not be possible to synchronize those devices that require a station\r\n" +
                                    "update until a station update has been performed.\r\n\n";

                    // An open configurator blocks the update; the method returns with the
                    // cancelled flag still false, and the devices keep their current disabled
                    // reasons.
                    if (ClassKpf.IsSystemConfiguratorOpen() == true)
                    {
                        string messageText = msg + "The System Configurator is already open so a station update cannot be performed.";

                        MessageBox.Show(messageText, "Station Update Required", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return;
                    }
                    else
                    {
                        string messageText = msg + "Perform station update now?";

                        DialogResult result = MessageBox.Show(messageText, "Perform Station Update(s)?", MessageBoxButtons.YesNo,
                                                              MessageBoxIcon.Question);
                        if (result == DialogResult.Yes)
                        {
                            foreach (XmlNode stationToUpdate in stationsToUpdate)
                            {
                                // Get full path to the KPF file.
                                // Note - 'Project Editor' should have kept these files up-to-date.
                                string kpfFileName = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(_projectDirectory,
                                                                                                         stationToUpdate);
                                // The update must finish before UpdateStatusAfterStationUpdate
                                // reads the SCD and KPF checksums, so that the state records the
                                // new file contents.
                                ClassKpf.PerformStationUpdate(kpfFileName);

                                // Marks every device of this station for recompilation with fresh
                                // checksums, which the later EN100 recompile step depends on.
                                UpdateStatusAfterStationUpdate(stationToUpdate);
                            }
                        }
                        else
                        {
                            // Only an explicit "No" sets the cancelled flag; a blocked update or a
                            // missing configurator leaves it false.
                            updateStationCancelledByUser = true;
                            return;
                        }
                    }
                }
                else
                {
                    // Collects one station name per line for the warning text.
                    string stations = string.Empty;

                    foreach (XmlNode stationToUpdate in stationsToUpdate)
                    {
                        stations = stations + XmlUtilities.GetXmlAttribute(stationToUpdate, "name") + "\r\n";
                    }

                    string messageText = "The SCD files for the following stations do not match the devices in the stations:\r\n\n" +
                                         stations + "\r\n" +
                                         "The reasons for this may include:\r\n\n" +
                                         "- The IED name of a device in the station has changed.\r\n" +
                                         "- The devices assigned to the station have changed.\r\n" +
                                         "- The SCD file has not yet been imported for the station.\r\n\n" +
                                         "The devices assigned to each station can not be synchronized until an updated\r\n" +
                                         "SCD has been imported. To do this, export the ICDs of any devices that have\r\n" +
                                         "changed, by selecting 'Export ICD' from the task pane. Once this has been done,\r\n" +
                                         "rebuild the SCD file and reimport it into Cyteno Manager. This will update\r\n" +
                                         "the IEC 61850 configuration and allow the device to be synchronized once again.";

                    MessageBox.Show(messageText, "SCD and ICD File Mismatch", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        /// <summary>
        /// Makes sure the EN100 binaries are available for all devices that require one,
        /// compiles binaries if needed.
        /// </summary>
        public void UpdateEN100Binaries(BackgroundCompileEN100Binary backgroundCompiler)
        {
            // ShowDialog returns only when the dialog is closed, so the loop below sees whatever
            // state the dialog left on _iec61850Devices.
            RecompileEN100BinaryForDevices recompileBinaries = new RecompileEN100BinaryForDevices(backgroundCompiler, _projectDirectory, _iec61850Devices);
            recompileBinaries.ShowDialog();

            // Any error keeps those devices blocked, and the background task list is opened so the
            // user can see the details.
            if (recompileBinaries.ErrorsCompiling == true)
            {
                MessageBox.Show("Errors were encountered updating the IEC 61850 configuration.\r\n" +
                                "See the background task list for further details. Those devices with errors\r\n" +
                                "will be unable to synchronize until the problems are corrected.",
                                "Errors Updating IEC 61850 Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);

                SingleInstanceBackgroundTaskForm.Show();
            }

            // Blocks sync of devices lacking accessible files that are required to sync.
            foreach (Iec61850DeviceState deviceToSync in _iec61850Devices)
            {
                // Every state added by GetDeviceSyncData has a matching entry, so this guard only
                // skips states that have no sync record.
                if (_iec61850SyncList.ContainsKey(deviceToSync))
                {
                    DeviceDataForSync dataToSync = _iec61850SyncList[deviceToSync];
                    // The device is re-enabled and then checked again, so a device whose binary is
                    // now valid can sync; the record's own comms settings are passed so the IP
                    // address is written there.
                    SetSyncDisabledReasonIfRequired(deviceToSync, dataToSync, dataToSync.CommsSettings);
                }
            }

            // The dialog is disposed only after the loop, although nothing in the loop uses it.
            recompileBinaries.Dispose();
        }

        /// <summary>
        /// Tests the last modified date of an IED's ICD file against its associated SCD file.
        /// Brings up a warning if the ICD file has been modified more recently than the
        /// SCD file, this may indicate that the SCD file needs updating.
        /// </summary>
        public void WarnIfScdFileOlderThanIcdFile()
        {
            // Collects one hierarchy path per line for each device whose ICD looks newer than its
            // SCD.
            string iedNames = string.Empty;
            foreach (Iec61850DeviceState deviceToSync in _iec61850Devices)
            {
                string icdFile = ProjectFileUtilities.GetFullFilePath(_projectDirectory, deviceToSync.DeviceNode);
                string scdFile = ProjectFileUtilities.GetFullPathToAssociatedScdFile(_projectDirectory, deviceToSync.DeviceNode);
                // A device is checked only when both files exist; a missing file gives no warning
                // here.
                if (File.Exists(scdFile) && File.Exists(icdFile))   // Ignore those without SCD file (these will error in other places).
                {
                    DateTime icdLastWriteTime = File.GetLastWriteTime(icdFile);
                    DateTime scdLastWriteTime = File.GetLastWriteTime(scdFile);

                    // When a file is copied, unzipped or pasted then the dates may not update.
                    // Determine if the create time is more advanced.
                    DateTime icdCreated = File.GetCreationTime(icdFile);
                    // Takes the later of the creation time and the last write time. For example,
                    // an ICD copied in today but last written a month ago counts as dated today,
                    // so a copy or unzip cannot hide a recent change.
                    if (icdCreated > icdLastWriteTime)
                    {
                        icdLastWriteTime = icdCreated;
                    }

                    DateTime scdCreated = File.GetCreationTime(scdFile);
                    if (scdCreated > scdLastWriteTime)
                    {
                        scdLastWriteTime = scdCreated;
                    }


                    // Only a strictly newer ICD is reported; equal timestamps give no warning.
                    if (icdLastWriteTime > scdLastWriteTime)
                    {
                        iedNames = iedNames + string.Format("{0}\r\n", XmlUtilities.GetXmlNodeHierarchy(deviceToSync.DeviceNode, "/"));
                    }
                }
            }

            // If there are any potentially out-of-date SCD files, warn the user.
            if (iedNames != string.Empty)
            {
                // Removes the trailing line break left by the last appended name.
                iedNames = iedNames.Trim();
                MessageBox.Show(string.Format("The SCD file(s) associated with following devices are older than the device ICD files.\r\n" +
                    "This may indicate that the SCD file(s) needs updating to match changes to the ICD file.\r\n\n" +
                    "{0}", iedNames),
                    "Possible Out-Of-Date SCD Files Detected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Builds one record per node in list order. At most the node identical to selectedDevice
        /// is marked selected, and a null selectedDevice marks none.
        /// </summary>
        private List<DeviceDataForSync> GetDeviceSyncData(string projectDirectory, XmlNodeList fenlelioDevices, XmlNode selectedDevice)
        {
            List<DeviceDataForSync> devices = new List<DeviceDataForSync>();
            DeviceDataForSync deviceData;

            foreach (XmlNode device in fenlelioDevices)
            {
                deviceData = GetDeviceSyncData(projectDirectory, device);
                // Compares node references, not node contents.
                deviceData.SelectedDevice = (device == selectedDevice) ? true : false;
                devices.Add(deviceData);
            }

            return devices;
        }

        /// <summary>
        /// Reads the template attributes and comms settings from the device node, builds the sync
        /// record, and for IEC 61850 devices also registers the state and applies the IEC checks.
        /// </summary>
        private DeviceDataForSync GetDeviceSyncData(string projectDirectory, XmlNode device)
        {
            bool deviceSupportsIec61850 = ProjectFileUtilities.DeviceSupports61850(device);
            string fullFileName = ProjectFileUtilities.GetFullDirectoryPath(projectDirectory, device);
            string[] hierarchy = ProjectFileUtilities.GetItemHierarchy(device);
            string revision = XmlUtilities.GetXmlAttribute(device, "templateRevision");
            string version = XmlUtilities.GetXmlAttribute(device, "templateVersion");
            string guid = ProjectFileUtilities.GetProjectGuid(device);
            string templateName = XmlUtilities.GetXmlAttribute(device, "templateName");
            
            DeviceTemplateMapping templateMapping = new DeviceTemplateMapping(SolmeRenPaths.TemplateDirectory,
                                                                              templateName,
                                                                              SolmeRenPaths.CapabilitiesDirectory);

            // Always returns a settings object, so later code can write UdpSettings without a null
            // check.
            RelayCommsSettings commsSettings = GetDeviceCommsSettings(fullFileName);

            DeviceDataForSync deviceData = new DeviceDataForSync(hierarchy, fullFileName, revision, templateMapping, commsSettings, guid);

            if (deviceSupportsIec61850)
            {
                Iec61850DeviceState iec61850Device = new Iec61850DeviceState(projectDirectory, device);

                // The state is registered before the checks run, so the IEC collections always
                // contain it even if sync ends up disabled.
                _iec61850Devices.Add(iec61850Device);
                _iec61850SyncList.Add(iec61850Device, deviceData);
                SetSyncDisabledReasonIfRequired(iec61850Device, deviceData, commsSettings);
            }

            // Applies the version check to every device. For IEC 61850 devices,
            // SetSyncDisabledReasonIfRequired has already applied the same check.
            DisableSyncIfVersionsDontMatch(deviceData, version);

            return deviceData;
        }

        /// <summary>
        /// Blocks sync when the device's template version differs from the installed template's
        /// version. Equal versions leave the current enabled or disabled state unchanged.
        /// </summary>
        private void DisableSyncIfVersionsDontMatch(DeviceDataForSync deviceData, string deviceTemplateVersion)
        {
            int deviceVersion;
            int templateVersion;

            // A value that cannot be parsed counts as 0. For example, device "3" against an
            // unparseable template version gives 3 > 0 and the "device newer" reason.
            int.TryParse(deviceData.TemplateMapping.TemplateVersion, out templateVersion);
            int.TryParse(deviceTemplateVersion, out deviceVersion);

            if (deviceVersion > templateVersion)
            {
                string reason = string.Format("Device version newer than template. Install template {0} {1} R{2}.", deviceData.TemplateMapping.TemplateName.ProductName, deviceData.TemplateMapping.TemplateName.Version, deviceVersion);
                deviceData.DisableSyncForDevice(reason);
            }
            else if (deviceVersion < templateVersion)
            {
                string reason = string.Format("Newer template installed. Migrate device to template version {0}.", templateVersion);
                deviceData.DisableSyncForDevice(reason);
            }
        }

        private RelayCommsSettings GetDeviceCommsSettings(string deviceFolder)
        {
            // Reads the comms settings file from the device's own folder.
            string fileName = Path.Combine(deviceFolder, Resources.CommsSettingsFile);
            RelayCommsSettings relayCommsSettings = RelayCommsSettings.LoadSerialSettingsXmlOrNull(fileName);
            // A missing or unreadable file (null result) falls back to default settings.
            relayCommsSettings = relayCommsSettings ?? new RelayCommsSettings();

            return relayCommsSettings;
        }

        /// <summary>
        /// Recomputes the block reason for one IEC 61850 device from scratch. It can run at
        /// construction and again after an EN100 recompile.
        /// </summary>
        private void SetSyncDisabledReasonIfRequired(Iec61850DeviceState iec61850DeviceState, DeviceDataForSync deviceSyncData, RelayCommsSettings commsSettings)
        {
            // Re-enabling first lets a later call lift a block that no longer applies. Each check
            // below sets at most one reason.
            deviceSyncData.EnableSyncForDevice();

            string templateName = XmlUtilities.GetXmlAttribute(iec61850DeviceState.DeviceNode, "templateName");
            string version = XmlUtilities.GetXmlAttribute(iec61850DeviceState.DeviceNode, "templateVersion");

            // The template folder must exist under the template directory before the device can be
            // built.
            string templateDirectory = Path.Combine(SolmeRenPaths.TemplateDirectory, templateName);
            
            // Disable the sync when the device cannot be built.
            if (!Directory.Exists(templateDirectory))
            {
                deviceSyncData.DisableSyncForDevice("Device template missing for template '" + templateName + "'.");
            }
            // Disable the sync when the SCD is out of date
            else if (iec61850DeviceState.StationUpdateRequired)
            {
                // The wording depends on the same configurator check that UpdateRequiredStations
                // uses to choose its path.
                if (ClassKpf.IsSystemConfiguratorAvailable())
                {
                    deviceSyncData.DisableSyncForDevice("A 'Station Update' is required before this device can be synchronized.");
                }
                else
                {
                    string disableReason = "\r\n" +
                                           "The SCD file associated with this device has changed since it was last synchronized.\r\n" +
                                           "The reasons for this include:\r\n\n" +
                                           "- The IED name of a device in the station has changed.\r\n" +
                                           "- The devices assigned to the station have changed.\r\n" +
                                           "- The SCD file has not yet been imported for the station.\r\n\n" +
                                           "The device can not be synchronized until an updated SCD has been imported.\r\n" +
                                           "To do this, export the ICDs of any devices that have changed, by selecting\r\n" +
                                           "'Export ICD' from the task pane. Once this has been done, rebuild the SCD\r\n" +
                                           "file and reimport it into Cyteno Manager. This will update the IEC 61850\r\n" +
                                           "configuration and allow the device to be synchronized once again.";

                    deviceSyncData.DisableSyncForDevice(disableReason);
                }
            }

            // Disable the sync when the EN100 binary needs recompiling.
            else if (iec61850DeviceState.RecompileRequired)
            {
                // This is reached only when the template exists and no station update is required.
                deviceSyncData.DisableSyncForDevice("Device EN100 Configuration Invalid");
            }

            // Set the IP address for future EN100 syncs.
            string sclFile = ProjectFileUtilities.GetFullPathToAssociatedScdFile(_projectDirectory, iec61850DeviceState.DeviceNode);
            // The IP address is copied from the SCD whenever the file exists, even if sync was
            // disabled above.
            if (File.Exists(sclFile))
            {
                string iedName = XmlUtilities.GetXmlAttribute(iec61850DeviceState.DeviceNode, "iedName");
                // Writes into the settings object passed in, which is the same object held by the
                // sync record.
                commsSettings.UdpSettings.DeviceIPAddress = SclFileUtilities.GetIpAddressFromSclFile(sclFile, iedName);
            }

            // The version check runs last, so a version mismatch can replace an earlier reason.
            DisableSyncIfVersionsDontMatch(deviceSyncData, version);
        }

        /// <summary>
        /// Returns each station once, using List.Contains to skip a station that is already in the
        /// list.
        /// </summary>
        private List<XmlNode> GetStationNodesToUpdate()
        {
            List<XmlNode> stations = new List<XmlNode>();
            XmlNode stationNode;

            foreach (Iec61850DeviceState deviceState in _iec61850Devices)
            {
                stationNode = ProjectFileUtilities.GetAssociatedStationNode(deviceState.DeviceNode);
                if (!stations.Contains(stationNode) && deviceState.StationUpdateRequired)
                {
                    stations.Add(stationNode);
                }
            }

            return stations;
        }

        private void UpdateStatusAfterStationUpdate(XmlNode station)
        {
            string stationFile = ProjectFileUtilities.GetFullPathToAssociatedScdFile(_projectDirectory, station);
            // These checksums are read after the station update, so they describe the regenerated
            // SCD and KPF files.
            string stationFileMD5Checksum = ProjectFileUtilities.GetStationFileMD5Checksum(stationFile);
            string kpfFile = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(_projectDirectory, station);
            string kpfFileMD5Checksum = ProjectFileUtilities.GetKpfFileMD5Checksum(kpfFile);

            XmlNodeList en100Devices = ProjectFileUtilities.GetDevicesAssociatedWithStation(station);
            // Matches the station's devices to the tracked states by node reference and stops at
            // the first match for each device. Devices that are not tracked here are ignored.
            foreach (XmlNode device in en100Devices)
            {
                foreach (Iec61850DeviceState deviceState in _iec61850Devices)
                {
                    if (deviceState.DeviceNode == device)
                    {
                        // Flags the state for recompilation and stores the new checksums and the
                        // SCD path on it.
                        deviceState.ForceRecompile = true;
                        deviceState.ScdFileMD5 = stationFileMD5Checksum;
                        deviceState.KpfFileMD5 = kpfFileMD5Checksum;
                        deviceState.ScdFileName = stationFile;
                        break;
                    }
                }
            }
        }
    }
}
