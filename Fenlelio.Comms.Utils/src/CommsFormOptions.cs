namespace Fenlelio.Comms.Utils
{
    /// <summary>
    /// Switches that control which choices the comms settings dialog lets the user make. Every
    /// option defaults to true, so a new instance allows everything.
    /// </summary>
    public class CommsFormOptions
    {
        /// <summary>
        /// Altows the user to set the Active comms mode to Serial or not.
        /// </summary>
        public bool AllowSerial
        {
            // If this and AllowEthernet are both set to false, no comms mode remains selectable.
            // The shown code does not stop that combination.
            get { return m_AllowSerial; }
            set { m_AllowSerial = value; }
        } private bool m_AllowSerial = true;
        /// <summary>
        /// Altows the user to set the Active comms mode to UDP or not.
        /// </summary>
        public bool AllowEthernet
        {
            get { return m_AllowEthernet; }
            set { m_AllowEthernet = value; }
        } private bool m_AllowEthernet = true;
        /// <summary>
        /// Determines if the set ip address option is enabled in the comms dialog or not.
        /// </summary>
        public bool AllowSetIpOverride
        {
            get { return m_AllowSetIpOverride; }
            set { m_AllowSetIpOverride = value; }
        } private bool m_AllowSetIpOverride = true;
        /// <summary>
        /// Determines if the set IED Station Address option is enabled.
        /// </summary>
        public bool AllowSetStationAddress
        {
            get { return m_AllowSetStationAddress; }
            set { m_AllowSetStationAddress = value; }
        } private bool m_AllowSetStationAddress = true;
        /// <summary>
        /// Determines if the set IED Password option is enabled.
        /// </summary>
        public bool AllowSetPassword
        {
            get { return m_AllowSetPassword; }
            set { m_AllowSetPassword = value; }
        } private bool m_AllowSetPassword = true;
    }
}
