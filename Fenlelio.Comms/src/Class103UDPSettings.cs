/*
 * Holds UDP settings: a relay address given at construction, a fixed relay port and a settable PC
 * port.
 */
using System.Net;

namespace Fenlelio.Comms
{
    public class Class103UDPSettings
    {
        private IPAddress m_RelayIP;
        public IPAddress RelayIP { get { return m_RelayIP; } set { m_RelayIP = value; } }
        private int m_RelayPort = 50000;
        /// <summary>
        /// No setter, so this stays 50000.
        /// </summary>
        public int RelayPort { get { return m_RelayPort; } }
        private int m_PCPort = 60001;
        public int PCPort { get { return m_PCPort; } set { m_PCPort = value; } }
        public Class103UDPSettings(IPAddress RelayIP)
        {
            m_RelayIP = RelayIP;
        }
        public override string ToString()
        {
            return string.Format("{0}({1})", m_RelayIP, m_RelayPort);
        }
    }

}
