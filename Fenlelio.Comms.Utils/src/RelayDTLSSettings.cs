/*
 * Holds a port number and a DTLS connection password as settable properties.
 */
using System.Net.Sockets;


namespace Fenlelio.Comms.Utils
{
    public class RelayDTLSSettings
    {
        public RelayDTLSSettings(int portNum)
        {
            PortNumber = portNum;
        }

        public int PortNumber { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays null until assigned.
        /// </summary>
        public string DtlsConnectionPassword { get; set; }
    }
}
