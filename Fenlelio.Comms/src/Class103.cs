using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Fenlelio.Settings;
using Fenlelio.Settings.SettingTypes;
using Fenlelio.Comms.Utils;

namespace Fenlelio.Comms
{
    /// <summary>
    /// Abstract base class for IEC 60870-5-103 communication with relays
    /// </summary>
    public abstract partial class Class103
    {
        /// <summary>
        /// Result of a command.
        /// </summary>
        public enum eCommandResult
        {
            /// <summary>Successful completion</summary>
            Success,
            /// <summary>Unknown failure in communication or decoding (in which case the Exception will describe the specific cause)</summary>
            UnknownFailure,
            /// <summary>Command failed</summary>
            CommandFailure,
            /// <summary>Invalid parameter</summary>
            ParameterFailure,
            /// <summary>No login</summary>
            NoLoginFailure,
            /// <summary>Failed to open/close connection or read/write port</summary>
            ConnectionFailure,
            /// <summary>Data decoding failure</summary>
            DecodingFailure
        };

        /// <summary>
        /// Restart types available
        /// </summary>
        public enum eRestartType
        {
            /// <summary>Restart</summary>
            Restart,        
            /// <summary>Warmstart</summary>
            Warmstart
        };

        #region Definitions

        /// <summary>System info key for the relay type</summary>
        public const string DeviceInfoField_RelayType = "Relay Type";
        /// <summary>System info key for the software revision</summary>
        public const string DeviceInfoField_SoftwareRevision = "Software Revision";
        /// <summary>System info key for the boot block revision</summary>
        public const string DeviceInfoField_BootBlockRevision = "Boot Block Revision";
        /// <summary>System info key for the configuration</summary>
        public const string DeviceInfoField_Configuration = "Configuration";
        /// <summary>System info key for the user information</summary>
        public const string DeviceInfoField_UserInformation = "User Information";
        /// <summary>System info key for the MLFB</summary>
        public const string DeviceInfoField_MLFB = "MLFB";
        /// <summary>System info key for the serial number</summary>
        public const string DeviceInfoField_SerialNumber = "Serial Number";

        /// <summary>
        /// Control field bits. RES, PRM, FCB and FCV apply to primary-to-secondary frames. ACD and
        /// DFC reuse the 0x20 and 0x10 positions in secondary replies.
        /// </summary>
        private const byte RES = 128;
        private const byte PRM = 64;
        private const byte FCB = 32;
        private const byte FCV = 16;
        private const byte ACD = 32;
        private const byte DFC = 16;

        /// <summary>
        /// Primary function codes, carried in the low nibble of the control byte.
        /// </summary>
        private const byte RESCUN = 0;
        private const byte DACONF = 3;
        private const byte DANOCF = 4;
        private const byte RESFCB = 7;
        private const byte LNKREQ = 9;
        private const byte CL1REQ = 10;
        private const byte CL2REQ = 11;

        /// <summary>
        /// Secondary reply function codes, carried in the low nibble of the reply control byte.
        /// </summary>
        private const byte POCONF = 0;
        private const byte NECONF = 1;
        private const byte PODATA = 8;
        private const byte NEDATA = 9;
        private const byte LINKOK = 11;
        private const byte LINKNF = 14;
        private const byte LINKNI = 15;

        /// <summary>
        /// Payload bytes per Cyteno fragment. With the one marker byte, two link bytes and six
        /// framing bytes, a frame stays within MAX_FRAME_SIZE.
        /// </summary>
        private const int MAX_CYTENO_DATA = 246;
        private const int MAX_FRAME_SIZE = 256;
        private const int MAX_ADDRESSES = 256;

        /// <summary>
        /// The first ASDU byte marks a Cyteno fragment. 255 ends a message, 254 says more follow,
        /// and 253 is also treated as an end by HandleNonCytenoAsdu.
        /// </summary>
        private const int ASDU_CYTENO_LAST = 255;
        private const int ASDU_CYTENO_SEGMENT = 254;
        private const int ASDU_CYTENO_TERMINATE = 253;
        #endregion

        /// <summary>Delegate used to pass progress updates</summary>
        public delegate void ProgressUpdateEventHandle(object Sender, 
            CommsProgressEventArgs EventArgs);
        /// <summary>Event used to pass progress updates</summary>
        public event ProgressUpdateEventHandle ProgressUpdateEvent;
        private void OnProgressUpdateEvent(CommsProgressEventArgs EventArgs)
        {
            if(null != ProgressUpdateEvent)
                ProgressUpdateEvent(this, EventArgs);
        }

        /// <summary>Delegate used to pass a spontaneous event, as Items/EventA XML</summary>
        public delegate void EventReceivedUpdateEventHandle(object Sender, string Event);
        /// <summary>Event used to pass spontaneous events</summary>
        public event EventReceivedUpdateEventHandle EventReceivedUpdateEvent;

        /// <summary>Delegate used to pass receive data progress updates</summary>
        public delegate void ReceiveDataProgressUpdateEventHandle(object Sender,
            CommsProgressEventArgs EventArgs);
        /// <summary>Event used to pass receive data progress updates.
        /// Used if the total length to be received can be determined, and so progress 
        /// can be shown, e.g. for file transfer</summary>
        public event ReceiveDataProgressUpdateEventHandle ReceiveDataProgressUpdateEvent;
        private void OnReceiveDataProgressUpdateEvent(CommsProgressEventArgs EventArgs)
        {
            if(null != ReceiveDataProgressUpdateEvent)
                ReceiveDataProgressUpdateEvent(this, EventArgs);
        }

        /// <summary>
        /// Current FCB bit (0 or FCB) for each link address 0-255, indexed by the station address.
        /// Reset commands set it to FCB; each FCV frame then toggles it.
        /// </summary>
        private byte[] _FCB = new byte[MAX_ADDRESSES];

        #region Timeout and Retry management
        TimeSpan m_TimeoutPeriod = new TimeSpan(0, 0, 0, 1, 0);
        /// <summary>Period to wait for a response from the relay</summary>
        public TimeSpan TimeoutPeriod
        {
            get
            {
                return m_TimeoutPeriod;
            }
            set
            {
                m_TimeoutPeriod = value;
            }
        }

        int m_NumberOfAttempts = 10;
        /// <summary>
        /// Number of attempts to send/decode for each command
        /// </summary>
        public int NumberOfAttempts
        {
            get
            {
                return m_NumberOfAttempts;
            }
            set
            {
                m_NumberOfAttempts = value;
            }
        }

        byte m_StationAddress = 0;
        /// <summary>
        /// Station address identifying the station we are currently communicating with
        /// Should be in the range 0-254.  0xFF = broadcast.
        /// </summary>
        public byte StationAddress
        {
            get
            {
                return m_StationAddress;
            }
            set
            {
                m_StationAddress = value;
            }
        }

        string m_Password = "NONE";
        /// <summary>
        /// Password for Login (only used if the login methods are not explicitly invoked)
        /// </summary>
        public string Password
        {
            get
            {
                return m_Password;
            }
            set
            {
                m_Password = value;
            }
        }

        bool m_ExpectBulkSettingsCommit = true;
        /// <summary>
        /// Indicator if bulk settings changes will be committed at the completion of the bulk operation
        /// </summary>
        public bool ExpectBulkSettingsCommit
        {
            get
            {
                return m_ExpectBulkSettingsCommit;
            }
            set
            {
                m_ExpectBulkSettingsCommit = value;
            }
        }

        /// <summary>
        /// Semaphore with one slot. It lets only one thread at a time, across all instances, enter
        /// the native decompressor.
        /// </summary>
        static Semaphore s_PrinoroUcRunUnCompressorPool;
        static Class103()
        {
            int poolSize = 1;
            // The semaphore is created with no free slots and then released to poolSize, so it
            // starts fully available.
            s_PrinoroUcRunUnCompressorPool = new Semaphore(0, poolSize);
            s_PrinoroUcRunUnCompressorPool.Release(poolSize);
        }

        [DllImport("PrinoroUc.dll")]
        public static extern int PrinoroUcRunUnCompressor(
                byte[] bData,
                int iLength,
                int iMax);

        #endregion

        #region File Handling Methods

        /// <summary>
        /// Load a file to the relay
        /// </summary>
        /// <param name="FileToSend">Handle of file to send</param>
        /// <param name="Destination">Destination name on target relay</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult LoadFile(Stream FileToSend, string Destination)
        {
            // Login, transfer and logout run on one connection. Logout is sent whatever the
            // result, and only the transfer result is returned.
            eCommandResult Ret = eCommandResult.UnknownFailure;

            Ret = OpenConnectionAndReset();

            if (Ret == eCommandResult.Success) { Ret = Command_PW(m_Password); }
            if (Ret == eCommandResult.Success) { Ret = Command_LOADEX(FileToSend, Destination); }
            Command_LO();      //don't care about unsuccessful return...

            CloseConnection();

            return Ret;
        }

        /// <summary>
        /// Load a file to the relay
        /// </summary>
        /// <param name="Source">Name of file to send</param>
        /// <param name="Destination">Destination name on target relay</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult LoadFile(String Source, String Destination)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            
            // First check if the filename and path are such that we should be using the CSettingsFile construct

            string GroupPath = @"^\\user\\group(\d+).rsf2$";
            Regex reGroupPath = new Regex(GroupPath, RegexOptions.IgnoreCase);
            Match matchGroupPath = reGroupPath.Match(Destination);

            if (File.Exists(Source))
            {
                if (matchGroupPath.Success)
                {
                    // Destination matches \user\groupX.rsf2
                    // Open file as a CSettingsFile, and call LoadFile(CSettingsFile SettingsFile, uint Group)
                    uint Group = Convert.ToUInt16(matchGroupPath.Groups[1].Value);
                    CSettingsFile SettingsFile = new CSettingsFile(Source, ".");
                    retval = LoadFile(SettingsFile, Group);
                }
                else
                {
                    // Destination doesn't match \user\groupX.rsf2, send raw file to device
                    FileStream FileToSend = new FileStream(Source, FileMode.Open);
                    retval = LoadFile(FileToSend, Destination);
                    FileToSend.Close();
                }
            }

            return retval;
        }

        /// <summary>
        /// Load a CSettingsFile (.rsf2 or .rio text settings file) to the connected relay.
        /// </summary>
        /// <param name="SettingsFile">.rsf2, .rio or .rsf1 file</param>
        /// <param name="Group">The destination settings group</param>
        /// <returns>Success or description of failure</returns>
        public Class103.eCommandResult LoadFile(CSettingsFile SettingsFile, uint Group)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = OpenConnectionAndReset();

            if (retval == eCommandResult.Success) { retval = Command_PW(m_Password); }
            if (retval == eCommandResult.Success) { retval = Command_ChangeSettings(SettingsFile, Group); }
            Command_LO();      //don't care about unsuccessful return...

            CloseConnection();

            return retval;
        }

        /// <summary>
        /// Retrieve a file from the relay
        /// </summary>
        /// <param name="DevicePath">Source name on target device</param>
        /// <param name="FileContents">Out parameter for the contents of the file if the command is successful</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetFile(string DevicePath, out byte[] FileContents)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = OpenConnectionAndReset();

            if (retval == eCommandResult.Success)
            {
                retval = Command_TYPE(DevicePath, out FileContents);
            }
            else
            {
                FileContents = new byte[0]; //Return empty byte array
            }

            CloseConnection();

            return retval;
        }

        #endregion

        #region IEC 60870-5-103 Command Methods

        /// <summary>
        /// Login
        /// </summary>
        /// <param name="Password">Password to log in with</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Login(string Password)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = OpenConnectionAndReset();

            if (retval == eCommandResult.Success) { retval = Command_PW(Password); }
            CloseConnection();

            return retval;
        }

        /// <summary>
        /// Logout
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Logout()
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = OpenConnectionAndReset();

            if (retval == eCommandResult.Success) { retval = Command_LO(); }
            CloseConnection();

            return retval;
        }

        /// <summary>
        /// Close an output relay
        /// </summary>
        /// <param name="RelayNumber">Relay Number</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult CloseOutputRelay(int RelayNumber)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = OpenConnectionAndReset();

            if (retval == eCommandResult.Success) { retval = Command_PW(m_Password); }
            if (retval == eCommandResult.Success) { retval = Command_SO(RelayNumber); }
            if (retval == eCommandResult.Success) { retval = Command_CO(RelayNumber); }
            Command_LO();      //don't care about unsuccessful return...

            CloseConnection();

            return retval;
        }

        /// <summary>
        /// Retrieve information about measurands
        /// </summary>
        /// <param name="Measurand">List of Measurands and their attributes - on success only</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetInformationAboutMeasurand(out List<MeasurandDefinition> Measurand)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;
            Measurand = null;

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success)
            {
                bRet = Command_IM(out Response);
            }
            if (bRet == eCommandResult.Success)
            {
                string[] MeasurandEntries = Encoding.ASCII.GetString(Response).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Measurand = new List<MeasurandDefinition>();
                foreach (string MeasurandEntry in MeasurandEntries)
                {
                    string[] SplitEntry = MeasurandEntry.Split(',');
                    // 0,Ia,3,0
                    Measurand.Add(new MeasurandDefinition(int.Parse(SplitEntry[0]), SplitEntry[1], SplitEntry[2], uint.Parse(SplitEntry[3])));
                }
            }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Interpret a Measurand number (e.g. 0) as its textual representation (e.g. Va)
        /// </summary>
        /// <param name="MeasurandNumber">Measurand number from typically (but not always) the most recent waveform capture</param>
        /// <param name="Measurand">Measurand name for this relay</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetMeasurand(int MeasurandNumber, out string Measurand)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;
            Measurand = "";

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success)
            {
                bRet = Command_SM(MeasurandNumber, out Response);

                // Bytes 160 and 223 are turned into spaces before the ASCII decode. Other bytes
                // above 127 come out as '?'.
                for (int iIndex = 0; iIndex < Response.Length; iIndex++)
                {
                    // Check this is a valid ASCII character
                    if (Response[iIndex] > 127)
                    {
                        switch (Response[iIndex])
                        {
                            case 160:
                            case 223:
                            
                                Response[iIndex] = 32; // treat as space
                                break;

                            default:
                                break;
                        }
                    }
                }

                Measurand = Encoding.ASCII.GetString(Response);
            }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Clear notification outputs
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult ResetFlags()
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success) { bRet = Command_PW(m_Password); }
            if (bRet == eCommandResult.Success) { bRet = Command_RF(out Response); }
            Command_LO();      //don't care about unsuccessful return...

            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Retrieve information about general commands and supported device functions
        /// </summary>
        /// <param name="DeviceTypes">Device function types - on success only</param>
        /// <param name="Commands">Supported commands - on success only</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetInformationAboutGeneralCommands(out List<int> DeviceTypes, out List<CommandDefinition> Commands)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;
            DeviceTypes = null;
            Commands = null;

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success)
            {
                bRet = Command_IG(out Response);
            }
            if (bRet == eCommandResult.Success)
            {
                string[] Entries = Encoding.ASCII.GetString(Response).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                string[] DeviceEntries = Entries[0].Split(',');
                DeviceTypes = new List<int>();
                foreach (string DeviceEntry in DeviceEntries)
                {
                    // 115,120,121,122,123,126,127
                    DeviceTypes.Add(int.Parse(DeviceEntry));

                }

                Commands = new List<CommandDefinition>();
                for (int i = 1; i < Entries.Length; i++)
                {
                    string[] CommandEntries = Entries[i].Split(',');
                    Commands.Add(new CommandDefinition(byte.Parse(CommandEntries[1]), byte.Parse(CommandEntries[2]), CommandEntries[0], (2 == int.Parse(CommandEntries[3]))));
                }
            }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Retrieve list of faults from Disturbance Records
        /// </summary>
        /// <param name="Faults">List of Faults - on success only</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetFaults(out List<string> Faults)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;
            Faults = null;

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success)
            {
                bRet = Command_SF(out Response);
            }
            if (bRet == eCommandResult.Success)
            {
                Faults = new List<string>();
                string[] FaultEntries = Encoding.ASCII.GetString(Response).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Faults.AddRange(FaultEntries);
            }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Retrieve GUB Size
        /// </summary>
        /// <param name="GUBSize">GUB size - on success only</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetGUBS(out int GUBSize)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;
            GUBSize = 0;

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success)
            {
                bRet = Command_GUBS(out Response);
            }
            if (bRet == eCommandResult.Success)
            {
                GUBSize = int.Parse(Encoding.ASCII.GetString(Response));
            }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Retrieve supported commands from HELP command
        /// </summary>
        /// <param name="Help">String of supported commands</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetHelp(out string Help)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;
            Help = "";

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success)
            {
                bRet = Command_HELP(out Response);
            }
            if (bRet == eCommandResult.Success)
            {
                Help = Encoding.ASCII.GetString(Response);
            }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Clear Data logger
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult ResetDataLogger()
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success) { bRet = Command_PW(m_Password); }
            if (bRet == eCommandResult.Success) { bRet = Command_RDL(out Response); }
            Command_LO();      //don't care about unsuccessful return...

            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Retrieve Number of points in Data Logger
        /// </summary>
        /// <param name="NumPoints">Number of points - on success only</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetDataLoggerNumberPoints(out int NumPoints)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;
            NumPoints = 0;

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success)
            {
                bRet = Command_NDL(out Response);
            }
            if (bRet == eCommandResult.Success)
            {
                NumPoints = int.Parse(Encoding.ASCII.GetString(Response));
            }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Retrieve selection in data logger
        /// </summary>
        /// <param name="DataLog">Data Log - on success only</param>
        /// <param name="FirstPoint">First point to retrieve</param>
        /// <param name="LastPoint">Last point to retrieve</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetDataLog(out List<string> DataLog, int FirstPoint, int LastPoint)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;
            DataLog = null;

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success)
            {
                bRet = Command_TDL(out Response, FirstPoint, LastPoint);
            }
            if (bRet == eCommandResult.Success)
            {
                string[] EventEntries = Encoding.ASCII.GetString(Response).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                DataLog = new List<string>();
                DataLog.AddRange(EventEntries);
            }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Retrieve selection in data logger
        /// </summary>
        /// <param name="DataLog">Data Log - on success only</param>
        /// <param name="FirstPoint">First point to retrieve</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetDataLog(out List<string> DataLog, int FirstPoint)
        {
            return GetDataLog(out DataLog, FirstPoint, 0);
        }
        /// <summary>
        /// Retrieve all points in data logger
        /// </summary>
        /// <param name="DataLog">Data Log - on success only</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetDataLog(out List<string> DataLog)
        {
            return GetDataLog(out DataLog, 0, 0);
        }

        /// <summary>
        /// Clear event buffer
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult ResetEvents()
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success) { bRet = Command_PW(m_Password); }
            if (bRet == eCommandResult.Success) { bRet = Command_RE(out Response); }
            Command_LO();      //don't care about unsuccessful return...

            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Retrieve information about event indications
        /// </summary>
        /// <param name="ListEvents">List of available events - on success only</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetInformationAboutEvents(out List<EventDescription> ListEvents)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;

            bRet = OpenConnectionAndReset();
            ListEvents = new List<EventDescription>();

            if (bRet == eCommandResult.Success)
            {
                bRet = Command_XIE(out Response);
            }
            if (bRet == eCommandResult.Success)
            {
                string[] EventEntries = Encoding.ASCII.GetString(Response).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string EventEntry in EventEntries)
                {
                    string[] SplitEntry = EventEntry.Split(',');
                    // 640,2,0,Line Isolate Manual SVR : Time-sync Source
                    if (SplitEntry[0].StartsWith("#") && (2 == SplitEntry.Length))
                    {
                        ListEvents.Add(new EventDescription(int.Parse(SplitEntry[0].Substring(1)), (-1), false, SplitEntry[1]));
                    }
                    else if (4 == SplitEntry.Length)
                    {
                        ListEvents.Add(new EventDescription(int.Parse(SplitEntry[0]), int.Parse(SplitEntry[1]), 
                            (int.Parse(SplitEntry[2]) == 0) ? true : false, SplitEntry[3]));
                    }
                }
            }
            else
            {
                bRet = Command_IE(out Response);
                if (bRet == eCommandResult.Success)
                {
                    string[] EventEntries = Encoding.ASCII.GetString(Response).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string EventEntry in EventEntries)
                    {
                        string[] SplitEntry = EventEntry.Split(',');
                        if (3 == SplitEntry.Length)
                        {
                            // The IE form gives FUN as an index; 160 + index*4 turns it into a
                            // function type. For example, index 1 gives 164.
                            ListEvents.Add(new EventDescription((160 + int.Parse(SplitEntry[2]) * 4), int.Parse(SplitEntry[1]),
                                false, SplitEntry[0]));
                        }
                        else if (4 == SplitEntry.Length)
                        {
                            ListEvents.Add(new EventDescription((160 + int.Parse(SplitEntry[2]) * 4), int.Parse(SplitEntry[1]),
                                (int.Parse(SplitEntry[3]) == 0) ? true : false, SplitEntry[0]));
                        }
                    }
                }
            }

            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Output events as HTML to file
        /// </summary>
        /// <param name="FileName">File to contain the output</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetEventsHTML(string FileName)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            List<EventDescription> EventDescriptions = null;
            List<EventState> Events = null;
            Dictionary<string, string> SystemInfo = null;

            bRet = GetSystemInfo(out SystemInfo);
            if (bRet == eCommandResult.Success)
            {
                bRet = GetInformationAboutEvents(out EventDescriptions);
            }
            if (bRet == eCommandResult.Success)
            {
                bRet = GetEvents(out Events);
            }
            if (bRet == eCommandResult.Success)
            {
                using (FileStream OutputFile = new FileStream(FileName, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter writer = new StreamWriter(OutputFile))
                    {
                        writer.WriteLine("<html>");
                        writer.WriteLine("  <head>");
                        writer.WriteLine("  <title>Events List</title>");
                        writer.WriteLine("  </head>");
                        writer.WriteLine("  <body>");
                        writer.WriteLine("    <table>");

                        foreach (KeyValuePair<string, string> item in SystemInfo)
                        {
                            writer.WriteLine("    <tr><td>"+item.Key+"</td><td>"+item.Value+"</td></tr>");
                        }
                        writer.WriteLine("    </table>");
                        writer.WriteLine(@"    <table border=""1"">");
                        writer.WriteLine(@"      <td>Date</td><td>Time</td><td>FUN</td><td>INF</td><td>State Code</td><td>State</td><td>Description</td>");
                        foreach (EventState State in Events)
                        {
                            writer.WriteLine("    <tr>");
                            writer.Write(@"      <td>" + State.Years.ToString((State.Years < 100) ? "D2" : "D4") + @"/" + State.Months.ToString("D2") + @"/" + State.Days.ToString("D2") + @"</td>");
                            // ms holds milliseconds within the minute, so 12345 prints as 12.345.
                            writer.Write(@"      <td>" + State.Hours.ToString("D2") + @":" + State.Mins.ToString("D2") + @":" + (State.ms / 1000).ToString("D2") + @"." + (State.ms % 1000).ToString("D3") + @"</td>");
                            writer.Write(@"      <td>" + State.FUN + @"</td>");
                            writer.Write(@"      <td>" + State.INF + @"</td>");
                            writer.Write(@"      <td>" + State.State + @"</td>");
                            writer.Write(@"      <td>" + GetStateAsText(State.State) + @"</td>");
                            writer.Write(@"      <td>" + GetEventAsText(EventDescriptions,State.FUN,State.INF)+ @"</td>");
                            writer.WriteLine("    </tr>");
                        }
                        writer.WriteLine("    </table>");
                        writer.WriteLine("  </body>");
                        writer.WriteLine("</html>");
                        writer.Close();
                    }
                    OutputFile.Close();
                }
            }
            return bRet;
        }

        /// <summary>
        /// Retrieve list of available events
        /// </summary>
        /// <param name="ListEvents">List of events - on success only</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetEvents(out List<EventState> ListEvents)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;

            bRet = OpenConnectionAndReset();
            ListEvents = null;

            if (bRet == eCommandResult.Success)
            {
                bRet = Command_XSE(out Response);
            }
            if (bRet == eCommandResult.Success)
            {
                ListEvents = DecodeEvents(Response,true);
            }
            else
            {
                bRet = Command_SE(out Response);
                if (bRet == eCommandResult.Success)
                {
                    ListEvents = DecodeEvents(Response, false);
                }
            }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Retrieve specified records in COMTRADE format for writing to a file
        /// </summary>
        /// <param name="RecordNumber">Record number</param>
        /// <param name="FileName">File to contain the output</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetWaveformRecordToComtradeFile(int RecordNumber, string FileName)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;
            Dictionary<string, string> SystemInfo = null;

            bRet = OpenConnectionAndReset();

            // We need to gather some info about the relay before trying to extract any disturbance records
            if (bRet == eCommandResult.Success)
            {
                bRet = Command_GetSystemInfo(out SystemInfo);
            }
            if (bRet == eCommandResult.Success)
            {
                bRet = Command_XSD(RecordNumber, out Response);
                // The extended record request is tried first, then the older SD form.
                if (bRet!=eCommandResult.Success)
                {
                    bRet = Command_SD(RecordNumber, out Response);
                }
            }            
            if (bRet == eCommandResult.Success)
            {
                bRet = ProcessComtradeDataToFile(Response, FileName, SystemInfo);
            }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Trigger waveform record
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult TriggerWaveformRecord()
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success) { bRet = Command_PW(m_Password); }
            if (bRet == eCommandResult.Success) { bRet = Command_TS(out Response); }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Reset waveform record
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult ResetWaveformRecord()
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success){bRet = Command_PW(m_Password);}
            if (bRet == eCommandResult.Success){bRet = Command_RS(out Response);}
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Retrieve data dictionary
        /// </summary>
        /// <param name="DataDictionary">Key/Value pairs showing data id and text for each</param>
        /// <returns>Success or reason for failure</returns>
        public Class103.eCommandResult GetDataDictionary(out Dictionary<int, string> DataDictionary)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            byte[] Response = null;
            DataDictionary = new Dictionary<int, string>();

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success)
            {
                bRet = Command_DD(out Response);

                if (bRet == eCommandResult.Success)
                {
                    string[] DataDictionaryLines = Encoding.ASCII.GetString(Response, 0, Response.Length).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string DataDictionaryLine in DataDictionaryLines)
                    {
                        // Each line is keyed by the number in front of its first '.'. A repeated
                        // number throws.
                        DataDictionary.Add(int.Parse(DataDictionaryLine.Split('.')[0]), DataDictionaryLine);
                    }
                }
            }

            CloseConnection();

            return bRet;
        }

        #endregion

        #region Legacy
        /// <summary>
        /// Login
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public Class103.eCommandResult Login()
        {
            return Login(m_Password);
        }

        /// <summary>
        /// Retrieve System Info
        /// </summary>
        /// <param name="SystemInfo">Key/Value Pairs describing the relay</param>
        /// <returns>Success or reason for failure</returns>
        public Class103.eCommandResult GetSystemInfo(out Dictionary<string, string> SystemInfo)
        {
            eCommandResult bRet = Class103.eCommandResult.UnknownFailure;
            SystemInfo = new Dictionary<string, string>();

            bRet = OpenConnectionAndReset();

            if (bRet == Class103.eCommandResult.Success)
            {
                bRet=Command_GetSystemInfo(out SystemInfo);
            }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Retrieve the number of setting groups of the relay
        /// </summary>
        /// <param name="NumberOfGroups">Number of setting groups</param>
        /// <returns>Success or reason for failure</returns>
        public Class103.eCommandResult GetNumberOfSettingGroups(out int NumberOfGroups)
        {
            eCommandResult bRet = Class103.eCommandResult.UnknownFailure;
            NumberOfGroups = 0;

            bRet = OpenConnectionAndReset();

            if (bRet == Class103.eCommandResult.Success)
            {
                bRet = Command_GetNumberOfGroups(out NumberOfGroups);
            }
            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Read the settings of a group from the relay and save them as GroupN.rsf2
        /// </summary>
        /// <param name="GroupNumber">Setting group to read</param>
        /// <param name="SaveDirectory">Directory to save the file in</param>
        /// <returns>Success or reason for failure</returns>
        public Class103.eCommandResult GetRSF2File(int GroupNumber, string SaveDirectory)
        {
            eCommandResult retval = Class103.eCommandResult.UnknownFailure;
            int NumberOfGroups = 0;

            retval = OpenConnectionAndReset();

            if (retval == eCommandResult.Success) { retval = Command_GetNumberOfGroups(out NumberOfGroups); }
            if (retval == eCommandResult.Success)
            {
                // Groups are numbered from 1 to the count the relay reports. Anything outside that
                // range returns Success and writes no file.
                if ((GroupNumber <= NumberOfGroups) && (GroupNumber > 0))
                {
                    MemoryStream Rsf2Stream;
                    retval = Command_GetRSF2FileFromCacheOrDevice(out Rsf2Stream, GroupNumber);
                    if (retval == eCommandResult.Success)
                    {
                        try
                        {
                            string FileName = Path.Combine(SaveDirectory, String.Format("Group{0}.rsf2", GroupNumber));
                            FileStream OutputFile = new FileStream(FileName, FileMode.Create);
                            Rsf2Stream.WriteTo(OutputFile);
                            Rsf2Stream.Close();
                            OutputFile.Close();
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                            retval = eCommandResult.UnknownFailure;
                        }
                    }
                }
            }
            Command_LO();
            CloseConnection();

            return retval;
        }

        /// <summary>
        /// Read all setting groups from the relay and save them as a single RSF3 file
        /// </summary>
        /// <param name="FileName">File to save</param>
        /// <returns>Success or reason for failure</returns>
        public Class103.eCommandResult GetRSF3File(string FileName)
        {
            eCommandResult retval = Class103.eCommandResult.UnknownFailure;

            retval = OpenConnectionAndReset();

            if (retval == eCommandResult.Success)
            {
                MemoryStream Rsf3Stream;
                retval = Command_GetRSF3FileFromCacheOrDevice(out Rsf3Stream);
                if (retval == eCommandResult.Success)
                {
                    try
                    {
                        FileStream OutputFile = new FileStream(FileName, FileMode.Create);
                        Rsf3Stream.WriteTo(OutputFile);
                        Rsf3Stream.Close();
                        OutputFile.Close();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                        retval = eCommandResult.UnknownFailure;
                    }
                }
            }
            Command_LO();
            CloseConnection();

            return retval;
        }
        #endregion

#region Legacy Interface Methods
        /// <summary>
        /// Retrieve time and date from relay
        /// </summary>
        /// <param name="DeviceTime">Returns time and date from relay (on success only)</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetTime(out DateTime DeviceTime)
        {
            eCommandResult bRet = eCommandResult.UnknownFailure;
            DeviceTime = new DateTime();

            bRet = OpenConnectionAndReset();

            if (bRet == eCommandResult.Success)
            {
                bRet = Command_ST(out DeviceTime);
            }

            CloseConnection();

            return bRet;
        }

        /// <summary>
        /// Set Time
        /// </summary>
        /// <param name="NewDateTime">Set device clock to time and date</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult SetTime(DateTime NewDateTime)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = OpenConnectionAndReset();

            if (retval == Class103.eCommandResult.Success) { retval = Command_PW(m_Password); }
            if (retval == Class103.eCommandResult.Success) { retval = Command_AT(NewDateTime); }
            Command_LO();      //don't care about unsuccessful return...

            CloseConnection();

            return retval;
        }

        /// <summary>
        /// Set Synchronised Time
        /// </summary>
        /// <param name="NewDateTime">Device clock to time and date after 100ms to 3000ms has elapsed</param>
        /// <param name="Broadcast">Use broadcast address</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult SetSynchTime(DateTime NewDateTime, bool Broadcast)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            bool bSuccess = false;

            retval = OpenConnectionAndReset();

            if (retval == eCommandResult.Success)
            {
                // Milliseconds within the minute. For example, 42 s 250 ms gives 42250, which fits
                // a ushort because the maximum is 59999.
                ushort MSec = (ushort)(NewDateTime.Millisecond + (NewDateTime.Second * 1000));

                if (Broadcast)
                {
                    // Only the two-digit year is sent, e.g. 2024 becomes 24.
                    bSuccess = SendSynchronisedTime((byte)(NewDateTime.Year % 100), (byte)NewDateTime.Month, (byte)NewDateTime.Day, (byte)0, (byte)NewDateTime.Hour, (byte)NewDateTime.Minute, (ushort)MSec, NewDateTime.IsDaylightSavingTime());
                }
                else
                {
                    bSuccess = SendSynchronisedTime(m_StationAddress, (byte)(NewDateTime.Year % 100), (byte)NewDateTime.Month, (byte)NewDateTime.Day, (byte)0, (byte)NewDateTime.Hour, (byte)NewDateTime.Minute, (ushort)MSec, NewDateTime.IsDaylightSavingTime()); 
                }

                if (bSuccess)
                {
                    retval = eCommandResult.Success;
                }
            }

            CloseConnection();

            return retval;
        }

        /// <summary>
        /// Set Synchronised Time to .NET Current Time
        /// </summary>
        /// <param name="Broadcast">Use broadcast address</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult SetSynchTime(bool Broadcast) 
        {
            return SetSynchTime(DateTime.Now, Broadcast);
        }

        /// <summary>
        /// Set Time to .NET Current Time
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult SetTime()
        {
            return SetTime(DateTime.Now);
        }

        /// <summary>
        /// Retrieve directory listing
        /// </summary>
        /// <param name="Folder">Folder for directory listing</param>
        /// <param name="DirectoryListing">DIR return on success</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Dir(string Folder, out string DirectoryListing)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            DirectoryListing = String.Empty;

            retval = OpenConnectionAndReset();

            if (retval == eCommandResult.Success)
            {
                retval = Command_DIR(Folder, out DirectoryListing);
            }
            CloseConnection();

            return retval;
        }

        /// <summary>
        /// Retrieve a list of DirFileEntry objects from a requested directory on the relay.
        /// </summary>
        /// <param name="Folder">Folder on device to be retreived.</param>
        /// <param name="Entries">List of entries returned by the device.</param>
        /// <returns>Success or reason for failure.</returns>
        public eCommandResult Dir(string Folder, out List<DirFileEntry> Entries)
        {
            eCommandResult retval = Class103.eCommandResult.UnknownFailure;
            string dirResponse = String.Empty;
            Entries = new List<DirFileEntry>();

            retval = Dir(Folder, out dirResponse);
            if (retval == Class103.eCommandResult.Success)
            {
                Entries = DirFileEntry.EntryListFromDirString(dirResponse, Folder);
            }
            return retval;
        }

        /// <summary>
        /// Send Restart (Restart is a protected action (DOS 15633) - so we must login prior to issuing restart)
        /// </summary>
        /// <param name="RestartType"></param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Restart(eRestartType RestartType)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            // The timeout and attempt count are changed below for the restart itself, so the
            // caller's values are saved first.
            TimeSpan OriginalTimeout = m_TimeoutPeriod;
            int OriginalRetries = m_NumberOfAttempts;
            retval = OpenConnectionAndReset();
            if (retval == eCommandResult.Success)
            {
                retval = Command_PW(m_Password); //Login so that we have permission for a Restart
            }
            
            if (retval == Class103.eCommandResult.Success) 
            {
                // Save settings and timeout values.
                m_TimeoutPeriod = new TimeSpan(0,0,0,0,1); // Set the timout to the minimum value
                m_NumberOfAttempts = 1; // Set the attempts to the minimum value.

                switch (RestartType)
                {
                    case eRestartType.Warmstart:
                        retval = Command_WARMSTART();
                        break;
                    case eRestartType.Restart:
                    default:
                        retval = Command_RESTART();
                        break;
                }

                // Restore timout values.
                m_TimeoutPeriod = OriginalTimeout;
                m_NumberOfAttempts = OriginalRetries;

                // if we can't receive a response after issuing a restart 
                // the assumption is that the device is restarting.
                if (retval == eCommandResult.CommandFailure)
                {
                    retval = eCommandResult.Success;
                }
            }   
            CloseConnection();

            return retval;
        }

        /// <summary>
        /// Send Restart or more drastic WARMSTART which performs a total hardware reset implemented as a Reset Interrupt Service Routine, same as power on.
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Restart()
        {
            return Restart(eRestartType.Restart);
        }

        /// <summary>
        /// Delete File (Delete is a protected action (DOS 15633) - so we must login prior to issuing delete)
        /// </summary>
        /// <param name="DevicePath">Path or filename to delete</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult DeleteFile(string DevicePath)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = OpenConnectionAndReset();
            if (retval == eCommandResult.Success)
            {
                retval = Command_PW(m_Password); //So Login so that we have permission for a Delete
            }
            
            if (retval == Class103.eCommandResult.Success) 
            {
                retval = Command_DEL(DevicePath);
            }   

            Command_LO();      //don't care about unsuccessful return...

            CloseConnection();

            return retval;
        }

        /// <summary>
        /// Change the active setting group used operationally by the relay.
        /// The only acceptable parameter is the setting group number. 
        /// </summary>
        /// <param name="iGroup">Setting group number</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult ChangeSettingGroup(int iGroup)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = OpenConnectionAndReset();
            byte[] Response;
            if (retval == Class103.eCommandResult.Success) { retval = Command_PW(m_Password); }
            if (retval == eCommandResult.Success) { retval = Command_CG(iGroup, out Response); }

            CloseConnection();

            return retval;
        }

        /// <summary>
        /// Return the active setting group.
        /// </summary>
        /// <param name="ResponseString"></param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult GetActiveSettingGroup(out string ResponseString)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            byte[] Response = null;

            retval = OpenConnectionAndReset();
            ResponseString = "";
            if (retval == Class103.eCommandResult.Success) { retval = Command_SG(out Response); }
            if (retval == Class103.eCommandResult.Success)
            {
                ResponseString = Encoding.ASCII.GetString(Response);
            }
            CloseConnection();

            return retval;
        }

        /// <summary>
        /// Print a setting group
        /// </summary>
        /// <param name="iGroup"></param>
        /// <param name="ResponseString"></param>
        /// <returns></returns>
        public eCommandResult PrintSettingGroup(int iGroup, out string ResponseString)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            byte[] Response = null;

            retval = OpenConnectionAndReset();
            ResponseString = "";
            if (retval == Class103.eCommandResult.Success) { retval = Command_PS(iGroup, out Response); }
            if (retval == Class103.eCommandResult.Success)
            {
                ResponseString = Encoding.ASCII.GetString(Response);
            }
            CloseConnection();

            return retval;
        }


        public eCommandResult ChangeSetting( String MenuName, String SettingName , String SettingValue , int GroupNumber )
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            string[] SettingEntries = new string[0];
            MemoryStream settingStream = new MemoryStream();
            
            retval = OpenConnectionAndReset();
            if ( retval == eCommandResult.Success )
            {
                retval = Command_PW ( m_Password );
            }
            if ( retval == eCommandResult.Success )
            {
                retval = Command_GetRSF2FileFromCacheOrDevice(out settingStream);
            }
            if ( retval == eCommandResult.Success )
            {
                // convert the device settings into a settings file
                Fenlelio.Settings.CSettingsFile settingFile = new CSettingsFile((Stream)settingStream, ".", false, false);
                
                //Search for the requested setting
                CSettingBase Setting;
                if (settingFile.SettingsList.GetSetting( MenuName , SettingName , out Setting ))
                {
                    retval = Setting.SetValue(SettingValue, GroupNumber - 1) ? Command_ChangeSetting(GroupNumber, Setting) : eCommandResult.ParameterFailure;
                }
                else
                {
                    retval = eCommandResult.ParameterFailure;
                }
                Console.WriteLine(Setting);
                Console.WriteLine(settingFile);
            }
            Command_LO();
            CloseConnection();
            return retval;
        }

        /// <summary>
        /// 
        /// Command_ChangeSetting(int GroupNumber , CSettingBase Setting)
        /// 
        /// Change a single setting to the current value of CSettingBase.Value[GroupNumber-1]
        /// 
        /// </summary>
        /// <param name="GroupNumber">The group to change the setting in.</param>
        /// <param name="Setting">The Setting object that contains the value to change the remote unit to.</param>
        /// <returns></returns>
        public eCommandResult Command_ChangeSetting(int GroupNumber, CSettingBase Setting)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            MemoryStream SettingStream = new MemoryStream(1024);
            int iLength = 0;

            byte[] Command = new byte[MAX_FRAME_SIZE];

            // Build command 'US' + Group Number + Setting Address index.
            string FormatSettingCommand = String.Format("US{0}{1}{2}", 
                GroupNumber, 
                (Char)(Setting.Index & 0xFF),
                (Char)(Setting.Index >> 8));

            // Copy the US command and address.
            Encoding.GetEncoding(28591).GetBytes(FormatSettingCommand).CopyTo(Command,0);
            iLength += FormatSettingCommand.Length;

            // Write the setting value to the byte array.
            Setting.WriteValue(new BinaryWriter(SettingStream),GroupNumber - 1);

            // copy the setting value into the command.
            SettingStream.Seek(0, SeekOrigin.Begin);
            iLength += SettingStream.Read(Command, iLength, (int)SettingStream.Length);

            // Issue command
            retval = ExecuteCommand(Command, iLength+1);

            return retval;
        }

        public eCommandResult Command_ChangeSettings(CSettingsFile SettingsFile, uint Group)
        {
            eCommandResult Ret = eCommandResult.UnknownFailure;

            Ret = Command_ChangeSettings(SettingsFile, Group, 0, (uint)SettingsFile.SettingsList.Count, true);

            return Ret;
        }

        /// <summary>
        /// Read the RSF2 settings file of group 1 from the device.
        /// </summary>
        /// <param name="Rsf2Stream"></param>
        /// <returns></returns>
        public eCommandResult Command_GetRSF2FileFromCacheOrDevice(out MemoryStream Rsf2Stream)
        {
            return Command_GetRSF2FileFromCacheOrDevice(out Rsf2Stream, 1);
        }

        /// <summary>
        /// Read the RSF2 settings file of a group from the device.
        /// </summary>
        /// <param name="Rsf2Stream"></param>
        /// <param name="GroupNumber"></param>
        /// <returns></returns>
        public eCommandResult Command_GetRSF2FileFromCacheOrDevice(out MemoryStream Rsf2Stream, int GroupNumber)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            Dictionary<string, string> systemInfo;
            string newFileCRC = string.Empty;
            string type = string.Empty;
            string fromVersion = string.Empty;
            Rsf2Stream = null;
            retval = Command_GetSystemInfo(out systemInfo);
            if (retval == eCommandResult.Success)
            {
                type = systemInfo.ContainsKey(DeviceInfoField_RelayType) ? systemInfo[DeviceInfoField_RelayType] : string.Empty;
                fromVersion = systemInfo.ContainsKey(DeviceInfoField_SoftwareRevision) ? systemInfo[DeviceInfoField_SoftwareRevision] : string.Empty;
                retval = (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(fromVersion)) ? eCommandResult.Success : eCommandResult.UnknownFailure;
                newFileCRC = GetDeviceCRC(fromVersion);
            }
            else
            {
                return retval;
            }
            if (retval == eCommandResult.Success)
            {
                retval = Command_CreateRSF2FileFromDevice(GroupNumber, out Rsf2Stream);
            }
            return retval;
        }

        public eCommandResult Command_GetRSF3FileFromCacheOrDevice(out MemoryStream Rsf3Stream)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            Dictionary<string, string> systemInfo;
            string newFileCRC = string.Empty;
            string type = string.Empty;
            string fromVersion = string.Empty;
            Rsf3Stream = null;
            retval = Command_GetSystemInfo(out systemInfo);
            if (retval == eCommandResult.Success)
            {
                type = systemInfo.ContainsKey(DeviceInfoField_RelayType) ? systemInfo[DeviceInfoField_RelayType] : string.Empty;
                fromVersion = systemInfo.ContainsKey(DeviceInfoField_SoftwareRevision) ? systemInfo[DeviceInfoField_SoftwareRevision] : string.Empty;
                retval = (!string.IsNullOrEmpty(type) && !string.IsNullOrEmpty(fromVersion)) ? eCommandResult.Success : eCommandResult.UnknownFailure;
                newFileCRC = GetDeviceCRC(fromVersion);
            }
            else
            {
                return retval;
            }
            if (retval == eCommandResult.Success)
            {
                retval = Command_CreateRSF3FileFromDevice(out Rsf3Stream);
            }
            return retval;
        }

        public eCommandResult Command_GetSystemInfo(out Dictionary<string, string> SystemInfo)
        {
            string DeviceString;
            eCommandResult retval = Class103.eCommandResult.UnknownFailure;
            SystemInfo = new Dictionary<string, string>();
            retval = Command_SI(out byte[] Response);
            if (retval == Class103.eCommandResult.Success)
            {
                // The first NUL-separated part holds space-separated fields: type, software, boot
                // block, four configuration parts and free user text. Because the split is limited
                // to 8, spaces inside the user text are kept.
                DeviceString = Encoding.ASCII.GetString(Response);
                string[] deviceInfoSplit = DeviceString.Split(new char[] { '\0' });
                if (deviceInfoSplit.Length >= 1)
                {
                    DeviceString = deviceInfoSplit[0];
                    //                                    1     2     3    4    5    6    7    8
                    string[] DeviceInfo = DeviceString.Split(new Char[] { ' ' }, 8);
                    if (8 == DeviceInfo.Length)
                    {
                        SystemInfo.Add(DeviceInfoField_RelayType, DeviceInfo[0]);
                        SystemInfo.Add(DeviceInfoField_SoftwareRevision, DeviceInfo[1]);
                        SystemInfo.Add(DeviceInfoField_BootBlockRevision, DeviceInfo[2]);
                        SystemInfo.Add(DeviceInfoField_Configuration, String.Format("{0}-{1}-{2}-{3}", DeviceInfo[3], DeviceInfo[4], DeviceInfo[5], DeviceInfo[6]));
                        SystemInfo.Add(DeviceInfoField_UserInformation, Convert.ToString(DeviceInfo[7]));
                    }
                }
                if (1 < deviceInfoSplit.Length)
                {
                    //Split the remaining lines into an array and iterate over them adding them to the dictionary.
                    string[] SystemInfoEntries = new string[deviceInfoSplit.Length - 1];
                    Array.Copy(deviceInfoSplit, 1, SystemInfoEntries, 0, SystemInfoEntries.Length);

                    // The following parts are "key:value" pairs split at the first colon. A key
                    // that repeats one already added throws.
                    foreach (string SystemInfoEntry in SystemInfoEntries)
                    {
                        string[] SplitEntry;
                        if (SystemInfoEntry.Contains(":"))
                        {
                            SplitEntry = SystemInfoEntry.Split(new char[] { ':' }, 2);
                            SystemInfo.Add(SplitEntry[0], SplitEntry[1]);
                        }
                    }
                }
            }

            return retval;
        }

        private eCommandResult Command_GetNumberOfGroups(out int NumberOfGroups)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            NumberOfGroups = 0;
            Dictionary<string, string> SystemInfo = new Dictionary<string, string>();

            retval = Command_GetSystemInfo(out SystemInfo);
            if (retval == eCommandResult.Success)
            {
                if (SystemInfo.ContainsKey(DeviceInfoField_Configuration))
                {
                    string DeviceConfiguration = SystemInfo[DeviceInfoField_Configuration];
                    // The group count is the number in front of 'G' in the configuration, e.g.
                    // "4G" gives 4. If there is none, the count stays 0.
                    Match GroupMatch = Regex.Match(DeviceConfiguration,@"(\d+)[G]");
                    if (GroupMatch.Groups.Count == 2)
                    {
                        int.TryParse(GroupMatch.Groups[1].Value, out NumberOfGroups);
                    }
                }
            }
            return retval;
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Takes the four hex digits after the last '#' in a software revision, e.g. "X#1A2B" gives
        /// "1A2B", or returns empty if there are none.
        /// </summary>
        public static string GetDeviceCRC(string SoftwareVersion)
        {
            string crc = string.Empty;

            Match crcMatch = Regex.Match(SoftwareVersion, @"(.+#)([a-fA-F0-9]{4})");
            if (crcMatch.Groups.Count == 3 )
            {
                crc = crcMatch.Groups[2].Value;
            }
            return crc;
        }

        #endregion
        #region Command APIs

        /// <summary>
        /// Create an RSF2File from Device, writes out the System information, settings and limits of current device.
        /// </summary>
        /// <param name="GroupNumber"></param>
        /// <param name="RSF2File"></param>
        /// <returns></returns>
        public eCommandResult Command_CreateRSF2FileFromDevice(int GroupNumber, out MemoryStream RSF2File)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            int NumberOfSettings;
            byte[] SettingInfo = new byte[0];
            string SettingsList = string.Empty;
            byte[] SettingsForGroup = new byte[0];

            RSF2File = null;
            
            retval = Command_SI(out SettingInfo);
            if (retval == eCommandResult.Success)
            {
                retval = Command_XIS(out SettingsList,out NumberOfSettings);
                if (retval != eCommandResult.Success)
                {
                    retval = Command_IS(out SettingsList, out NumberOfSettings);
                }
            }
            if (retval == eCommandResult.Success)
            {
                retval = Command_SS(GroupNumber, out SettingsForGroup);

            }
            if(retval == eCommandResult.Success)
            {
                RSF2File = SettingsHandler.CreateRSFFileFromCommandBuffers( 2, SettingInfo, SettingsList, SettingsForGroup);
                if(RSF2File == null)
                {
                    retval = eCommandResult.UnknownFailure;
                }
            }
            return retval;
        }

        /// <summary>
        /// Here we build a single unified file from the connect devices current settings, supports multi-group devices.
        /// </summary>
        /// <param name="RSF3File"></param>
        /// <returns></returns>
        public eCommandResult Command_CreateRSF3FileFromDevice(out MemoryStream RSF3File)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            byte[] SettingInfo = new byte[0];
            int NumberOfGroups = 0;
            int NumberOfSettings;
            string SettingsList = string.Empty;
            byte[] SettingsForGroup = new byte[0];
            MemoryStream SettingsForGroups = new MemoryStream();
            RSF3File = null;
            //
            //    1. SI
            //
            retval = Command_SI(out SettingInfo);

            //
            //    2. XIS/IS
            //
            if (retval == eCommandResult.Success)
            {
                retval = Command_XIS(out SettingsList, out NumberOfSettings);
                if (retval != eCommandResult.Success)
                {
                    retval = Command_IS(out SettingsList, out NumberOfSettings);
                }
            }

            //
            //    3. Number of groups
            //
            if (retval == eCommandResult.Success)
                retval = Command_GetNumberOfGroups(out NumberOfGroups);

            //
            //    4. For each Group:  SS
            //
            for (int GroupIndex = 1; GroupIndex <= NumberOfGroups; GroupIndex++)
            {
                if (retval == eCommandResult.Success)
                {
                    retval = Command_SS(GroupIndex, out SettingsForGroup);
                    if (retval == eCommandResult.Success)
                    {
                        // Group blocks are joined with a 0x1A separator in front of every group
                        // after the first.
                        if (GroupIndex > 1)
                            SettingsForGroups.WriteByte(0x1A);
                        SettingsForGroups.Write(SettingsForGroup, 0, SettingsForGroup.Length);
                    }
                    else break;
                }
                SettingsForGroup = SettingsForGroups.ToArray();
            }

            //
            //    5. Build the RSF3 file
            //
            if (retval == eCommandResult.Success)
            {
                RSF3File = SettingsHandler.CreateRSFFileFromCommandBuffers( 3, SettingInfo, SettingsList, SettingsForGroup);
                if(RSF3File == null)
                {
                    retval = eCommandResult.UnknownFailure;
                }
            }
            return retval;
        }

        /// <summary>
        /// Open Connection and Reset the Station
        /// </summary>
        /// <param name="ResetCommsUnit">Reset comms unit</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult OpenConnectionAndReset(bool ResetCommsUnit)
        {
            // Opens the port, optionally resets the comms unit, then resets the FCB. Every later
            // frame depends on the FCB state set here.
            bool bSuccess = false;
            bool bOpenResult = false;
            eCommandResult retval = eCommandResult.UnknownFailure;

            bOpenResult = OpenConnection();
            retval = bOpenResult? eCommandResult.Success : eCommandResult.ConnectionFailure;

            if ((retval == eCommandResult.Success) && ResetCommsUnit)
            {
                retval = ResetCommunicationUnit();
            }
            
            if (retval == eCommandResult.Success)
            {
                bSuccess = ResetFrameCheckBit();
                retval = bSuccess ? eCommandResult.Success : eCommandResult.ConnectionFailure;
            }

            return retval;
        }

        /// <summary>
        /// Resets and opens the specified connection.
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult OpenConnectionAndReset()
        {
            return OpenConnectionAndReset(false);
        }

        /// <summary>
        /// Execute a command that does not need supplementary data
        /// </summary>
        /// <param name="Command">Command</param>
        /// <param name="Response">ASCII response from hardware for binary data</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult ExecuteCommand(string Command,out byte[] Response)
        {
            return ExecuteCommand(Encoding.ASCII.GetBytes(Command), Command.Length, out Response);
        }

        /// <summary>
        /// Execute a command that neither returns data nor requires extra data, checks for ASCII confirmations or NAKs.
        /// </summary>
        /// <param name="Command">Command</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult ExecuteCommand(string Command)
        {
            byte[] Response;
            return ExecuteCommand(Command, out Response);
        }

        /// <summary>
        /// Execute a command that needs supplementary data in the form specific to IEC 60870-5-103.
        /// Uses SendCommand(...)
        /// </summary>
        /// <param name="Command">fully formed command with parameters as this method does nothing special</param>
        /// <param name="CommandLength">Length of bytes to send, I.e. command length if transferring a file.</param>
        /// <param name="Response">The response from the relay is returned in this parameter.</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult ExecuteCommand(byte[] Command, int CommandLength, out byte[] Response)
        {
            return ExecuteCommand(Command, CommandLength, out Response, false);
        }

        /// <summary>
        /// Execute a command that needs supplementary data in the form specific
        /// to IEC 60870-5-103., Uses SendCommand(...)
        /// </summary>
        /// <param name="Command">fully formed command with parameters as this method
        /// does nothing special</param>
        /// <param name="CommandLength">Length of bytes to send, I.e. command length if
        /// transfering a file.</param>
        /// <param name="Response">The response from the relay is returned in this
        /// parameter.</param>
        /// <param name="UpdateProgress">Update progress events while sending</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult ExecuteCommand(byte[] Command, int CommandLength, out byte[] Response, bool UpdateProgress)
        {
            // Only the start of the reply is checked: "NAK" means a bad parameter and "ERROR"
            // means no login. An empty reply is a command failure. Exceptions become
            // UnknownFailure with an empty response.
            eCommandResult retval = eCommandResult.UnknownFailure;

            try
            {
                int iResponseLength = SendCommand(Command, CommandLength, out Response, 0, UpdateProgress);
                string check = Encoding.ASCII.GetString(Response, 0, iResponseLength);
                if (iResponseLength <= 0)
                {
                    retval = eCommandResult.CommandFailure;
                }
                else if (check.StartsWith("NAK"))
                {
                    retval = eCommandResult.ParameterFailure;
                }
                else if (check.StartsWith("ERROR"))
                {
                    retval = eCommandResult.NoLoginFailure;
                }
                else
                {
                    retval = eCommandResult.Success;
                }
            }
            catch (Exception)
            {
                Response = new byte[0];
                retval = eCommandResult.UnknownFailure;
            }

            return retval;
        }

        /// <summary>
        /// Execute a command that needs supplementary data in the form specific
        /// to IEC 60870-5-103., Calls out to ExecuteCommand
        /// </summary>
        /// <param name="Command">fully formed command with parameters as this method
        /// does nothing special</param>
        /// <param name="CommandLength">Length of bytes to send, I.e. command length if
        /// transfering a file.</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult ExecuteCommand(byte[] Command, int CommandLength)
        {
            byte[] Response;
            return ExecuteCommand(Command, CommandLength, out Response);
        }

        /// <summary>
        /// Send a command specific to IEC 60870-5-103, and will split long commands into
        /// multiple frames, wait for responses and issue ACK/NAK accordingly.
        /// </summary>
        /// <param name="Command">Command to send</param>
        /// <param name="iLength">Length of command</param>
        /// <param name="bResponse">Response from relay</param>
        /// <param name="iOffset">Command offset in buffer to send</param>
        /// <param name="UpdateProgress">Update progress events while sending</param>
        /// <returns>Length of response in bResponse, otherwise 0 if failed</returns>
        public int SendCommand(byte[] Command, int iLength, out byte[] bResponse, int iOffset, bool UpdateProgress)
        {
            // Sends a command as one or more Cyteno ASDUs, then polls class 1 data until the
            // relay's reply is complete. The reply is decompressed in place before it is returned.
            // It returns the decompressed length, or 0 when nothing usable came back.
            byte[] Response = new byte[0];
            byte[] Frame = new byte[MAX_FRAME_SIZE];
            byte[] Asdu = new byte[MAX_FRAME_SIZE];
            bool bExpectMoreData = true;
            bool bSending = true;
            bool bMore = true;
            int iFragment = 0;
            int iResponseLength = 0;

            CommsProgressEventArgs SendProgress = new CommsProgressEventArgs(iLength);

            if (UpdateProgress == true)
            {
                SendProgress.Done = 0;
                OnProgressUpdateEvent(SendProgress);
            }

            // Purge pending class 1 data while the relay signals access demand
            while (bExpectMoreData && RequestClassData(m_StationAddress, CL1REQ, Frame, ref iFragment))
            {
                bExpectMoreData = (ACD == (ACD & Frame[0]));
            }

            // Each frame carries at most MAX_CYTENO_DATA (246) command bytes plus a one-byte ASDU
            // marker. For example, 600 bytes go out as 246, 246 and 108; only the last is marked
            // ASDU_CYTENO_LAST.
            while (iLength > 0)
            {
                if (iLength > MAX_CYTENO_DATA)
                {
                    iFragment = MAX_CYTENO_DATA;
                    Asdu[0] = ASDU_CYTENO_SEGMENT; // cyteno fragment
                }
                else
                {
                    iFragment = iLength;
                    Asdu[0] = ASDU_CYTENO_LAST; // cyteno last fragment
                }

                Array.Copy(Command, iOffset, Asdu, 1, iFragment);
                iOffset += iFragment;
                iLength -= iFragment;

                // 0x53 is PRM|FCV plus send/confirm function 3, so each fragment flips the FCB.
                // The length passed is the fragment plus its marker byte.
                if (CreateFrame(0x53, m_StationAddress, Asdu, (byte)(iFragment + 1), Frame) <= 0)
                {
                    iLength = 0;
                    bSending = false;
                }
                else if (0 != (0x0f & Frame[0]))
                {
                    iLength = 0;
                    bSending = false;
                }

                if (UpdateProgress == true)
                {
                    SendProgress.Done += iFragment;
                    OnProgressUpdateEvent(SendProgress);
                }
            }

            // Now receive the response
            CommsProgressEventArgs ReceiveProgress = new CommsProgressEventArgs(-1);
            ReceiveProgress.Done = 0;
            OnReceiveDataProgressUpdateEvent(ReceiveProgress);
            TimeSpan NoDataPeriod = new TimeSpan(this.m_TimeoutPeriod.Ticks * this.m_NumberOfAttempts);
            DateTime NoDataUntil = DateTime.Now + NoDataPeriod;

            while (bSending && bMore)
            {
                // A failed poll with a positive length is retried on the next pass, for as long as
                // NumberOfAttempts timeouts since the last fragment. A poll that returned nothing,
                // or one after that time, ends the reply with zero length.
                if (!RequestClassData(m_StationAddress, CL1REQ, Frame, ref iFragment))
                {
                    if ((iFragment <= 0) || (DateTime.Now > NoDataUntil))
                    {
                        bMore = false;
                        iResponseLength = 0;
                    }
                }
                else if (iFragment > 2)
                {
                    NoDataUntil = DateTime.Now + NoDataPeriod;
                    bMore = (ASDU_CYTENO_SEGMENT == Frame[2]);
                    iFragment -= 3;
                    Array.Resize(ref Response, Response.Length + iFragment);
                    Array.Copy(Frame, 3, Response, iResponseLength, iFragment);
                    iResponseLength += iFragment;

                    ReceiveProgress.Done += iFragment;
                    OnReceiveDataProgressUpdateEvent(ReceiveProgress);
                }
            }

            // The reply arrives compressed. The buffer is grown to five times the received size so
            // the decompressor has room to expand into it. The result must not exceed that 5x
            // bound.
            Array.Resize(ref Response, Response.Length * 5);
            // The decompressor works in place on Response. Its return value becomes the length of
            // the usable data.
            iResponseLength = PrinoroUcRunUnCompressorThreadSafe(Response, iResponseLength, Response.Length);
            bResponse = new byte[iResponseLength];
            Array.Copy(Response, bResponse, iResponseLength);

            if (UpdateProgress == true)
            {
                SendProgress.Done = 0;
                OnProgressUpdateEvent(SendProgress);
            }
            return iResponseLength;
        }

        /// <summary>
        /// Load a file to the relay, header first and then its contents
        /// </summary>
        /// <param name="FileToSend">Handle of file to send</param>
        /// <param name="Destination">Destination name on target relay</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_LOADEX(Stream FileToSend, string Destination)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = Command_LOADEX_FileHeader(FileToSend, Destination);
            if (retval == eCommandResult.Success)
            {
                retval = Command_LOADEX_FileContents(FileToSend);
            }

            return retval;
        }

        /// <summary>
        /// Retrieve the contents of a file
        /// </summary>
        /// <param name="DevicePath">Path of file on the relay</param>
        /// <param name="FileContents">File contents</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_TYPE(string DevicePath, out byte[] FileContents)
        {
            string CommandToSend = String.Format("TYPE {0}", DevicePath);
            return ExecuteCommand(CommandToSend, out FileContents);
        }

        //Ensures thread safe access to the Prinoro uc Library by only allowing a single thread to utilise it at any one instance.
        private int PrinoroUcRunUnCompressorThreadSafe(byte[] bData,
                                                   int iLength,
                                                   int iMax)
        {
            int ret;
            try
            {
                // Each path releases the slot exactly once. The catch rethrows after releasing, so
                // a native failure cannot leave the pool permanently taken.
                s_PrinoroUcRunUnCompressorPool.WaitOne();
                ret = PrinoroUcRunUnCompressor(bData, iLength, iMax);
                s_PrinoroUcRunUnCompressorPool.Release();
            }
            catch
            {
                s_PrinoroUcRunUnCompressorPool.Release();
                throw;
            }
            return ret;
        }

        #endregion

        #region Protected IEC 60870-5-103 Methods

        private eCommandResult ResetCommunicationUnit()
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            if (ResetCommunicationUnit(m_StationAddress))
            {
                retval = eCommandResult.Success;
            }

            return retval;
        }

        /// <summary>
        /// Change Settings using the RSF style api;
        /// </summary>
        /// <param name="SettingsFile"></param>
        /// <param name="Group"></param>
        /// <param name="StartIndex"></param>
        /// <param name="Count"></param>
        /// <param name="UpdateProgress"></param>
        /// <returns></returns>
        private eCommandResult Command_ChangeSettings(CSettingsFile SettingsFile, uint Group, uint StartIndex, uint Count, bool UpdateProgress) 
        {
            byte[] Command;
            byte[] Response = new Byte[0];
            eCommandResult retval = eCommandResult.UnknownFailure;
            List<CSettingBase> BankedSettings = new List<CSettingBase>();
            int CommandLen;

            // Now we can work out what settings are in this bank

            int RetryAttempts = this.NumberOfAttempts;
            TimeSpan OriginalTimeout = this.TimeoutPeriod;

            try
            {
                // When a bulk commit is expected, the write is sent once with a 30 s timeout. This
                // gives the relay time to store all the settings. The saved values are restored on
                // every exit, including exceptions.
                if (m_ExpectBulkSettingsCommit)
                {
                    this.NumberOfAttempts = 1;
                    this.TimeoutPeriod = new TimeSpan(0, 0, 30);
                }

                // Build the command block for sending to the relay
                BinaryWriter CommandBinaryWriter = new BinaryWriter(new MemoryStream());
                // The command text is "US" plus the group number, followed for each setting by a
                // two-byte little-endian index and its value.
                CommandBinaryWriter.Write(String.Format("US{0}", Group).ToCharArray());

                // This stops at whichever comes first: Count settings or the end of the list. A
                // StartIndex past the end gives a command carrying only the header.
                for (uint Setting = 0; (Setting < Count) && ((Setting + StartIndex) < SettingsFile.SettingsList.Count); Setting++)
                {
                    BankedSettings.Add(SettingsFile.SettingsList[(int)(StartIndex + Setting)]);
                }

                foreach (var Setting in BankedSettings)
                {
                    // Check for read-only settings and skip them (PSL constants, etc..)

                    if (Setting.IsReadOnly || Setting.MenuLevel > 0 || Setting.IsHidden) { continue; }

                    CommandBinaryWriter.Write(BitConverter.GetBytes(Convert.ToUInt16(Setting.Index)));

                    // Passwords are sent as raw characters of the stored value rather than through
                    // WriteValue.
                    if (Setting is CSettingPassword)
                    {
                        // Get value in raw format.
                        CommandBinaryWriter.Write(Setting.Value[(int)(Group - 1)].ToString().ToCharArray());
                    }
                    else
                    {
                        Setting.WriteValue(CommandBinaryWriter, (int)(Group - 1));
                    }
                }

                CommandBinaryWriter.Seek(0, SeekOrigin.Begin);
                CommandLen = (int)CommandBinaryWriter.BaseStream.Length;
                Command = new byte[CommandLen];
                CommandBinaryWriter.BaseStream.Read(Command, 0, CommandLen);

                retval = ExecuteCommand(Command, (int)(CommandBinaryWriter.BaseStream.Length), out Response, UpdateProgress);
            }
            catch
            {
                this.NumberOfAttempts = RetryAttempts;
                this.TimeoutPeriod = OriginalTimeout;
                throw;
            }

            this.NumberOfAttempts = RetryAttempts;
            this.TimeoutPeriod = OriginalTimeout;
            
            return retval;
        }

        /// <summary>
        /// Delete a file
        /// </summary>
        /// <param name="FilePath">Path of file to delete</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_DEL(string FilePath)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand(String.Format("DEL {0}", FilePath));

            return retval;
        }

        /// <summary>
        /// Return directory listing for specified directory
        /// </summary>
        /// <param name="Folder">Folder to return</param>
        /// <param name="DirectoryListing">Directory listing</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_DIR(string Folder, out string DirectoryListing)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            byte[] Response;

            String CommandToSend = String.Format("DIR{0}", Folder);
            retval = ExecuteCommand(CommandToSend, out Response);
            DirectoryListing = Encoding.ASCII.GetString(Response);

            return retval;
        }

        /// <summary>
        /// Login with password
        /// </summary>
        /// <param name="Password">The login password.</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_PW(string Password)
        {
            return ExecuteCommand(String.Format("PW{0}", Password));
        }

        /// <summary>
        /// Log out
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_LO()
        {
            return ExecuteCommand("LO");
        }

        /// <summary>
        /// Select output relay
        /// </summary>
        /// <param name="SelectNumber">Relay to select</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_SO(int SelectNumber)
        {
            return ExecuteCommand(String.Format("SO{0}", SelectNumber));
        }

        /// <summary>
        /// Close output relay
        /// </summary>
        /// <param name="CloseNumber">Relay to close</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_CO(int CloseNumber)
        {
            return ExecuteCommand(String.Format("CO{0}", CloseNumber));
        }

        /// <summary>
        /// Retrieve time and date
        /// </summary>
        /// <param name="RelayDateTime">Relay date/time on success only</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_ST(out DateTime RelayDateTime)
        {
            // The relay reply is day/month/year, so it is parsed with en-GB rules, e.g. "04/09/00
            // 13:25:43.000" is 4 September 2000.
            var setTimeCulture = new CultureInfo("en-GB");
            eCommandResult retval = eCommandResult.UnknownFailure;
            RelayDateTime = new DateTime();
            byte[] Response;
            retval = ExecuteCommand("ST", out Response);
            
            if (retval == eCommandResult.Success)
            {
                // normally DATE 04/09/00, TIME 13:25:43.000
                // older relays may return the string without these prefixes, so they are removed from the value received.
                var returnTime = Encoding.ASCII.GetString(Response);
                returnTime = returnTime.Replace(", TIME ", " ");
                returnTime = returnTime.Replace("DATE ", "");
                var success = DateTime.TryParse(returnTime, setTimeCulture, DateTimeStyles.None, out RelayDateTime);
                if (!success)
                {
                    retval = eCommandResult.UnknownFailure;
                }

            }

            return retval;
        }

        /// <summary>
        /// Set Current Time
        /// </summary>
        /// <param name="NewDateTime">Date/time to be set into relay</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_AT(DateTime NewDateTime)
        {
            eCommandResult retval = eCommandResult.Success;
            // The format is day, month, two-digit year, hour, minute. Seconds are not sent.
            string AT = NewDateTime.ToString("ddMMyyHHmm");
            string AT_Command = String.Format("AT{0}", AT);

            retval = ExecuteCommand(AT_Command);

            return retval;
        }

        /// <summary>
        /// Write firmware/boot block revision, relay type and relay configuration
        /// </summary>
        /// <param name="Response">Device type, Software revision, Boot revision, Configuration</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_SI(out byte[] Response)
        {
            return ExecuteCommand("SI",out Response);
        }

        /// <summary>
        /// Send a restart
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_RESTART()
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("RESTART");

            return retval;
        }

        /// <summary>
        /// Execute a warmstart.  Warmstart is somewhat similar to power-off-power-on, 
        /// but doesn't pass power to the IO-Box (Analog and Digital inputs/output).
        /// Not applicable to class devices as there is no IO-Box.
        /// </summary>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_WARMSTART()
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("WARMSTART");

            return retval;
        }

        /// <summary>
        /// Return list of settings as name, idx, min, max, step
        /// </summary>
        /// <param name="SettingEntries">List of setting entries</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_IS(out string[] SettingEntries)
        {
            SettingEntries = new string[0];
            string ResponseString;
            int NumberOfSettings;
            eCommandResult retval = Command_IS(out ResponseString, out NumberOfSettings);

            if (retval == eCommandResult.Success)
            {
                SettingEntries = ResponseString.Split(new char[] { (Char)0x0C }, StringSplitOptions.RemoveEmptyEntries);
            }

            return retval;
        }

        /// <summary>
        /// Return list of settings as name, idx, min, max, step
        /// </summary>
        /// <param name="ResponseString">Setting list</param>
        /// <param name="NumberOfSettings">Parameter count</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_IS(out string ResponseString, out int NumberOfSettings)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            ResponseString = string.Empty;
            NumberOfSettings = 0;
            byte[] Response;

            retval = ExecuteCommand("IS", out Response);

            if (retval == eCommandResult.Success)
            {
                ResponseString = Encoding.ASCII.GetString(Response);
                string[] SettingEntries = ResponseString.Split(new char[] { (Char)0x0C }, StringSplitOptions.RemoveEmptyEntries); // Important Form Feed as string separator
                NumberOfSettings = SettingEntries.Length;
            }

            return retval;
        }

        /// <summary>
        /// New settings transfer command. Return list of settings as name, idx, min, max, step
        /// </summary>
        /// <param name="SettingEntries">List of setting entries</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_XIS(out string[] SettingEntries)
        {
            SettingEntries = new string[0];
            string ResponseString;
            int NumberOfSettings;
            eCommandResult retval = Command_XIS(out ResponseString, out NumberOfSettings);

            if (retval == eCommandResult.Success)
            {
                SettingEntries = ResponseString.Split(new char[] { (Char)0x0C }, StringSplitOptions.RemoveEmptyEntries);
            }

            return retval;
        }

        /// <summary>
        /// New settings command . Return list of settings as name, idx, min, max, step
        /// </summary>
        /// <param name="ResponseString">Setting list</param>
        /// <param name="NumberOfSettings">Parameter count</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_XIS(out string ResponseString, out int NumberOfSettings)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            ResponseString = string.Empty;
            NumberOfSettings = 0;
            byte[] Response;

            retval = ExecuteCommand("XIS", out Response);

            if (retval == eCommandResult.Success)
            {
                ResponseString = Encoding.ASCII.GetString(Response);
                string[] SettingEntries = ResponseString.Split(new char[] { (Char)0x0C }, StringSplitOptions.RemoveEmptyEntries); // Important Form Feed as string separator
                NumberOfSettings = SettingEntries.Length;
            }

            return retval;
        }

        /// <summary>
        /// Retrieve the Active Setting Group Number
        /// </summary>
        /// <param name="Response">Setting group number</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_SG(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("SG", out Response);

            return retval;
        }

        /// <summary>
        /// Select a setting group for modification
        /// </summary>
        /// <param name="iGroup">Setting group number</param>
        /// <param name="Response"></param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_CG(int iGroup, out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand(String.Format("CG{0}", iGroup),out Response);

            return retval;
        }

        /// <summary>
        /// Print settings
        /// </summary>
        /// <param name="iGroup"></param>
        /// <param name="Response">Current settings as name, idx, value</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_PS(int iGroup, out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand(String.Format("PS{0}", iGroup), out Response);

            return retval;
        }

        public eCommandResult Command_SS(int GroupNumber,out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand(String.Format("SS{0}", GroupNumber), out Response);

            return retval;
        }

        /// <summary>
        /// Print information about measurands
        /// </summary>
        /// <param name="Response">Measurand definitions</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_IM(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("IM", out Response);

            return retval;
        }

        /// <summary>
        /// Print measurand
        /// </summary>
        /// <param name="MeasurandNumber">Measurand number</param>
        /// <param name="Response">Measurand info</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_SM(int MeasurandNumber, out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand(String.Format("SM{0}", MeasurandNumber), out Response);

            return retval;
        }

        /// <summary>
        /// Retrieve information about event indications
        /// </summary>
        /// <param name="Response">Event information</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_IE(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("IE", out Response);

            return retval;
        }

        /// <summary>
        /// Retrieve information about events (inc. user definable events)
        /// </summary>
        /// <param name="Response">Event information</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_XIE(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("XIE", out Response);

            return retval;
        }

        /// <summary>
        /// Retrieve latest change in events
        /// </summary>
        /// <param name="Response">Events</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_SE(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("SE", out Response);

            return retval;
        }

        /// <summary>
        /// Retrieve latest change in events (inc. user definable events)
        /// </summary>
        /// <param name="Response">Events</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_XSE(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("XSE", out Response);

            return retval;
        }

        /// <summary>
        /// Reset event logs
        /// </summary>
        /// <param name="Response">SE - returns latest change in events</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_RE(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("RE", out Response);

            return retval;
        }

        /// <summary>
        /// Retrieve number of points in the Data Logger
        /// </summary>
        /// <param name="Response">Number of points</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_NDL(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("NDL", out Response);

            return retval;
        }

        /// <summary>
        /// Reset data logger
        /// </summary>
        /// <param name="Response">NDL - Number of points in the data logger</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_RDL(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("RDL", out Response);

            return retval;
        }

        /// <summary>
        /// Return all data log points between selected points
        /// </summary>
        /// <param name="Response">Data log points</param>
        /// <param name="FirstPoint">Start of selection</param>
        /// <param name="LastPoint">End of selection</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_TDL(out byte[] Response, int FirstPoint, int LastPoint)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;
            string command = "TDL";

            // A last point is only sent along with a first point. Zero means the bound is left
            // out.
            if (FirstPoint > 0)
            {
                command += String.Format(" {0}", FirstPoint);
                if (LastPoint > 0)
                {
                    command += String.Format(" {0}", LastPoint);
                }
            }
            retval = ExecuteCommand(command, out Response);

            return retval;
        }

        /// <summary>
        /// Read fault data recorder flags
        /// </summary>
        /// <param name="Response">Fault data recorder flags</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_RF(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("RF", out Response);

            return retval;
        }

        /// <summary>
        /// Return the maximum number of COMTRADE words in one record
        /// </summary>
        /// <param name="Response">Maximum size</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_GUBS(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("GUBS", out Response);

            return retval;
        }

        /// <summary>
        /// Returns a list of supported commands
        /// </summary>
        /// <param name="Response">Supported commands</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_HELP(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("HELP", out Response);

            return retval;
        }

        /// <summary>
        /// Return information about general commands and supported device functions
        /// </summary>
        /// <param name="Response">Device function types and supported commands</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_IG(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("IG", out Response);

            return retval;
        }

        /// <summary>
        /// Return faults taken from Disturbance Records
        /// </summary>
        /// <param name="Response">Disturbance Record descriptions</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_SF(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("SF", out Response);

            return retval;
        }

        /// <summary>
        /// Return data dictionary
        /// </summary>
        /// <param name="Response">key/Value pairs showing data id and text for each</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_DD(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("DD", out Response);

            return retval;
        }

        /// <summary>
        /// Clear record buffers
        /// </summary>
        /// <param name="Response">Disturbance recorder summary</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_RS(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("RS", out Response);

            return retval;
        }

        /// <summary>
        /// Trigger a waveform record
        /// </summary>
        /// <param name="Response">TS - triggered waveform record</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_TS(out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand("TS", out Response);

            return retval;
        }

        /// <summary>
        /// Request a disturbance record using summary record number
        /// </summary>
        /// <param name="RecordNumber">Record number</param>
        /// <param name="Response">Disturbance record</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_SD(int RecordNumber, out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand(String.Format("SD{0}", RecordNumber), out Response);

            return retval;
        }

        /// <summary>
        /// Request a disturbance record using summary record number
        /// </summary>
        /// <param name="RecordNumber">Record number</param>
        /// <param name="Response">Disturbance record</param>
        /// <returns>Success or reason for failure</returns>
        public eCommandResult Command_XSD(int RecordNumber, out byte[] Response)
        {
            eCommandResult retval = eCommandResult.UnknownFailure;

            retval = ExecuteCommand(String.Format("XSD{0}", RecordNumber), out Response);

            return retval;
        }

        #region Output Helper Functions

        /// <summary>
        /// Write the Min/Max values of the analogue channel into its Comtrade definition line.
        /// </summary>
        /// <param name="Def">string to process</param>
        /// <param name="ac"></param>
        /// <param name="RevisionYear"></param>
        /// <returns></returns>
        private string FixComtradeAnalogueDef(string Def, AnalogueChannel ac, int RevisionYear)
        {
            // Fields 8 and 9 of the definition are replaced with the channel's observed min and
            // max. Revision 1997 adds the primary, secondary and P/S fields.
            string[] Entries;

            Entries = Def.Split(new char[] { ',' });
            Entries[8] = ac.Min.ToString();
            Entries[9] = ac.Max.ToString();
            Def = "";
            foreach (string Item in Entries)
            {
                Def = Def + Item + ',';
            }

            if (1997 == RevisionYear)
            {
                Def = Def + "1,1,P";
            }
            else
            {
                Def = Def.Substring(0, Def.Length - 1);
            }

            return Def;
        }

        /// <summary>
        /// Fix Channel number field in Def
        /// </summary>
        /// <param name="Def">String to process</param>
        /// <param name="ChannelNum"></param>
        /// <param name="RevisionYear"></param>
        /// <returns></returns>
        private string FixComtradeDigitalDef(string Def, int ChannelNum, int RevisionYear)
        {
            // The channel number is rewritten as a count from 1. For 1997, two empty fields are
            // put in front of field 2.
            string[] Entries;

            Entries = Def.Split(new char[] { ',' });
            Entries[0] = ChannelNum.ToString();

            if (1997 == RevisionYear)
            {
                Entries[2] = ",," + Entries[2];
            }

            Def = "";
            foreach (string Item in Entries)
            {
                Def = Def + Item + ',';
            }
            return Def.Substring(0, Def.Length - 1);
        }

        /// <summary>
        /// Convert def from dd/mm/yy,hh:mm:ss.nnnnnnn to a four digit year, swapping day and month for 1997
        /// </summary>
        /// <param name="TimeStamp"></param>
        /// <param name="RevisionYear"></param>
        /// <returns></returns>
        private string FixComtradeTime(string TimeStamp, int RevisionYear)
        {
            // Two-digit years are read as 20xx, e.g. "05" becomes 2005. For 1997 the first two
            // date parts are swapped.
            string[] Entries;
            string fraction;
            Entries = TimeStamp.Split(new char[] { ',' });
            fraction = Entries[1];
            Entries = Entries[0].Split(new char[] { '/' });
            int Year = int.Parse(Entries[2]);
            if (Year<100)
            {
                Year+=2000;
                Entries[2] = Year.ToString();
            } 
            if (1997 == RevisionYear)
            {
                string temp = Entries[0]; Entries[0] = Entries[1]; Entries[1] = temp;
            }

            return Entries[0] + "/" + Entries[1] + "/" + Entries[2] + "," + fraction;
        }

        #endregion
        

        /// <summary>
        /// Fault records are written with COMTRADE revision 1991 by default.
        /// </summary>
        private Class103.eCommandResult ProcessComtradeDataToFile(byte[] RawData, string FileName, Dictionary<string, string> SystemInfo)
        {
            return ProcessComtradeDataToFile(RawData,FileName,SystemInfo,1991);
        }

        /// <summary>
        /// Convert Data reped from Response command into a form to save to file
        /// </summary>
        /// <param name="RawData"></param>
        /// <param name="FileName">File to save processed record</param>
        /// <param name="SystemInfo">System info written to the header file</param>
        /// <param name="RevisionYear">Comtrade revision year</param>
        /// <returns>Success or reason for failure</returns>
        private Class103.eCommandResult ProcessComtradeDataToFile(byte[] RawData, string FileName, Dictionary<string, string> SystemInfo, int RevisionYear)
        {
            int iIndex = 0;
            string[] Lines = null;
            eCommandResult retval = eCommandResult.UnknownFailure;

            // The .dat and .hdr names are made by replacing the last three characters. This
            // depends on the name ending in ".cfg".
            if (!FileName.EndsWith(".cfg", StringComparison.CurrentCultureIgnoreCase))
            {
                FileName += ".cfg";
            }

            // Find ^Z in RawData and split to array of strings at cr lf for entire file
            while (iIndex < RawData.Length)
            {
                if (0x1A == RawData[iIndex])
                {
                    string CommaList = Encoding.ASCII.GetString(RawData, 0, iIndex);
                    Lines = CommaList.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    break; // Exit while
                }
                iIndex++;
            }

            if (Lines != null)
            {
                if (0x1A == RawData[iIndex])
                {
                    if (1 < Lines.Length)
                    {
                        // The second line is "total,nA,nD", e.g. "10,4A,6D". The total must equal
                        // the analogue and digital counts added together.
                        string[] fields = Lines[1].Split(new char[] { ',' });
                        // Expecting channel counts on this line
                        // and that number of channels after this line.
                        int NumChannels = int.Parse(fields[0]);
                        int AnalogueChannels = int.Parse(fields[1].Split('A')[0]);
                        int DigitalChannels = int.Parse(fields[2].Split('D')[0]);

                        if (NumChannels == AnalogueChannels + DigitalChannels)
                        {
                            // Channel definitions fill lines 2 .. NumChannels+1, then the line
                            // frequency, then the sample-rate count at NumChannels+3.
                            if (Lines.Length > NumChannels + 3)
                            {
                                // Expecting number of sample rates next
                                int NumberOfSampleRates = int.Parse(Lines[NumChannels + 3]);

                                // After the channel lines come one line per sample rate, two time
                                // stamps and the data-size line. For example, 10 channels and 1
                                // rate need 18 lines.
                                if (Lines.Length == NumChannels + NumberOfSampleRates + 7)
                                {
                                    // So far so good

                                    int SampleCount = 0;

                                    for (int iIndex2 = NumChannels + 4; iIndex2 < NumChannels + 4 + NumberOfSampleRates; iIndex2++)
                                    {
                                        // Only the end sample of the last rate line is kept. It is
                                        // taken as the total sample count.
                                        SampleCount = int.Parse(Lines[iIndex2].Split(',')[1]);
                                    }

                                    // Last field has length of each analogue/digital data item
                                    // e.g. (2,2,2,2)
                                    string[] lf = Lines[Lines.Length - 1].Split(new char[] { '(' });
                                    if (2 == lf.Length)
                                    {
                                        lf = lf[1].Split(new char[] { ',' });
                                        if (lf.Length != AnalogueChannels)
                                        {
                                            throw new Exception("Error in data size description " + Lines[Lines.Length - 1]);
                                        }
                                        lf[lf.Length - 1] = lf[lf.Length - 1].Split(new char[] { ')' })[0];
                                    }
                                    else
                                    {
                                        lf = null;
                                    }

                                    iIndex++; // Skip the ^Z

                                    // The sample data following the ^Z must hold every sample described by the header
                                    if ((AnalogueChannels < 0) || (DigitalChannels < 0) || (SampleCount < 0))
                                    {
                                        return eCommandResult.DecodingFailure;
                                    }
                                    // Bytes per sample: each analogue value, plus 2 bytes for each
                                    // started group of 16 digitals. For example, 4 analogues of 16
                                    // bits with 6 digitals give 8 + 2 = 10 bytes.
                                    long BytesPerSample = 2L * ((DigitalChannels + 15) / 16);
                                    for (int iIndex2 = 0; iIndex2 < AnalogueChannels; iIndex2++)
                                    {
                                        int SampleSizeBytes = 2;
                                        if (lf != null)
                                            SampleSizeBytes = (int.Parse(lf[iIndex2]) / 8);
                                        if ((2 != SampleSizeBytes) && (4 != SampleSizeBytes) && (8 != SampleSizeBytes))
                                        {
                                            throw new Exception("Unknown data size");
                                        }
                                        BytesPerSample += SampleSizeBytes;
                                    }
                                    // The length check runs before any decoding, so a short record
                                    // fails cleanly instead of reading past the buffer.
                                    if (BytesPerSample * SampleCount > (long)(RawData.Length - iIndex))
                                    {
                                        return eCommandResult.DecodingFailure;
                                    }

                                    // Process the data channels as we expect them here
                                    List<AnalogueChannel> Analogues = new List<AnalogueChannel>();
                                    // The data is laid out channel by channel: all samples of one
                                    // analogue, then the next, then each 16-bit digital word
                                    // stream.
                                    for (int iIndex2 = 0; iIndex2 < AnalogueChannels; iIndex2++)
                                    {
                                        AnalogueChannel Analogue = new AnalogueChannel(SampleCount);
                                        int DataSizeBytes = 2;
                                        if (lf != null)
                                            DataSizeBytes = (int.Parse(lf[iIndex2]) / 8); // Convert member to byte count.
                                        for (int iIndex3 = 0; iIndex3 < SampleCount; iIndex3++)
                                        {
                                            if (2 == DataSizeBytes)
                                            {
                                                Analogue.arrCh[iIndex3] = BitConverter.ToInt16(RawData, iIndex);
                                            }
                                            else if (4 == DataSizeBytes)
                                            {
                                                Analogue.arrCh[iIndex3] = BitConverter.ToInt32(RawData, iIndex);
                                            }
                                            else if (8 == DataSizeBytes)
                                            {
                                                Analogue.arrCh[iIndex3] = BitConverter.ToInt64(RawData, iIndex);
                                            }
                                            else
                                            {
                                                throw new Exception("Unknown data size");

                                            }
                                            if (Analogue.Max < Analogue.arrCh[iIndex3])
                                                Analogue.Max = Analogue.arrCh[iIndex3];
                                            if (Analogue.Min > Analogue.arrCh[iIndex3])
                                                Analogue.Min = Analogue.arrCh[iIndex3];
                                            iIndex += DataSizeBytes;
                                        }
                                        Analogues.Add(Analogue);
                                    }

                                    // For digital channels we round up the channels to a 16-bit word
                                    // and then carve the word into the 16 single bit channels.
                                    List<ushort[]> Digitals = new List<ushort[]>();
                                    int RoundUpDigitalChannelCount = (DigitalChannels + 15) / 16;
                                    for (int iIndex2 = 0; iIndex2 < RoundUpDigitalChannelCount; iIndex2++)
                                    {
                                        ushort[] DigitalsSample = new ushort[SampleCount];
                                        for (int iIndex3 = 0; iIndex3 < SampleCount; iIndex3++)
                                        {
                                            DigitalsSample[iIndex3] = BitConverter.ToUInt16(RawData, iIndex);
                                            iIndex += 2;
                                        }
                                        Digitals.Add(DigitalsSample);
                                    }

                                    // Now write the files, waveform first
                                    using (FileStream OutputFile = new FileStream(FileName.Substring(0, FileName.Length - 3) + "dat", FileMode.Create, FileAccess.Write))
                                    {
                                        using (StreamWriter writer = new StreamWriter(OutputFile))
                                        {
                                            // iIndex is reused here as the sample counter, because
                                            // the byte offset is no longer needed.
                                            for (iIndex = 0; iIndex < SampleCount; iIndex++)
                                            {
                                                // Each .dat line is the sample number from 1, a zero
                                                // time field, the analogue values, then one 0/1 per
                                                // digital channel taken from the low bit upwards.
                                                writer.Write((iIndex + 1).ToString());
                                                writer.Write(", 0");

                                                foreach (AnalogueChannel Analogue in Analogues)
                                                {
                                                    writer.Write(", " + Analogue.arrCh[iIndex].ToString());
                                                }
                                                int i = 0;
                                                foreach (ushort[] Sample in Digitals)
                                                {
                                                    // The loop stops at DigitalChannels so padding bits
                                                    // in the last word are not written. The j != 0 check
                                                    // ends each 16-bit word.
                                                    for (ushort j = 1; (0 != j) && (i < DigitalChannels); j <<= 1,i++)
                                                    {
                                                        writer.Write((0 == (j & Sample[iIndex])) ? ", 0" : ", 1");
                                                    }
                                                }
                                                writer.WriteLine("");
                                            }
                                            writer.Close();
                                        }
                                        OutputFile.Close();
                                    }
                                    // Patch comtrade revision year for IEEE 1997
                                    if (1997 == RevisionYear)
                                    {
                                        Lines[0] += ",1997";
                                    }

                                    // list of max/min analogue channel values are required for this revision year.
                                    int iLine = 2;
                                    foreach (AnalogueChannel Analogue in Analogues)
                                    {
                                        Lines[iLine] = FixComtradeAnalogueDef(Lines[iLine], Analogue, RevisionYear);
                                        iLine++;
                                    }
                                    for (int i = 1; i <= DigitalChannels; i++)
                                    {
                                        Lines[iLine] = FixComtradeDigitalDef(Lines[iLine], i, RevisionYear);
                                        iLine++;
                                    }

                                    // The two time-stamp lines are the third- and second-last
                                    // lines of the configuration.
                                    Lines[Lines.Length - 3] = FixComtradeTime(Lines[Lines.Length - 3], RevisionYear);
                                    Lines[Lines.Length - 2] = FixComtradeTime(Lines[Lines.Length - 2], RevisionYear);
                                    if (1997 == RevisionYear)
                                    {
                                        Lines[Lines.Length - 1] = "ASCII" + '\r' + '\n' + "1.0";
                                    }
                                    else
                                    {
                                        Lines[Lines.Length - 1] = "ASCII";
                                    }

                                    File.WriteAllLines(FileName, Lines);
                                    FileName = FileName.Substring(0, FileName.Length - 3) + "hdr";
                                    File.WriteAllText(FileName, "[SPDL-Fenlelio]" + '\r' + '\n');
                                    foreach (var item in SystemInfo)
                                    {
                                        File.AppendAllText(FileName, item.Key + "=" + item.Value + '\r' + '\n');
                                    }

                                    retval = eCommandResult.Success;
                                }
                            }
                        }
                    }
                }
            }

            return retval;
        }
        #endregion

        #region Response Decoding Functions
        /// <summary>
        /// Decodes event blocks. Each block is a count byte, then count entries (3 bytes when
        /// extended, 2 otherwise), then a shared time stamp. The stamp is ms (2 bytes), day, month,
        /// year, column, and line (2 bytes when extended, 1 otherwise). Any read past the end
        /// returns null instead of a partial list.
        /// </summary>
        private List<EventState> DecodeEvents(byte[] Response, bool IsExtended)
        {
            List<EventState> ES = new List<EventState>();

            int i = 0;
            int iEntrySize = (IsExtended) ? 3 : 2;

            try
            {
                // Each block holds a count of entries, the entries and then their common time stamp.
                while (i < Response.Length)
                {
                    int iLength = Response[i];
                    i += 1;
                    // The time stamp follows the entries, so it is read before the entries are
                    // walked. For example, 2 extended entries starting at offset 1 put the stamp
                    // at offset 7.
                    int iStart = i + (iLength * iEntrySize);

                    ushort HiMs = BitConverter.ToUInt16(Response, iStart);
                    iStart += 2;

                    byte Day = Response[iStart++];
                    byte Month = Response[iStart++];
                    byte Year = Response[iStart++];
                    byte Column = Response[iStart++];
                    ushort Line;
                    if (IsExtended)
                    {
                        Line = BitConverter.ToUInt16(Response, iStart);
                        iStart += 2;
                    }
                    else
                    {
                        Line = Response[iStart];
                        iStart++;
                    }

                    for (int j = 0; j < iLength; j++)
                    {
                        if (IsExtended)
                        {
                            // Events decoded here
                            ES.Add(new EventState(
                                Response[i + 0], Response[i + 1], Response[i + 2], Month, Day, HiMs, Year, Column, Line));
                        }
                        else
                        {
                            int byte2 = Response[i + 1];
                            // Bit 7 of byte2 selects the function type, the lower 7 bits hold the state
                            byte FunByte = (byte)((byte2 & 0x80) == 0 ? 160: 164);
                            ES.Add(new EventState(
                                FunByte, Response[i+0], (byte)(Response[i + 1] & 127),
                                Month, Day, HiMs, Year, Column, Line));
                        }
                        i += iEntrySize;
                    }
                    // The next block starts right after this block's time stamp.
                    i = iStart;
                }
            }
            catch (Exception)
            {
                ES = null;
            }

            return ES;
        }

        internal string GetStateAsText(byte State)
        {
            string Text = "Unknown";
            switch (State)
            {
                case 0:
                    Text = "Travelling";
                    break;
                case 1:
                    Text = "Cleared";
                    break;
                case 2:
                    Text = "Raised";
                    break;
                case 3:
                    Text = "Error";
                    break;
            }
            return Text;
        }

        private string GetEventAsText(List<EventDescription> ListEvents, byte FUN, byte INF)
        {
            string Text = "Unknown";
            foreach (EventDescription Event in ListEvents)
            {
                if ((Event.FUN == FUN) && (Event.INF == INF))
                {
                    Text = Event.Description;
                    break;
                }
            }
            return Text;
        }

#endregion

        #region File Handling Methods

        /// <summary>
        /// The LOADEX header record is "LOADEX", then record type 0, counter 0, the file size as
        /// four little-endian bytes, then the destination name. For example, a 1000-byte file gives
        /// size bytes E8 03 00 00. Only the low 32 bits of the length are sent.
        /// </summary>
        private eCommandResult Command_LOADEX_FileHeader(Stream FileToSend, string Destination)
        {
            string LOADEX = "LOADEX";
            byte[] Block = new byte[MAX_FRAME_SIZE];
            long DataLen;
            int iIndex = 0;

            DataLen = FileToSend.Length;

            Encoding.ASCII.GetBytes(LOADEX).CopyTo(Block, 0);
            iIndex = LOADEX.Length;
            Block[iIndex++] = 0x00;               // Header record indicator
            Block[iIndex++] = 0x00;               // Counter

            Block[iIndex++] = (byte)((DataLen & 0x000000FF) >> 0);   // File size;
            Block[iIndex++] = (byte)((DataLen & 0x0000FF00) >> 8);
            Block[iIndex++] = (byte)((DataLen & 0x00FF0000) >> 16);
            Block[iIndex++] = (byte)((DataLen & 0xFF000000) >> 24);

            Encoding.ASCII.GetBytes(Destination).CopyTo(Block, iIndex);
            iIndex += Destination.Length;

            return ExecuteCommand(Block, iIndex);
        }

        /// <summary>
        /// The file is sent as LOADEX data records of at most 128 bytes, each tagged with a
        /// two-byte little-endian counter starting at 1. It stops at the first failed record.
        /// </summary>
        private eCommandResult Command_LOADEX_FileContents(Stream FileToSend)
        {
            string LOADEX = "LOADEX";
            long Counter = 1;
            byte[] Block = new byte[MAX_FRAME_SIZE];
            int iIndex = 0;
            eCommandResult retval = eCommandResult.Success;
            long ReadLength;
            long DataLeft = FileToSend.Length;
            CommsProgressEventArgs LoadProgress = new CommsProgressEventArgs(DataLeft);
            OnProgressUpdateEvent(LoadProgress);

            while ((retval == eCommandResult.Success) && (DataLeft > 0))
            {
                iIndex = 0;
                Encoding.ASCII.GetBytes(LOADEX).CopyTo(Block, 0);
                iIndex += LOADEX.Length;
                Block[iIndex++] = (byte)((Counter & 0x00FF) >> 0);
                Block[iIndex++] = (byte)((Counter & 0xFF00) >> 8);

                // The final record can be shorter than 128 bytes. Its length sets the command
                // size.
                ReadLength = FileToSend.Read(Block, iIndex, 128);
                DataLeft -= ReadLength;
                iIndex += (int)ReadLength;
                retval = ExecuteCommand(Block, iIndex);

                // The counter wraps from 0xFFFF back to 1, never 0, because 0 marks the header
                // record.
                if (0xffff == Counter)
                {
                    Counter = 1;
                }
                else
                {
                    Counter++;
                }
                LoadProgress.Done += ReadLength;
                OnProgressUpdateEvent(LoadProgress);
            }
            // A zero-length progress event marks the end of the transfer.
            OnProgressUpdateEvent(new CommsProgressEventArgs(0));

            return retval;
        }

        #endregion

        #region Low-Level Communication Protocol - 60870-5-3

        /// <summary>
        /// Scans the raw bytes for the first valid secondary-station frame and copies its link data
        /// into RxLpdu. It returns 2 for a fixed frame (control and address), the user-data length
        /// for a variable frame, and 0 if none was found. Invalid bytes are skipped one at a time,
        /// so noise in front of a frame is tolerated.
        /// </summary>
        int ProcessResponse(byte[] Response, int iResponseLength, byte[] RxLpdu)
        {
            int iStart = 0;
            int iLength = 0;

            while (iStart < iResponseLength)
            {
                // Fixed-length frame: 0x10, control, address, checksum, 0x16. The checksum is the
                // byte sum of control and address, e.g. 0x0B + 0x01 = 0x0C.
                if (0x10 == Response[iStart])
                {
                    if ((iResponseLength - iStart) < 5)
                    {
                        iResponseLength = 0;
                        break;
                    }
                    else if (0x16 != Response[iStart + 4])
                    {
                        iStart++;
                    }
                    else if (Response[iStart + 3] != (byte)(Response[iStart + 1] + Response[iStart + 2]))
                    {
                        iStart++;
                    }
                    else if (0 != (PRM & Response[iStart + 1]))
                    {
                        iStart += 5;
                    }
                    else
                    {
                        RxLpdu[0] = Response[iStart + 1];
                        RxLpdu[1] = Response[iStart + 2];
                        iLength = 2;
                        iResponseLength = 0;
                    }
                }
                else if (0x68 != Response[iStart])
                {
                    iStart += 1;
                }
                else if ((iResponseLength - iStart) < 5)
                {
                    iResponseLength = 0;
                }
                else if (Response[iStart + 1] != Response[iStart + 2])
                {
                    iStart += 1;
                }
                else if (0x68 != Response[iStart + 3])
                {
                    iStart += 1;
                }
                else if ((iResponseLength - iStart) < (6 + Response[iStart + 1]))
                {
                    iStart += 1;
                }
                else if (0x16 != (Response[iStart + 5 + Response[iStart + 1]]))
                {
                    iStart += 1;
                }
                else if (0 != (PRM & Response[iStart + 4]))
                {
                    iStart += 6 + Response[iStart + 1];
                }
                else if (CalculateCkSum(Response, iStart + 4, Response[iStart + 1]) != Response[iStart + Response[iStart + 1] + 4])
                {
                    iStart += 1;
                }
                else
                {
                    iLength = Response[iStart + 1];
                    // RxLpdu receives the user data starting at the control byte, so RxLpdu[0] is
                    // control, [1] is address and [2] is the first ASDU byte.
                    Array.Copy((byte[])Response, iStart+4, RxLpdu, 0, iLength);
                    iResponseLength = 0;
                    break;
                }
            }

            return iLength;
        }

        /// <summary>
        /// An 8-bit arithmetic sum that wraps on overflow, e.g. 0xF0 + 0x20 gives 0x10.
        /// </summary>
        byte CalculateCkSum(byte[] Response, int iStart, byte Length)
        {
            byte CkSum = 0;
            while (Length > 0)
            {
                CkSum += Response[iStart++];
                --Length;
            }

            return CkSum;
        }

        /// <summary>
        /// Resends the same frame until a valid reply is parsed or the attempts run out. The frame
        /// is not rebuilt, so the FCB stays the same across retries, as a repeat of an unanswered
        /// frame requires.
        /// </summary>
        int SendFrameAttempts(bool bExpectResponse, byte[] Frame, int iLength, byte[] RxLpdu, int iAttempts)
        {
            int iResponseLength = 0;
            byte[] Response = new byte[1024];

            while (iAttempts > 0)
            {
                iResponseLength = Write(Frame, iLength, bExpectResponse, this.m_TimeoutPeriod, Response, 1024);
                if (iResponseLength <= 0)
                {
                    iResponseLength = 0;
                }
                else if (0 < (iResponseLength = ProcessResponse(Response, iResponseLength, RxLpdu)))
                {
                    // Setting iAttempts to 0 and then decrementing it leaves -1, which ends the
                    // loop after success.
                    iAttempts = 0;
                }
                --iAttempts;
            }

            return iResponseLength;
        }

        /// <summary>
        /// Send a complete frame
        ///
        /// If the function code is send/no reply, no response is expected and an
        /// acknowledgement is generated here instead.
        /// </summary>
        /// <param name="Ctrl"></param>
        /// <param name="Address"></param>
        /// <param name="Frame"></param>
        /// <param name="iLength"></param>
        /// <param name="RxLpdu"></param>
        /// <returns></returns>
        int SendFrameGetResponse(byte Ctrl, byte Address, byte[] Frame, int iLength, byte[] RxLpdu)
        {
            // The low nibble holds the function code. It decides whether a reply is expected and
            // whether to fake an ack.
            byte Control = Ctrl; Control &= 0x0f;

            // Send/no-reply frames (function 4) are written without waiting for an answer.
            iLength = SendFrameAttempts(!(DANOCF == Control), Frame, iLength, RxLpdu, this.m_NumberOfAttempts);

            // Generate an ACK response in the event of writing to the device, as thats what the relay expects to 
            // minimise transfer delays.
            if ((iLength <= 0) && (DANOCF == Control))
            {
                // For send/no-reply, a positive-ack LPDU is built here so callers treat a frame
                // with no answer as confirmed.
                RxLpdu[0] = 0x00;           // ack
                RxLpdu[1] = Address;        // destination
                iLength = 2;
            }

            // Flip fcb bit for next transfer
            if (0 != (FCV & Ctrl))
            {
                _FCB[Address] ^= FCB;
            }

            return iLength;
        }

        /// <summary>
        /// ORs in the current FCB for this address, but only for function codes sent with FCV set.
        /// </summary>
        byte GetCtrlFCB(byte Ctrl, byte Address)
        {
            if (0 != (FCV & Ctrl))
            {
                Ctrl |= this._FCB[Address];
            }
            return Ctrl;
        }

        /// <summary>
        /// Builds and sends a fixed-length frame. For example, Ctrl 0x4B to address 1 gives 10 4B
        /// 01 4C 16.
        /// </summary>
        int CreateFrame(byte Ctrl, byte Address, byte[] RxLpdu)
        {
            byte[] Frame = new byte[5];

            Frame[0] = 0x10;
            Frame[1] = GetCtrlFCB(Ctrl,Address);
            Frame[2] = Address;
            Frame[3] = (byte)(Frame[1] + Frame[2]);
            Frame[4] = 0x16;

            return SendFrameGetResponse(Ctrl, Address, Frame, 5, RxLpdu);
        }

        /// <summary>
        /// Builds a variable-length frame. Frame[1] is the user-data length: control + address +
        /// ASDU, i.e. 2 + iLength. iLength must be at most MAX_FRAME_SIZE - 8, or the frame buffer
        /// overflows.
        /// </summary>
        int CreateFrame(byte Ctrl, byte Address, byte[] Asdu, byte iLength, byte[] RxLpdu)
        {
            byte[] Frame = new byte[MAX_FRAME_SIZE];
            byte CkSum = 0;

            Frame[0] = 0x68;
            Frame[1] = (byte)(2 + iLength);
            Frame[2] = Frame[1];
            Frame[3] = 0x68;
            Frame[4] = GetCtrlFCB(Ctrl, Address);
            Frame[5] = Address;

            // The checksum starts with control and address, then adds each ASDU byte.
            CkSum = (byte)(Frame[4] + Frame[5]);

            int iIndex = 0;
            for (; iIndex < iLength; iIndex++)
            {
                Frame[iIndex + 6] = Asdu[iIndex];
                CkSum += Asdu[iIndex];
            }
            iIndex += 6;
            Frame[iIndex++] = CkSum;
            Frame[iIndex++] = 0x16;

            return SendFrameGetResponse(Ctrl, Address, Frame, iIndex, RxLpdu);
        }

        #endregion

        #region Protocol High-level - Offer Services

        /// <summary>
        /// Send reset of Comms unit - inhibit synchronisation
        /// </summary>
        /// <param name="Address">Destination address</param>
        /// <returns>True if comms unit was acknowledged the reset</returns>
        bool ResetCommunicationUnit(byte Address)
        {
            byte[] Rx = new byte[MAX_FRAME_SIZE];
            bool bRet = false;

            // PRM plus reset-CU. The reply must be a positive ack (function 0) before the FCB for
            // the address is reset.
            if (0 >= CreateFrame((byte)(PRM + RESCUN), Address, Rx))
            {
            }
            else if (0x00 == (0x0f & Rx[0]))
            {
                // After a reset the FCB is set to FCB. The first FCV frame sent will carry the bit
                // set, and the bit then toggles.
                _FCB[Address] = FCB;
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Reset FCB bit for next communication
        /// </summary>
        /// <returns>True if comms unit was acknowledged the reset</returns>
        bool ResetFrameCheckBit()
        {
            byte[] Rx = new byte[MAX_FRAME_SIZE];
            bool bRet = false;
            try
            {
                // Reset-FCB is sent to the current station only. Any exception from the port is
                // reported as failure instead of propagating.
                if (0 >= CreateFrame((byte)(PRM + RESFCB), m_StationAddress, Rx))
                {
                }
                else if (0x00 == (0x0f & Rx[0]))
                {
                    _FCB[m_StationAddress] = FCB;
                    bRet = true;
                }
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Check if link is available by sending a status request
        /// </summary>
        /// <param name="Address">Destination address</param>
        /// <returns>True if link is okay</returns>
        bool LinkStatus(byte Address)
        {
            byte[] Rx = new byte[MAX_FRAME_SIZE];
            bool bRet = false;

            // 0x49 is PRM plus link-status request (function 9), sent without FCV.
            if (0 >= CreateFrame(0x49, Address, Rx))
            {
            }
            else if (LINKOK == (0x0f & Rx[0]))
            {
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Returns false when the ASDU carries a Cyteno marker (253-255), meaning the frame holds
        /// command data. For any other ASDU, or for frames too short to have one, it returns true.
        /// </summary>
        private bool HandleNonCytenoAsdu(byte[] RxLpdu, int iLength)
        {
            bool bMore = true;
            if (iLength > 2)
            {
                switch (RxLpdu[2])
                {
                    case 0xff:
                    case 0xfe:
                    case 0xfd:
                        bMore = false;
                        break;
                    default:
                        break;
                }
            }
            return bMore;
        }

        /// <summary>
        /// Request class1 or class2 data from server
        /// </summary>
        /// <param name="Address">Destination address</param>
        /// <param name="ClassType">Class 1 or 2 request</param>
        /// <param name="RxLpdu">Response</param>
        /// <param name="iLength">Length of response</param>
        /// <returns></returns>
        bool RequestClassData(byte Address, byte ClassType, byte[] RxLpdu, ref int iLength)
        {
            bool bMore = false;

            // Class polls always set PRM and FCV, so each poll toggles the FCB.
            ClassType |= (PRM + FCV);

            iLength = CreateFrame(ClassType, Address, RxLpdu);

            if (iLength <= 0)
            {
            }
            else if (0x08 != (0x0f & RxLpdu[0]))
            {
                // Invalid response
            }
            else if (HandleNonCytenoAsdu(RxLpdu, iLength))
            {
                iLength = 2;
                bMore = true;
            }
            else
            {
                bMore = true;
            }

            return bMore;
        }

        /// <summary>
        /// Request class1 data from server
        /// </summary>
        /// <param name="Address">Destination address</param>
        /// <returns>True if this device has more data</returns>
        bool RequestClass1(byte Address)
        {
            byte[] RxLpdu = new byte[MAX_FRAME_SIZE];
            int iLength = 0;

            return RequestClassData(Address, CL1REQ, RxLpdu, ref iLength);
        }

        /// <summary>
        /// Request class2 data from server
        /// </summary>
        /// <param name="Address">Destination address</param>
        /// <returns>True if this device has more data</returns>
        bool RequestClass2(byte Address)
        {
            byte[] RxLpdu = new byte[MAX_FRAME_SIZE];
            int iLength = 0;

            return RequestClassData(Address, CL2REQ, RxLpdu, ref iLength);
        }

        /// <summary>
        /// Send synchronised time using callers SummerTime and MSec to determine any delay we are to use
        /// </summary>
        /// <param name="Ctrl">Ctrl byte for broadcast(0x44) or unicast(0x53)</param>
        /// <param name="Address">Address of destination</param>
        /// <param name="Year">Year</param>
        /// <param name="Month">Month</param>
        /// <param name="Day">Day</param>
        /// <param name="DoW">Day of week</param>
        /// <param name="Hour">Hour</param>
        /// <param name="Min">Min</param>
        /// <param name="MSec">Millisecond</param>
        /// <param name="SummerTime">Summertime flag</param>
        /// <returns></returns>
        bool SendSynchronisedTime(byte Ctrl, byte Address, 
            byte Year, byte Month, byte Day, byte DoW, byte Hour, byte Min, ushort MSec, bool SummerTime)
        {
            // Time-sync ASDU: type 6, one element, cause 8 (time synchronisation), FUN 255, INF 0,
            // followed by a seven-byte CP56Time2a time.
            byte[] Rx = new byte[MAX_FRAME_SIZE];
            byte[] Asdu = new byte[13];
            bool bRet = true;

            Asdu[0] = 6;        // TYPE
            Asdu[1] = 0x81;     // SQ VSQ
            Asdu[2] = 8;        // COT
            Asdu[3] = Address;  // ADDR
            Asdu[4] = 0xff;     // FUN
            Asdu[5] = 0;        // INF
            // Milliseconds within the minute are sent low byte first. For example, 12.345 s is
            // 12345 = 0x3039, sent as 0x39, 0x30.
            Asdu[6] = (byte)(MSec & 0xff);    // 6
            Asdu[7] = (byte)(MSec >> 8);      // 7
            Asdu[8] = Min;      // 8
            // Bit 7 of the hour byte is the summer-time flag.
            Asdu[9] = Hour; Asdu[9] |= (byte)(SummerTime ? 0x80 : 0);    // 9
            // The day of week sits in bits 5-7 above the day of month. Callers pass 0, which
            // leaves the field unused.
            Asdu[10] = Day; Asdu[10] |= (byte)((DoW) << 5);  // 10
            Asdu[11] = Month;   // 11
            Asdu[12] = Year;    // 12

            if (0 >= CreateFrame(Ctrl,Address, Asdu, (byte)Asdu.Length, Rx))
            {
                bRet = false;
            }
            return bRet;
        }

        bool SendSynchronisedTime(byte Address, 
            byte Year, byte Month, byte Day, byte DoW, 
            byte Hour, byte Min,  ushort MSec, bool SummerTime)
        {
            // Unicast uses 0x53 (send/confirm with FCV), which waits for the relay's ack and
            // toggles the FCB.
            return SendSynchronisedTime(0x53,Address, Year, Month, Day, DoW, Hour, Min, MSec, SummerTime);
        }

        /// <summary>
        /// Broadcast uses address 0xFF and control 0x44 (send/no-reply without FCV), so no reply is
        /// waited for and the ack is faked.
        /// </summary>
        bool SendSynchronisedTime(byte Year, byte Month, byte Day, byte DoW, 
            byte Hour, byte Min, ushort MSec, bool SummerTime)
        {
            return SendSynchronisedTime(0x44, 0xff, Year, Month, Day, DoW, Hour, Min, MSec, SummerTime);
        }

        #endregion

#region IO Abstract methods definitions for derived classses

        /// <summary>
        /// Implements write to port physical layer, reading bytes with timeout, subject to NumberOfAttempts
        /// </summary>
        /// <param name="Frame">Frame to send</param>
        /// <param name="iFrameLength">Length of frame to send</param>
        /// <param name="bExpectResponse">True if we expect a response, false for broadcasts</param>
        /// <param name="ResponseTimeOut">TimeSpan to elapse while waiting for a response</param>
        /// <param name="Response">Response received</param>
        /// <param name="iMaxResponse">Response buffer length</param>
        /// <returns>Number of bytes returned</returns>
        protected abstract int Write(byte[] Frame, int iFrameLength, bool bExpectResponse,
            TimeSpan ResponseTimeOut, byte[] Response, int iMaxResponse);

        /// <summary>
        /// Abstract method to handle opening the required connection type.
        /// </summary>
        /// <returns></returns>
        public abstract bool OpenConnection();

        /// <summary>
        /// Abstract method to handle closing the required connection type.
        /// </summary>
        /// <returns></returns>
        public abstract bool CloseConnection();

#endregion
    }
}
