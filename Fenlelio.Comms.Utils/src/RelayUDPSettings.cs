using System.Net;
namespace Fenlelio.Comms.Utils
{
    /// <summary>
    /// RelayUDPSettings provides a class to hold the commincations settings required to connect to a device
    /// through Ethernet UDP connection.
    /// </summary>
    public class RelayUDPSettings
    {
        public static readonly IPAddress DefaultIPAddress;

        /// <summary>
        /// The default address is four zero bytes, which is 0.0.0.0.
        /// </summary>
        static RelayUDPSettings()
        {
            byte[] address = new byte[4];
            DefaultIPAddress = new IPAddress(address);
        }

        private IPAddress m_DeviceIPAddress = DefaultIPAddress;

        public IPAddress DeviceIPAddress
        {
            get
            {
                // Setting the property to null makes the getter give back DefaultIPAddress, so it
                // never returns null.
                if (m_DeviceIPAddress == null)
                    return DefaultIPAddress;
                return m_DeviceIPAddress;
            }

            set { m_DeviceIPAddress = value; }
        }

    }
}
