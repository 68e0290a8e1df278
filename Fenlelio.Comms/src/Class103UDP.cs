/*
 * Sends a request frame to a relay over UDP and waits for a single reply datagram. OpenConnection
 * binds a local socket and connects it to the relay endpoint, and Write sends through that socket
 * and returns the length of the reply. The settings object is changed in place, since its PCPort
 * moves up when a bind fails, so a later open starts from the last port tried.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;

namespace Fenlelio.Comms
{
    public class Class103UDP: Class103
    {
        private UdpClient m_UdpClient = null;
        private Class103UDPSettings m_UdpSettings = null;


        public Class103UDP(Class103UDPSettings UdpSettings)
        {
            m_UdpSettings = UdpSettings;
        }

        public override bool OpenConnection()
        {
            bool IsSuccess = true;

            try
            {
                // Up to 100 binds are tried, and each failure moves PCPort up by one. For example,
                // if ports 5000 and 5001 are taken, the socket ends on 5002.
                int TriesLeft = 100;

                CloseConnection();

                while (true)
                {
                    try
                    {
                        m_UdpClient = new UdpClient(m_UdpSettings.PCPort);
                        break;
                    }
                    catch
                    {
                        TriesLeft--;
                        m_UdpSettings.PCPort++;
                    }

                    if (TriesLeft <= 0)
                    {
                        m_UdpClient = null;
                        break;
                    }
                }

                IPEndPoint RelayIPEndPoint = new IPEndPoint(m_UdpSettings.RelayIP, m_UdpSettings.RelayPort);

                // When every bind has failed, m_UdpClient is null here, so this call throws and
                // the method returns false.
                m_UdpClient.Connect(RelayIPEndPoint);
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
                if (m_UdpClient != null)
                {
                    m_UdpClient.Close();
                    m_UdpClient = null;
                }
            }
            catch
            {
                IsSuccess = false;
            }

            return IsSuccess;
        }

        public override String ToString()
        {
            String Name = "UDP/103";

            if (m_UdpSettings != null)
            {
                Name += " - " + m_UdpSettings.ToString();
            }

            return Name;
        }

        protected override int Write(byte[] Frame, int iFrameLength, bool bExpectResponse, TimeSpan ResponseTimeOut, byte[] Response, int iMaxResponse)
        {
            IPEndPoint RelayEndpoint = new IPEndPoint(IPAddress.Any, 0);
            int iNumResponseBytes = 0;         

            // Send the request
            m_UdpClient.Send(Frame, iFrameLength);

            // A ReceiveTimeout of zero means the socket waits without limit, so a zero
            // ResponseTimeOut blocks until a datagram arrives.
            m_UdpClient.Client.ReceiveTimeout = (int)ResponseTimeOut.TotalMilliseconds;

            try
            {
                // Wait for the response
                m_UdpClient.Client.Blocking = true;

                // Receive fills RelayEndpoint with the sender's address. A timeout throws here and
                // is caught below, giving 0.
                byte[] RelayResponse = m_UdpClient.Receive(ref RelayEndpoint);

                // A reply longer than iMaxResponse is dropped whole: 0 is returned and Response is
                // left as it was.
                if (RelayResponse.Length <= iMaxResponse)
                {
                    iNumResponseBytes = RelayResponse.Length;
                    RelayResponse.CopyTo(Response, 0);
                }
            }
            catch
            {
                iNumResponseBytes = 0;
            }

            return iNumResponseBytes;
        }
    }
}
