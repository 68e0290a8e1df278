/*
 * Holds a relay's communication settings (active mode, serial and UDP sub-settings, station
 * address, password and IP port) and stores them in a flat XML file. SaveSerialSettingsXml writes
 * one child element per value under a Communications root. LoadSerialSettingsXmlOrNull starts from
 * defaults and overwrites only the elements it finds, so a file lacking some elements still loads.
 * Both methods swallow every exception: a failed save returns false and a failed load returns
 * null. ToString gives a one-line summary whose content depends on the active mode.
 */
using System;
using System.Linq;
using System.Xml;

namespace Fenlelio.Comms.Utils
{
    public class RelayCommsSettings
    {
        /// <summary>
        /// Gets or sets the active comms mode.
        /// </summary>
        public eActiveCommsMode ActiveCommsMode
        {
            get { return m_ActiveCommsMode; }
            set { m_ActiveCommsMode = value; }
        }

        /// <summary>
        /// Fenlelio Serial Settings
        /// </summary>
        public RelaySerialSettings SerialSettings
        {
            get { return m_SerialSettings; }
            // A null assigned here is replaced by a new default instance, so ToString and the save
            // method can dereference this field without a null check.
            set { m_SerialSettings = value == null ? new RelaySerialSettings() : value; }
        }
        /// <summary>
        /// Fenlelio UDP Comms Settings
        /// </summary>
        public RelayUDPSettings UdpSettings
        {
            get { return m_UdpSettings; }
            // Same null replacement as SerialSettings, which keeps UdpSettings.DeviceIPAddress
            // reachable for ToString and the save method.
            set { m_UdpSettings = value == null ? new RelayUDPSettings() : value; }
        }
        /// <summary>
        /// Gets or sets the relay station address.
        /// </summary>
        public byte RelayAddress
        {
            get { return m_RelayAddress; }
            set { m_RelayAddress = value; }
        }
        /// <summary>
        /// Gets or sets the relay password.
        /// </summary>
        public string RelayPassword
        {
            get { return m_RelayPassword; }
            set { m_RelayPassword = value; }
        }
        /// <summary>
        /// Gets or sets the comms IP Port.
        /// </summary>
        public int IpPort
        {
            get { return m_IpPort; }
            set { m_IpPort = value; }
        }

        /// <summary>
        /// Returns a string represtation of the current comms settings.
        /// </summary>
        /// <returns>System.String.</returns>
        public override string ToString()
        {
            // For a mode value other than Serial or UDP, such as an integer cast to the enum,
            // neither branch runs and an empty string is returned.
            string Info = string.Empty;

            if (m_ActiveCommsMode == eActiveCommsMode.Serial)
            {
                // Example: port 3, address 5, baud 9600 and parity None give "Serial Port (COM3)
                // Station Address: 5 Baud Rate: 9600 Parity: None".
                Info = string.Format("Serial Port (COM{0}) Station Address: {1} Baud Rate: {2} Parity: {3}",
                   m_SerialSettings.CommPort, m_RelayAddress, m_SerialSettings.CommBaudRate, m_SerialSettings.CommParity.ToString());
            }
            else if (m_ActiveCommsMode == eActiveCommsMode.UDP)
            {
                Info = string.Format("Ethernet ({0}) Station Address: {1}",
                   m_UdpSettings.DeviceIPAddress, m_RelayAddress);
            }

            return Info;
        }

        /// <summary>
        /// Default value of the relay password.
        /// </summary>
        public static readonly string DefaultRelayPassword = "NONE";
        /// <summary>
        /// Default value of the Fenlelio relay address. The normal default of 0 refers to the global address.
        /// </summary>
        public static readonly byte DefaultRelayAddress = 0;

        /// <summary>
        /// Saves the rtu communication serial settings to Xml
        /// </summary>
        /// <param name="CommSettings">The settings to save.</param>
        /// <param name="XmlPath">The save file path.</param>
        public static bool SaveSerialSettingsXml(RelayCommsSettings CommSettings, string XmlPath)
        {
            // Any failure while building or writing the document turns this into false; no
            // exception reaches the caller.
            bool success = true;

            try
            {
                XmlDocument SaveFile = new XmlDocument();
                SaveFile.AppendChild(SaveFile.CreateXmlDeclaration("1.0", "utf-8", string.Empty));
                XmlNode Comms = SaveFile.AppendChild(SaveFile.CreateElement("Communications"));
                XmlNode Port = Comms.AppendChild(SaveFile.CreateElement("Port"));
                XmlNode Baud = Comms.AppendChild(SaveFile.CreateElement("Baud"));
                XmlNode Parity = Comms.AppendChild(SaveFile.CreateElement("Parity"));
                XmlNode Address = Comms.AppendChild(SaveFile.CreateElement("RelayAddress"));
                XmlNode IPAddress = Comms.AppendChild(SaveFile.CreateElement("IPAddress"));
                XmlNode IpPort = Comms.AppendChild(SaveFile.CreateElement("IpPort"));
                XmlNode ActiveMode = Comms.AppendChild(SaveFile.CreateElement("ActiveMode"));
                XmlNode Password = Comms.AppendChild(SaveFile.CreateElement("Password"));

                Port.InnerXml = CommSettings.SerialSettings.CommPort.ToString();
                Baud.InnerXml = CommSettings.SerialSettings.CommBaudRate.ToString();
                // Parity and ActiveMode are written as enum names such as Odd or UDP, which the
                // loader matches case-insensitively.
                Parity.InnerXml = CommSettings.SerialSettings.CommParity.ToString();
                Address.InnerXml = CommSettings.RelayAddress.ToString();
                IPAddress.InnerXml = CommSettings.UdpSettings.DeviceIPAddress.ToString();
                IpPort.InnerXml = CommSettings.IpPort.ToString();
                ActiveMode.InnerXml = CommSettings.ActiveCommsMode.ToString();
                // The password is assigned as text, so it is escaped on the
                // way out.
                Password.InnerText = CommSettings.RelayPassword;

                // Save writes to the given path, replacing any existing file there; an invalid
                // path or I/O error falls into the catch below.
                SaveFile.Save(XmlPath);
            }
            catch
            {
                success = false;
            }

            return success;
        }
        /// <summary>
        /// Loads xml comms settings from the specified file path.
        ///</summary>
        /// <param name="XmlPath">The xml file to read the settings from.</param>
        public static RelayCommsSettings LoadSerialSettingsXmlOrNull(string XmlPath)
        {
            // Defaults are filled in before reading, so each element missing from the file keeps
            // its default value instead of staying unset.
            RelayCommsSettings settings = new RelayCommsSettings();
            settings.UdpSettings = new RelayUDPSettings();
            settings.SerialSettings = new RelaySerialSettings(RelaySerialSettings.DefaultCommPort, RelaySerialSettings.DefaultBaudRate, RelaySerialSettings.DefaultParity);

            try
            {
                XmlDocument SaveFile = new XmlDocument();
                // A missing file or malformed XML throws here and makes the method return null.
                SaveFile.Load(XmlPath);

                // The paths are relative to the document, so the root element must be named
                // Communications or every lookup returns null and all defaults stay.
                XmlNode Port = SaveFile.SelectSingleNode("Communications/Port");
                XmlNode Baud = SaveFile.SelectSingleNode("Communications/Baud");
                XmlNode Parity = SaveFile.SelectSingleNode("Communications/Parity");
                XmlNode RelayAddress = SaveFile.SelectSingleNode("Communications/RelayAddress");
                XmlNode IPAddress = SaveFile.SelectSingleNode("Communications/IPAddress");
                XmlNode IpPort = SaveFile.SelectSingleNode("Communications/IpPort");
                XmlNode ActiveMode = SaveFile.SelectSingleNode("Communications/ActiveMode");
                XmlNode Password = SaveFile.SelectSingleNode("Communications/Password");

                // Convert.ToUInt16 throws on non-numeric or out-of-range text such as "70000",
                // which discards the whole result rather than just this value. Baud and
                // RelayAddress behave the same way, while IPAddress and IpPort use TryParse and
                // quietly keep their defaults.
                if (Port != null) settings.SerialSettings.CommPort = Convert.ToUInt16(Port.InnerXml);
                if (Baud != null) settings.SerialSettings.CommBaudRate = Convert.ToUInt32(Baud.InnerXml);
                if (Parity != null)
                {
                    // Only "odd" and "even" are recognised, in any letter case; any other text,
                    // such as Mark or Space, gives None. The text is not trimmed, so padded values
                    // also fall to None.
                    switch (Parity.InnerXml.ToLower())
                    {
                        case "odd":
                            settings.SerialSettings.CommParity = System.IO.Ports.Parity.Odd;
                            break;
                        case "even":
                            settings.SerialSettings.CommParity = System.IO.Ports.Parity.Even;
                            break;
                        default:
                            settings.SerialSettings.CommParity = System.IO.Ports.Parity.None;
                            break;
                    }
                }
                // The address must parse within the byte range 0 to 255; "256" throws and the load
                // returns null.
                if (RelayAddress != null) settings.RelayAddress = Convert.ToByte(RelayAddress.InnerXml);
                System.Net.IPAddress ipAddress;
                if (IPAddress != null)
                {
                    // Text that is not a valid IP address leaves the default device address in
                    // place.
                    if (System.Net.IPAddress.TryParse(IPAddress.InnerXml.Trim(), out ipAddress))
                        settings.UdpSettings.DeviceIPAddress = ipAddress;
                }
                if (IpPort != null)
                {
                    int port;
                    // Text that is not an integer keeps the default of 50000; no range check is
                    // made, so a value like -1 is accepted as is.
                    if (int.TryParse(IpPort.InnerXml.Trim(), out port))
                        settings.IpPort = port;

                }
                if (ActiveMode != null)
                {
                    // The text is trimmed and lower-cased before matching, so " UDP " selects UDP.
                    // Unrecognised text falls back to Serial.
                    switch (ActiveMode.InnerXml.Trim().ToLower())
                    {
                        case "serial":
                            settings.ActiveCommsMode = eActiveCommsMode.Serial;
                            break;

                        case "udp":
                            {
                                settings.ActiveCommsMode = eActiveCommsMode.UDP;
                                break;
                            }
                        default:
                            {
                                settings.ActiveCommsMode = eActiveCommsMode.Serial;
                                break;
                            }
                    }
                }
                if (Password != null)
                {
                    // InnerText returns the unescaped text, which matches how the save method
                    // stored the password.
                    settings.RelayPassword = Password.InnerText;
                }
            }
            catch
            {
                // Any exception discards the partly filled settings, so callers must check for
                // null.
                settings = null;
            }

            return settings;
        }
        /// <summary>
        /// The active mode of sending messages. 
        /// </summary>
        public enum eActiveCommsMode
        {
            Serial,
            UDP,
        }

        /// <summary>
        /// Left uninitialised, so it takes the enum's first member, Serial. This also applies to a
        /// loaded file that has no ActiveMode element.
        /// </summary>
        private eActiveCommsMode m_ActiveCommsMode;

        private byte m_RelayAddress = DefaultRelayAddress;
        private string m_RelayPassword = DefaultRelayPassword;
        private RelaySerialSettings m_SerialSettings = new RelaySerialSettings();
        private RelayUDPSettings m_UdpSettings = new RelayUDPSettings();
        /// <summary>
        /// Default IP port, kept when a loaded file has no valid IpPort element.
        /// </summary>
        private int m_IpPort = 50000;
    }
}
