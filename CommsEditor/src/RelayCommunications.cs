using System;
using System.Runtime.InteropServices;

namespace CommsEditor
{
    /// <summary>
    /// All state here is static and shared, so TempFileName, FileExtension and GetDefaultFiles set
    /// by one call affect every later call. Each public entry point sets up the port again itself
    /// instead of relying on an earlier connection.
    /// </summary>
    public static class RelayCommunications
    {
       #region errors
        /// <summary>
        /// Send File Error
        /// </summary>
        const int SEND_FILE_ERROR = 4;
        /// <summary>
        /// Setup Relay Comms Success
        /// </summary>
        const int SETUP_RELAY_COMMS_SUCCESS = 1;
        /// <summary>
        /// Setup Relay Comms Failure
        /// </summary>
        const int SETUP_RELAY_COMMS_FAILURE = 0;
        /// <summary>
        /// Success
        /// </summary>
        const int SC_SUCCESS = 0;
        /// <summary>
        /// Init Comms Error
        /// </summary>
        const int SC_INIT_COMMS_ERROR = 0;
        /// <summary>
        /// Reset Relay Comms Error
        /// </summary>
        const int SC_RESET_RELAY_COMMS_ERROR = -2;
        /// <summary>
        /// Get Relay ID Error
        /// </summary>
        const int SC_GET_RELAY_ID_ERROR = -3;
        /// <summary>
        /// Log On To Relay Error
        /// </summary>
        const int SC_LOGON_TO_RELAY_ERROR = -4;
        /// <summary>
        /// Setting File Create Error
        /// </summary>
        const int SC_SETTING_FILE_CREATE_ERROR = -5;
        /// <summary>
        /// Setting Type Unknown
        /// </summary>
        const int SC_SETTING_TYPE_UNKNOWN = -6;
        /// <summary>
        /// Setting Value Invalid
        /// </summary>
        const int SC_SETTING_VALUE_INVALID = -7;
        /// <summary>
        /// Setting Change Attempt Not Accepted By Relay
        /// </summary>
        const int SC_SETTING_NOT_ACCEPTED_BY_RELAY = -8;
        /// <summary>
        /// Invalid Line In File
        /// </summary>
        const int SC_INVALID_LINE_IN_FILE = -9;
        /// <summary>
        /// Didn't Start
        /// </summary>
        const int SC_DIDNT_START = -10;
        /// <summary>
        /// Didn't Open Port
        /// </summary>
        const int SC_DIDNT_OPEN_PORT = -11;
        /// <summary>
        /// Unknown error
        /// </summary>
        const int SC_UNKNOWN_ERROR = -99;
        /// <summary>
        /// Command Failed
        /// </summary>
        const int SC_COMMAND_FAILED = -101;
        /// <summary>
        /// Param Failed
        /// </summary>
        const int SC_PARAM_FAILED = -102;
        /// <summary>
        ///No Login Failed
        /// </summary>
        const int SC_NO_LOGIN_FAILED = -103;
#endregion
        #region Setting Defines

        /// <summary>
        /// Define for setting group 1
        /// </summary>
        const int SETTING_GROUP = 1;
        /// <summary>
        /// Define for baud rate
        /// </summary>
        const int BAUD_RATE = 57600;
        /// <summary>
        /// Define for parity even
        /// </summary>
        const byte PARITY_EVEN = (byte)'e';
        /// <summary>
        /// Define for parity none
        /// </summary>
        const byte PARITY_NONE = (byte)'n';
        /// <summary>
        /// Define for parity odd
        /// </summary>
        const byte PARITY_ODD = (byte)'o';
        /// <summary>
        /// Define for relay address
        /// </summary>
        const byte RELAY_ADDRESS = 1;
        /// <summary>
        /// Define for data bits
        /// </summary>
        const byte DATA_BITS = 8;
        /// <summary>
        /// Define for stop bits
        /// </summary>
        const byte STOP_BITS = 1;
        /// <summary>
        /// Define buffer size
        /// </summary>
        const int BUFFER_SIZE = 1024 * 1024;
        /// <summary>
        /// password for the relay without a password
        /// </summary>
        const string StrPassword = "NONE";

        #endregion

        #region Extensions

        /// <summary>
        /// Commands extension
        /// </summary>
        public const string COMMS_EXT = ".RPDC";
        /// <summary>
        /// Event extension
        /// </summary>
        public const string EVT_EXT = ".2.EVT";
        /// <summary>
        /// Dnp3 extension
        /// </summary>
        public const string DNP3_EXT = ".2.DNP3";
        /// <summary>
        /// Modbus extension
        /// </summary>
        public const string MODBUS_EXT = ".MODBUS";
        /// <summary>
        /// Command file extension
        /// </summary>
        public const string COMMAND_EXT = ".cmd";
        /// <summary>
        /// Idr file extension
        /// </summary>
        public const string IDR_EXT = ".IDR";

        #endregion
        /// <summary>
        /// Temporary folder that stores given file
        /// </summary>
        public static string TempFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Fenlelio Comms Editor") + System.IO.Path.DirectorySeparatorChar;
        /// <summary>
        /// Temporary file name
        /// </summary>
        static string m_TempFileName = System.IO.Path.GetTempPath() + "\\" + "Temp" + ".2.DNP3";
        /// <summary>
        /// File extension set to get from the relay
        /// </summary>
        static string m_FileExtension = ".2.DNP3";
        /// <summary>
        /// Bool value set to true when getting default files
        /// </summary>
        static bool m_GetDefaultFiles = false;
        /// <summary>
        /// Get/Set For temporary file name
        /// </summary>
        public static string TempFileName { get { return m_TempFileName; } set { m_TempFileName = value; } }
        /// <summary>
        /// Get/Set for the file extension
        /// </summary>
        public static string FileExtension { get { return m_FileExtension; } set { m_FileExtension = value; } }
        /// <summary>
        /// True when getting default files
        /// </summary>
        public static bool GetDefaultFiles { get { return m_GetDefaultFiles; } set { m_GetDefaultFiles = value; } }
        /// <summary>
        /// Password form for entering passwords
        /// </summary>
        static TextEntry RequestPassword;
        /// <summary>
        /// Sets up the relay communications in SChange.dll.
        /// </summary>
        [DllImportAttribute("SChange.dll", EntryPoint = "scSetupRelayComms")]
        static extern int SetupRelayComms(int Port,int lBaud, byte bParity, byte bDataBits, byte bStopBits, byte bAddress, int iGroup);
        [DllImportAttribute("SChange.dll", EntryPoint = "scFindUsbComPort")]
        static extern int scFindUsbComPort();
        [DllImportAttribute("SChange.dll", EntryPoint = "scDir")]
        static extern int scDir(string szFolderName, System.Text.StringBuilder Buffer, int BufferSize);
        [DllImportAttribute("SChange.dll", EntryPoint = "scGetFileToBuffer")]
        static extern int scGetFileToBuffer(string szFileName, System.Text.StringBuilder Buffer, int Max, ref int Len);
        [DllImportAttribute("SChange.dll", EntryPoint = "scGetFileToFile")]
        static extern int scGetFileToFile(string szSrcFileName, string szDestFileName);
        [DllImportAttribute("SChange.dll", EntryPoint = "scDeleteFile")]
        static extern int scDeleteFile(string szFileName);
        [DllImportAttribute("SChange.dll", EntryPoint = "scLogin")]
        static extern int scLogin(string Password);
        [DllImportAttribute("SChange.dll", EntryPoint = "scLogout")]
        static extern int scLogout();
        [DllImportAttribute("SChange.dll", EntryPoint = "scLoadFileWithProgress")]
        static extern int scLoadFileWithProgress(IntPtr hProgress, string Src, string Dest);
        [DllImportAttribute("SChange.dll", EntryPoint = "scWarmstart")]
        static extern int scWarmstart();
        [DllImportAttribute("SChange.dll", EntryPoint = "scPollDevice")]
        static extern int scPollDevice();
        /// <summary>
        /// Call this to get the data from the relay this is the best to call.
        /// </summary>
        /// <returns>False on failure</returns>
        public static bool GetData()
        {
            // This preset name is used only if GetFile finds no file; otherwise GetFile overwrites
            // it.
            TempFileName = TempFolder + "Temp" + FileExtension;
            bool bSuccess = GetFile();
            // The comms.io file in the working directory is removed after every operation.
            // File.Delete does not throw when the file is absent.
            System.IO.File.Delete(System.Environment.CurrentDirectory + "\\comms.io");
            return bSuccess;
        }
        /// <summary>
        /// Call this to get all command files from the relay.
        /// </summary>
        /// <param name="Extension">Extension of the command file to find</param>
        /// <returns>True on success</returns>
        public static bool GetCommandFiles(string Extension)
        {
            System.Collections.Generic.List<string> FileNames = new System.Collections.Generic.List<string>();
            bool bSuccess = false;
            // The port returned by scFindUsbComPort is used with fixed settings: 57600 baud, no
            // parity, 8 data bits, 1 stop bit, address 1 and group 1.
            if (SETUP_RELAY_COMMS_SUCCESS == SetupRelayComms(scFindUsbComPort(), BAUD_RATE, PARITY_NONE, DATA_BITS, STOP_BITS, RELAY_ADDRESS, SETTING_GROUP))
            {
                // CheckRelayPower repeats the port setup before polling, so a relay that is
                // present but unpowered returns false here.
                if (!CheckRelayPower())
                    return false;
                FileNames = GetFileNameFromFolder("\\USER", Extension);
                if (FileNames.Count != 0)
                {
                    foreach (string StrFileName in FileNames)
                    {
                        string localFile = TempFolder + StrFileName;
                        scGetFileToFile("\\USER\\" + StrFileName, localFile);
                        ListCommandFiles.AddCommandFile(localFile);
                        // Success means at least one name was listed; it does not depend on the
                        // result of scGetFileToFile.
                        bSuccess = true;
                    }
                }
                else
                {
                    // The USER folder takes precedence over SYSTEM. SYSTEM files are fetched only
                    // when USER has no match, and the two lists are never merged.
                    if (GetFileNameFromFolder("\\SYSTEM", Extension).Count != 0)
                    {
                        FileNames = GetFileNameFromFolder("\\SYSTEM", Extension);
                        foreach (string StrFileName in FileNames)
                        {
                            string localFile = TempFolder + StrFileName;
                            scGetFileToFile("\\SYSTEM\\" + StrFileName, localFile);
                            ListCommandFiles.AddCommandFile(localFile);
                            bSuccess = true;
                        }
                    }
                }
            }
            return bSuccess;
        }
        /// <summary>
        /// Call this to send a file to the relay
        /// </summary>
        /// <param name="BarHandle">The progress bar to update</param>
        /// <returns>True on success</returns>
        public static bool CallSend(IntPtr BarHandle)
        {
            bool bSuccess = SendFile(BarHandle);
            System.IO.File.Delete(System.Environment.CurrentDirectory + "\\comms.io");
            return bSuccess;
        }
        /// <summary>
        /// Send a command file to the relay
        /// </summary>
        /// <param name="BarHandle">Progress bar to update</param>
        /// <param name="FileName">Name of the file on the relay</param>
        /// <param name="LocalFileLocation">Location of file on the pc</param>
        /// <returns>True on success</returns>
        public static bool SendCmdFileToRelay(IntPtr BarHandle, string FileName, string LocalFileLocation)
        {
            bool bSuccess = SendCommandFile(BarHandle, FileName, LocalFileLocation);
            System.IO.File.Delete(System.Environment.CurrentDirectory + "\\comms.io");
            return bSuccess;
        }
        /// <summary>
        /// Checks for connection to relay.
        /// </summary>
        /// <returns>True if relay connected</returns>
        public static bool CheckRelayConnection()
        {
            int relay=scFindUsbComPort();
            // A return of 0 from scFindUsbComPort means no USB relay port was found.
            if (0 == relay)
            {
                return false;
            }
            return true;
        }    
        /// <summary>
        /// Call to warmstart relay and double check we want to do this
        /// </summary>
        public static void RelayWarmstart()
        {
             System.Windows.Forms.DialogResult DResult = System.Windows.Forms.MessageBox.Show("Are you sure you wish to restart the relay?", "Restart Relay?", System.Windows.Forms.MessageBoxButtons.YesNo);
             if (DResult == System.Windows.Forms.DialogResult.Yes)
             {
                 // The warmstart needs a login first; the restart is attempted after this call
                 // whatever it returns.
                 LogIn();
                 RelayRestart();
             }
        }
        /// <summary>
        /// Call to see if a relay has power.
        /// </summary>
        public static bool CheckRelayPower()
        {
            if (SETUP_RELAY_COMMS_SUCCESS == SetupRelayComms(scFindUsbComPort(), BAUD_RATE, PARITY_NONE, DATA_BITS, STOP_BITS, RELAY_ADDRESS, SETTING_GROUP))
            {
                int iRet = 0;
                // A return of 0 from scPollDevice means the relay answered; anything else counts
                // as no power.
                iRet = scPollDevice();
                if (0 == iRet)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Check for file on relay
        /// </summary>
        /// <param name="Extension">File Extension To Look For</param>
        public static bool CheckFileExistance(string Extension)
        {
            bool bSuccess=false;
            if (SETUP_RELAY_COMMS_SUCCESS == SetupRelayComms(scFindUsbComPort(), BAUD_RATE, PARITY_NONE, DATA_BITS, STOP_BITS, RELAY_ADDRESS, SETTING_GROUP))
            {
                // Either folder counts. SYSTEM is listed only when USER has no match.
                if (GetFileNameFromFolder("\\USER", Extension).Count > 0)
                {
                    bSuccess = true;
                }
                else if (GetFileNameFromFolder("\\SYSTEM", Extension).Count > 0)
                {
                    bSuccess = true;
                }
            }
            return bSuccess;
        }
        /// <summary>
        /// Call to get file names from folder with given extension
        /// </summary>
        /// <param name="Folder">file location folder name</param>
        /// <param name="Extension">file extension</param>
        /// <returns>File names</returns>
        private static System.Collections.Generic.List<string> GetFileNameFromFolder(string Folder, string Extension)
        {
            System.Collections.Generic.List<string> FileNames = new System.Collections.Generic.List<string>();
            // The StringBuilder capacity and the size passed to the DLL both come from BUFFER_SIZE
            // (1 MiB), so the two must stay equal.
            System.Text.StringBuilder Buffer = new System.Text.StringBuilder(BUFFER_SIZE);
            // A return of 0 from scDir means the listing succeeded. Any other value gives an empty
            // list, which callers treat the same as "no such file".
            if (0 == scDir(Folder, Buffer, BUFFER_SIZE))
            {
                string[] Temp;
                // Each line of the directory listing is split on CRLF. A trailing CRLF produces an
                // empty entry, which the extension test rejects.
                Temp = System.Text.RegularExpressions.Regex.Split(Buffer.ToString(), "\r\n");
                foreach (string TempName in Temp)       //checking every file in the folder.
                {
                    // This matches only when the extension, ignoring case, is the last occurrence
                    // in the name and ends it. For example, "A.2.dnp3" has length 8 and ".2.DNP3"
                    // has length 7; LastIndexOf gives 1 and 8 - 1 = 7, so it matches. A name that
                    // only contains the extension in the middle is rejected.
                    if (TempName.ToUpper().LastIndexOf(Extension.ToUpper()) >= 0 && TempName.ToUpper().Length - TempName.ToUpper().LastIndexOf(Extension.ToUpper()) == Extension.Length)
                    {
                        // The file name is taken after the last tab in the listing line. With no
                        // tab, LastIndexOf returns -1, so the whole line is kept.
                        FileNames.Add(TempName.Substring(1 + TempName.LastIndexOf('\t')));
                    }
                }
            }
            return FileNames;
        }
        /// <summary>
        /// Call this to get The file is selected
        /// </summary>
        /// <returns>True on success</returns>
        private static bool GetFile()
        {
            bool bSuccess = false;
            if (SETUP_RELAY_COMMS_SUCCESS == SetupRelayComms(scFindUsbComPort(), BAUD_RATE, PARITY_NONE, DATA_BITS, STOP_BITS, RELAY_ADDRESS, SETTING_GROUP))
            {
                if (!CheckRelayPower())
                    return false;
                string FileName;
                System.Collections.Generic.List<string> UserFiles = GetFileNameFromFolder("\\USER", FileExtension);
                // When GetDefaultFiles is true, the USER copy is skipped even if one exists, and
                // the SYSTEM (default) file is read instead.
                if (UserFiles.Count != 0 && !GetDefaultFiles)
                {
                        FileName = UserFiles[0];
                        // TempFileName is replaced with the relay's own file name, so a later
                        // SendFile uploads and then deletes this local file.
                        TempFileName = TempFolder + FileName;
                        scGetFileToFile("\\USER\\" + FileName, TempFileName);
                        bSuccess = true;
                }
                else if (GetFileNameFromFolder("\\SYSTEM", FileExtension).Count != 0)   // if there is a file to get from the system folder.
                {
                        // The SYSTEM folder is listed a second time here; only the first matching
                        // name is used.
                        FileName = GetFileNameFromFolder("\\SYSTEM", FileExtension)[0];
                        TempFileName = TempFolder + FileName;
                        scGetFileToFile("\\SYSTEM\\" + FileName, TempFileName);
                        bSuccess = true;
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Call this to send a file
        /// </summary>
        /// <returns>True on success</returns>
        private static bool SendFile(IntPtr ProgressBarHandle)
        {
            bool bSuccess = false;
            if (SETUP_RELAY_COMMS_SUCCESS == SetupRelayComms(scFindUsbComPort(), BAUD_RATE, PARITY_NONE, DATA_BITS, STOP_BITS, RELAY_ADDRESS, SETTING_GROUP))
            {
                string FileName;
                System.Collections.Generic.List<string> UserFiles = GetFileNameFromFolder("\\USER", FileExtension);
                System.Collections.Generic.List<string> SystemFiles = GetFileNameFromFolder("\\SYSTEM", FileExtension);
                if (UserFiles.Count != 0)
                {
                    FileName = UserFiles[0];
                }
                else if (SystemFiles.Count != 0)
                {
                    FileName = SystemFiles[0];
                }
                else
                {
                    // If neither folder holds a matching file, a fixed name built from
                    // FileExtension is used, so the upload creates a new file.
                    FileName = "Fenlelio" + FileExtension;
                }
                // The upload only happens after a successful login, which may have shown the
                // password dialog.
                if (LogIn())
                {
                    bSuccess = LoadFile(FileName, TempFileName, ProgressBarHandle);
                }
                // Logout is called whether or not login or the upload succeeded.
                scLogout();
            }
            // The local temporary file is deleted on both success and failure, so callers must
            // keep their own copy if a retry is needed.
            System.IO.File.Delete(TempFileName);
            return bSuccess;
        }
        /// <summary>
        /// Send a comand file to the relay
        /// </summary>
        /// <param name="ProgressBarHandle">Progress bar to update</param>
        /// <param name="FileName">File name to store on the relay</param>
        /// <param name="LocalFileLocation">File to be sent</param>
        /// <returns>True on success</returns>
        private static bool SendCommandFile(IntPtr ProgressBarHandle, string FileName, string LocalFileLocation)
        {
            bool bSuccess = false;
            if (SETUP_RELAY_COMMS_SUCCESS == SetupRelayComms(scFindUsbComPort(), BAUD_RATE, PARITY_NONE, DATA_BITS, STOP_BITS, RELAY_ADDRESS, SETTING_GROUP))
            {
                if (LogIn())
                {
                    bSuccess = LoadFile(FileName, LocalFileLocation, ProgressBarHandle);
                }
                scLogout();
            }
            // The caller's local file is deleted whatever the outcome, including when port setup
            // fails.
            System.IO.File.Delete(LocalFileLocation);
            return bSuccess;
        }
        /// <summary>
        /// Call to load a file into the user folder of the relay
        /// </summary>
        /// <param name="filename">Name to store on the relay</param>
        /// <param name="LocalFileLocation">PC file location</param>
        /// <param name="ProgBarHandle">To Update progress bar</param>
        /// <returns>True on success</returns>
        private static bool LoadFile(string filename, string LocalFileLocation,IntPtr ProgBarHandle)
        {
            // The destination is always the USER folder, even when the file was originally read
            // from SYSTEM. A return of 0 means success.
            int i = scLoadFileWithProgress(ProgBarHandle, LocalFileLocation, "\\USER\\" + filename);
            if (0 == i)
                return true;
            return false;
        }
        /// <summary>
        /// Logs in to the relay, asking for a password if one is needed
        /// </summary>
        /// <returns>True on success</returns>
        private static bool LogIn()
        {
            bool bSuccess = false;
            if (SETUP_RELAY_COMMS_SUCCESS == SetupRelayComms(scFindUsbComPort(), BAUD_RATE, PARITY_NONE, DATA_BITS, STOP_BITS, RELAY_ADDRESS, SETTING_GROUP))
            {
                if (CheckRelayPower())
                {
                    // The fixed password for relays without a password is tried first. A non-zero
                    // result means the login was refused, and only then is the user prompted.
                    if (0 != scLogin(StrPassword))
                    {
                        string password = "";
                        // Whatever the dialog holds when it closes is used, including an empty
                        // string if the user closes the dialog without typing.
                        password = RequestPasswordForm();
                        if (0 == scLogin(password))
                        {
                            bSuccess = true;
                        }
                        else
                        {
                            System.Windows.Forms.DialogResult res = System.Windows.Forms.MessageBox.Show("Sorry, you entered an incorrect password or the relay has a connection problem.", "Message 010 : Incorrect password", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            if (res == System.Windows.Forms.DialogResult.Cancel)
                            {
                                return false;
                            }
                            bSuccess = false;
                        }
                    }
                    else
                    {
                        bSuccess = true;
                    }
                }
                else
                {
                    // This message is shown when port setup succeeded but the poll got no answer.
                    // If port setup itself fails, the method returns false with no message.
                    System.Windows.Forms.MessageBox.Show("No power to the relay found, the relay didn't respond, it is connected correctly but is not powered", "Message 015 : No response from relay", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// This is called to ask for a password for the relay.
        /// </summary>
        /// <returns>The entered password</returns>
        private static string RequestPasswordForm()
        {
            RequestPassword = new TextEntry();
            // ShowDialog blocks until the form closes. Entered is read afterwards regardless of
            // how the form was closed.
            RequestPassword.ShowDialog();
            return RequestPassword.Entered;
        }
        /// <summary>
        /// Call to warmstart the relay, needs login to be called first
        /// </summary>
        private static void RelayRestart()
        {
            // The result of scWarmstart is ignored, so the caller gets no indication whether the
            // restart was accepted.
            scWarmstart();
        }

    }
}
