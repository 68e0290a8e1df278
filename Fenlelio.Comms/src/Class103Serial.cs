using System;
using System.IO.Ports;
using System.Threading;

namespace Fenlelio.Comms
{
    /// <summary>
    /// Serial transport for the 103 link, using a SerialPort set up by the caller.
    /// </summary>
    public class Class103Serial: Class103
    {
        private SerialPort m_ComPort = null;

        #region Constructior
        public Class103Serial(SerialPort ComPort)
        {
            m_ComPort = ComPort;
        }
        #endregion

        #region Methods
        public override bool OpenConnection()
        {
            bool IsSuccess = true;

            try
            {
                // The port is closed first, so calling this again reopens it cleanly.
                CloseConnection();

                // Open the com port
                // Setting RtsEnable under RTS handshaking throws, so the handshake is set last.
                m_ComPort.Handshake = Handshake.None;
                m_ComPort.DtrEnable = true;
                m_ComPort.RtsEnable = true;
                m_ComPort.Handshake = Handshake.RequestToSend;
                
                m_ComPort.Open();
            }
            catch
            {
                IsSuccess = false;
            }

            return IsSuccess;
        }

        public override bool CloseConnection()
        {
            bool IsSuccess = true;

            try
            {
                m_ComPort.Close();
            }
            catch
            {
                IsSuccess = false;
            }

            return IsSuccess;
        }

        public override String ToString()
        {
            String Name = "Serial/103";

            if (m_ComPort != null)
            {
                Name += String.Format(" - {0}(Baud: {1} Parity: {2})", m_ComPort.PortName, m_ComPort.BaudRate, m_ComPort.Parity);
            }

            return Name;
        }

        protected override int Write(byte[] Frame, int iFrameLength, bool bExpectResponse, TimeSpan ResponseTimeOut, byte[] Response, int iMaxResponse)
        {
            int iNumResponseBytes = 0;

            // Just in case something left over
            m_ComPort.ReadExisting();

            m_ComPort.Write(Frame, 0, iFrameLength);

            if (bExpectResponse)
            {
                DateTime EndTime = DateTime.Now + ResponseTimeOut;

                // Wait for something to be received back, but time out after the response time out
                while ((DateTime.Now < EndTime) && (m_ComPort.BytesToRead == 0))
                {
                }

                if (m_ComPort.BytesToRead > 0)
                {
                    while ((m_ComPort.BytesToRead > 0) && (iNumResponseBytes < iMaxResponse))
                    {                        
                        // Read is given BytesToRead bytes from offset iNumResponseBytes,
                        // capped so that no more than iMaxResponse bytes are stored in Response.
                        iNumResponseBytes += m_ComPort.Read(Response, iNumResponseBytes, Math.Min(m_ComPort.BytesToRead, iMaxResponse - iNumResponseBytes));

                        // The 50 ms pause lets the rest of the frame arrive; the reply is treated
                        // as complete once a pause passes with no new bytes.
                        Thread.Sleep(50);
                    }
                }
            }

            return iNumResponseBytes;
        }
        #endregion
    }
}
