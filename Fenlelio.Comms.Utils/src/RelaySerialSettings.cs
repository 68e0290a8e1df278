using System;
using System.IO.Ports;


namespace Fenlelio.Comms.Utils
{
    /// <summary>
    /// RelaySerialSettings provides a class to hold the commincations settings required to connect to a serial
    /// port such a a physical name port or a Serial Uart USB device.   This simply captures the necessary information
    /// for the Office class manager to configure its serial port with, is necessary.  
    /// 
    /// These setting are common to most actual communications ports including USB.
    /// </summary>
    public class RelaySerialSettings
    {
        /// <summary>
        /// Default settings are COM1 at 57600 baud with no parity.
        /// </summary>
        public static readonly uint DefaultCommPort = 1;
        public static readonly uint DefaultBaudRate = 57600;
        public static readonly Parity DefaultParity = Parity.None;

        private uint m_CommPort = DefaultCommPort;
        private uint m_CommBaudRate = DefaultBaudRate;
        private Parity m_CommParity = DefaultParity;
        
        // Values required for switch com setting.
        public enum eSChangeParity : Byte { ParityEven = (byte)'e', ParityNone = (byte)'n', ParityOdd = (byte)'o' }


        /// <summary>
        /// CommPort contains port number of the com port to communicate with.
        /// 
        /// Can be any valid existing port.
        /// </summary>
        public uint CommPort
        {
            get { return m_CommPort; }
            set { m_CommPort = value; }
        }

        /// <summary>
        /// Standard serial communications baud rate used for communicating with the device.
        /// </summary> 
        public uint CommBaudRate
        {
            get { return m_CommBaudRate; }
            set { m_CommBaudRate = value; }
        }


        /// <summary>
        /// Standard serial communications blocking scheme used for communicating with the device.
        /// </summary>
        public Parity CommParity
        {
            get { return m_CommParity; }
            set { m_CommParity = value; }
        }

        /// <summary>
        /// SChange Parity value used to configure port for communications
        /// </summary>
        public eSChangeParity CommParitySChange
        {
            get
            {
                // Parity values with no matching code, Mark and Space, come out as ParityNone.
                switch (m_CommParity)
                {
                    case Parity.Even:
                        return eSChangeParity.ParityEven;
                    case Parity.Odd:
                        return eSChangeParity.ParityOdd;
                    default:
                    case Parity.None:
                        return eSChangeParity.ParityNone;
                }
            }
        }

        public RelaySerialSettings(uint CommPort, uint CommBaudRate, Parity CommParity)
        {
            m_CommPort = CommPort;
            m_CommBaudRate = CommBaudRate;
            m_CommParity = CommParity;
        }

        /// <summary>
        /// Uses the defaults above, so a new instance is COM1, 57600 baud, no parity.
        /// </summary>
        public RelaySerialSettings() : this(DefaultCommPort, DefaultBaudRate, DefaultParity)
        {
        }
        
    }
}
