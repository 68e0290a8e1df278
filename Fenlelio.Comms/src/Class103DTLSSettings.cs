using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Net;

namespace Fenlelio.Comms
{
    /// <summary>
    /// Provides the configuration for Class103 conneciton over DTLS.
    /// DTLS is a secure connection via a protocol similiar to SSL/TLS.
    /// </summary>
    public class Class103DTLSSettings
    {
        /// <summary>
        /// The callback is supplied a buffer (preset with the current password)
        /// and the length of the buffer.
        /// The callback must write the entered password to the bfufer
        /// and return the length of the entered password.
        /// </summary>
        /// <param name="password">Receives the password.</param>
        /// <param name="max">the size of the 'password' buffer</param>
        /// <returns>the length of the password written to the password buffer.</returns>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        public delegate int PasswordCallback([MarshalAs(UnmanagedType.LPStr)] System.Text.StringBuilder password, int max);

        /// <summary>
        /// Null when the address is not given. ToString then formats it as empty, and
        /// OpenConnection fails on it and returns false.
        /// </summary>
        System.Net.IPAddress m_RelayIP;
        /// <summary>
        /// Set only by the callback constructor. Holding the delegate here keeps it from being
        /// collected while native code may still call it, for as long as this settings object
        /// lives.
        /// </summary>
        private PasswordCallback _PasswordCallbackFun;

        /// <summary>
        /// Parent window to provide relative window orgin 
        /// and provide the top level window for modal dialogs.
        /// </summary>
        public IntPtr ParentHwnd { get { return m_ParentHwnd; } set { m_ParentHwnd = value; } }

        /// <summary>
        /// IP Address of the Relay to connect to.
        /// </summary>
        public IPAddress RelayIP { get { return m_RelayIP; } set { m_RelayIP = value; } }

        /// <summary>
        /// Has no setter, so only the constructors change the port. Both default to 50000.
        /// </summary>
        int m_RelayPort = 50000;
        private IntPtr m_ParentHwnd = IntPtr.Zero;

        /// <summary>
        /// Port of the Relay.
        /// </summary>
        public int RelayPort { get { return m_RelayPort; } }

        /// <summary>
        /// Provides call back to retrieve the password when the displau password
        /// window is NOT required - ether by setting the ParentHwnd is Zero
        /// or calling open not open_ex.
        /// </summary>
        public PasswordCallback PasswordCallbackFun { get { return _PasswordCallbackFun; } }

        /// <summary>
        /// Create a new set of credentials for a DTLS connection.
        /// </summary>
        /// <param name="hwnd">Parent handle for the connection dialog and relative position.</param>
        /// <param name="RelayIP">IP address of the Relay to connect to.</param>

        public Class103DTLSSettings(IntPtr hwnd, IPAddress RelayIP)
            : this(hwnd, RelayIP, 50000)
        {
        }

        /// <summary>
        ///  Create a new set of credentials for a DTLS connection.
        /// </summary>
        /// <param name="hwnd">Parent handle for the connection dialog and relative position.</param>
        /// <param name="RelayIP">IP address of the Relay to connect to.</param>
        /// <param name="RelayPort">Port of the Relay to connect to.</param>
        public Class103DTLSSettings(IntPtr hwnd, IPAddress RelayIP, int RelayPort)
        {
            m_ParentHwnd = hwnd;
            m_RelayIP = RelayIP;
            m_RelayPort = RelayPort;
        }

        /// <summary>
        /// Create a new set of credentials for a DTLS connection.
        /// </summary>
        /// <param name="hwnd">Parent handle for the connection dialog and relative position.</param>
        /// <param name="RelayIP">IP address of the Relay to connect to.</param>
        /// <param name="RelayPort">Port of the Relay to connect to.</param>
        /// <param name="PasswordCallbackFun">Callback to handle displaying password dialog.</param>
        
        public Class103DTLSSettings(PasswordCallback PasswordCallbackFun, IPAddress RelayIP, int RelayPort=50000)
            : this (IntPtr.Zero,RelayIP, RelayPort)
        {
            // The chained constructor has already forced ParentHwnd to IntPtr.Zero, so this
            // overload always pairs a callback with no parent window.
            _PasswordCallbackFun = PasswordCallbackFun;
        }

        public override string ToString()
        {
            return String.Format("{0}({1})", m_RelayIP, m_RelayPort);
        }
    }
}
