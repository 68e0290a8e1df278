/*
 * Carries Class 103 frames over a DTLS session held by a native client library, choosing the
 * 64-bit or 32-bit build of that library when a connection is opened. OpenConnection loads a
 * binding and closes any earlier session. It then opens a new one from the settings' relay
 * address, port, parent window and password callback, and stores the native handle. Write and
 * CloseConnection act only while that handle is non-zero, and CloseConnection resets it to zero,
 * so the handle is the shared state that marks a live session. OpenConnection must succeed before
 * Write can send anything; until then Write returns zero.
 */
using System;
using System.Runtime.InteropServices;

namespace Fenlelio.Comms
{
    /// <summary>
    /// Provides a secure (DTLS) connection to a relay for Class 103 comms.
    /// The connection is via an EN100 and requires that the EN100 is configured and the encryption
    /// key installed.
    /// </summary>
    public class Class103DTLS : Class103
    {

        /// <summary>
        /// Common shape of the two native bindings, so the rest of the class calls one field
        /// whatever the process bitness. Each method mirrors one library export.
        /// </summary>
        interface IDtls
        {
            IntPtr open(IntPtr hwnd, string ServerName, string ServerAddress, string ServerPort, ref long Error);
            /// <summary>
            /// Takes the password callback in addition to open's arguments. The library's error
            /// code comes back through the ref parameter, and OpenConnection treats a zero handle
            /// as failure.
            /// </summary>
            IntPtr open_ex(IntPtr hwnd, string ServerName, string ServerAddress, string ServerPort, ref long Error, Class103DTLSSettings.PasswordCallback pcb);
            /// <summary>
            /// Write uses only the byte count returned through the last, by-reference argument as
            /// its result.
            /// </summary>
            Int64 write_read(IntPtr pHandle, byte[] data_to_write, int data_to_write_length, bool DoRead, byte[] buffer_for_read, Int32 buffer_for_read_max, ref Int32 buffer_for_read_length);
            Int64 close(IntPtr pHandle);

            Int64 PasswordHash(byte[] pHashedPwd, string pSalt, string pEnteredPwd);
            Int64 PasswordCheck(byte[] pStoredPwd, string pSalt, string pEnteredPwd);
            Int64 GetLibVersion();
        }

        /// <summary>
        /// Binding to the 32-bit library build, used only when loading the 64-bit build raises
        /// BadImageFormatException.
        /// </summary>
        class IDtls_x86 : IDtls
        {
            /// <summary>
            /// The platform loader resolves this file when an entry point is first called, not when
            /// the binding object is created.
            /// </summary>
            private const string _dll_name = "PrinoroDtlsClient.dll";
            /// <summary>
            /// The calling convention must match the library exports, or arguments and the stack
            /// are misread on 32-bit processes.
            /// </summary>
            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dtls_client_open")]
            static extern IntPtr dtls_client_open(IntPtr hwnd, string ServerName, string ServerAddress, string ServerPort, ref long Error);

            /// <summary>
            /// The delegate is marshalled as a native function pointer, so it must stay reachable
            /// while the library may call it; the settings object keeps it in a field.
            /// </summary>
            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dtls_client_open_ex")]
            static extern IntPtr dtls_client_open_ex(IntPtr hwnd, string ServerName, string ServerAddress, string ServerPort, ref long Error, Class103DTLSSettings.PasswordCallback pcb);

            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dtls_client_write_read")]
            static extern Int64 dtls_client_write_read(IntPtr pHandle, byte[] data_to_write, int data_to_write_length, bool DoRead, byte[] buffer_for_read, Int32 buffer_for_read_max, ref Int32 buffer_for_read_length);

            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dtls_client_close")]
            static extern Int64 dtls_client_close(IntPtr pHandle);

            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PasswordHash")]
            static extern Int64 PswdHash(byte[] pHashedPwd, string pSalt, string pEnteredPwd);

            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PasswordCheck")]
            static extern Int64 PswdCheck(byte[] pStoredPwd, string pSalt, string pEnteredPwd);

            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetLibVersion")]
            static extern Int64 _GetLibVersion();

            public IntPtr open(IntPtr hwnd, string ServerName, string ServerAddress, string ServerPort, ref long Error)
            {
                return dtls_client_open(hwnd, ServerName, ServerAddress, ServerPort, ref Error);
            }

            public IntPtr open_ex(IntPtr hwnd, string ServerName, string ServerAddress, string ServerPort, ref long Error, Class103DTLSSettings.PasswordCallback pcb)
            {
                return dtls_client_open_ex(hwnd, ServerName, ServerAddress, ServerPort, ref Error, pcb);
            }

            public Int64 write_read(IntPtr pHandle, byte[] data_to_write, int data_to_write_length, bool DoRead, byte[] buffer_for_read, Int32 buffer_for_read_max, ref Int32 buffer_for_read_length)
            {
                return dtls_client_write_read(pHandle, data_to_write, data_to_write_length, DoRead, buffer_for_read, buffer_for_read_max, ref buffer_for_read_length);
            }

            public Int64 close(IntPtr pHandle)
            {
                return dtls_client_close(pHandle);
            }

            public Int64 PasswordHash(byte[] pHashedPwd, string pSalt, string pEnteredPwd)
            {
                return PswdHash(pHashedPwd, pSalt, pEnteredPwd);
            }

            public Int64 PasswordCheck(byte[] pStoredPwd, string pSalt, string pEnteredPwd)
            {
                return PswdCheck(pStoredPwd, pSalt, pEnteredPwd);
            }

            public Int64 GetLibVersion()
            {
                return _GetLibVersion();
            }
        }

        /// <summary>
        /// Same bindings against the 64-bit build, which OpenConnection tries first.
        /// </summary>
        class IDtls_x64 : IDtls
        {
            private const string _dll_name = "PrinoroDtlsClient_x64.dll";
            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dtls_client_open")]
            static extern IntPtr dtls_client_open(IntPtr hwnd, string ServerName, string ServerAddress, string ServerPort, ref long Error);

            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dtls_client_open_ex")]
            static extern IntPtr dtls_client_open_ex(IntPtr hwnd, string ServerName, string ServerAddress, string ServerPort, ref long Error, Class103DTLSSettings.PasswordCallback pcb);

            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dtls_client_write_read")]
            static extern Int64 dtls_client_write_read(IntPtr pHandle, byte[] data_to_write, int data_to_write_length, bool DoRead, byte[] buffer_for_read, Int32 buffer_for_read_max, ref Int32 buffer_for_read_length);

            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "dtls_client_close")]
            static extern Int64 dtls_client_close(IntPtr pHandle);

            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PasswordHash")]
            static extern Int64 PswdHash(byte[] pHashedPwd, string pSalt, string pEnteredPwd);

            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "PasswordCheck")]
            static extern Int64 PswdCheck(byte[] pStoredPwd, string pSalt, string pEnteredPwd);

            [DllImport(_dll_name, CallingConvention = CallingConvention.Cdecl, EntryPoint = "GetLibVersion")]
            static extern Int64 _GetLibVersion();

            public IntPtr open(IntPtr hwnd, string ServerName, string ServerAddress, string ServerPort, ref long Error)
            {
                return dtls_client_open(hwnd, ServerName, ServerAddress, ServerPort, ref Error);
            }

            public IntPtr open_ex(IntPtr hwnd, string ServerName, string ServerAddress, string ServerPort, ref long Error, Class103DTLSSettings.PasswordCallback pcb)
            {
                return dtls_client_open_ex(hwnd, ServerName, ServerAddress, ServerPort, ref Error, pcb);
            }

            public Int64 write_read(IntPtr pHandle, byte[] data_to_write, int data_to_write_length, bool DoRead, byte[] buffer_for_read, Int32 buffer_for_read_max, ref Int32 buffer_for_read_length)
            {
                return dtls_client_write_read(pHandle, data_to_write, data_to_write_length, DoRead, buffer_for_read, buffer_for_read_max, ref buffer_for_read_length);
            }

            public Int64 close(IntPtr pHandle)
            {
                return dtls_client_close(pHandle);
            }

            public Int64 PasswordHash(byte[] pHashedPwd, string pSalt, string pEnteredPwd)
            {
                return PswdHash(pHashedPwd, pSalt, pEnteredPwd);
            }

            public Int64 PasswordCheck(byte[] pStoredPwd, string pSalt, string pEnteredPwd)
            {
                return PswdCheck(pStoredPwd, pSalt, pEnteredPwd);
            }

            public Int64 GetLibVersion()
            {
                return _GetLibVersion();
            }
        }

        /// <summary>
        /// Binding chosen by OpenConnection; null until the first open.
        /// </summary>
        IDtls dtls;
        /// <summary>
        /// Native session handle; zero means no session. OpenConnection sets it, CloseConnection
        /// clears it, and Write reads it.
        /// </summary>
        IntPtr m_DtlsHandle;
        /// <summary>
        /// Supplies the relay address, port, parent window and password callback for each open, and
        /// the text for ToString.
        /// </summary>
        Class103DTLSSettings m_DtlsSettings;

        
        /// <summary>
        /// Create a connection using the provided settings.
        /// Connections are made on an open call.
        /// </summary>
        /// <param name="DtlsSettings">Credentials for the connection.</param>
        public Class103DTLS(Class103DTLSSettings DtlsSettings)
        {
            m_DtlsSettings = DtlsSettings;
            // The listener is started at construction, before any connection is opened.
            SpontaneousEventListener.Start(this);
        }

        /// <summary>
        /// Opens a DTLS connection using the DtlsSettings to the relay/EN100.
        /// 
        /// This also changes the encryption key and/or establishes a password if required
        /// by the EN100.
        /// </summary>
        /// <returns></returns>
        public override bool OpenConnection()
        {
            bool status = true;

            try
            {
                // Determine the bit-ness and load the matching library.
                try
                {
                    dtls = new IDtls_x64();
                    // Calling an export forces the library load now, so a bitness mismatch
                    // surfaces inside this try rather than at open_ex.
                    long version = dtls.GetLibVersion(); // call something on the x64.

                }
                catch (System.BadImageFormatException)
                {
                    dtls = new IDtls_x86();
                    long version = dtls.GetLibVersion(); // call something on the x86.
                }

                // The finally block decrements this on each pass, so open_ex is tried at most
                // three times. Only an exception causes another pass; a call that returns, even
                // with a zero handle, leaves the loop at once.
                int retry = 3;
                // Address and port are passed to the library as text; for example, port 50000
                // becomes "50000".
                string ipaddress = this.m_DtlsSettings.RelayIP.ToString(),
                        port = this.m_DtlsSettings.RelayPort.ToString();

                // Closes any session from an earlier open so its handle is released before being
                // overwritten.
                this.CloseConnection();
                while (true)
                {
                    try
                    {
                        // Reset for each attempt so a code from an earlier failed attempt is not
                        // carried over.
                        long Error = 0;
                        m_DtlsHandle = dtls.open_ex(m_DtlsSettings.ParentHwnd, "SIP4 EN100", ipaddress, port, ref Error, m_DtlsSettings.PasswordCallbackFun);
                        // A zero handle gives false and stays stored, so Write returns zero until
                        // a later open succeeds.
                        status = m_DtlsHandle != System.IntPtr.Zero;
                        break;
                    }
                    catch (System.Exception e)
                    {
                        string msg = e.ToString();
                        status = false;
                    }
                    finally
                    {
                        // Runs on both the break and the exception paths; after a break the loop
                        // is already left, so the count matters only after an exception.
                        retry--;
                    }
                    // Trace with three failures: the first attempt throws and retry goes 3→2, the
                    // second goes 2→1, and the third goes 1→0, so the loop ends with status false.
                    if (retry <= 0)
                        break;
                }
            }
            catch (System.BadImageFormatException e1)
            {
                throw e1;
            }
            catch
            {
                status = false;
            }

            return status;
        }
        /// <summary>
        /// Close the connection.
        /// </summary>
        /// <returns></returns>
        public override bool CloseConnection()
        {
            bool status = true;
            try
            {
                // A zero handle makes a repeated close a no-op and avoids touching dtls before
                // OpenConnection has assigned it.
                if (m_DtlsHandle != System.IntPtr.Zero)
                {
                    dtls.close(m_DtlsHandle);
                    // Cleared only after close returns; if close throws, the handle keeps its
                    // value and false is returned.
                    m_DtlsHandle = System.IntPtr.Zero;
                }
            }
            catch
            {
                status = false;
            }

            return status;
        }

        public override String ToString()
        {
            string Description = "DTLS/103";

            if (m_DtlsSettings != null)
            {
                Description += " - " + m_DtlsSettings.ToString();
            }

            return Description;
        }

        /// <summary>
        /// Wrote the Frame to the relay and wait for a response (if expected).
        /// </summary>
        /// <param name="Frame"></param>
        /// <param name="iFrameLength"></param>
        /// <param name="bExpectResponse">True if a response is expected.</param>
        /// <param name="ResponseTimeOut"></param>
        /// <param name="Response"></param>
        /// <param name="iMaxResponse">The length of the response buffer.</param>
        /// <returns>the number of bytes returned in response.</returns>
        protected override int Write(byte[] Frame, int iFrameLength, bool bExpectResponse, TimeSpan ResponseTimeOut, byte[] Response, int iMaxResponse)
        {
            // Stays zero when there is no session or the native call throws, so callers then see
            // zero response bytes.
            int ret_len = 0;
            try
            {
                if (m_DtlsHandle != System.IntPtr.Zero)
                {
                    // iMaxResponse is passed as the size of Response. The received count comes
                    // back through ret_len, which becomes the return value; the call's own Int64
                    // status is not used.
                    dtls.write_read(m_DtlsHandle, Frame, iFrameLength, true, Response, iMaxResponse, ref ret_len);
                }
            }
            catch
            {
                ret_len = 0;
            }
            return ret_len;
        }
    }
}
