using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Runtime.InteropServices;

namespace Fenlelio.Comms.Utils
{
    /// <summary>
    /// Provides access to the serial port list depending on the registered device class GUID
    /// stored in HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\DeviceClasses.
    /// </summary>
    public class SerialPorts
    {
        #region DLL Imports

        [DllImport("setupapi.dll", EntryPoint = "SetupDiClassGuidsFromName", SetLastError = true)]
        private static extern bool SetupDiClassGuidsFromName(
               string ClassName,
               ref Guid ClassGuidArray1stItem,
               uint ClassGuidArraySize,
               out uint RequiredSize
               );

        [DllImport("setupapi.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SetupDiGetClassDevs(
               ref Guid ClassGuid,
               IntPtr Enumerator,
               IntPtr hwndParent,
               int Flags
               );

        [DllImport("setupapi.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SetupDiGetClassDevs(
               IntPtr ClassGuid,
               string Enumerator,
               IntPtr hwndParent,
               int Flags
               );

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(
               IntPtr hDevInfo
               );

        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVINFO_DATA
        {
            public uint cbSize;
            public Guid ClassGuid;
            public uint DevInst;
            public IntPtr Reserved;
        };

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInfo(
               IntPtr DeviceInfoSet,
               uint MemberIndex,
               ref SP_DEVINFO_DATA DeviceInfoData
               );

        [DllImport("Setupapi", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr SetupDiOpenDevRegKey(
               IntPtr hDeviceInfoSet,
               ref SP_DEVINFO_DATA deviceInfoData,
               int scope,
               int hwProfile,
               int parameterRegistryValueKind,
               int samDesired);

        [DllImport("setupapi.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool SetupDiGetDeviceRegistryProperty(IntPtr DeviceInfoSet,
                                                            ref SP_DEVINFO_DATA DeviceInfoData,
                                                            uint Property,
                                                            out UInt32 PropertyRegDataType,
                                                            byte[] PropertyBuffer,
                                                            uint PropertyBufferSize,
                                                            out UInt32 RequiredSize);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int RegQueryValueEx(IntPtr hKey,
                                          string lpValueName,
                                          int lpReserved,
                                          out uint lpType,
                                          System.Text.StringBuilder lpData,
                                          ref uint lpcbData);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int RegCloseKey(IntPtr hKey);

        #endregion

        #region Local Constants

        private const int DIGCF_PRESENT = 0x2;
        private const int DIGCF_ALLCLASSES = 0x4;
        private const int DIGCF_PROFILE = 0x8;
        private const int DIGCF_DEVICEINTERFACE = 0x10;

        private const int DICS_FLAG_GLOBAL = 0x1;

        private const int KEY_QUERY_VALUE = 0x0001;

        private const int DIREG_DEV = 0x00000001;

        private const int SPDRP_DEVICEDESC = 0x00000000;

        private const int IsSize64Bit = 8;

        private static IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        #endregion

        #region Public Methods

        /// <summary>
        /// Get Port List from PC.
        /// Queries the registry key for device class GUID interface information.
        /// Parses all uses of the device class. Lists names and com port numbers.
        /// </summary>
        /// <returns>String List of Device Names and COM port numbers.</returns> 
        public static string[] GetSerialPortList()
        {
            List<string> ports = new List<string>();

            uint RequiredSize = 0;

            Guid[] PortsGuidList = new Guid[1];

            // Get Required ClassGuid Array Size - Serial Port Drivers
            if (SetupDiClassGuidsFromName("Ports", ref PortsGuidList[0], 1, out RequiredSize) && RequiredSize > 0)
            {
            // Retried with a bigger array only when the one-slot call reports more GUIDs; for
            // "Ports" one GUID is the usual case, so the second call is normally skipped.
            if (RequiredSize > 1) {
                PortsGuidList = new Guid[RequiredSize];
                SetupDiClassGuidsFromName("Ports", ref PortsGuidList[0], RequiredSize, out RequiredSize);
            }
                // With a one-slot array, each GUID is handed to ProcessGuid in turn and results
                // from all of them collect in the same list.
                foreach (var guid in PortsGuidList)
                {
                    ProcessGuid(guid, ports);
                }
            }
 
            var p = new string[ports.Count];
            ports.CopyTo(p);
            return p;
        }

        /// <summary>
        /// Some device such as Fenlelio relays provide USB services that are exposed as a Serial services.
        /// they are identified as a USB port and generate a windows Driver name such as
        /// "Siemens Protection Devices Relay USB Port (COM4)".   This function will interrogate all the
        /// installed Drivers and return the first com port used by a Serial port with a name matching
        /// the Fenlelio naming convention.  
        /// </summary>
        /// <returns>The COM port number of first port searched that is identified to have a Fenlelio USB port.</returns>
        public static int GetPortNumberForFenlelioUSBDevice()
        {
            string[] Ports = SerialPorts.GetSerialPortList();
            foreach (string port in Ports)
            {
                if (IsFenlelioDevice(port))
                {
                    // Port number is all characters between 'com' and space
                    int port_no = Convert.ToInt16(port.Substring(3, (port.IndexOf(' ') - 3)));
                    return port_no;
                }

            }
            // Zero means no matching device was found, since COM port numbers start at 1.
            return 0;
        }

        /// <summary>
        /// See if string contains a known Fenlelio Device names.
        /// This is used to determine if a Serial Port represents a special USB connected Fenlelio device
        /// </summary>
        /// <param name="DevName">String to search for device names</param>
        /// <returns>true, if device name detected, otherwise false.</returns>
        public static bool IsFenlelioDevice(string DevName)
        {
            // Matched as substrings of the whole "COMn - description" entry, in this order; the
            // first, shortest name already covers the longer two.
            string[] SPDevices = { "Siemens Protection Devices Ltd", "Siemens Protection Devices Relay USB Port", "Siemens Protection Devices Relay" };
            foreach (string d in SPDevices)
            {
                if (DevName.Contains(d))
                    return true;
            }
            return false;
        }

        #endregion

        #region Local Private Methods

        /// <summary>
        /// Returns null when the index is past the last device, and also when the key or either
        /// value cannot be read, so ProcessGuid stops at the first such device rather than skipping
        /// it.
        /// </summary>
        private static string EnumeratePortsNext(IntPtr DeviceInfoSet, uint NumDevice)
        {
            
            string ReturnString=null;

            StringBuilder result = new StringBuilder(32);
            byte[] DescBuffer = new byte[256];
            UInt32 regType;
            // The byte count passed to RegQueryValueEx is the builder's maximum capacity, not its
            // 32-character starting size.
            UInt32 ResultLength = (uint)result.MaxCapacity;

            SP_DEVINFO_DATA DeviceInfoData = new SP_DEVINFO_DATA();
            // cbSize must equal the native struct size or SetupDiEnumDeviceInfo fails: 28 bytes
            // when IntPtr is 4 bytes, 32 when it is 8 because of alignment padding.
            DeviceInfoData.cbSize = 28;
            if (IsSize64Bit == IntPtr.Size)
                DeviceInfoData.cbSize = 32;

            IntPtr hDeviceRegistryKey;

            if (SetupDiEnumDeviceInfo(DeviceInfoSet, NumDevice, ref DeviceInfoData))
            {
                // The scope argument is given DIREG_DEV, whose value 1 equals DICS_FLAG_GLOBAL,
                // and the key type is DIREG_DEV as well, so the device's hardware key is the one
                // opened, read-only.
                if (!(INVALID_HANDLE_VALUE==(hDeviceRegistryKey = SetupDiOpenDevRegKey(DeviceInfoSet, ref DeviceInfoData, DIREG_DEV, 0, DIREG_DEV, KEY_QUERY_VALUE))))
                {
                    // On each branch the key is closed before returning so no registry handle
                    // stays open.
                    if (RegQueryValueEx(hDeviceRegistryKey, "portname", 0, out regType, result, ref ResultLength) != 0)
                    {
                        RegCloseKey(hDeviceRegistryKey);
                    }
                    else if (!SetupDiGetDeviceRegistryProperty(DeviceInfoSet, ref DeviceInfoData, SPDRP_DEVICEDESC, out regType, DescBuffer, (UInt32)DescBuffer.Length, out ResultLength))
                    {
                            RegCloseKey(hDeviceRegistryKey);
                    }
                    else
                    {
                        RegCloseKey(hDeviceRegistryKey);
                        // The description buffer holds UTF-16 text, so it is decoded as Unicode;
                        // the bytes after the string's terminator are decoded too and come out as
                        // trailing null characters.
                        ReturnString=result.ToString() + " - " + Encoding.Unicode.GetString(DescBuffer);
                    }
                }
            }
            return ReturnString;
        }



        private static void ProcessGuid(Guid guid, List<string> ports)
        {
             uint NumDevice=0;
            IntPtr DeviceInfoSet;
            bool continuous = true;
            unsafe
            {
                // DIGCF_PRESENT limits the list to devices that are currently attached.
                if (INVALID_HANDLE_VALUE != (DeviceInfoSet = SetupDiGetClassDevs(ref guid, (IntPtr)0, (IntPtr)0, DIGCF_PRESENT)))
                {
                    string Result;

                    while (continuous)
                    {

                        // Indices run from 0 upward and the loop ends at the first null result.
                        if ((Result = EnumeratePortsNext(DeviceInfoSet, NumDevice++)) == null)
                            continuous = false;
                        else
                        {
                            // Entries whose port name doesn't start with "com", such as LPT
                            // printer ports in the same class, are left out.
                            if (Result.StartsWith("com", StringComparison.CurrentCultureIgnoreCase))
                            {
                                ports.Add(Result);
                            }
                        }
                    }
                    
                }
                // Also called when SetupDiGetClassDevs has returned INVALID_HANDLE_VALUE.
                SetupDiDestroyDeviceInfoList(DeviceInfoSet);
            }
        }

        #endregion

    }
}
