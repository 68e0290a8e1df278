/*
 * Provides a Windows Forms file manager for a relay reached over a COM port through native calls
 * into SChange.dll. Each relay operation runs SetupComms, then DoRelayLogin (which also sets the
 * connection light), then the command, then scLogout. RefreshDirectoryList reads the USER, SYSTEM
 * and FILES folders and keeps the files whose extensions appear in FileTypeInformation. It
 * attaches each kept file's .inf timestamp and fills the list view, whose item Tags hold the
 * DirectoryEntry objects used by the get and delete handlers. Sending uploads a local file to the
 * USER folder, with a generated .inf when the file's header gave a modified time, and
 * device-change messages track the USB link.
 */
namespace FileManager
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Globalization;
    using FileManager.Properties;
    using System.Drawing;

    /// <summary>
    /// Host code configures the form through FileTypeInformation, the dialog texts and FileName
    /// before showing it; the FileName setter also reads the header lines of the chosen local file.
    /// </summary>
    public class FileManagerForm : System.Windows.Forms.Form
    {
        // Constants needed for Relay accessing
        private const int SEND_FILE_ERROR = 4;
        /// <summary>
        /// scSetupRelayComms reports success with 1. The other native calls report success with
        /// SC_SUCCESS (0) and failures with negative codes.
        /// </summary>
        private const int SETUP_RELAY_COMMS_SUCCESS = 1;
        private const int SETUP_RELAY_COMMS_FAILURE = 0;
        private const int SC_SUCCESS = 0; 
        private const int SC_INIT_COMMS_ERROR = 0; 
        private const int SC_RESET_RELAY_COMMS_ERROR = -2; 
        private const int SC_GET_RELAY_ID_ERROR = -3; 
        private const int SC_LOGON_TO_RELAY_ERROR = -4; 
        private const int SC_SETTING_FILE_CREATE_ERROR = -5;
        private const int SC_SETTING_TYPE_UNKNOWN = -6; 
        private const int SC_SETTING_VALUE_INVALID = -7;
        private const int SC_SETTING_NOT_ACCEPTED_BY_RELAY = -8;
        private const int SC_INVALID_LINE_IN_FILE = -9; 
        private const int SC_DIDNT_START = -10; 
        private const int SC_DIDNT_OPEN_PORT = -11; 
        private const int SC_UNKNOWN_ERROR = -99; 
        /// <summary>
        /// These three codes are the ones each relay operation maps to a specific status message;
        /// any other nonzero code falls into a generic error text.
        /// </summary>
        private const int SC_COMMAND_FAILED = -101; 
        private const int SC_PARAM_FAILED = -102; 
        private const int SC_NO_LOGIN_FAILED = -103; 
        /// <summary>
        /// SETTING_GROUP, DATA_BITS and STOP_BITS are fixed arguments to every scSetupRelayComms
        /// call; only port, baud, parity and relay address come from Settings.
        /// </summary>
        private const int SETTING_GROUP = 1;
        private const byte DATA_BITS = 8;
        private const byte STOP_BITS = 1;
        /// <summary>
        /// A directory listing line is kept only if splitting it on tabs gives exactly this many
        /// fields.
        /// </summary>
        private const int DIR_CMD_NUM_COLS = 4;

        // Columns for the Directory Command output from the relay
        private const int DIR_CMD_DATE_COL = 0;
        /// <summary>
        /// Only the size and name columns are read. The Modified column shown in the list comes
        /// from the file's .inf companion, not from these date and time columns.
        /// </summary>
        private const int DIR_CMD_TIME_COL = 1;
        private const int DIR_CMD_FILESIZE_COL = 2;
        private const int DIR_CMD_FILENAME_COL = 3;

        // File folders used by the Relay
        private const string USER_FOLDER_NAME = "\\USER";       // This is specified in the Relay command module
        /// <summary>
        /// The NAME constants are passed to scDir to list a folder. The PATH constants, with their
        /// trailing backslash, are stored in DirectoryEntry.Folder and prefixed to file names for
        /// get, delete, send and .inf reads.
        /// </summary>
        private const string USER_FOLDER_PATH = "\\USER\\";     // This is the full path to the user files
        private const string FILES_FOLDER_NAME = "\\FILES";     // This is specified in the Relay command module
        private const string FILES_FOLDER_PATH = "\\FILES\\";   // This is the full path to the user files
        private const string SYSTEM_FOLDER_NAME = "\\SYSTEM";   // This is specified in the Relay command module
        private const string SYSTEM_FOLDER_PATH = "\\SYSTEM\\"; // This is the full path to the user files
        /// <summary>
        /// string.Compare returns 0 for equal strings, and every comparison against this constant
        /// passes ignoreCase true.
        /// </summary>
        private const int STRINGS_MATCH = 0;

        // Constants for detecting USB inserts and removals
        private const int USB_INSERT = 0x8000;                  // Insert
        private const int USB_REMOVE = 0x8004;                  // Removal
        private const int DEVTYP_VOLUME = 0x00000003;           // Drive letter
        /// <summary>
        /// Compared for exact equality with the unit mask of the arriving or departing volume, so
        /// only this one bitmask value is treated as the relay.
        /// </summary>
        private const int RELAY_CONNECTION_UNIT = 0x004F0043;   // Unit mask for USB insert - this tells us it was the Relay that was plugged in
        private const int WM_DEVICECHANGE = 0x0219;             // Message ID for when a USB device is inserted/removed

        // Define the windows message(s) that we will respond to - we want to know when a device is plugged in or unplugged
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_DEVICECHANGE)
            {
                USBInsert(m);                                                                                // Check if a device was plugged in or unplugged
            }

            // Every message, handled or not, continues to base.WndProc, so the form's normal
            // message handling still runs.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Acts only on arrival and removal events for volume devices whose unit mask equals
        /// RELAY_CONNECTION_UNIT. On arrival it points the in-memory COM settings at the USB port
        /// and refreshes the file list; on removal it only turns the status light red.
        /// </summary>
        private void USBInsert(Message m)
        {
            try
            {
                if ((m.WParam.ToInt32() == USB_INSERT) || (m.WParam.ToInt32() == USB_REMOVE))               // Check if device plugged in or pulled out
                {
                    // Offset 4 is the second Int32 of the header at LParam, the same position as
                    // Device_Type in USB_DEVICE_VOLUME. The type is checked before the whole
                    // structure is marshalled, so the unit mask is read only for volume messages.
                    Int32 dbtDevType = System.Runtime.InteropServices.Marshal.ReadInt32(m.LParam, 4);        // Get device type
                    if (dbtDevType == DEVTYP_VOLUME)                                                         // Check if _removable_ device
                    {
                        USB_DEVICE_VOLUME dbv = (USB_DEVICE_VOLUME)System.Runtime.InteropServices.Marshal.PtrToStructure(m.LParam, typeof(USB_DEVICE_VOLUME));
                        if ((dbv.Device_UnitMask == RELAY_CONNECTION_UNIT))                                  // True if the unit mask is the same as the relay USB key
                        {
                            if (m.WParam.ToInt32() == USB_INSERT)                                            // Device added
                            {
                                this.ChangeRelayConnectStatusText(true);                                     // Change the connect status text to connected

                                // Set the COM port and relay settings we will use to connect to the relay via the usb key
                                // rather than have to enter them explicitly as with the Comms setup
                                Settings.Default.ComPort = scFindUsbComPort();
                                // These values are set in memory only and nothing here calls
                                // Settings.Default.Save, though a later Save in
                                // commsSetupButton_Click would persist them. The same port, with
                                // 57600 baud and no parity, is the combination that
                                // commsSetupButton_Click and FileManager_Shown treat as the USB
                                // link.
                                Settings.Default.Parity = (byte)ComParity.ParityNone;
                                Settings.Default.BaudRate = (int)BaudRates.BaudRate57600;                   // USB reads @ 57600 baud

                                // RefreshDirectoryList logs in, so DoRelayLogin sets the light
                                // again and turns it red if that login fails.
                                this.RefreshDirectoryList(true);                                             // Refresh the directory list - this also changes the connected status text!!!
                            }
                            else if (m.WParam.ToInt32() == USB_REMOVE)                                       // Device deleted
                            {
                                this.ChangeRelayConnectStatusText(false);                                    // Change the connect status text to not connected
                            }                            
                        }
                    }
                }
            }
            catch (Exception ex)                                                                            // Something wrong happened
            {
                // Any exception from marshalling or from the native calls is shown in a message
                // box instead of leaving the window procedure, and base.WndProc still runs
                // afterwards.
                MessageBox.Show(ex.Message);
            }
        }

        // Change the connect status text/image to reflect what the current status is - as determined elsewhere in the code
        private void ChangeRelayConnectStatusText(bool IsRelayConnected)
        {
            if (IsRelayConnected)
            {
                this.connectionStatusLabel.Text = "Relay Connected";                                        // Set the text
                this.connectionStatusLabel.Image = Resources.GreenLight;                                    // Change the image to a green light

                // The early return keeps the disconnected text and red image from overwriting the
                // connected ones.
                return;
            }

            this.connectionStatusLabel.Text = "Relay Disconnected";                                         // Set the text
            this.connectionStatusLabel.Image = Resources.RedLight;                                          // Change the image to a red light
        }

        // Structure received with a device change message for a volume
        public struct USB_DEVICE_VOLUME
        {
            /// <summary>
            /// Fields are declared in the order they sit at LParam. Under the default sequential
            /// layout of a C# struct, Device_Type is at byte offset 4 and Device_UnitMask at offset
            /// 12.
            /// </summary>
            public Int32 Device_Size;
            public Int32 Device_Type;
            public Int32 Device_Reserved;
            public Int32 Device_UnitMask;
        }

        // Baud rate settings
        private enum BaudRates
        {
            /// <summary>
            /// Each value equals the bit rate itself, so casting a member to int gives the number
            /// passed to scSetupRelayComms and compared with Settings.Default.BaudRate.
            /// </summary>
            BaudRate110 = 110,
            BaudRate150 = 150,
            BaudRate300 = 300,
            BaudRate600 = 600,
            BaudRate1200 = 1200,
            BaudRate2400 = 2400,
            BaudRate4800 = 4800,
            BaudRate9600 = 9600,
            BaudRate19200 = 19200,
            BaudRate38400 = 38400,
            BaudRate57600 = 57600,
            BaudRate115200 = 115200,
            BaudRate230400 = 230400,
            BaudRate460800 = 460800,
            BaudRate921600 = 921600
        }

        // Parity settings
        private enum ComParity : byte
        {
            /// <summary>
            /// Members are cast to byte when stored in Settings.Default.Parity and passed as
            /// bParity; only ParityNone is used by name in this form.
            /// </summary>
            ParityEven = 101,
            ParityNone = 110,
            ParityOdd = 111
        }

        // Structure for holding Directory Command entries
        private class DirectoryEntry
        {
            /// <summary>
            /// Attached to each list view item as its Tag. Folder holds one of the *_FOLDER_PATH
            /// values, and InfFileName stays empty when no matching .inf was listed.
            /// FileInformation holds the text after '=' in that .inf and is shown in the Modified
            /// column.
            /// </summary>
            public int FileSize = 0;
            public string FileName = string.Empty;
            public string FileInformation = string.Empty;
            public string Folder = string.Empty;
            public string InfFileName = string.Empty;
        }

        // Structure that describes a file type, used to restrict which files can be sent to this Relay
        public class FileTypeInfo
        {
            /// <summary>
            /// A _maxNumFiles of -1 means no limit, because
            /// CheckIfNumFilesForFileTypeLessOrEqualToMaxAllowable only checks types whose maximum
            /// is greater than -1.
            /// </summary>
            private int _numFilesFound = 0;
            private int _maxNumFiles = -1;
            /// <summary>
            /// Filtering and counting match this with EndsWith. Validation and the save-dialog
            /// filter compare it with Path.GetExtension, so it needs its leading dot, such as
            /// ".cfg", for both kinds of check to agree.
            /// </summary>
            private string _ext = string.Empty;
            private string _fileDescription = string.Empty;

            public FileTypeInfo(string Ext, string Description, int NumExtFiles)
            {
                this.MaximumNumberOfFiles = NumExtFiles;
                this.Extension = Ext;
                this.FileDescription = Description;
            }

            public int MaximumNumberOfFiles
            {
                get { return this._maxNumFiles;}
                set { this._maxNumFiles = value;}
            }

            public string Extension
            {
                get { return this._ext; }
                set { this._ext = value; }
            }

            /// <summary>
            /// Recomputed by RefreshDirectoryList from the names in the list view, including names
            /// from every folder, so it is only as current as the last successful refresh.
            /// </summary>
            public int NumFilesFound
            {
                get { return this._numFilesFound; }
                set { this._numFilesFound = value; }
            }

            public string FileDescription
            {
                get { return this._fileDescription; }
                set { this._fileDescription = value; }
            }
        }

        /// <summary>
        /// Left null by the parameterless constructor. ParseRelayDirectoryCommand then accepts
        /// every non-.inf file, but the refresh count loop, the send checks and the save dialog
        /// loop over this array and need it set.
        /// </summary>
        private FileTypeInfo[] _fileTypeInformation;
        /// <summary>
        /// Used as the filter of both the open dialog and the save dialog.
        /// </summary>
        private string _openDialogFilterText = string.Empty;
        private string _openDialogTitleText = string.Empty;
        private string _FileName = string.Empty;
        /// <summary>
        /// DateTime.MinValue means no timestamp was found in the file's header; this decides
        /// whether sendFileButton_Click asks DoSendFile to write a .inf.
        /// </summary>
        private DateTime _fileModifiedTime = DateTime.MinValue;
        private DateTime _projectModifiedTime = DateTime.MinValue;
        private string _projectFileName = string.Empty;
        private IContainer components;
        private Button commsSetupButton;
        private Button refreshButton;
        private StatusStrip statusStrip1;
        private Button getFileButton;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private Button deleteFileButton;
        private Button sendFileButton;
        private ListView listView1;
        private ColumnHeader filenameColumnHeader;
        private ColumnHeader filesizeColumnHeader;
        private ColumnHeader modifiedColumnHeader;
        private Button restartButton;
        private GroupBox currentProjectGroupBox;
        private Label modifiedDateHelpLabel;
        private Label fileToSendHelpLabel;
        private Label projectFilenameHelpLabel;
        private Label projectModifiedDateLabel;
        private Label projectFilenameLabel;
        private Button selectFileButton;
        private TextBox filenameTextBox;
        private Label fileModifiedDateLabel;
        private Label fileModifiedDateHelpLabel;
        private ImageList imageList1;
        private ToolTip toolTip1;
        private ToolStripProgressBar toolStripProgressBar1;
        private ColumnHeader columnHeader1;
        private ToolStripStatusLabel connectionStatusLabel;

        // Needed for Relay access
        [DllImport("SChange.dll")]
        private static extern int scSetupRelayComms(int Port, int lBaud, byte bParity, byte bDataBits, byte bStopBits, byte bAddress, int iGroup);

        // Needed for Relay access
        [DllImport("SChange.dll")]
        private static extern int scLoadFileWithProgress(IntPtr hProgress, String Src, String Dest);

        // Needed for Relay access
        [DllImport("SChange.dll")]
        private static extern int scDeleteFile(String FileName);

        // Needed for Relay access
        [DllImport("SChange.dll")]
        private static extern int scGetFileToFile(String Src, String Dest);

        // Needed for Relay access
        [DllImport("SChange.dll")]
        private static extern int scGetFileToBuffer(String Src, StringBuilder Buffer, int BufferSize, out int RetLength);

        // Needed for Relay access
        [DllImport("SChange.dll")]
        private static extern int scDir(String FolderName, StringBuilder Buffer, int BufferSize);

        // Needed for Relay access
        [DllImport("SChange.dll")]
        private static extern int scRestart();

        // Needed for Relay access
        [DllImport("SChange.dll")]
        private static extern int scLogin(String Password);

        // Needed for Relay access
        [DllImport("SChange.dll")]
        private static extern int scLogout();

        // Needed for Relay access
        [DllImport("SChange.dll")]
        private static extern int scFindUsbComPort();

        /// <summary>
        /// Assigning a new array leaves NumFilesFound at 0 on its entries until the next
        /// RefreshDirectoryList counts them.
        /// </summary>
        [Description("Array of FileTypeInfo items")]
        public FileTypeInfo[] FileTypeInformation
        {
            get { return this._fileTypeInformation; }
            set { this._fileTypeInformation = value; }
        }

        [Description("Form title")]
        public string Title
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        [Description("Filter text to use for the open file dialog.")]
        public string OpenDialogFilterText
        {
            get
            {
                return this._openDialogFilterText;
            }
            set
            {
                this._openDialogFilterText = value;
            }
        }

        [Description("Title text to use for the open file dialog")]
        public string OpenDialogTitleText
        {
            get { return this._openDialogTitleText; }
            set { this._openDialogTitleText = value; }
        }

        /// <summary>
        /// Besides storing the path, the setter shows it in the read-only text box with the caret
        /// at the end. It then re-reads the header lines of the file, which reset and refill the
        /// file time, project time and project name when the file exists.
        /// </summary>
        [Description("File to send to the relay.")]
        public string FileName
        {
            get { return this._FileName; }
            set 
            { 
                this._FileName= value;
                this.filenameTextBox.Text = value;
                this.filenameTextBox.SelectionStart = this.filenameTextBox.Text.Length;
                this.ReadPropertiesFromFile(value);
            }
        }

        /// <summary>
        /// DateTime.MinValue displays as N/A; any other value displays as dd MMM yyyy HH:mm:ss
        /// using the current culture.
        /// </summary>
        [Description("Time the file was last modified")]
        public DateTime FileModifiedTime
        {
            get { return this._fileModifiedTime; }
            set 
            { 
                this._fileModifiedTime = value;
                if (value == DateTime.MinValue)
                {
                    this.fileModifiedDateLabel.Text = "N/A";
                }
                else
                {
                    this.fileModifiedDateLabel.Text = value.ToString("dd MMM yyyy HH:mm:ss");
                }
            }
        }

        [Description("Time the project file was last modified")]
        public DateTime ProjectModifiedTime
        {
            get { return this._projectModifiedTime; }
            set 
            {
                this._projectModifiedTime = value;
                if (value == DateTime.MinValue)
                {
                    this.projectModifiedDateLabel.Text = "N/A";
                }
                else
                {
                    this.projectModifiedDateLabel.Text = value.ToString("dd MMM yyyy HH:mm:ss");
                }
            }
        }

        /// <summary>
        /// An empty string displays as N/A; any other value is shown as given.
        /// </summary>
        [Description("The project name")]
        public string ProjectFileName
        {
            get { return this._projectFileName; }
            set 
            { 
                this._projectFileName = value;
                if (value == string.Empty)
                {
                    this.projectFilenameLabel.Text = "N/A";
                }
                else
                {
                    this.projectFilenameLabel.Text = value;
                }
            }
        }

        public FileManagerForm()
        {
            this.InitializeComponent();    
        }

        /// <summary>
        /// FileTypes becomes FileTypeInformation, which the send checks, the file counts and the
        /// save dialog iterate.
        /// </summary>
        public FileManagerForm(FileTypeInfo[] FileTypes)
        {
            this.InitializeComponent();
            this._fileTypeInformation = FileTypes;
        }

        /// <summary>
        /// Downloads the single selected item after confirmation. The save dialog starts with the
        /// relay file name. The item's Modified text, written by StoreInfFile in the same dd MMM
        /// yyyy HH:mm:ss en-GB format, is parsed back so DoGetFileFromRelay can stamp the saved
        /// copy with it.
        /// </summary>
        private void getFileButton_Click(object sender, System.EventArgs e)
        {
            if (this.listView1.SelectedItems.Count == 1)
            {
                if (MessageBox.Show("Get file " + this.listView1.SelectedItems[0].Text + "?", "Confirm Action",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    SaveFileDialog savFile = new SaveFileDialog();
                    savFile.Title = "Save File As";
                    savFile.Filter = this.OpenDialogFilterText;
                    savFile.AddExtension = true;
                    savFile.FileName = this.listView1.SelectedItems[0].Text;
                    savFile.DefaultExt = Path.GetExtension(savFile.FileName);

                    string extension = Path.GetExtension(savFile.FileName);
                    // FilterIndex is set to i, the position of the first FileTypeInformation entry
                    // whose Extension equals the file's extension ignoring case; with no match the
                    // dialog keeps its default index.
                    for (int i = 0; i < this.FileTypeInformation.Length; i++)
                    {
                        if (string.Compare(extension, this.FileTypeInformation[i].Extension, true) == STRINGS_MATCH)
                        {
                            savFile.FilterIndex = i;
                            break;
                        }
                    }

                    if (savFile.ShowDialog() == DialogResult.OK)
                    {
                        DirectoryEntry dirEntry = (DirectoryEntry)this.listView1.SelectedItems[0].Tag;
                        DateTime fileModTime = DateTime.MinValue;

                        // FileInformation is empty when no .inf was found. An .inf with several
                        // lines has them joined by ", ", which fails this exact parse. In both
                        // cases fileModTime stays MinValue and the saved file keeps the times
                        // Windows gives it.
                        if (dirEntry.FileInformation != string.Empty)
                        {
                            DateTime dt;
                            CultureInfo ci = new CultureInfo("en-GB");
                            if (DateTime.TryParseExact(dirEntry.FileInformation, "dd MMM yyyy HH:mm:ss", ci, DateTimeStyles.None, out dt))
                            {
                                fileModTime = dt;
                            }
                        }

                        // The relay path is the entry's folder plus the listed name: for example
                        // \USER\ plus a.cfg gives \USER\a.cfg.
                        this.DoGetFileFromRelay(dirEntry.Folder + this.listView1.SelectedItems[0].Text, savFile.FileName, fileModTime);
                    }
                    savFile.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns true only when scGetFileToFile reports SC_SUCCESS. If setup or login fails,
        /// their status text stays and false is returned without a logout. Otherwise every attempt,
        /// successful or not, ends with scLogout.
        /// </summary>
        private bool DoGetFileFromRelay(string SourceFileName, string DestinationFileName, DateTime FileModifiedTime)
        {
            bool success = false;
            if (this.SetupComms() && this.DoRelayLogin())
            {
                this.toolStripStatusLabel1.Text = "Status: Downloading file...";
                this.Refresh();
                int retVal = scGetFileToFile(SourceFileName, DestinationFileName);
                if (retVal == SC_SUCCESS)
                {
                    //Set the timestamp on the file
                    if (FileModifiedTime != DateTime.MinValue)
                    {
                        // Directory.SetCreationTime and its two sibling calls take a path, and
                        // here they are applied to the downloaded file itself.
                        Directory.SetCreationTime(DestinationFileName, FileModifiedTime);
                        Directory.SetLastAccessTime(DestinationFileName, FileModifiedTime);
                        Directory.SetLastWriteTime(DestinationFileName, FileModifiedTime);
                    }

                    success = true;
                    this.toolStripStatusLabel1.Text = "Status: Downloaded file " + Path.GetFileName(DestinationFileName);
                    MessageBox.Show(Path.GetFileName(SourceFileName) + " saved to " + DestinationFileName, "File Downloaded", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else if (retVal == SC_COMMAND_FAILED)
                {
                    this.toolStripStatusLabel1.Text = "Status: ERROR - Failed to send command to relay";
                }
                else if (retVal == SC_PARAM_FAILED)
                {
                    this.toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
                }
                else if (retVal == SC_NO_LOGIN_FAILED)
                {
                    this.toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
                }
                else
                {
                    this.toolStripStatusLabel1.Text = "Status: ERROR - Unknown Error";
                }

                this.Refresh();
                scLogout();
            }
            return success;
        }

        /// <summary>
        /// Works on the DirectoryEntry in the selected item's Tag, not on the item text, so the
        /// folder and .inf name recorded at refresh time are used.
        /// </summary>
        private void deleteFileButton_Click(object sender, System.EventArgs e)
        {
            if (this.listView1.SelectedItems.Count == 1)
            {
                DirectoryEntry dirEntry = (DirectoryEntry)this.listView1.SelectedItems[0].Tag;
                if (MessageBox.Show("Are you sure you want to delete " + dirEntry.FileName + "?", "Confirm File Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    this.DeleteFileFromRelay(dirEntry);
                }
            }
        }

        /// <summary>
        /// Removes the file and its .inf from their own folder, and for entries outside FILES it
        /// also deletes the same names under FILES. Only the first delete decides success; the
        /// codes of the later deletes are not reported. Every path past login rebuilds the list
        /// with RefreshDirectoryList(false), which runs its own setup, login and logout before the
        /// scLogout here.
        /// </summary>
        private bool DeleteFileFromRelay(DirectoryEntry DirEntry)
        {
            bool success = false;
            if (this.SetupComms())
            {
                if (this.DoRelayLogin())
                {
                    int retVal = scDeleteFile(DirEntry.Folder + DirEntry.FileName);
                    if (retVal == SC_SUCCESS)
                    {
                        if (DirEntry.InfFileName != string.Empty)
                        {
                            retVal = scDeleteFile(DirEntry.Folder + DirEntry.InfFileName);
                        }
                        // Entries listed from FILES skip this step, since the first delete above
                        // already targeted FILES.
                        if (DirEntry.Folder != FILES_FOLDER_PATH)
                        {
                            //There may be a duplicate with the same name in the Files folder
                            retVal = scDeleteFile(FILES_FOLDER_PATH + DirEntry.FileName);
                            if (DirEntry.InfFileName != string.Empty)
                            {
                                retVal = scDeleteFile(FILES_FOLDER_PATH + DirEntry.InfFileName);
                            }
                        }

                        // The item is removed at once, though the refresh below rebuilds the whole
                        // list anyway.
                        this.listView1.SelectedItems[0].Remove();
                        this.listView1.Refresh();
                        this.toolStripStatusLabel1.Text = "Status: Deleted file " + DirEntry.FileName + ".";
                        success = true;
                    }
                    else if (retVal == SC_COMMAND_FAILED)
                    {
                        this.toolStripStatusLabel1.Text = "Status: ERROR - Failed to send command to relay";
                    }
                    else if (retVal == SC_PARAM_FAILED)
                    {
                        this.toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
                    }
                    else if (retVal == SC_NO_LOGIN_FAILED)
                    {
                        this.toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
                    }
                    else
                    {
                        this.toolStripStatusLabel1.Text = "Status: ERROR - Unknown Error";
                    }
                    this.RefreshDirectoryList(false);
                    scLogout();
                }
            }
            return success;
        }

        private void refreshButton_Click(object sender, System.EventArgs e)
        {
            this.RefreshDirectoryList(true);
        }

        /// <summary>
        /// Reads USER, FILES and SYSTEM in that order, stopping at the first folder whose scDir
        /// fails. The list view is replaced only when all three reads succeed, so a failed read
        /// leaves the previous list and the error text in place. With UpdateStatusLabel false, the
        /// status text set by the caller, such as DoSendFile's result, is left as it was.
        /// </summary>
        private bool RefreshDirectoryList(bool UpdateStatusLabel)
        {
            bool success = false;

            if (UpdateStatusLabel)
            {
                this.toolStripStatusLabel1.Text = "Status: Working...";
                this.Refresh();
            }
            if (this.SetupComms())
            {
                if (this.DoRelayLogin())
                {
                    this.refreshButton.Enabled = false;
                    // Captured so that a successful refresh can put back the text that was there
                    // before the working message.
                    string currentStatus = this.toolStripStatusLabel1.Text;
                    if (UpdateStatusLabel)
                    {
                        this.toolStripStatusLabel1.Text = "Status: Working...";
                        this.Refresh();
                    }

                    List<DirectoryEntry> userDirList = new List<DirectoryEntry>();
                    List<DirectoryEntry> filesDirList = new List<DirectoryEntry>();
                    List<DirectoryEntry> systemDirList = new List<DirectoryEntry>();
    
                    bool operationSuccessful = false;
                    operationSuccessful = this.GetDirectoryContents(USER_FOLDER_NAME, USER_FOLDER_PATH, ref userDirList);
                    if (operationSuccessful)
                    {
                        operationSuccessful = this.GetDirectoryContents(FILES_FOLDER_NAME, FILES_FOLDER_PATH, ref filesDirList);
                    }
                    if (operationSuccessful)
                    {
                        operationSuccessful = this.GetDirectoryContents(SYSTEM_FOLDER_NAME, SYSTEM_FOLDER_PATH, ref systemDirList);
                    }

                    if (operationSuccessful)
                    {
                        this.toolStripStatusLabel1.Text = currentStatus;

                        // Items are keyed by file name and USER entries go in first, so a name
                        // also found in SYSTEM or FILES shows once, as the User copy; SYSTEM
                        // copies likewise win over FILES. SYSTEM entries and entries found only in
                        // FILES are drawn in red.
                        this.listView1.Items.Clear();
                        foreach (DirectoryEntry de in userDirList)
                        {
                            ListViewItem item = this.listView1.Items.Add(de.FileName, de.FileName, -1);
                            item.SubItems.Add(de.FileSize.ToString("N0")); //Comma separate the file size
                            item.SubItems.Add(de.FileInformation);
                            item.SubItems.Add("User");
                            item.Tag = de;
                        }

                        foreach (DirectoryEntry de in systemDirList)
                        {
                            if (!this.listView1.Items.ContainsKey(de.FileName))
                            {
                                ListViewItem item = this.listView1.Items.Add(de.FileName, de.FileName, -1);
                                item.SubItems.Add(de.FileSize.ToString("N0")); //Comma separate the file size
                                item.SubItems.Add(de.FileInformation);
                                item.SubItems.Add("System");
                                item.ForeColor = System.Drawing.Color.Red;
                                item.Tag = de;
                            }
                        }

                        foreach (DirectoryEntry de in filesDirList)
                        {
                            if (!this.listView1.Items.ContainsKey(de.FileName))
                            {
                                ListViewItem item = this.listView1.Items.Add(de.FileName, de.FileName, -1);
                                item.SubItems.Add(de.FileSize.ToString("N0")); //Comma separate the file size
                                item.SubItems.Add(de.FileInformation);
                                item.SubItems.Add("Unknown");
                                item.ForeColor = System.Drawing.Color.Red;
                                item.Tag = de;
                            }
                        }

                        // Counts every list item, whatever its folder, whose name ends with the
                        // type's extension. For example, two .cfg items from USER and one only in
                        // FILES give NumFilesFound 3 for a ".cfg" entry.
                        foreach (FileTypeInfo fileType in this.FileTypeInformation)
                        {
                            fileType.NumFilesFound = 0;
                            foreach (ListViewItem item in this.listView1.Items)
                            {
                                if (item.Text.EndsWith(fileType.Extension, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    fileType.NumFilesFound++;
                                }
                            }
                        }

                        if (UpdateStatusLabel)
                        {
                            // Exactly one item uses the singular wording; zero, two or more use
                            // "files".
                            if (this.listView1.Items.Count == 1)
                            {
                                this.toolStripStatusLabel1.Text = "Status: Found " + this.listView1.Items.Count.ToString() + " matching file.";
                            }
                            else
                            {
                                this.toolStripStatusLabel1.Text = "Status: Found " + this.listView1.Items.Count.ToString() + " matching files.";
                            }
                        }

                        success = true;
                    }
                    userDirList.Clear();
                    filesDirList.Clear();
                    // The logout and re-enabling the refresh button happen whether or not the
                    // folder reads succeeded.
                    scLogout();
                    this.refreshButton.Enabled = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Asks the relay for one folder listing into a 65535-character buffer and, on SC_SUCCESS,
        /// appends the parsed entries to DirList. Any other code only sets the status text and
        /// returns false, leaving DirList unchanged.
        /// </summary>
        private bool GetDirectoryContents(string FolderName, string FolderPath, ref List<DirectoryEntry> DirList)
        {
            bool success = false;
            StringBuilder dirOutput = new StringBuilder(65535);

            int retVal = scDir(FolderName, dirOutput, dirOutput.Capacity);
            if (retVal == SC_COMMAND_FAILED)
            {
                this.toolStripStatusLabel1.Text = "Status: ERROR - Failed to send command to relay";
            }
            else if (retVal == SC_PARAM_FAILED)
            {
                this.toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
            }
            else if (retVal == SC_NO_LOGIN_FAILED)
            {
                this.toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
            }
            else if (retVal != SC_SUCCESS)
            {
                this.toolStripStatusLabel1.Text = "Status: ERROR - Check settings and check port is not in use.";
            }
            else
            {
                success = true;

                this.ParseRelayDirectoryCommand(dirOutput, FolderPath, ref DirList);
            }

            return success;
        }

        /// <summary>
        /// Splits the listing into lines on CR and LF, dropping empty ones, then splits each line
        /// on tabs; only lines with exactly four fields count. .inf files are set aside. Other
        /// files are kept when FileTypeInformation is null or their name ends with one of its
        /// extensions. Each kept entry then gets the .inf whose name matches its own with dots
        /// turned into underscores. The returned list is the same DirList object that was passed
        /// in.
        /// </summary>
        private List<DirectoryEntry> ParseRelayDirectoryCommand(StringBuilder DirOutput, string FolderPath, ref List<DirectoryEntry> DirList)
        {
            List<string> infFiles = new List<string>();

            string buff = DirOutput.ToString();
            string[] dirEntries = buff.Split(new char[2] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string entry in dirEntries)
            {
                string[] entryFields = entry.Split(new char[1] { '\t' });
                if (entryFields.Length == DIR_CMD_NUM_COLS)
                {
                    int fileSize = Convert.ToInt32(entryFields[DIR_CMD_FILESIZE_COL]);
                    string fileName = entryFields[DIR_CMD_FILENAME_COL];

                    //Seperate the inf files first.
                    if (fileName.EndsWith(".inf", StringComparison.CurrentCultureIgnoreCase))
                    {
                        infFiles.Add(fileName);
                    }
                    else
                    {
                        //Find the directory entries in dirOutput that we can open
                        if (this.FileTypeInformation == null)  //Allow any file to pass
                        {
                            DirectoryEntry dirEntry = new DirectoryEntry();
                            dirEntry.FileSize = fileSize;
                            dirEntry.FileName = fileName;
                            dirEntry.Folder = FolderPath;
                            DirList.Add(dirEntry);
                        }
                        else //Restrict files based on property settings
                        {
                            foreach (FileTypeInfo fileType in this.FileTypeInformation)
                            {
                                if (fileName.EndsWith(fileType.Extension, StringComparison.CurrentCultureIgnoreCase))
                                {
                                    DirectoryEntry dirEntry = new DirectoryEntry();
                                    dirEntry.FileSize = fileSize;
                                    dirEntry.FileName = fileName;
                                    dirEntry.Folder = FolderPath;
                                    DirList.Add(dirEntry);
                                    // Stopping at the first matching extension adds a file once
                                    // even if several types match it.
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            //Add the inf files
            if ((infFiles.Count > 0) && (DirList.Count > 0))
            {
                foreach (DirectoryEntry dirEntry in DirList)
                {
                    // Companion name example: a.cfg becomes a_cfg.inf. Every dot is replaced, so
                    // a.b.cfg becomes a_b_cfg.inf, the same rule StoreInfFile uses when writing
                    // it, and the match below ignores case.
                    string infFileName = dirEntry.FileName.Replace('.', '_');
                    infFileName += ".inf";
                    foreach (string infFile in infFiles)
                    {
                        if (string.Equals(infFileName, infFile, StringComparison.CurrentCultureIgnoreCase))
                        {
                            dirEntry.InfFileName = infFile;
                            // This reads the .inf over the link, one scGetFileToBuffer call per
                            // matched file, while the session opened by RefreshDirectoryList is
                            // still logged in.
                            dirEntry.FileInformation = this.ReadInfFileInformation(FolderPath, dirEntry.InfFileName);
                            break;
                        }
                    }
                }
            }

            infFiles.Clear();
            return DirList;
        }

        /// <summary>
        /// Returns the text after the first '=' of the .inf contents, or an empty string when the
        /// read fails. For example, "a.cfg=&lt;time&gt;\r\n" is trimmed to "a.cfg=&lt;time&gt;" and
        /// cut to "&lt;time&gt;". Any further lines are joined with ", " before the cut.
        /// </summary>
        private string ReadInfFileInformation(string FolderPath, string FileName)
        {
            string fileInformation = string.Empty;
            StringBuilder filebuff = new StringBuilder(65535);

            int retLength = 0;
            int retVal = scGetFileToBuffer(FolderPath + FileName, filebuff, filebuff.Capacity, out retLength);
            if (retVal == SC_SUCCESS)
            {
                fileInformation = filebuff.ToString();
                fileInformation = fileInformation.Trim();
                fileInformation = fileInformation.Replace("\r\n", ", ");
                int equalPos = fileInformation.IndexOf('=');
                // Text with no '=', or with nothing after it, is returned whole rather than cut to
                // an empty string.
                if ((equalPos != -1) && (fileInformation.Length > equalPos + 1))
                {
                    fileInformation = fileInformation.Substring(equalPos + 1);
                }
            }
            return fileInformation;
        }
        
        /// <summary>
        /// Opens the link with the saved port, baud, parity and relay address plus the fixed data
        /// bits, stop bits and group. Only a return of 1 counts as success; any other value sets
        /// the invalid-settings status text.
        /// </summary>
        private bool SetupComms()
        {
            bool success = false;
            if (scSetupRelayComms(Settings.Default.ComPort, Settings.Default.BaudRate, Settings.Default.Parity,
                         DATA_BITS, STOP_BITS, Settings.Default.RelayAddress, SETTING_GROUP) == SETUP_RELAY_COMMS_SUCCESS)
            {
                success = true;
            }
            else
            {
                this.toolStripStatusLabel1.Text = "Status: ERROR - Invalid COM Port Settings.";
            }
            return success;
        }

        /// <summary>
        /// With no selection, get and delete are disabled. Entries from the SYSTEM folder can be
        /// fetched, but delete stays disabled for them.
        /// </summary>
        private void listView1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.listView1.SelectedItems.Count == 0)
            {
                this.deleteFileButton.Enabled = false;
                this.getFileButton.Enabled = false;
                return;
            }

            DirectoryEntry dirEntry = (DirectoryEntry)this.listView1.SelectedItems[0].Tag;
            if (IsFileASystemFile(dirEntry))
            {
                this.deleteFileButton.Enabled = false;
            }
            else
            {
                this.deleteFileButton.Enabled = true;
            }

            this.getFileButton.Enabled = true;
        }

        /// <summary>
        /// Compares the entry's folder with the SYSTEM path ignoring case, so only entries read
        /// from that folder count as system files.
        /// </summary>
        private bool IsFileASystemFile(DirectoryEntry DirEntry)
        {
            bool isSystem = false;
            if (string.Compare(SYSTEM_FOLDER_PATH,DirEntry.Folder,true) == STRINGS_MATCH)
            {
                isSystem = true;
            }
            return isSystem;
        }

        /// <summary>
        /// Stores and saves the dialog's values, including the password, only when the dialog
        /// returns OK, and then refreshes the list. The light is updated afterwards even on Cancel:
        /// the USB port with 57600 baud and no parity is shown as connected without contacting the
        /// relay, and any other combination is probed with IsRelayConnected.
        /// </summary>
        private void commsSetupButton_Click(object sender, System.EventArgs e)
        {
            CommsSetup cs = new CommsSetup();
            if (cs.ShowDialog() == DialogResult.OK)
            {
                Settings.Default.BaudRate = cs.BaudRate;
                Settings.Default.ComPort = cs.ComPort;
                Settings.Default.RelayAddress = cs.RelayAddress;
                Settings.Default.Parity = cs.Parity;
                Settings.Default.RelayPassword = cs.RelayPassword;
                Settings.Default.Save();

                this.Refresh();
                this.RefreshDirectoryList(true);
            }

            //Update the icon in the form
            int usbComport = scFindUsbComPort();
            if (usbComport == Settings.Default.ComPort && Settings.Default.BaudRate==(int)BaudRates.BaudRate57600 && Settings.Default.Parity==(byte)ComParity.ParityNone)
            {
                this.ChangeRelayConnectStatusText(true);
                return;
            }
            if (this.IsRelayConnected())
            {
                this.ChangeRelayConnectStatusText(true);
            }
            else
            {
                this.ChangeRelayConnectStatusText(false);
            }
        }

        /// <summary>
        /// Checks reachability by setting up the link and logging in, then logging straight out. It
        /// calls scSetupRelayComms directly, so a setup failure sets no status text. A login
        /// failure does set status text through DoRelayLogin, which also sets the light.
        /// </summary>
        private bool IsRelayConnected()
        {
            bool connected = false;
            this.Refresh();
            if (scSetupRelayComms(Settings.Default.ComPort, Settings.Default.BaudRate, Settings.Default.Parity,
                        DATA_BITS, STOP_BITS, Settings.Default.RelayAddress, SETTING_GROUP) == SETUP_RELAY_COMMS_SUCCESS)
            {
                connected = this.DoRelayLogin();
                if (connected)
                {
                    scLogout();
                }
            }
            return connected;
        }

        private void restartButton_Click(object sender, System.EventArgs e)
        {
            if (MessageBox.Show("Restart Relay?", "Restart Relay?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                this.RestartRelay();
            }
        }

        /// <summary>
        /// SC_COMMAND_FAILED is treated like SC_SUCCESS, so either result reports the restart
        /// command as sent; the restart button is disabled only while scRestart runs.
        /// </summary>
        private bool RestartRelay()
        {
            bool success = false;
            if (this.SetupComms())
            {
                if (this.DoRelayLogin())
                {
                    this.restartButton.Enabled = false;
                    this.toolStripStatusLabel1.Text = "Status: Restarting...";
                    this.Refresh();
                    int retVal = scRestart();
                    if ((retVal == SC_COMMAND_FAILED) || (retVal == SC_SUCCESS))
                    {
                        success = true;
                        this.toolStripStatusLabel1.Text = "Status: Restart command sent. Please wait until relay has finished restarting.";
                    }
                    else if (retVal == SC_PARAM_FAILED)
                    {
                        this.toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
                    }
                    else if (retVal == SC_NO_LOGIN_FAILED)
                    {
                        this.toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
                    }
                    else
                    {
                        this.toolStripStatusLabel1.Text = "Status: ERROR - Check settings and check port is not in use.";
                    }
                    this.restartButton.Enabled = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Logs in with the saved password and maps the result to a status message. Every call sets
        /// the connection light from the outcome, so each relay operation also updates it.
        /// </summary>
        private bool DoRelayLogin()
        {
            bool success = false;
            int retVal = scLogin(Settings.Default.RelayPassword);
            if (retVal == SC_COMMAND_FAILED)
            {
                this.toolStripStatusLabel1.Text = "Status: ERROR - Failed to send command to relay";
            }
            else if (retVal == SC_PARAM_FAILED)
            {
                this.toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
            }
            else if (retVal == SC_NO_LOGIN_FAILED)
            {
                this.toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
            }
            else if (retVal != SC_SUCCESS)
            {
                this.toolStripStatusLabel1.Text = "Status: ERROR - Check settings and check port is not in use.";
            }
            else
            {
                success = true;
            }

            this.ChangeRelayConnectStatusText(success);
            return success;
        }

        /// <summary>
        /// Checks, in order, that a file is chosen, that it exists and that its extension is
        /// allowed. It then applies the per-type file limit, asks to send or to replace depending
        /// on whether the name is already listed, and uploads to the USER folder. A .inf is sent
        /// only when FileModifiedTime was read from the file's header, and a successful upload
        /// offers a restart.
        /// </summary>
        private void sendFileButton_Click(object sender, System.EventArgs e)
        {
            if (this.filenameTextBox.Text == string.Empty)
            {
                MessageBox.Show("Select a file to send first.", "No File Selected", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            
            if (!File.Exists(this.filenameTextBox.Text))
            {
                MessageBox.Show("The file " + this.filenameTextBox.Text + " does not exist.", "File Does Not Exist", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            if (!this.FileIsValidFileType(this.filenameTextBox.Text))
            {
                MessageBox.Show("The file " + this.filenameTextBox.Text + " is an invalid type.", "Invalid File Type", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            string shortFileName = Path.GetFileName(this.filenameTextBox.Text);
            bool fileExists = false;
            // The name check uses the current list view, so it reflects the last refresh and
            // ignores case.
            if (this.FileExistsInList(shortFileName))
            {
                fileExists = true;
            }

            // fileExists is passed as AddFile, so a replacement is judged by the rule that does
            // not add one to the count.
            if (this.CheckIfNumFilesForFileTypeLessOrEqualToMaxAllowable(shortFileName, fileExists))
            {
                DialogResult result = DialogResult.None;
                if (fileExists)
                {
                    result = MessageBox.Show("Replace file " + shortFileName + "?", "Confirm Replace", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                else
                {
                    result = MessageBox.Show("Send file " + shortFileName + "?", "Confirm Send", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                }
                if (result == DialogResult.Yes)
                {
                    // Files always go to the USER folder, wherever an existing copy with the same
                    // name was listed.
                    string destination = USER_FOLDER_PATH + shortFileName;
                    bool addInf = false;
                    if (this.FileModifiedTime != DateTime.MinValue)
                    {
                        addInf = true;
                    }

                    if (this.DoSendFile(this.filenameTextBox.Text, destination, addInf, this.FileModifiedTime))
                    {
                        if (MessageBox.Show("File \"" + shortFileName + "\" sent successfully.\nThe relay should be restarted before this file can be used. Restart now?", "File Stored", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            this.RestartRelay();
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Compares Path.GetExtension's result, which includes the dot, with each Extension
        /// ignoring case. A file with no extension matches only an entry whose Extension is empty.
        /// </summary>
        private bool FileIsValidFileType(string FileName)
        {
            bool isValid = false;
            foreach (FileTypeInfo fileType in this.FileTypeInformation)
            {
                string extension = Path.GetExtension(FileName);
                if (string.Compare(extension,fileType.Extension,true) == STRINGS_MATCH)
                {
                    isValid = true;
                    break;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Returns false and warns when the type's limit would be exceeded. Example with
        /// MaximumNumberOfFiles 2 and NumFilesFound 2: a new file fails because 2 &gt;= 2, while a
        /// replacement (AddFile true) passes because 2 &gt; 2 is false. Only the first limited type
        /// whose extension ends the name is checked, and types with a maximum of -1 are skipped.
        /// </summary>
        private bool CheckIfNumFilesForFileTypeLessOrEqualToMaxAllowable(string ShortFileName, bool AddFile)
        {
            bool success = true;
            //Look for the extension in the FileTypeInformation array
            foreach (FileTypeInfo fileType in this.FileTypeInformation)
            {
                if (fileType.MaximumNumberOfFiles > -1)
                {
                    if (ShortFileName.EndsWith(fileType.Extension, StringComparison.CurrentCultureIgnoreCase))
                    {
                        if ((!AddFile && fileType.NumFilesFound >= fileType.MaximumNumberOfFiles) ||
                            (AddFile && fileType.NumFilesFound > fileType.MaximumNumberOfFiles))
                        {
                            MessageBox.Show("The maximum number of " + fileType.FileDescription + " files is " + fileType.MaximumNumberOfFiles.ToString() + ". An existing file must be deleted before the new file can be added",
                                "Number of Files Exceeded", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            success = false;
                        }
                        break;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Case-insensitive search of the list item names, which include entries from all three
        /// folders.
        /// </summary>
        private bool FileExistsInList(string Filename)
        {
            bool exists = false;
            foreach (ListViewItem item in this.listView1.Items)
            {
                if (string.Compare(item.Text, Filename, true) == STRINGS_MATCH)
                {
                    exists = true;
                    break;
                }
            }

            return exists;
        }


        /// <summary>
        /// Uploads Source to the relay path Destination, passing the handle of the status bar's
        /// progress control, and on success sends the .inf if asked. Success depends on the main
        /// upload alone, because StoreInfFile's result is not checked here. Every path past login
        /// refreshes the list.
        /// </summary>
        private bool DoSendFile(string Source, string Destination, bool AddInf, DateTime LastSavedTime)
        {
            bool success = false;
            if (this.SetupComms())
            {
                if (this.DoRelayLogin())
                {
                    this.sendFileButton.Enabled = false;
                    this.toolStripStatusLabel1.Text = "Status: Working...";
                    this.Refresh();
                    this.toolStripProgressBar1.Visible = true;

                    int retVal = scLoadFileWithProgress(this.toolStripProgressBar1.ProgressBar.Handle, Source, Destination);
                    if (retVal == SC_COMMAND_FAILED)
                    {
                        this.toolStripStatusLabel1.Text = "Status: ERROR - Failed to send command to relay";
                    }
                    else if (retVal == SC_PARAM_FAILED)
                    {
                        this.toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
                    }
                    else if (retVal == SC_NO_LOGIN_FAILED)
                    {
                        this.toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
                    }
                    else if (retVal != SC_SUCCESS)
                    {
                        this.toolStripStatusLabel1.Text = "Status: ERROR - Check settings and check port is not in use.";
                    }
                    else
                    {
                        if (AddInf)
                        {
                            this.toolStripStatusLabel1.Text = "Status: File sent. Storing file information";
                            this.Refresh();

                            this.StoreInfFile(Destination, LastSavedTime);
                        }

                        this.toolStripProgressBar1.Visible = false;
                        this.toolStripStatusLabel1.Text = "Status: File sent successfully.";
                        success = true;
                        this.Refresh();
                    }

                    // The refresh runs its own setup, login and logout, and passing false leaves
                    // the send result in the status bar.
                    this.RefreshDirectoryList(false);
                    scLogout();
                    this.sendFileButton.Enabled = true;
                }
            }
            return success;
        }

        //Create a temporary INF file
        private bool StoreInfFile(string Destination, DateTime LastSavedTime)
        {
            // Writes one line, the file name, then '=', then LastSavedTime as dd MMM yyyy HH:mm:ss
            // with en-GB month names, to a new temp file and uploads it beside Destination.
            // Returns true only when that upload reports SC_SUCCESS.
            bool success = false;
            try
            {
                this.toolStripProgressBar1.ProgressBar.Show();

                // Every dot in the relay path becomes an underscore: \USER\a.cfg gives
                // \USER\a_cfg.inf, the name ParseRelayDirectoryCommand looks for.
                string infFile = Destination.Replace('.', '_') + ".inf";

                //Copy the file across INF to say last model change
                string infPath = Path.GetTempFileName();

                string fileName = Path.GetFileName(Destination);

                TextWriter textWriter = new StreamWriter(infPath);
                CultureInfo ci = new CultureInfo("en-GB");
                // Only the file name part, for example a.cfg, goes before '=', and
                // ReadInfFileInformation later keeps just the text after it.
                textWriter.WriteLine(fileName + "=" + LastSavedTime.ToString("dd MMM yyyy HH:mm:ss", ci));
                textWriter.Close();
                textWriter.Dispose();

                toolStripProgressBar1.Visible = true;
                int retVal = scLoadFileWithProgress(toolStripProgressBar1.ProgressBar.Handle, infPath, infFile);
                if (retVal == SC_SUCCESS)
                {
                    success = true;
                }
                else if (retVal == SC_COMMAND_FAILED)
                {
                    this.toolStripStatusLabel1.Text = "Status: ERROR - Failed to send command to relay";
                }
                else if (retVal == SC_PARAM_FAILED)
                {
                    this.toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
                }
                else if (retVal == SC_NO_LOGIN_FAILED)
                {
                    this.toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
                }
                else
                {
                    this.toolStripStatusLabel1.Text = "Status: ERROR - Unknown Error";
                }
                // The temporary file is removed once the upload call returns, whatever its result.
                File.Delete(infPath);

                this.toolStripProgressBar1.Visible = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }

            return success;
        }

        /// <summary>
        /// Uses the same filter text as the save dialog; assigning FileName runs its setter, which
        /// reads the chosen file's header.
        /// </summary>
        private void selectFileButton_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Title = this.OpenDialogTitleText;
            openFile.Filter = this.OpenDialogFilterText;
            if (openFile.ShowDialog() == DialogResult.OK)
            {
                this.FileName = openFile.FileName;
            }
            openFile.Dispose();
        }

        /// <summary>
        /// Scans the text file for three header prefixes, takes only the first line of each kind
        /// and stops once all three have been seen. Dates are parsed exactly as dd-MM-yy HH:mm:ss
        /// with en-GB; a date that fails to parse leaves that value at MinValue but still counts as
        /// read. Nothing happens when the file does not exist, and IO errors are shown in a message
        /// box.
        /// </summary>
        private void ReadPropertiesFromFile(string FileName)
        {
            bool fileRead = false;
            bool projectRead = false;
            bool projectFileRead = false;
            
            if (File.Exists(FileName))
            {
                try
                {
                    using (TextReader textReader = new StreamReader(FileName))
                    {
                        // The three values are reset before scanning, so fields missing from this
                        // file show N/A rather than values from a previously chosen file.
                        this.ProjectFileName = "";
                        this.FileModifiedTime = DateTime.MinValue;
                        this.ProjectModifiedTime = DateTime.MinValue;

                        string str = textReader.ReadLine();
                        while (str != null)
                        {
                            CultureInfo ci = new CultureInfo("en-GB");
                            if (!fileRead && str.StartsWith(";File Last Modified: "))
                            {
                                DateTime dt;
                                // 21 is the length of ";File Last Modified: ", so the substring
                                // starts at the date.
                                if (DateTime.TryParseExact(str.Substring(21), "dd-MM-yy HH:mm:ss", ci, DateTimeStyles.None, out dt))
                                {
                                    this.FileModifiedTime = dt;
                                }
                                fileRead = true;
                            }

                            if (!projectRead && str.StartsWith(";Project Last Modified: "))
                            {
                                DateTime dt;
                                // 24 is the length of ";Project Last Modified: ", so the substring
                                // starts at the date.
                                if (DateTime.TryParseExact(str.Substring(24), "dd-MM-yy HH:mm:ss", ci, DateTimeStyles.None, out dt))
                                {
                                    this.ProjectModifiedTime = dt;
                                }
                                projectRead = true;
                            }

                            if (!projectFileRead && str.StartsWith(";Project File: "))
                            {
                                // 15 is the length of ";Project File: "; the rest of the line,
                                // trimmed, is the project name.
                                this.ProjectFileName = str.Substring(15).Trim();
                                projectFileRead = true;
                            }

                            if (fileRead && projectFileRead && projectRead)
                            {
                                break;
                            }
                            str = textReader.ReadLine();
                        }
                        textReader.Close();
                    }
                }
                catch (IOException ex)
                {
                    MessageBox.Show("Error reading file " + FileName + "\n" + ex.Message, "Error Reading File", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Runs when the form first appears. If scFindUsbComPort returns nonzero and the saved
        /// settings are still address 1, 57600 baud and no parity, the USB port replaces the saved
        /// port before probing. Otherwise the saved settings are probed as they are. On a
        /// connection the file list is loaded, and the status reads ready when an existing local
        /// file is already selected.
        /// </summary>
        private void FileManager_Shown(object sender, System.EventArgs e)
        {
            this.toolStripStatusLabel1.Text = "Status: Working...";
            this.Refresh();

            //Try just the defaults first
            int usbComport = scFindUsbComPort();
            if ((usbComport != 0) && (Settings.Default.RelayAddress == 1) && (Settings.Default.BaudRate == (int)BaudRates.BaudRate57600) && (Settings.Default.Parity == (byte)ComParity.ParityNone))
            {
                Settings.Default.ComPort = usbComport;
                if (this.IsRelayConnected())
                {
                    this.ChangeRelayConnectStatusText(true);

                    //Read the current project filename and last modified date
                    this.Refresh();
                    this.RefreshDirectoryList(true);

                    if (this.FileName != string.Empty && File.Exists(this.FileName))
                    {
                        this.toolStripStatusLabel1.Text = "Status: Ready. Click Send File to send file to relay.";
                    }
                }
                else
                {
                    this.ChangeRelayConnectStatusText(false);
                }
            }
            else
            {
                if (this.IsRelayConnected())
                {
                    this.ChangeRelayConnectStatusText(true);
                    //Read the current project filename and last modified date
                    this.Refresh();
                    this.RefreshDirectoryList(true);

                    if (this.FileName != string.Empty && File.Exists(this.FileName))
                    {
                        this.toolStripStatusLabel1.Text = "Status: Ready. Click Send File to send file to relay.";
                    }
                }
                else
                {
                    this.ChangeRelayConnectStatusText(false);
                }
            }
            
        }

        /// <summary>
        /// Disposes the designer container, which owns the image list and the tool tip, and then
        /// the base form, which disposes its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a status strip with the connection light, the status text and a
        /// hidden progress bar; a single-select details list with Filename, Size, Modified and Type
        /// columns; and the column of buttons. It wires every click handler, the list's
        /// SelectedIndexChanged and the form's Shown event. Delete and get start disabled until a
        /// row is selected.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileManagerForm));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.connectionStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.listView1 = new System.Windows.Forms.ListView();
            this.filenameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.filesizeColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.modifiedColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.currentProjectGroupBox = new System.Windows.Forms.GroupBox();
            this.selectFileButton = new System.Windows.Forms.Button();
            this.filenameTextBox = new System.Windows.Forms.TextBox();
            this.projectModifiedDateLabel = new System.Windows.Forms.Label();
            this.fileModifiedDateLabel = new System.Windows.Forms.Label();
            this.projectFilenameLabel = new System.Windows.Forms.Label();
            this.modifiedDateHelpLabel = new System.Windows.Forms.Label();
            this.fileToSendHelpLabel = new System.Windows.Forms.Label();
            this.fileModifiedDateHelpLabel = new System.Windows.Forms.Label();
            this.projectFilenameHelpLabel = new System.Windows.Forms.Label();
            this.sendFileButton = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.deleteFileButton = new System.Windows.Forms.Button();
            this.getFileButton = new System.Windows.Forms.Button();
            this.restartButton = new System.Windows.Forms.Button();
            this.refreshButton = new System.Windows.Forms.Button();
            this.commsSetupButton = new System.Windows.Forms.Button();
            this.statusStrip1.SuspendLayout();
            this.currentProjectGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "FM_SendFile.ico");
            this.imageList1.Images.SetKeyName(1, "FM_Delete.ico");
            this.imageList1.Images.SetKeyName(2, "FM_GetFile.ico");
            this.imageList1.Images.SetKeyName(3, "FM_Refresh.ico");
            this.imageList1.Images.SetKeyName(4, "FM_Reset.ico");
            this.imageList1.Images.SetKeyName(5, "Connect.ico");
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.connectionStatusLabel,
            this.toolStripStatusLabel1,
            this.toolStripProgressBar1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 348);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(474, 25);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // connectionStatusLabel
            // 
            this.connectionStatusLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Right;
            this.connectionStatusLabel.Image = Resources.RedLight;
            this.connectionStatusLabel.Name = "connectionStatusLabel";
            this.connectionStatusLabel.Size = new System.Drawing.Size(121, 20);
            this.connectionStatusLabel.Text = "Relay Disconnected";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AutoToolTip = true;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(338, 20);
            this.toolStripStatusLabel1.Spring = true;
            this.toolStripStatusLabel1.Text = "Status:";
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 19);
            this.toolStripProgressBar1.Step = 5;
            this.toolStripProgressBar1.Visible = false;
            // 
            // listView1
            // 
            this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.filenameColumnHeader,
            this.filesizeColumnHeader,
            this.modifiedColumnHeader,
            this.columnHeader1});
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(12, 135);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(408, 204);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // filenameColumnHeader
            // 
            this.filenameColumnHeader.Text = "Filename";
            this.filenameColumnHeader.Width = 130;
            // 
            // filesizeColumnHeader
            // 
            this.filesizeColumnHeader.Text = "Size (bytes)";
            this.filesizeColumnHeader.Width = 70;
            // 
            // modifiedColumnHeader
            // 
            this.modifiedColumnHeader.Text = "Modified";
            this.modifiedColumnHeader.Width = 120;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Type";
            this.columnHeader1.Width = 80;
            // 
            // currentProjectGroupBox
            // 
            this.currentProjectGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.currentProjectGroupBox.Controls.Add(this.selectFileButton);
            this.currentProjectGroupBox.Controls.Add(this.filenameTextBox);
            this.currentProjectGroupBox.Controls.Add(this.projectModifiedDateLabel);
            this.currentProjectGroupBox.Controls.Add(this.fileModifiedDateLabel);
            this.currentProjectGroupBox.Controls.Add(this.projectFilenameLabel);
            this.currentProjectGroupBox.Controls.Add(this.modifiedDateHelpLabel);
            this.currentProjectGroupBox.Controls.Add(this.fileToSendHelpLabel);
            this.currentProjectGroupBox.Controls.Add(this.fileModifiedDateHelpLabel);
            this.currentProjectGroupBox.Controls.Add(this.projectFilenameHelpLabel);
            this.currentProjectGroupBox.Controls.Add(this.sendFileButton);
            this.currentProjectGroupBox.Location = new System.Drawing.Point(12, 12);
            this.currentProjectGroupBox.Name = "currentProjectGroupBox";
            this.currentProjectGroupBox.Size = new System.Drawing.Size(450, 117);
            this.currentProjectGroupBox.TabIndex = 0;
            this.currentProjectGroupBox.TabStop = false;
            this.currentProjectGroupBox.Text = "Current Project";
            // 
            // selectFileButton
            // 
            this.selectFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectFileButton.Location = new System.Drawing.Point(420, 21);
            this.selectFileButton.Name = "selectFileButton";
            this.selectFileButton.Size = new System.Drawing.Size(24, 20);
            this.selectFileButton.TabIndex = 1;
            this.selectFileButton.Text = "...";
            this.toolTip1.SetToolTip(this.selectFileButton, "Select which file to send to the relay");
            this.selectFileButton.UseVisualStyleBackColor = true;
            this.selectFileButton.Click += new System.EventHandler(this.selectFileButton_Click);
            // 
            // filenameTextBox
            // 
            this.filenameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.filenameTextBox.Location = new System.Drawing.Point(137, 21);
            this.filenameTextBox.Name = "filenameTextBox";
            this.filenameTextBox.ReadOnly = true;
            this.filenameTextBox.Size = new System.Drawing.Size(277, 20);
            this.filenameTextBox.TabIndex = 0;
            // 
            // projectModifiedDateLabel
            // 
            this.projectModifiedDateLabel.AutoSize = true;
            this.projectModifiedDateLabel.Location = new System.Drawing.Point(134, 93);
            this.projectModifiedDateLabel.Name = "projectModifiedDateLabel";
            this.projectModifiedDateLabel.Size = new System.Drawing.Size(27, 13);
            this.projectModifiedDateLabel.TabIndex = 2;
            this.projectModifiedDateLabel.Text = "N/A";
            // 
            // fileModifiedDateLabel
            // 
            this.fileModifiedDateLabel.AutoSize = true;
            this.fileModifiedDateLabel.Location = new System.Drawing.Point(134, 49);
            this.fileModifiedDateLabel.Name = "fileModifiedDateLabel";
            this.fileModifiedDateLabel.Size = new System.Drawing.Size(27, 13);
            this.fileModifiedDateLabel.TabIndex = 2;
            this.fileModifiedDateLabel.Text = "N/A";
            // 
            // projectFilenameLabel
            // 
            this.projectFilenameLabel.AutoSize = true;
            this.projectFilenameLabel.Location = new System.Drawing.Point(134, 71);
            this.projectFilenameLabel.Name = "projectFilenameLabel";
            this.projectFilenameLabel.Size = new System.Drawing.Size(27, 13);
            this.projectFilenameLabel.TabIndex = 2;
            this.projectFilenameLabel.Text = "N/A";
            // 
            // modifiedDateHelpLabel
            // 
            this.modifiedDateHelpLabel.AutoSize = true;
            this.modifiedDateHelpLabel.Location = new System.Drawing.Point(11, 93);
            this.modifiedDateHelpLabel.Name = "modifiedDateHelpLabel";
            this.modifiedDateHelpLabel.Size = new System.Drawing.Size(112, 13);
            this.modifiedDateHelpLabel.TabIndex = 1;
            this.modifiedDateHelpLabel.Text = "Project Modified Date:";
            // 
            // fileToSendHelpLabel
            // 
            this.fileToSendHelpLabel.AutoSize = true;
            this.fileToSendHelpLabel.Location = new System.Drawing.Point(11, 24);
            this.fileToSendHelpLabel.Name = "fileToSendHelpLabel";
            this.fileToSendHelpLabel.Size = new System.Drawing.Size(66, 13);
            this.fileToSendHelpLabel.TabIndex = 1;
            this.fileToSendHelpLabel.Text = "File to Send:";
            // 
            // fileModifiedDateHelpLabel
            // 
            this.fileModifiedDateHelpLabel.AutoSize = true;
            this.fileModifiedDateHelpLabel.Location = new System.Drawing.Point(11, 49);
            this.fileModifiedDateHelpLabel.Name = "fileModifiedDateHelpLabel";
            this.fileModifiedDateHelpLabel.Size = new System.Drawing.Size(95, 13);
            this.fileModifiedDateHelpLabel.TabIndex = 1;
            this.fileModifiedDateHelpLabel.Text = "File Modified Date:";
            // 
            // projectFilenameHelpLabel
            // 
            this.projectFilenameHelpLabel.AutoSize = true;
            this.projectFilenameHelpLabel.Location = new System.Drawing.Point(11, 71);
            this.projectFilenameHelpLabel.Name = "projectFilenameHelpLabel";
            this.projectFilenameHelpLabel.Size = new System.Drawing.Size(62, 13);
            this.projectFilenameHelpLabel.TabIndex = 1;
            this.projectFilenameHelpLabel.Text = "Project File:";
            // 
            // sendFileButton
            // 
            this.sendFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.sendFileButton.ImageIndex = 0;
            this.sendFileButton.ImageList = this.imageList1;
            this.sendFileButton.Location = new System.Drawing.Point(337, 71);
            this.sendFileButton.Name = "sendFileButton";
            this.sendFileButton.Size = new System.Drawing.Size(107, 40);
            this.sendFileButton.TabIndex = 2;
            this.sendFileButton.Text = "Send File";
            this.sendFileButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.sendFileButton, "Send file to the relay");
            this.sendFileButton.UseVisualStyleBackColor = true;
            this.sendFileButton.Click += new System.EventHandler(this.sendFileButton_Click);
            // 
            // deleteFileButton
            // 
            this.deleteFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.deleteFileButton.Enabled = false;
            this.deleteFileButton.ImageIndex = 1;
            this.deleteFileButton.ImageList = this.imageList1;
            this.deleteFileButton.Location = new System.Drawing.Point(426, 219);
            this.deleteFileButton.Name = "deleteFileButton";
            this.deleteFileButton.Size = new System.Drawing.Size(36, 36);
            this.deleteFileButton.TabIndex = 3;
            this.deleteFileButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.deleteFileButton, "Delete Selected File");
            this.deleteFileButton.UseVisualStyleBackColor = true;
            this.deleteFileButton.Click += new System.EventHandler(this.deleteFileButton_Click);
            // 
            // getFileButton
            // 
            this.getFileButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.getFileButton.Enabled = false;
            this.getFileButton.ImageIndex = 2;
            this.getFileButton.ImageList = this.imageList1;
            this.getFileButton.Location = new System.Drawing.Point(426, 261);
            this.getFileButton.Name = "getFileButton";
            this.getFileButton.Size = new System.Drawing.Size(36, 36);
            this.getFileButton.TabIndex = 4;
            this.getFileButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.getFileButton, "Get Selected File");
            this.getFileButton.UseVisualStyleBackColor = true;
            this.getFileButton.Click += new System.EventHandler(this.getFileButton_Click);
            // 
            // restartButton
            // 
            this.restartButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.restartButton.ImageIndex = 4;
            this.restartButton.ImageList = this.imageList1;
            this.restartButton.Location = new System.Drawing.Point(426, 303);
            this.restartButton.Name = "restartButton";
            this.restartButton.Size = new System.Drawing.Size(36, 36);
            this.restartButton.TabIndex = 5;
            this.restartButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.restartButton, "Restart the Relay");
            this.restartButton.UseVisualStyleBackColor = true;
            this.restartButton.Click += new System.EventHandler(this.restartButton_Click);
            // 
            // refreshButton
            // 
            this.refreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.refreshButton.ImageIndex = 3;
            this.refreshButton.ImageList = this.imageList1;
            this.refreshButton.Location = new System.Drawing.Point(426, 177);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(36, 36);
            this.refreshButton.TabIndex = 2;
            this.refreshButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.toolTip1.SetToolTip(this.refreshButton, "Refresh File List");
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // commsSetupButton
            // 
            this.commsSetupButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.commsSetupButton.ImageIndex = 5;
            this.commsSetupButton.ImageList = this.imageList1;
            this.commsSetupButton.Location = new System.Drawing.Point(426, 135);
            this.commsSetupButton.Name = "commsSetupButton";
            this.commsSetupButton.Size = new System.Drawing.Size(36, 36);
            this.commsSetupButton.TabIndex = 1;
            this.toolTip1.SetToolTip(this.commsSetupButton, "Setup Relay Communications");
            this.commsSetupButton.UseVisualStyleBackColor = true;
            this.commsSetupButton.Click += new System.EventHandler(this.commsSetupButton_Click);
            // 
            // FileManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(474, 373);
            this.Controls.Add(this.currentProjectGroupBox);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.deleteFileButton);
            this.Controls.Add(this.getFileButton);
            this.Controls.Add(this.restartButton);
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.commsSetupButton);
            this.MinimumSize = new System.Drawing.Size(444, 402);
            this.Name = "FileManagerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "File Manager";
            this.Shown += new System.EventHandler(this.FileManager_Shown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.currentProjectGroupBox.ResumeLayout(false);
            this.currentProjectGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
