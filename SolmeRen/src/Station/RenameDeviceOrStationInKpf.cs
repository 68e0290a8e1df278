/*
 * Pushes a station or device rename into the project's KPF file through ClassKpf and reports any
 * failure in a message box, returning true only when the update went through.
 */
using System;
using Fenlelio;
using System.Xml;
using System.Windows.Forms;


namespace SolmeRen.Station
{
    static class RenameDeviceOrStationInKpf
    {
        public static bool RenameStationInKpfIfRequired(XmlNode stationXmlNode, string oldName, string newName, string projectDirectory)
        {
            bool returnValue = false;

            // The path is resolved outside the try, so an exception there reaches the caller
            // instead of the message box.
            string kpfFileFullKpf = ProjectFileUtilities.GetFullFilePath(projectDirectory, stationXmlNode);
            
            try
            {
                // ClassKpf takes the new name before the old one; a false result is shown as an
                // unknown error and leaves the return value false.
                if (!ClassKpf.UpdateKpfStationName(kpfFileFullKpf, newName, oldName))
                {
                    MessageBox.Show("Unknown Error", "Error updating KPF Station Name", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    returnValue = true;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, "Error updating KPF Station Name", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return returnValue;
        }

        public static bool RenameDeviceInKpfIfRequired(XmlNode deviceXmlNode, string oldName, string newName, string icdFileName, string projectDirectory)
        {
            bool returnValue = false;

            // An empty path means the device has no associated KPF, which counts as success with
            // no file touched.
            string kpfFileFullKpf = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(projectDirectory, deviceXmlNode);

            // If no kpf then just say we did it.
            if (kpfFileFullKpf == string.Empty)
            {
                returnValue = true;
            }
            else
            {
                try
                {
                    // Same handling as the station case, with the ICD file name passed on as a
                    // fourth argument.
                    if (!ClassKpf.UpdateKpfDeviceName(kpfFileFullKpf, newName, oldName, icdFileName))
                    {
                        MessageBox.Show("Unknown Error", "Error updating KPF Device Name", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        returnValue = true;
                    }
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message, "Error updating KPF Device Name", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return returnValue;
        }
    }
}
