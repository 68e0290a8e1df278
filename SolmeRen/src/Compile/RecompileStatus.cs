using System.IO;
using System.Xml;
using Fenlelio;

namespace SolmeRen.Compile
{
    #region Station Status

    /// <summary>
    /// Recompile and station-update decisions come from comparing checksums recorded in the project
    /// file with checksums of the files currently on disk.
    /// </summary>
    internal static class RecompileStatus
    {
        /// <summary>
        /// Gets whether a device requires (re)compilation (e.g. device's station file or ixd file has been changed)
        /// </summary>
        /// <param name="projectDirectory">Project directory path.</param>
        /// <param name="fenlelioDevice">FenlelioDevice XML node.</param>
        /// <returns>true if the device requires to be recompiled, otherwise false</returns>
        public static bool DoesDeviceRequireRecompile(string projectDirectory, XmlNode fenlelioDevice)
        {
            bool result = false;

            // Checksums are compared as plain strings, so they match only if the recorded and
            // recalculated values are formatted the same way.
            string deviceIxdChecksum = XmlUtilities.GetXmlAttribute(fenlelioDevice, "ixdChecksum");

            // Get Ixd file path is based on the path to the device listing file
            string ixdPath = Path.ChangeExtension(ProjectFileUtilities.GetFullFilePath(projectDirectory, fenlelioDevice), ".ixd");

            // Recalculate MD5 sum for Ixd file
            string recalcIxdChecksum = ProjectFileUtilities.GetFileMD5Checksum(ixdPath);

            // Check whether a recompile is required by comparing the device's ixd file checksum
            // as recorded in the project file with the actual ixd file, or whether the device
            // is out-of-step with its station or KPF file.
            if (deviceIxdChecksum != recalcIxdChecksum || IsDeviceOutOfStepWithStationOrKpf(projectDirectory, fenlelioDevice))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Determines whether the device is out-of-step with its corresponding station file
        /// or its corresponding KPF file, by comparing the recorded checksum in the project file
        /// with the actual checksum of the virtual device or KPF file.
        /// </summary>
        /// <param name="projectDirectory">Project directory path.</param>
        /// <param name="fenlelioDevice">FenlelioDevice XML node.</param>
        /// <returns>true if out-of-step, otherwise false</returns>
        public static bool IsDeviceOutOfStepWithStationOrKpf(string projectDirectory, XmlNode fenlelioDevice)
        {
            bool result = false;

            // Get checksums for device cached in project
            string deviceScdChecksum = XmlUtilities.GetXmlAttribute(fenlelioDevice, "scdChecksum");
            string deviceKpfChecksum = XmlUtilities.GetXmlAttribute(fenlelioDevice, "kpfChecksum");

            // Get corresponding SCD and KPF file paths, and recalculate KPF MD5 Checksum
            string scdPath = ProjectFileUtilities.GetFullPathToAssociatedScdFile(projectDirectory, fenlelioDevice);
            string kpfPath = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(projectDirectory, fenlelioDevice);

            // The KPF checksum is computed before checking that the file exists; its value only
            // matters when the file does exist.
            string recalcKpfChecksum = ProjectFileUtilities.GetKpfFileMD5Checksum(kpfPath);

            // If the device has got a KPF file, then compare it to that, otherwise compare it to the station file
            if (File.Exists(kpfPath) && recalcKpfChecksum != deviceKpfChecksum)
            {
                result = true;
            }
            else
            {
                // Reached both when there is no KPF file and when the KPF file exists with a
                // matching checksum, so a matching KPF does not stop a changed station file from
                // marking the device out-of-step.
                string recalcScdChecksum = ProjectFileUtilities.GetStationFileMD5Checksum(scdPath);

                if (deviceScdChecksum != recalcScdChecksum)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Determines whether the parent station file is missing or the device is out-of-step
        /// with its station or KPF file.
        /// </summary>
        /// <param name="projectDirectory">Project directory path.</param>
        /// <param name="deviceNode">FenlelioDevice XML node.</param>
        /// <returns>true if a station update is required, otherwise false</returns>
        public static bool IsStationUpdateRequired(string projectDirectory, XmlNode deviceNode)
        {
            bool result = false;

            // Determine station update is required for that device.
            if (deviceNode != null && deviceNode.Name == "FenlelioDevice" && ProjectFileUtilities.DeviceSupports61850(deviceNode))
            {
                XmlNode station = ProjectFileUtilities.GetAssociatedStationNode(deviceNode);
                // A device with no associated station node never needs a station update, even if
                // its checksums differ.
                if (station != null)
                {
                    string scdPath = ProjectFileUtilities.GetFullPathToAssociatedScdFile(projectDirectory, deviceNode);
                    // A missing station file requires an update on its own, before any checksum is
                    // compared.
                    if (!File.Exists(scdPath))
                    {
                        result = true;
                    }
                    else if (IsDeviceOutOfStepWithStationOrKpf(projectDirectory, deviceNode))
                    {
                        result = true;
                    }
                }
            }

            return result;
        }
    }
    #endregion
}
