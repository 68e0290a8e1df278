/*
 * Wraps relay commands over a serial or UDP link. CreateConnection picks the transport, and each
 * public operation opens its own connection, issues its command and closes the connection before
 * returning. GetFileList reads the USER and SYSTEM folder listings through GetDir, which turns
 * each listing line into a RelayFileInfo. It then merges the two lists so that a USER file hides a
 * SYSTEM file of the same name, and keeps only names with recognised suffixes. No connection is
 * held between calls, so callers pass the transport settings every time.
 */
using System;
using System.Collections.Generic;
using Fenlelio.Comms;
using System.IO.Ports;
using Fenlelio.Comms.Utils;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

namespace CE
{
    /// <summary>
    /// Holds one parsed directory entry: its name, its size (0 for a folder) and the relay folder
    /// it was listed from.
    /// </summary>
    public class RelayFileInfo
    {
        private string m_Src;
        private string m_Name;
        private int m_Size;

        public string Name
        {
            get
            {
                return this.m_Name;
            }
        }
        public int Size
        {
            get
            {
                return this.m_Size;
            }
        }
        public string SourceDir
        {
            get
            {
                return this.m_Src;
            }
        }

        /// <summary>
        /// Throws if the entry has fewer than four tab fields, or a size field that Convert.ToInt32
        /// cannot parse and that does not start with &lt;DIR&gt;. For example, "1024" in the third
        /// field and "A.cmd" in the fourth gives Size 1024 and Name "A.cmd".
        /// </summary>
        public RelayFileInfo(string s, string Folder)
        {
            // Assumes TAB delimited entry: size (<DIR> if folder) in the third field, name in the fourth.
            string[] sArr = s.Split('\t');
            if (sArr[2].StartsWith("<DIR>"))
            {
                this.m_Size = 0;
            }
            else
            {
                this.m_Size = Convert.ToInt32(sArr[2]);
            }
            this.m_Name = sArr[3];
            this.m_Src = Folder;
        }
    }

    public static class RelayCommunications
    {
        public static int FindUsbPort()
        {
            return SerialPorts.GetPortNumberForFenlelioUSBDevice();
        }

        /// <summary>
        /// The port name comes from the detected USB port number, so 3 gives "com3". The link runs
        /// at 57600 baud with 8 data bits, no parity and one stop bit.
        /// </summary>
        private static Class103 CreateSerialConnection(int x)
        {
            return new Class103Serial(
                new SerialPort() { PortName = "com" + FindUsbPort().ToString(), BaudRate = 57600, Parity = Parity.None, DataBits = 8, StopBits = StopBits.One }
                );
        }
        /// <summary>
        /// IPAddress.Parse throws FormatException on a malformed address.
        /// </summary>
        private static Class103UDP CreateUdpConnection(string UDP, ushort UDP_Port)
        {
            Class103UDPSettings commSettings = new Class103UDPSettings(System.Net.IPAddress.Parse(UDP)) { RelayPort = UDP_Port };

            return new Class103UDP(commSettings);
        }
        /// <summary>
        /// When UseUDP is false, the UDP address and port are ignored and the serial link is used.
        /// </summary>
        public static Class103 CreateConnection(bool UseUDP, string UDP, ushort UDP_Port)
        {
            if (!UseUDP)
            {
                return CreateSerialConnection(0);
            }
            else
            {
                return CreateUdpConnection(UDP, UDP_Port);
            }
        }
        private static List<RelayFileInfo> GetDir(string Folder, Class103 m_103)
        {
            // Retrieve a list of files stored in the Relay system folder.

            List<RelayFileInfo> rtn = new List<RelayFileInfo>();

            // Get the list of files
            string ss;
            // Only a Success result is parsed; any other result yields an empty list rather than
            // an error.
            Class103.eCommandResult cmdResult = m_103.Dir(Folder, out ss);
            if (cmdResult == Class103.eCommandResult.Success)
            {
                // Now we want to separate each entry from the string of files and store these in the list.
                string[] vals = Regex.Split(ss, "\r\n");
                if (vals.Length > 2)
                {
                    // The last two split elements are not parsed as entries. For "a\r\nb\r\nx\r\n"
                    // the split gives a, b, x and an empty string, so only a and b become entries.
                    for (int i = 0; i < vals.Length - 2; i++)
                    {
                        rtn.Add(new RelayFileInfo(vals[i], Folder));
                    }
                }
            }
            return rtn;
        }

        public static List<RelayFileInfo> GetFileList(bool GetDefaultFiles, bool udpUse, string udpAddress, ushort udpPort, string cfgFileDnp3, string cfgFileI101)
        {
            Class103 m_103;
            if ((m_103 = CreateConnection(udpUse, udpAddress, udpPort)) != null)
            {
                List<RelayFileInfo> USER;
                List<RelayFileInfo> SYSTEM;
                // When true, the USER folder is not listed, so the returned list comes from SYSTEM
                // entries only.
                if (GetDefaultFiles)                                        // Do we want the default files?
                {                                                               // This shortens the process time.
                    USER = new List<RelayFileInfo>();
                }
                else
                {
                    USER = GetDir("\\USER", m_103);                   // Fill list with USER folder.
                }
                SYSTEM = GetDir("\\SYSTEM", m_103);                   // Fill list with SYSTEM folder.
                // Both listings are read before the connection closes; everything after this works
                // on the local lists only.
                m_103.CloseConnection();


                // Remove Duplicated...
                foreach (RelayFileInfo ifoUSER in USER)
                {
                    // The break right after Remove ends the inner enumeration before it continues
                    // over the changed list. It also removes at most one SYSTEM entry per USER
                    // name, so the USER copy is the one kept.
                    foreach (RelayFileInfo ifoSYS in SYSTEM)
                    {
                        if (ifoSYS.Name == ifoUSER.Name)
                        {
                            SYSTEM.Remove(ifoSYS);
                            break;
                        }
                    }
                }
                USER.AddRange(SYSTEM);  //Put both folders together.

                // i only advances past kept entries, because Remove shifts the next entry into
                // index i so it is tested without incrementing. For ["a.cmd","b.txt","c.idr"],
                // a.cmd is kept, b.txt is removed, then c.idr moves to index 1 and is kept.
                int i = 0;
                while (i < USER.Count)
                {
                    // Matching ignores case, for the advanced settings files too.
                    if (USER[i].Name.ToLower().EndsWith(".2.evt"))
                    {
                        i++;
                    }
                    else if (USER[i].Name.ToLower().EndsWith(".2.dnp3"))
                    {
                        i++;
                    }
                    else if (USER[i].Name.ToLower().EndsWith(".2.i01"))
                    {
                        i++;
                    }
                    else if (USER[i].Name.ToLower().EndsWith(".modbus"))
                    {
                        i++;
                    }
                    else if (USER[i].Name.ToLower().EndsWith(".cmd"))
                    {
                        i++;
                    }
                    else if (USER[i].Name.ToLower().EndsWith(".idr"))
                    {
                        i++;
                    }
                    else if (USER[i].Name.ToLower().EndsWith(cfgFileDnp3.ToLower())) //.2.cfg <--Dnp3
                    {
                        i++;
                    }
                    else if (USER[i].Name.ToLower().EndsWith(cfgFileI101.ToLower())) //.2.cfg <--101
                    {
                        i++;
                    }
                    else
                    {
                        USER.Remove(USER[i]);
                    }

                }
                return USER;
            }
            // Returning null signals that no connection was created, which callers can tell apart
            // from an empty list.
            return null;
        }

        // Access the relay to perform a comms reset.
        public static bool DoCommsReset(bool udpUse, string udpAddress, ushort udpPort)
        {
            Class103 m_103;
            bool rtn = false;
            Class103.eCommandResult cmdResult;
            if ((m_103 = CreateConnection(udpUse, udpAddress, udpPort)) != null)
            {
                // The result is true only when the open-and-reset command reports Success; the
                // connection is closed either way.
                cmdResult = m_103.OpenConnectionAndReset(true);
                if (cmdResult == Class103.eCommandResult.Success)
                {
                    rtn = true;
                }
                m_103.CloseConnection();
            }
            return rtn;
        }

        // Access the relay as a privileged user.
        public static bool Login(string Password, bool udpUse, string udpAddress, ushort udpPort)
        {
            bool rtn = false;
            Class103 m_103;
            if ((m_103 = CreateConnection(udpUse, udpAddress, udpPort)) != null)
            {
                // The login command and its close use one short-lived connection; the result only
                // reports whether Login returned Success.
                rtn = (Class103.eCommandResult.Success == m_103.Login(Password));
                m_103.CloseConnection();
            }
            return rtn;
        }

        // Logout as a privileged user.
        public static bool Logout(bool udpUse, string udpAddress, ushort udpPort)
        {
            bool rtn = false;
            Class103 m_103;
            if ((m_103 = CreateConnection(udpUse, udpAddress, udpPort)) != null)
            {
                rtn = (Class103.eCommandResult.Success == m_103.Logout());
                m_103.CloseConnection();
            }
            return rtn;
        }

        // Restart the relay using the given password.
        public static void RelayRestart(string Password, bool udpUse, string udpAddress, ushort udpPort)
        {
            Class103 m_103;
            if ((m_103 = CreateConnection(udpUse, udpAddress, udpPort)) != null)
            {
                // The password is set on the connection before Restart is sent. The restart result
                // is discarded, so callers get no indication of whether it worked.
                m_103.Password = Password;
                m_103.Restart(Class103.eRestartType.Warmstart);
                m_103.CloseConnection();
            }
        }
        
        /// <summary>
        /// Writes SysInfo.ini into DestFolder with a [SysInfo] section and one "Key = Value" line
        /// per pair; for example, key Serial with value 123 gives "Serial = 123". It returns false
        /// without writing anything when the query fails.
        /// </summary>
        public static bool SystemInfo(string DestFolder, bool udpUse, string udpAddress, ushort udpPort)
        {
            bool rtn = false;
            Class103 m_103;
            Dictionary<string, string> xDict = new Dictionary<string, string>();
            if ((m_103 = CreateConnection(udpUse, udpAddress, udpPort)) != null)
            {
                if (m_103.GetSystemInfo(out xDict) == Class103.eCommandResult.Success)
                {
                    String destFile = DestFolder + "\\SysInfo.ini";
                    // WriteAllText replaces any existing file, so values from an earlier run do
                    // not remain ahead of the appended lines.
                    System.IO.File.WriteAllText(destFile, "[SysInfo]\r\n");    // Make an ini file to store system Info in.
                    foreach (KeyValuePair<string, string> kvp in xDict)
                    {
                        System.IO.File.AppendAllText(destFile, kvp.Key + " = " + kvp.Value + "\r\n");
                    }
                    rtn = true;
                }
                m_103.CloseConnection();
            }
            return rtn;

        }
    }
}
