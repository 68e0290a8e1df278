using System;
using SolmeRen.Properties;

namespace SolmeRen.Compile
{
    /// <summary>
    /// Writes the IP settings of an IED, taken from the SCD file, into the device folder.
    /// </summary>
    static class CreateIpInfFile
    {
        /// <summary>
        /// Reads the IP address configuration of the IED from the SCD file and writes it to the IP address file
        /// in the device directory. Returns false if the file could not be created.
        /// </summary>
        /// <param name="deviceDirectory"></param>
        /// <param name="iedName"></param>
        /// <param name="scdFileName"></param>
        /// <returns></returns>
        public static bool CreateIpAddressConfigurationFile(string deviceDirectory, string iedName, string scdFileName)
        {
            // Create the full path name for the IP address configuration file
            bool successful = false;
            string fileName = System.IO.Path.Combine(deviceDirectory, Resources.IpAddressFileName);
            try
            {
                string ipAddress;
                string gateway;
                string subnet;

                SclFileUtilities.GetIpAddressConfigurationFromSclFile(scdFileName, iedName, out ipAddress, out gateway, out subnet);

                // Write the file
                string[] linesToWrite = new string[] { "IEC61850 IP Address=" + ipAddress, "IEC61850 Subnet=" + subnet, "IEC61850 Gateway=" + gateway };
                System.IO.File.WriteAllLines(fileName, linesToWrite);
                   
                successful = true;

            }
            catch (Exception ex)
            {
                // Failures, including load errors rethrown from the SCD read, are shown to the
                // user here and reported as false instead of propagating.
                System.Windows.Forms.MessageBox.Show("Error creating file \"" + fileName + ".\"" + System.Environment.NewLine + ex.Message, "Error Creating File", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                successful = false;
            }

            return successful;

        }
    }
}
