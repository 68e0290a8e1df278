/*
 * Manages the files stored on a relay through a Class103 comms object that connects by serial port
 * or UDP. At startup the form loads or asks for the comms settings, and once shown it logs in and
 * lists the \USER, \FILES and \SYSTEM folders in one ListView. That list also feeds the per-type
 * file counts used to limit uploads. The user can send a local file to \USER, download or delete a
 * listed file, restart the relay, or change the comms settings. Companion .inf files hold each
 * uploaded file's modified time, and a device-change message handler rebuilds the serial link when
 * the relay's USB device is plugged in.
 */
using Fenlelio.Comms;
using Fenlelio.Comms.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Fenlelio.FileManager
{
    public partial class FileManagerForm : Form
    {
        #region private structures

        /// <summary>
        /// One row of the file list. The Tag of each ListViewItem holds one of these, and the get,
        /// delete and button-enable code reads it back from there.
        /// </summary>
        private class DirectoryEntry
        {
            /// <summary>
            /// Set from a cast of the relay's reported size to int, so the "Size (bytes)" column
            /// shows whatever that cast gives.
            /// </summary>
            public int FileSize = 0;
            public string FileName = string.Empty;
            /// <summary>
            /// Text read from the matching .inf file, with the part before '=' removed. It stays
            /// empty when no .inf matches or the read fails. getFileButton_Click parses it as "dd
            /// MMM yyyy HH:mm:ss" to restore the download's timestamps.
            /// </summary>
            public string FileInformation = string.Empty;
            /// <summary>
            /// Relay folder the file was listed from. Remote paths are built as Folder + "\" +
            /// FileName, and IsFileASystemFile compares it against \SYSTEM.
            /// </summary>
            public string Folder = string.Empty;
            /// <summary>
            /// Name of the companion .inf file in the same folder, or empty if none matched.
            /// DeleteFileFromRelay deletes it along with the file when it is set.
            /// </summary>
            public string InfFileName = string.Empty;
        }

        #endregion

        /// <summary>
        /// Describes one file type the relay accepts: its extension, a description used in the
        /// limit warning, and an upload limit. The caller passes an array of these to the
        /// constructor. RefreshDirectoryList fills NumFilesFound on each refresh, and the send
        /// checks read it.
        /// </summary>
        public class FileTypeInfo
        {
            /// <summary>
            /// Recounted from the ListView on every successful refresh, so it is only as current as
            /// the last list shown.
            /// </summary>
            private int _numFilesFound = 0;
            /// <summary>
            /// A value of -1 (or any value below 0) means no limit, because
            /// CheckIfNumFilesForFileTypeLessOrEqualToMaxAllowable skips types whose maximum is not
            /// above -1.
            /// </summary>
            private int _maxNumFiles = -1;
            /// <summary>
            /// FileIsValidFileType compares this exactly against Path.GetExtension, which includes
            /// the dot. The list and count code uses EndsWith instead. An extension written with
            /// its leading dot, such as ".abc", therefore works in both places.
            /// </summary>
            private string _ext = string.Empty;
            private string _fileDescription = string.Empty;

            public FileTypeInfo(string Ext, string Description, int NumExtFiles)
            {
                MaximumNumberOfFiles = NumExtFiles;
                Extension = Ext;
                FileDescription = Description;
            }

            public int MaximumNumberOfFiles
            {
                get { return _maxNumFiles; }
                set { _maxNumFiles = value; }
            }

            public string Extension
            {
                get { return _ext; }
                set { _ext = value; }
            }

            public int NumFilesFound
            {
                get { return _numFilesFound; }
                set { _numFilesFound = value; }
            }

            public string FileDescription
            {
                get { return _fileDescription; }
                set { _fileDescription = value; }
            }
        }

        #region Constants

        /// <summary>
        /// Layout of one tab-separated line of Dir text output, used only by
        /// ParseRelayDirectoryCommand. A line must have exactly four columns, and only the size and
        /// name columns are read.
        /// </summary>
        private const int DIR_CMD_NUM_COLS = 4;
        private const int DIR_CMD_DATE_COL = 0;
        private const int DIR_CMD_TIME_COL = 1;
        private const int DIR_CMD_FILESIZE_COL = 2;
        private const int DIR_CMD_FILENAME_COL = 3;
        /// <summary>
        /// Relay folder names with a leading backslash. Paths are formed as folder + "\" + name, so
        /// a file sent as "a.txt" goes to "\USER\a.txt".
        /// </summary>
        private const string USER_FOLDER_NAME = @"\USER";
        private const string FILES_FOLDER_NAME = @"\FILES";
        private const string SYSTEM_FOLDER_NAME = @"\SYSTEM";

        // USB Constants
        private const int USB_INSERT = 0x8000;
        /// <summary>
        /// USB_INSERT and this value are compared with the WParam of a WM_DEVICECHANGE message to
        /// tell an arrival from a removal.
        /// </summary>
        private const int USB_REMOVE = 0x8004;
        /// <summary>
        /// Compared with the Int32 at byte offset 4 of the message's LParam, which is the
        /// Device_Type field of USB_DEVICE_VOLUME. Only volume notifications go on to the unit-mask
        /// check.
        /// </summary>
        private const int DEVTYP_VOLUME = 0x00000003;

        /// <summary>
        /// USBInsert reacts only to volume notifications whose Device_UnitMask equals this value
        /// exactly.
        /// </summary>
        private const int RELAY_CONNECTION_UNIT = 5177411;

        /// <summary>
        /// WndProc passes only this message to USBInsert.
        /// </summary>
        private const int WM_DEVICECHANGE = 0x219;

        #endregion

        #region Member Variables

        /// <summary>
        /// Used as the filter of both the open dialog and the save dialog. getFileButton_Click
        /// picks the filter entry by position in FileTypeInformation, so the entries here must
        /// follow the same order.
        /// </summary>
        private string m_OpenDialogFilterText = string.Empty;
        private string m_OpenDialogTitleText = string.Empty;
        /// <summary>
        /// Local file chosen for sending. The FileName setter keeps this, filenameTextBox and the
        /// parsed properties in step.
        /// </summary>
        private string m_FileName = string.Empty;

        /// <summary>
        /// May be null. PopulateDirEntryListBox then keeps every non-.inf file, but the loops in
        /// RefreshDirectoryList, the send checks and getFileButton_Click enumerate it directly.
        /// </summary>
        private FileManagerForm.FileTypeInfo[] m_FileTypeInformation;
        /// <summary>
        /// DateTime.MinValue means "not known". The setters show "N/A" for it, and
        /// sendFileButton_Click writes no .inf file while FileModifiedTime holds it.
        /// </summary>
        private DateTime m_FileModifiedTime = DateTime.MinValue;
        private DateTime m_ProjectModifiedTime = DateTime.MinValue;
        private string m_ProjectFileName = string.Empty;
        /// <summary>
        /// Settings behind m_Comms. They are loaded from m_CommsSettingsFile or entered in
        /// FormCommsSettings, and USBInsert rewrites their serial part when the relay is plugged
        /// in.
        /// </summary>
        private RelayCommsSettings m_CommsSettings = null;
        /// <summary>
        /// The live connection. It stays null when no settings exist, and every operation first
        /// offers the settings dialog when it finds it null.
        /// </summary>
        private Class103 m_Comms = null;
        /// <summary>
        /// Path of the saved settings file under the per-user local application data folder, fixed
        /// in the constructor.
        /// </summary>
        private string m_CommsSettingsFile;

        #endregion

        #region Properties

        /// <summary>
        /// Assigned through the constructor and normally read by the send, list and download code
        /// after that.
        /// </summary>
        [Description("Array of FileTypeInfo items")]
        public FileManagerForm.FileTypeInfo[] FileTypeInformation
        {
            set { m_FileTypeInformation = value; }
            get { return m_FileTypeInformation; }
        }

        [Description("Form title")]
        public string Title
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        /// <summary>
        /// Standard dialog filter syntax, for example "Name|*.ext|Other|*.oth". Its entry order
        /// must match FileTypeInformation for the save dialog's FilterIndex to land on the right
        /// type.
        /// </summary>
        [Description("Filter text to use for the open file dialog.")]
        public string OpenDialogFilterText
        {
            set { m_OpenDialogFilterText = value; }
            get { return m_OpenDialogFilterText; }
        }
        [Description("Title text to use for the open file dialog")]
        public string OpenDialogTitleText
        {
            set { m_OpenDialogTitleText = value; }
            get { return m_OpenDialogTitleText; }
        }

        [Description("File to send to the relay.")]
        public string FileName
        {
            // Moves the caret to the end so a long path shows its file name in the read-only box.
            // It then reads the file's header comments to fill the file time, project name and
            // project time. If the file does not exist, those three keep their earlier values.
            set { m_FileName = value; filenameTextBox.Text = value; filenameTextBox.SelectionStart = filenameTextBox.Text.Length; ReadPropertiesFromFile(value); }
            get { return m_FileName; }
        }

        [Description("Time the file was last modified")]
        public DateTime FileModifiedTime
        {
            // Stores the value and shows it on the form. The display uses the current culture's
            // month names, while the .inf file is written with the en-GB culture.
            set 
            {
                m_FileModifiedTime = value;
                if (value == DateTime.MinValue)
                    fileModifiedDateLabel.Text = "N/A";
                else
                    fileModifiedDateLabel.Text = value.ToString("dd MMM yyyy HH:mm:ss");
            }
            get { return m_FileModifiedTime; }
        }

        [Description("Time the project file was last modified")]
        public DateTime ProjectModifiedTime
        {
            set 
            {
                m_ProjectModifiedTime = value;
                if (value == DateTime.MinValue)
                    projectModifiedDateLabel.Text = "N/A";
                else
                    projectModifiedDateLabel.Text = value.ToString("dd MMM yyyy HH:mm:ss");
            }
            get { return m_ProjectModifiedTime; }
        }

        [Description("The project name")]
        public string ProjectFileName
        {
            // Only the empty string counts as "no project" here, and ReadPropertiesFromFile resets
            // to it before scanning.
            set 
            {
                m_ProjectFileName = value;
                if (value == string.Empty)
                    projectFilenameLabel.Text = "N/A";
                else
                    projectFilenameLabel.Text = value;
            }
            get { return m_ProjectFileName; }
        }
        #endregion

        #region Construction

        /// <summary>
        /// Setting up the form can open the settings dialog before the form itself is shown. That
        /// happens when no settings file exists or it could not be loaded, and cancelling that
        /// dialog leaves m_Comms null.
        /// </summary>
        public FileManagerForm(FileTypeInfo[] fileTypes)
        {
            InitializeComponent();

            // Placeholder status that stays until the first operation writes its own status,
            // normally the login and refresh in FileManager_Shown.
            toolStripStatusLabel1.Text = "Status: ERROR - Invalid COM Port Settings.";

            m_FileTypeInformation = fileTypes;

            // Application.LocalUserAppDataPath depends on the application's company, product and
            // version details, so a change to those moves the settings file.
            m_CommsSettingsFile = Path.Combine(Application.LocalUserAppDataPath, "CommsSettings");

            if (File.Exists(m_CommsSettingsFile))
            {
                // A null result is treated the same as a missing file and falls through to the
                // dialog below.
                m_CommsSettings = RelayCommsSettings.LoadSerialSettingsXmlOrNull(m_CommsSettingsFile);
            }

            if (m_CommsSettings == null)
            {
                // If the user cancels, m_CommsSettings stays null, and the next line then also
                // gives a null m_Comms.
                UpdateCommsSettings();
            }

            // Builds the connection from whatever settings are now held. After a successful dialog
            // this replaces the object UpdateCommsSettings has just built with an equivalent new
            // one.
            m_Comms = GetCommsObjectFromCommsSettings(m_CommsSettings);
        }
	
        /// <summary>
        /// Serial links use the port name "COM" plus the number, so CommPort 3 gives "COM3", along
        /// with the stored baud rate and parity. Only serial links get the station address. UDP
        /// links use the IP address alone. Both get the password and the progress handler. Null settings give null.
        /// </summary>
        private Class103 GetCommsObjectFromCommsSettings(RelayCommsSettings commsSettings)
        {
            Class103 comms = null;

            if (commsSettings != null)
            {
                if (commsSettings.ActiveCommsMode == RelayCommsSettings.eActiveCommsMode.Serial)
                {
                    // The stored baud rate is cast to int for the SerialPort constructor. Data
                    // bits and stop bits are left at SerialPort's defaults here, unlike the USB
                    // path, which passes 8 data bits.
                    comms = new Class103Serial(new System.IO.Ports.SerialPort(string.Format("COM{0}", commsSettings.SerialSettings.CommPort),
                                                                              (int)commsSettings.SerialSettings.CommBaudRate,
                                                                              commsSettings.SerialSettings.CommParity));
                    comms.StationAddress = commsSettings.RelayAddress;
                }
                else
                {
                    comms = new Class103UDP(new Class103UDPSettings(commsSettings.UdpSettings.DeviceIPAddress) { RelayPort = commsSettings.IpPort });
                }

                comms.Password = commsSettings.RelayPassword;
                // Every comms object needs this subscription for the progress bar to move during
                // transfers. That is why USBInsert adds it again to the object it creates.
                comms.ProgressUpdateEvent += new Class103.ProgressUpdateEventHandle(m_Comms_ProgressUpdateEvent);
            }

            return comms;
        }
        #endregion

        #region USB specific

        #region Structures
        /// <summary>
        /// Mirrors the header of a device-change volume notification as four Int32 fields. Because
        /// they are laid out in order, Device_Type sits at byte offset 4, where USBInsert reads it
        /// before copying the whole structure.
        /// </summary>
        private struct USB_DEVICE_VOLUME
        {
            public Int32 Device_Size;
            public Int32 Device_Type;
            public Int32 Device_Reserved;
            public Int32 Device_UnitMask;
        }
        #endregion

        /// <summary>
        /// Sees every window message. Device-change messages are handled first, then all messages,
        /// including those, go on to the base class so normal form behaviour continues.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_DEVICECHANGE)
            {
                USBInsert(m);
            }

            // ensure the OS is aware
            base.WndProc(ref m);   
        }

         
        /// <summary>
        /// Reacts only when the current link is serial, so a UDP link is never swapped for USB. On
        /// arrival it builds a new serial link on the relay's USB port at 57600 baud with no
        /// parity, saves those values into the settings, marks the link connected and reloads the
        /// list. On removal it only turns the status red. Any exception, including one from a null
        /// m_CommsSettings or from RefreshDirectoryList, ends in a plain message box.
        /// </summary>
        private void USBInsert(Message m)
        {
            try
            {
                // is the comms device a USB port (which requires a check to see if our device is present).
                if (m_Comms is Class103Serial)
                {
                    // Other device-change events, such as a device-node change, are ignored before
                    // LParam is read.
                    if ((m.WParam.ToInt32() == USB_INSERT) || (m.WParam.ToInt32() == USB_REMOVE))
                    {
                        // Reads the type field first, so PtrToStructure only runs for volume
                        // notifications.
                        Int32 deviceType = Marshal.ReadInt32(m.LParam, 4);
                        if (deviceType == DEVTYP_VOLUME)
                        {
                            USB_DEVICE_VOLUME usbVolStructure;

                            // Copies all four fields out of unmanaged memory so the unit mask can
                            // be compared.
                            usbVolStructure = (USB_DEVICE_VOLUME)Marshal.PtrToStructure(m.LParam, typeof(USB_DEVICE_VOLUME));

                            // is our device a Relay specific device 
                            if (usbVolStructure.Device_UnitMask == RELAY_CONNECTION_UNIT)
                            {
                                // has a new device been added
                                if (m.WParam.ToInt32() == USB_INSERT)
                                {
                                    // get the port number associated with our relay specific device
                                    int commPortNumber = SerialPorts.GetPortNumberForFenlelioUSBDevice();

                                    // create a communication device to use to use going forward, and replace the exising comms device
                                    m_Comms = new Class103Serial(new System.IO.Ports.SerialPort(string.Format("COM{0}", commPortNumber), 57600, Parity.None, 8));
                                    // Address and password come from the saved settings, so the
                                    // new link logs in the same way as the one it replaces.
                                    m_Comms.StationAddress = m_CommsSettings.RelayAddress;
                                    m_Comms.Password = m_CommsSettings.RelayPassword;
                                    m_Comms.ProgressUpdateEvent += new Class103.ProgressUpdateEventHandle(m_Comms_ProgressUpdateEvent);

                                    // update comms settings and save
                                    m_CommsSettings.SerialSettings.CommBaudRate = 57600;
                                    // Writes the detected port and fixed line settings back into
                                    // m_CommsSettings. The next start then opens the same port
                                    // without the device event.
                                    m_CommsSettings.SerialSettings.CommPort = (uint)commPortNumber;
                                    m_CommsSettings.SerialSettings.CommParity = Parity.None;
                                    try
                                    {
                                        // A save failure is reported but does not undo the new
                                        // connection, so the session keeps working on the new
                                        // port.
                                        RelayCommsSettings.SaveSerialSettingsXml(m_CommsSettings, m_CommsSettingsFile);
                                    }
                                    catch (Exception ex)
                                    {
                                        MessageBox.Show("Failed to save comms settings.\r\n\n" + ex.Message, "Error Saving Comms Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    }

                                    // update the connection label
                                    ChangeRelayCommsSettingsText(true);

                                    // refresh the current listing of items on the IED
                                    RefreshDirectoryList(true);
                                }
                                else if (m.WParam.ToInt32() == USB_REMOVE)
                                {
                                    // Only the label changes. m_Comms still points at the old
                                    // serial port, so later commands fail until the device returns
                                    // or the settings are changed.
                                    connectionStatusLabel.Text = "USB Connection Removed";
                                    connectionStatusLabel.Image = Properties.Resources.Circle_Red_16;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from marshalling, the port lookup or the list refresh, so a
                // device event never escapes WndProc.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        /// <summary>
        /// Both branches show the same text, m_Comms.ToString() or a fixed message when there is no
        /// link; only the icon colour differs. The caller decides "connected", usually from a login
        /// result.
        /// </summary>
        private void ChangeRelayCommsSettingsText(bool IsRelayConnected)
        {
            string relayCommsSettingsText = m_Comms == null ? "No comms settings defined" : m_Comms.ToString();

            if (IsRelayConnected)
            {
                connectionStatusLabel.Text = relayCommsSettingsText;
                connectionStatusLabel.Image = Properties.Resources.Circle_Green_16;
            }
            else
            {
                connectionStatusLabel.Text = relayCommsSettingsText;
                connectionStatusLabel.Image = Properties.Resources.Circle_Red_16;
            }
            // Forces an immediate repaint. The status change is otherwise not drawn while a long
            // synchronous relay command blocks the UI thread.
            statusStrip1.Refresh();
        }

        /// <summary>
        /// The confirmation comes first, so the save dialog only opens after a yes for exactly one
        /// selected item. The remote path and the timestamp both come from the DirectoryEntry
        /// stored in the item's Tag.
        /// </summary>
        private void getFileButton_Click(object sender, EventArgs e)
        {
            if ((listView1.SelectedItems.Count == 1) && (MessageBox.Show("Get file " + listView1.SelectedItems[0].Text + "?", "Confirm Action", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
            {
                SaveFileDialog saveDlg = new SaveFileDialog();
                saveDlg.Title = "Save File As";
                saveDlg.Filter = OpenDialogFilterText;
                saveDlg.AddExtension = true;
                saveDlg.FileName = listView1.SelectedItems[0].Text;
                saveDlg.DefaultExt = Path.GetExtension(saveDlg.FileName);

                // Setup FilterIndex
                string fileExtension = Path.GetExtension(saveDlg.FileName);
                // FilterIndex is 1-based, so the type at array position i selects filter entry
                // i+1. For example, a match at position 1 selects the second filter. With no match
                // the dialog keeps its default entry.
                for (int i = 0; i < FileTypeInformation.Length; i++)
                {
                    if (string.Compare(fileExtension, FileTypeInformation[i].Extension, true) == 0)
                    {
                        saveDlg.FilterIndex = i+1;
                        break;
                    }
                }
                
                if (saveDlg.ShowDialog() == DialogResult.OK)
                {
                    // The Tag is set for every item RefreshDirectoryList adds, so this cast relies
                    // on the list being filled only there.
                    DirectoryEntry dirEntry = (DirectoryEntry)listView1.SelectedItems[0].Tag;
                    DateTime modifiedTime = DateTime.MinValue;

                    // Uses the same en-GB "dd MMM yyyy HH:mm:ss" format that StoreInfFile writes.
                    // Text that does not parse, or text from a differently formatted .inf file,
                    // leaves MinValue, and the timestamps are not touched.
                    if (dirEntry.FileInformation != "")
                    {
                        DateTime dt;
                        CultureInfo provider = new CultureInfo("en-GB");
                        if (DateTime.TryParseExact(dirEntry.FileInformation, "dd MMM yyyy HH:mm:ss", provider, DateTimeStyles.None, out dt))
                            modifiedTime = dt;
                    }

                    // The remote name comes from the item text, which is the same as
                    // dirEntry.FileName, joined to the folder the entry was listed in.
                    this.DoGetFileFromRelay(string.Format(@"{0}\{1}", dirEntry.Folder, listView1.SelectedItems[0].Text), saveDlg.FileName, modifiedTime);
                }
                saveDlg.Dispose();
            }
        }

        /// <summary>
        /// Returns true only when the relay returned the file and it was written. Every other
        /// result only changes the status text. A null link first opens the settings dialog, and
        /// cancelling it makes the method return false without touching the status.
        /// </summary>
        private bool DoGetFileFromRelay(string SourceFileName, string DestinationFileName, DateTime FileModifiedTime)
        {
            bool retValue = false;

            if (m_Comms == null)
            {
                UpdateCommsSettings();
            }

            if (m_Comms != null)
            {
                toolStripStatusLabel1.Text = "Status: Downloading file...";
                // Repaints now so "Downloading" shows during the blocking GetFile call.
                this.Refresh();

                byte[] fileBuffer;

                // GetFile hands back the whole file in memory before anything is written to disk.
                Class103.eCommandResult result = m_Comms.GetFile(SourceFileName, out fileBuffer);

                switch (result)
                {
                    case Class103.eCommandResult.CommandFailure:
                        toolStripStatusLabel1.Text = "Status: ERROR - Failed to send command to relay";
                        break;
                    case Class103.eCommandResult.NoLoginFailure:
                        toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
                        break;
                    case Class103.eCommandResult.ParameterFailure:
                        toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
                        break;
                    case Class103.eCommandResult.Success:
                        // File.Create truncates any existing file, which the save dialog has
                        // already let the user confirm. Exceptions from writing are not caught
                        // here.
                        using (BinaryWriter binWriter = new BinaryWriter(File.Create(DestinationFileName)))
                        {
                            binWriter.Write(fileBuffer);
                        }

                        // Only done when a time was parsed from the .inf data. Otherwise the file
                        // keeps the times it got when it was written.
                        if (FileModifiedTime != DateTime.MinValue)
                        {
                            Directory.SetCreationTime(DestinationFileName, FileModifiedTime);

                            Directory.SetLastAccessTime(DestinationFileName, FileModifiedTime);
                            Directory.SetLastWriteTime(DestinationFileName, FileModifiedTime);
                        }

                        // Set before the message box, so the result does not depend on how the box
                        // is closed.
                        retValue = true;
                        toolStripStatusLabel1.Text = "Status: Downloaded file " + System.IO.Path.GetFileName(DestinationFileName);
                        MessageBox.Show(Path.GetFileName(SourceFileName) + " saved to " + DestinationFileName, "File Downloaded", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        break;
                    case Class103.eCommandResult.ConnectionFailure:
                    case Class103.eCommandResult.DecodingFailure:
                    default:
                        toolStripStatusLabel1.Text = "Status: ERROR - Unknown Error";
                        break;
                }

                this.Refresh();
            }

            return retValue;
        }

        /// <summary>
        /// Delete is only reachable when one non-system item is selected, because
        /// EnableDisableGetDeleteButtons disables it otherwise. This handler still checks the count
        /// itself.
        /// </summary>
        private void deleteFileButton_Click(object sender, EventArgs e)
        {
            if (listView1.SelectedItems.Count == 1)
            {
                DirectoryEntry dirEntry = (DirectoryEntry)listView1.SelectedItems[0].Tag;

                if (MessageBox.Show("Are you sure you want to delete " + dirEntry.FileName + "?", "Confirm File Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    DeleteFileFromRelay(dirEntry);
            }
        }

        /// <summary>
        /// On success it deletes the file and its .inf, and for entries under \FILES also the same
        /// names directly in \FILES. Only the first delete decides the result; the later deletes
        /// overwrite result but do not change the outcome. The list is rebuilt at the end in every
        /// case, even when no link exists.
        /// </summary>
        private bool DeleteFileFromRelay(DirectoryEntry DirEntry)
        {
            bool retValue = false;

            if (m_Comms == null)
            {
                UpdateCommsSettings();
            }

            if (m_Comms != null)
            {
                // Uses the folder recorded when the list was built, so a file from \FILES is
                // deleted from there and not from \USER.
                string absoluteSourceFileName = string.Format(@"{0}\{1}", DirEntry.Folder, DirEntry.FileName);

                Class103.eCommandResult result = m_Comms.DeleteFile(absoluteSourceFileName);

                if (result == Class103.eCommandResult.Success)
                {
                    // delete the INF file associated with the file, if it exists.
                    if (DirEntry.InfFileName != string.Empty)
                    {
                        // Deletes the .inf file in the same folder so its stale timestamp cannot
                        // attach to a later upload of the same name.
                        result = m_Comms.DeleteFile(string.Format(@"{0}\{1}", DirEntry.Folder, DirEntry.InfFileName));
                    }

                    // if the directory is /FILES - check the /Files/ folder for the file
                    if (DirEntry.Folder.StartsWith(FILES_FOLDER_NAME))
                    {
                        // Repeats the delete in the top-level \FILES folder. This covers the case
                        // where the entry's folder is below \FILES and only starts with that
                        // prefix.
                        result = m_Comms.DeleteFile(string.Format(@"{0}\{1}", FILES_FOLDER_NAME, DirEntry.FileName));

                        // delete the INF file associated with the file, if it exists.
                        if (DirEntry.InfFileName != string.Empty)
                        {
                            result = m_Comms.DeleteFile(string.Format(@"{0}\{1}", FILES_FOLDER_NAME, DirEntry.InfFileName));
                        }
                    }

                    // Removes the row at once so the list reflects the delete even before the
                    // rebuild below finishes.
                    listView1.SelectedItems[0].Remove();
                    listView1.Refresh();
                    toolStripStatusLabel1.Text = "Status: Deleted file " + DirEntry.FileName + ".";
                    retValue = true;
                }
                else
                {
                    // Something went horribly wrong.
                    if (result == Class103.eCommandResult.CommandFailure)
                    {
                        toolStripStatusLabel1.Text = "Status: ERROR - Failed to send command to relay";
                    }
                    else if (result == Class103.eCommandResult.ParameterFailure)
                    {
                        toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
                    }
                    else if (result == Class103.eCommandResult.NoLoginFailure)
                    {
                        toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
                    }
                    else
                    {
                        toolStripStatusLabel1.Text = "Status: ERROR - Unknown Error";
                    }
                }
            }
            // The rebuild logs in again and reloads all three folders. This refreshes
            // NumFilesFound after the delete and puts back any row whose delete failed.
            RefreshDirectoryList(false);

            return retValue;
        }

        private void refreshButton_Click(object sender, EventArgs e)
        {
            RefreshDirectoryList(true);
        }

        /// <summary>
        /// Clears the list first, so any failure leaves it empty, and the Get and Delete buttons
        /// become disabled through the next selection update. The folders are read in the order
        /// \USER, \FILES, \SYSTEM, stopping at the first failure, and rows are added User first,
        /// then System, then Files. A name already present is skipped, so a \USER file hides a
        /// same-named file in the other two folders. Returns true only when all three listings
        /// succeeded.
        /// </summary>
        private bool RefreshDirectoryList(bool updateStatusLabel)
        {
            bool retValue = false;

            // Clearing raises SelectedIndexChanged for any selection, which resets the Get and
            // Delete buttons.
            listView1.Items.Clear();

            if (updateStatusLabel)
            {
                toolStripStatusLabel1.Text = "Status: Working...";
                this.Refresh();
            }

            // Logs in before every listing. DoRelayLogin also updates the connection label and, on
            // failure, the status text. A failed login returns false here with the buttons left as
            // they were.
            if (DoRelayLogin())
            {
                // The buttons stay disabled while the three synchronous Dir commands run, so no
                // second command can start from them. They are re-enabled below whatever the
                // outcome.
                refreshButton.Enabled = false;
                commsSetupButton.Enabled = false;
                restartButton.Enabled = false;
                deleteFileButton.Enabled = false;
                getFileButton.Enabled = false;

                // Keeps the status of the operation that led to this refresh, such as "Deleted
                // file x." It is put back below so a silent refresh does not hide that message.
                string operationResult = toolStripStatusLabel1.Text;
                if (updateStatusLabel)
                {
                    toolStripStatusLabel1.Text = "Status: Working...";
                    this.Refresh();
                }

                // Filled by GetDirectoryContents, which replaces each list through the ref
                // parameter only on success.
                List<DirectoryEntry> userDirList = new List<DirectoryEntry>();
                List<DirectoryEntry> filesDirList = new List<DirectoryEntry>();
                List<DirectoryEntry> systemDirList = new List<DirectoryEntry>();

                bool parseDirList = false;

                // Get user DIR listing
                parseDirList = this.GetDirectoryContents(USER_FOLDER_NAME, ref userDirList);

                // Each later listing runs only if the earlier one succeeded. The first failure
                // keeps the status text written by GetDirectoryContents.
                if (parseDirList)
                    parseDirList = this.GetDirectoryContents(FILES_FOLDER_NAME, ref filesDirList);

                // Get system dir listing
                if (parseDirList)
                    parseDirList = this.GetDirectoryContents(SYSTEM_FOLDER_NAME, ref systemDirList);

                // No row is added unless all three listings succeeded, so the list never shows
                // part of the folders.
                if (parseDirList)
                {
                    // Restores the saved status first. When updateStatusLabel is true, the "Found"
                    // message below replaces it again.
                    toolStripStatusLabel1.Text = operationResult;

                    // Rows are keyed by file name, and the later ContainsKey checks rely on those
                    // keys.
                    foreach (DirectoryEntry dirEntry in userDirList)
                    {
                        ListViewItem itm = listView1.Items.Add(dirEntry.FileName, dirEntry.FileName, -1);
                        itm.SubItems.Add(dirEntry.FileSize.ToString("N0"));
                        itm.SubItems.Add(dirEntry.FileInformation);
                        itm.SubItems.Add("User");
                        itm.Tag = dirEntry;
                    }

                    // System rows are shown in red and, through IsFileASystemFile, cannot be
                    // deleted. A system file whose name is already listed from \USER is left out.
                    foreach (DirectoryEntry dirEntry in systemDirList)
                    {
                        if (listView1.Items.ContainsKey(dirEntry.FileName) == false)
                        {
                            ListViewItem itm = listView1.Items.Add(dirEntry.FileName, dirEntry.FileName, -1);
                            itm.SubItems.Add(dirEntry.FileSize.ToString("N0"));
                            itm.SubItems.Add(dirEntry.FileInformation);
                            itm.SubItems.Add("System");
                            itm.ForeColor = System.Drawing.Color.Red;
                            itm.Tag = dirEntry;
                        }
                    }

                    // Files entries come last and show the type "Unknown". Their names lose to
                    // both \USER and \SYSTEM entries.
                    foreach (DirectoryEntry dirEntry in filesDirList)
                    {
                        if (listView1.Items.ContainsKey(dirEntry.FileName) == false)
                        {
                            ListViewItem itm = listView1.Items.Add(dirEntry.FileName, dirEntry.FileName, -1);
                            itm.SubItems.Add(dirEntry.FileSize.ToString("N0"));
                            itm.SubItems.Add(dirEntry.FileInformation);
                            itm.SubItems.Add("Unknown");
                            itm.ForeColor = System.Drawing.Color.Red;
                            itm.Tag = dirEntry;
                        }
                    }

                    // Counts rows whose names end with each type's extension. A name matching two
                    // types counts for both. These counts are what
                    // CheckIfNumFilesForFileTypeLessOrEqualToMaxAllowable later compares with each
                    // limit.
                    foreach (FileTypeInfo fileInfo in FileTypeInformation)
                    {
                        fileInfo.NumFilesFound = 0;
                        foreach (ListViewItem item in listView1.Items)
                        {
                            if (item.Text.EndsWith(fileInfo.Extension, StringComparison.CurrentCultureIgnoreCase))
                                fileInfo.NumFilesFound++;
                        }
                    }

                    if (updateStatusLabel)
                    {
                        // Picks the singular wording only for exactly one row, for example "Found
                        // 1 matching file." against "Found 3 matching files."
                        if (listView1.Items.Count == 1)
                            toolStripStatusLabel1.Text = "Status: Found " + listView1.Items.Count.ToString() + " matching file.";
                        else
                            toolStripStatusLabel1.Text = "Status: Found " + listView1.Items.Count.ToString() + " matching files.";
                    }
                    // True means the list now matches the relay.
                    retValue = true;
                }
                else
                {
                    toolStripStatusLabel1.Text = "Status: ERROR - Failed to refresh file list.";
                }

                // The Get and Delete buttons are not simply re-enabled. They follow the current
                // selection, which is empty after the Clear above.
                refreshButton.Enabled = true;
                commsSetupButton.Enabled = true;
                restartButton.Enabled = true;
                // Delete stays off for system files even when one is selected.
                this.EnableDisableGetDeleteButtons();
            }
            return retValue;
        }

        /// <summary>
        /// On success DirList is replaced with the filtered entries for FolderName. On any failure
        /// DirList is left unchanged, the status text names the failure, and false is returned. A
        /// null link first opens the settings dialog.
        /// </summary>
        private bool GetDirectoryContents(string FolderName, ref List<DirectoryEntry> DirList)
        {
            bool retValue = false;

            if (m_Comms == null)
            {
                UpdateCommsSettings();
            }

            if (m_Comms != null)
            {
                List<DirFileEntry> Entries;
                // Dir returns structured entries, which PopulateDirEntryListBox filters and pairs
                // with their .inf files.
                Class103.eCommandResult result = m_Comms.Dir(FolderName, out Entries);
                switch (result)
                {
                    case Class103.eCommandResult.Success:
                        retValue = true;
                        // Filtering and .inf pairing run here. Each matched .inf file adds a
                        // GetFile round trip before this returns.
                        DirList = PopulateDirEntryListBox(Entries);
                        break;
                    case Class103.eCommandResult.CommandFailure:
                        toolStripStatusLabel1.Text = "Status: ERROR - Failed to send command to relay";
                        break;
                    case Class103.eCommandResult.NoLoginFailure:
                        toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
                        break;
                    case Class103.eCommandResult.ParameterFailure:
                        toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
                        break;
                    case Class103.eCommandResult.ConnectionFailure:
                    case Class103.eCommandResult.DecodingFailure:
                    default:
                        toolStripStatusLabel1.Text = "Status: ERROR - Check settings and check port is not in use.";
                        break;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Read from a list of DirFileEntry and conver to DirectoryEntry's which store additional
        /// information about a directory item, typically used to display in the UI.
        /// </summary>
        private List<DirectoryEntry> PopulateDirEntryListBox(List<DirFileEntry> entries)
        {
            // The result holds only the entries that pass the type filter. Inf_list collects .inf
            // names so they can be paired with those entries afterwards.
            List<DirectoryEntry> list = new List<DirectoryEntry>();
            List<string> Inf_list = new List<string>();

            DirectoryEntry item;

            foreach (DirFileEntry entry in entries)
            {
                // skip .inf files
                if (entry.Filename.EndsWith(".inf", StringComparison.CurrentCultureIgnoreCase))
                {
                    // A .inf file never appears in the result, even when its extension is one of
                    // the known types.
                    Inf_list.Add(entry.Filename);
                    continue;
                }

                // if there is no type info available - assume all FileTypeInfo objects are the same ...
                if (this.FileTypeInformation == null)
                {
                    // With no type information every non-.inf file is kept.
                    item = new DirectoryEntry();
                    item.FileSize = (int)entry.Size;
                    item.FileName = entry.Filename;
                    item.Folder = entry.Filesystem;
                    list.Add(item);
                }
                else
                {
                    // iterate through the file type info objects, to see if this directory item's extension matches.
                    foreach (FileTypeInfo fileInfo in FileTypeInformation)
                    {
                        // is this directory item one of the known types.
                        if (entry.Filename.EndsWith(fileInfo.Extension, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // Known file - add it to our list.
                            item = new DirectoryEntry();
                            // Each entry is added at most once, because the loop stops at the
                            // first type whose extension the name ends with.
                            item.FileSize = (int)entry.Size;
                            item.FileName = entry.Filename;
                            item.Folder = entry.Filesystem;
                            list.Add(item);
                            // Stops at the first matching type so that an entry matching two types
                            // is not added twice.
                            break;
                        }
                    }
                }
            }

            // update the browser entries with additional information if there are some inf files
            if (Inf_list.Count > 0 && list.Count > 0)
            {
                // Pairs each kept entry with the .inf file named after it, with dots replaced by
                // underscores. For example "a.b.txt" looks for "a_b_txt.inf", compared without
                // regard to case.
                foreach (DirectoryEntry l in list)
                {
                    // Replace changes every dot, not just the extension's, matching how
                    // StoreInfFile names the file.
                    string file2match = l.FileName.Replace('.', '_');
                    file2match += ".inf";

                    foreach (string inf_match in Inf_list)
                    {
                        if (String.Equals(file2match, inf_match, StringComparison.CurrentCultureIgnoreCase) == true)
                        {
                            l.InfFileName = inf_match;
                            // Each pairing downloads the .inf file. The entry's own folder is
                            // passed so the file is read from where it was listed.
                            l.FileInformation = this.ReadInfFileInformation(l.Folder, l.InfFileName);
                            break;
                        }
                    }
                }
            }


            return list;
        }

        /// <summary>
        /// Parses the text response from a Dir command and populates the list of files
        /// with only the file type(s) required in the list.
        /// </summary>
        /// <param name="DirOutput">Response from the directory command</param>
        /// <param name="FolderPath">Folder the listing was taken from</param>
        /// <returns>A list of all supported file types found in the directory listing.</returns>
        private List<DirectoryEntry> ParseRelayDirectoryCommand(StringBuilder DirOutput, string FolderPath)
        {
            // Same filtering and .inf pairing as PopulateDirEntryListBox, but it reads a
            // plain-text Dir reply. Every entry gets the FolderPath passed in, not a folder from
            // the reply.
            List<DirectoryEntry> list = new List<DirectoryEntry>();
            List<string> Inf_list = new List<string>(); 

            // Parse lines
            string [] lines = DirOutput.ToString().Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string line in lines)
            {
                // Parse words
                string[] words = line.Split(new char[] { '\t' });
                // Lines with any other number of tab-separated columns are dropped silently, which
                // removes header or summary lines of a different shape.
                if (words.Length == DIR_CMD_NUM_COLS)
                {
                    // Convert.ToInt32 throws a FormatException on a non-numeric size column.
                    // Nothing here catches it, so the caller receives it.
                    int fileSize = Convert.ToInt32(words[DIR_CMD_FILESIZE_COL]);
                    string file = words[DIR_CMD_FILENAME_COL];

                    // skip .inf files
                    if (file.EndsWith(".inf", StringComparison.CurrentCultureIgnoreCase))
                    {
                        Inf_list.Add(file);
                        continue;
                    }

                    // if there is no type info available - assume all FileTypeInfo objects are the same ...
                    if (this.FileTypeInformation == null)
                    {
                        DirectoryEntry item = new DirectoryEntry();
                        item.FileSize = fileSize;
                        item.FileName = file;
                        // All entries from one reply share the folder that was listed.
                        item.Folder = FolderPath;
                        list.Add(item);
                    }
                    else
                    {
                        // iterate through the file type info objects, to see if this directory item's extension matches.
                        foreach (FileTypeInfo fileInfo in FileTypeInformation)
                        {
                            // is this directory item one of the known types.
                            if (file.EndsWith(fileInfo.Extension, StringComparison.CurrentCultureIgnoreCase))
                            {
                                // Known file - add it to our list.
                                DirectoryEntry item = new DirectoryEntry();
                                item.FileSize = fileSize;
                                item.FileName = file;
                                item.Folder = FolderPath;
                                list.Add(item);
                                break;
                            }
                        }
                    }
                }
            }

            // update the browser entries with additional information if there are some inf files
            if (Inf_list.Count > 0 && list.Count > 0)
            {
                foreach (DirectoryEntry l in list)
                {
                    string file2match = l.FileName.Replace('.', '_');
                    file2match += ".inf";

                    foreach (string inf_match in Inf_list)
                    {
                        if (String.Equals(file2match, inf_match, StringComparison.CurrentCultureIgnoreCase) == true)
                        {
                            l.InfFileName = inf_match;
                            // Downloads the .inf file from the same folder that was listed, adding
                            // one relay round trip per match.
                            l.FileInformation = this.ReadInfFileInformation(FolderPath, l.InfFileName);
                            break;
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Downloads FolderPath\FileName and returns the text after its first '='. CRLF line breaks
        /// become ", " after trimming. For example a file holding "x.y=val\r\n" gives "val". A file
        /// with no '=', or with nothing after it, is returned whole, and a failed download gives an
        /// empty string. m_Comms is used without a null check, so callers must have a link.
        /// </summary>
        private string ReadInfFileInformation(string FolderPath, string FileName)
        {
            string fileInformation = string.Empty;
            byte[] inbuf;

            string absoluteSourceFileName = string.Format(@"{0}\{1}", FolderPath, FileName);

            // This runs inside the directory refresh, so its progress events also move the
            // progress bar.
            Class103.eCommandResult result = m_Comms.GetFile(absoluteSourceFileName, out inbuf);

            if (result == Class103.eCommandResult.Success)
            {
                // The bytes are decoded as UTF-8. StreamWriter in StoreInfFile writes UTF-8 by
                // default, so the two sides agree.
                fileInformation = Encoding.UTF8.GetString(inbuf);
                fileInformation = fileInformation.Trim();
                // Runs after Trim, so a trailing line break is removed rather than turned into ",
                // ".
                fileInformation = fileInformation.Replace("\r\n", ", ");
                int idx = fileInformation.IndexOf('=');
                // idx + 1 must be a valid index, so a '=' as the last character keeps the whole
                // string rather than returning an empty one.
                if ((idx != -1) && (fileInformation.Length > (idx + 1)))
                    fileInformation = fileInformation.Substring(idx + 1);
            }

            return fileInformation;
        }

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableGetDeleteButtons();
        }

        /// <summary>
        /// Called on every selection change and after each refresh. With MultiSelect off, at most
        /// one item is selected.
        /// </summary>
        private void EnableDisableGetDeleteButtons()
        {
            if (listView1.SelectedItems.Count == 0)
            {
                deleteFileButton.Enabled = false;
                getFileButton.Enabled = false;
            }
            else
            {
                // Every item carries a DirectoryEntry in its Tag, because RefreshDirectoryList
                // sets one for each row it adds.
                DirectoryEntry dirEntry = (DirectoryEntry)listView1.SelectedItems[0].Tag;

                if (IsFileASystemFile(dirEntry))
                    deleteFileButton.Enabled = false;
                else
                    deleteFileButton.Enabled = true;

                // Downloads are allowed from every folder, including \SYSTEM.
                getFileButton.Enabled = true;
            }
        }

        /// <summary>
        /// True only when the folder equals "\SYSTEM" exactly, ignoring case. A folder below it,
        /// such as "\SYSTEM\X", does not count as a system folder.
        /// </summary>
        private bool IsFileASystemFile(DirectoryEntry DirEntry)
        {
            bool retValue = false;

            // Check if SYSTEM directory
            if (string.Compare(SYSTEM_FOLDER_NAME, DirEntry.Folder, true) == 0)
                retValue = true;

            return retValue;
        }

        /// <summary>
        /// Logs in and reloads only if the dialog was accepted. Cancelling keeps the old link and
        /// the list as shown.
        /// </summary>
        private void commsSetupButton_Click(object sender, EventArgs e)
        {
            if (UpdateCommsSettings())
            {
                // The list refresh logs in again. This first login only sets the connection label
                // from the new settings.
                bool isConnected = DoRelayLogin();

                ChangeRelayCommsSettingsText(isConnected);
                // Reloads from the new link so the list and type counts match the relay now
                // selected.
                RefreshDirectoryList(true);
            }
        }

        /// <summary>
        /// Shows the settings dialog, filled from the current settings when there are any. On OK it
        /// replaces both the settings and the live link and saves the settings to disk. Returns
        /// true on OK even when the save fails, because the new settings are already in use for
        /// this session.
        /// </summary>
        private bool UpdateCommsSettings()
        {
            bool updated = false;

            FormCommsSettings dlg;

            if (m_CommsSettings != null)
            {
                // Starts the dialog from the current settings so the user only changes what
                // differs.
                dlg = new FormCommsSettings(m_CommsSettings);
            }
            else
            {
                dlg = new FormCommsSettings();
            }

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Replaces the settings object, so changes USBInsert made to the old object are
                // kept only if the dialog carried them over.
                m_CommsSettings = dlg.CommsSettings;

                // A new link with its own progress subscription. The previous comms object is
                // simply replaced here without any further call on it.
                m_Comms = GetCommsObjectFromCommsSettings(m_CommsSettings);

                // save settings
                try
                {
                    RelayCommsSettings.SaveSerialSettingsXml(m_CommsSettings, m_CommsSettingsFile);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Failed to save comms settings.\r\n\n" + ex.Message, "Error Saving Comms Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                // Reports success whether or not the save worked.
                updated = true;
            }

            dlg.Dispose();

            return updated;
        }

        private void restartButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Restart Relay?", "Restart Relay?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                this.RestartRelay();
        }

        /// <summary>
        /// Sends the restart command and reports the result in the status bar. Returns true only on
        /// Success. The Restart button stays disabled during the call so it cannot be pressed
        /// twice.
        /// </summary>
        private bool RestartRelay()
        {
            bool retValue = false;

            if (m_Comms == null)
            {
                UpdateCommsSettings();
            }

            if (m_Comms != null)
            {
                // Disabled during the blocking call and re-enabled below on every result.
                restartButton.Enabled = false;

                toolStripStatusLabel1.Text = "Status: Restarting...";
                this.Refresh();

                // Unlike the other commands, this does not log in first. It relies on a session
                // from an earlier login, and a missing one shows as NoLoginFailure.
                Class103.eCommandResult result = m_Comms.Restart();
                switch (result)
                {
                    case Class103.eCommandResult.NoLoginFailure:
                        toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
                        break;
                    case Class103.eCommandResult.ParameterFailure:
                        toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
                        break;
                    case Class103.eCommandResult.Success:
                        retValue = true;
                        toolStripStatusLabel1.Text = "Status: Restart command sent. Please wait until relay has finished restarting.";
                        break;
                    case Class103.eCommandResult.CommandFailure:
                    case Class103.eCommandResult.ConnectionFailure:
                    case Class103.eCommandResult.DecodingFailure:
                    default:
                        toolStripStatusLabel1.Text = "Status: ERROR - Check settings and check port is not in use.";
                        break;
                }

                restartButton.Enabled = true;
            }

            return retValue;
        }

        /// <summary>
        /// Logs in with the password already stored on the link and sets the connection label green
        /// or red from the result. A null link returns false without an attempt but still updates
        /// the label. Exceptions from the link are shown in a message box and count as failure.
        /// </summary>
        private bool DoRelayLogin()
        {
            Class103.eCommandResult result;

            bool retValue = false;

            try
            {
                if (m_Comms != null)
                {
                    // The password comes from the link itself, set from the saved settings, so no
                    // prompt appears here.
                    result = m_Comms.Login(m_Comms.Password);
                    switch (result)
                    {
                        case Class103.eCommandResult.CommandFailure:
                            toolStripStatusLabel1.Text = "Status: ERROR - Failed to send command to relay";
                            break;
                        case Class103.eCommandResult.ConnectionFailure:
                            toolStripStatusLabel1.Text = "Status: ERROR - Connection failure.";
                            break;
                        case Class103.eCommandResult.DecodingFailure:
                            toolStripStatusLabel1.Text = "Status: ERROR - Decoding failure.";
                            break;
                        case Class103.eCommandResult.NoLoginFailure:
                            toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
                            break;
                        case Class103.eCommandResult.ParameterFailure:
                            toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
                            break;
                        case Class103.eCommandResult.Success:
                            retValue = true;
                            break;
                        default:
                            toolStripStatusLabel1.Text = "Status: ERROR - Check settings and check port is not in use.";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // A thrown error leaves retValue false, so the label still turns red below.
                MessageBox.Show("Error logging into relay:\r\n\n" + ex.Message, "Error Logging into Relay", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs on every path, so the connection label always reflects the last login attempt.
            ChangeRelayCommsSettingsText(retValue);

            return retValue;
        }

        /// <summary>
        /// Checks, in order, that a file is chosen, exists on disk, has a known type, and would not
        /// exceed its type's limit. Only then does it confirm and upload to \USER under the file's
        /// short name. On success it offers to restart the relay.
        /// </summary>
        private void sendFileButton_Click(object sender, EventArgs e)
        {
            if (filenameTextBox.Text == string.Empty)
            {
                MessageBox.Show("Select a file to send first.", "No File Selected", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                return;
            }

            // Re-checks the disk because the file may have been moved or deleted since it was
            // picked.
            if (System.IO.File.Exists(filenameTextBox.Text) == false)
            {
                MessageBox.Show("The file " + filenameTextBox.Text + " does not exist.", "File Does Not Exist", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                return;
            }


            // FileTypeInformation is enumerated directly there, so a null array throws from this
            // check.
            if (FileIsValidFileType(filenameTextBox.Text) == false)
            {
                MessageBox.Show("The file " + filenameTextBox.Text + " is an invalid type.", "Invalid File Type", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                return;
            }


            string shortFileName = Path.GetFileName(filenameTextBox.Text);

            bool promptUser = false; 

            // An existing name is matched across all listed folders. A file under \SYSTEM or
            // \FILES with the same name therefore also counts as a replacement, although the
            // upload always goes to \USER.
            if (FileExistsInList(shortFileName))
                promptUser = true;

            // A replacement may be sent when the count is already at the limit, because the file
            // count does not grow.
            if (CheckIfNumFilesForFileTypeLessOrEqualToMaxAllowable(shortFileName, promptUser))
            {
                DialogResult dlgResult = DialogResult.None; 

                if (promptUser)
                    dlgResult = MessageBox.Show("Replace file " + shortFileName + "?", "Confirm Replace", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                else
                    dlgResult = MessageBox.Show("Send file " + shortFileName + "?", "Confirm Send", MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                if (dlgResult == DialogResult.Yes)
                {
                    // The upload always targets \USER, whatever folder a same-named file was
                    // listed in.
                    string destinationFile = string.Format(@"{0}\{1}", USER_FOLDER_NAME, shortFileName);

                    bool addInfEntry = false;

                    // A .inf file is written only when a file modified time was read from the
                    // local file's header lines.
                    if (this.FileModifiedTime != DateTime.MinValue)
                        addInfEntry = true;

                    bool sendSuccess = this.DoSendFile(filenameTextBox.Text, destinationFile, addInfEntry, FileModifiedTime);

                    if (sendSuccess)
                    {
                        // Asks to restart only after a successful upload. The upload itself never
                        // restarts the relay.
                        if (MessageBox.Show("File \"" + shortFileName + "\" sent successfully.\nThe relay should be restarted before this file can be used. Restart now?", "File Stored", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                            RestartRelay();
                    }
                }
            }
        }

        /// <summary>
        /// True if the file's extension, including its dot, equals any type's Extension, ignoring
        /// case. A name with no extension gives an empty string and matches only an empty
        /// Extension.
        /// </summary>
        private bool FileIsValidFileType(string FileName)
        {
            bool retValue = false;

            foreach (FileTypeInfo fileInfo in FileTypeInformation)
            {
                // This is an exact comparison, unlike the EndsWith checks elsewhere, so Extension
                // must include the leading dot to match here.
                if (string.Compare(Path.GetExtension(FileName), fileInfo.Extension, true) == 0)
                {
                    retValue = true;
                    break;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Returns false and warns when the first limited type matching the name's ending is
        /// already full. A new file needs NumFilesFound below the maximum, and a replacement
        /// (addFile true) may equal it. For example, with a maximum of 2 and 2 found, a new file is
        /// refused but a replacement is allowed. Types without a limit are skipped, so a limited
        /// type later in the array can still decide.
        /// </summary>
        private bool CheckIfNumFilesForFileTypeLessOrEqualToMaxAllowable(string shortFileName, bool addFile)
        {
            bool retValue = true;

            foreach (FileTypeInfo fileInfo in FileTypeInformation)
            {
                // Negative maximums mean no limit and are skipped entirely.
                if (fileInfo.MaximumNumberOfFiles > -1)
                {
                    if (shortFileName.EndsWith(fileInfo.Extension, StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A new file adds one to the count, so found must be strictly below the
                        // maximum. For example, 1 found with a maximum of 2 passes.
                        if ((addFile == false) && (fileInfo.NumFilesFound < fileInfo.MaximumNumberOfFiles))
                            break;

                        // A replacement keeps the count the same, so equality with the maximum is
                        // allowed.
                        if ((addFile) && (fileInfo.NumFilesFound <= fileInfo.MaximumNumberOfFiles))
                            break;

                        // Reached only when the matching type is over its limit. The message tells
                        // the user to delete a file first, and the method returns false.
                        MessageBox.Show("The maximum number of " + fileInfo.FileDescription + " files is " + fileInfo.MaximumNumberOfFiles.ToString() + ". An existing file must be deleted before the new file can be added",
                                        "Number of Files Exceeded", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        retValue = false;
                        break;
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Compares whole names without regard to case against every row, whatever its folder or
        /// type. The list must have been refreshed for the result to be current.
        /// </summary>
        private bool FileExistsInList(string Filename)
        {
            bool retValue = false;

            foreach (ListViewItem item in listView1.Items)
            {
                if (string.Compare(item.Text, Filename, true) == 0)
                {
                    retValue = true;
                    break;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Uploads Source to Destination and, if asked and the upload worked, writes the .inf
        /// timestamp beside it. The list is reloaded and the Send button re-enabled on every path,
        /// including when no link exists. Returns true when the main upload succeeded, whatever
        /// happened to the .inf upload.
        /// </summary>
        private bool DoSendFile(string Source, string Destination, bool addInfEntry, DateTime LastSavedTime)
        {
            bool retValue = false;

            sendFileButton.Enabled = false;
            toolStripStatusLabel1.Text = "Status: Working...";
            toolStripProgressBar1.Visible = true;
            // Repaints before the blocking upload so the status and the progress bar appear at
            // once.
            this.Refresh();

            if (m_Comms == null)
            {
                UpdateCommsSettings();
            }

            if (m_Comms != null)
            {
                // Progress events from this call move the progress bar through
                // m_Comms_ProgressUpdateEvent.
                Class103.eCommandResult result = m_Comms.LoadFile(Source, Destination);
                switch (result)
                {
                    case Class103.eCommandResult.CommandFailure:
                        toolStripStatusLabel1.Text = "Status: ERROR - Failed to send command to relay";
                        break;
                    case Class103.eCommandResult.NoLoginFailure:
                        toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
                        break;
                    case Class103.eCommandResult.ParameterFailure:
                        toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
                        break;
                    case Class103.eCommandResult.Success:
                        if (addInfEntry)
                        {
                            toolStripStatusLabel1.Text = "Status: File sent. Storing file information";
                            this.Refresh();
                            // The result of this upload is not used, so a failed .inf write still
                            // reports the file as sent.
                            this.StoreInfFile(Destination, LastSavedTime);
                        }
                        toolStripProgressBar1.Visible = false;
                        toolStripStatusLabel1.Text = "Status: File sent successfully.";
                        retValue = true;
                        this.Refresh();
                        break;
                    case Class103.eCommandResult.ConnectionFailure:
                    case Class103.eCommandResult.DecodingFailure:
                    default:
                        toolStripStatusLabel1.Text = "Status: ERROR - Check settings and check port is not in use.";
                        break;
                }
            }
            // Reloads with updateStatusLabel false, so the result message from this method stays
            // visible after the refresh.
            RefreshDirectoryList(false);

            sendFileButton.Enabled = true;

            return retValue;
        }

        /// <summary>
        /// ProgressBar.Value must lie between Minimum and Maximum, 0 to 100 by default, or the
        /// assignment throws. Percent is therefore expected to stay in that range.
        /// </summary>
        private void m_Comms_ProgressUpdateEvent(object Sender, CommsProgressEventArgs EventArgs)
        {
            toolStripProgressBar1.ProgressBar.Value = EventArgs.Percent;
        }

        /// <summary>
        /// Writes a one-line "name=time" file to a temporary local file and uploads it next to
        /// Destination. It then deletes the temporary copy. The time uses the en-GB "dd MMM yyyy
        /// HH:mm:ss" format that getFileButton_Click parses back. Any exception is shown and
        /// returns false.
        /// </summary>
        private bool StoreInfFile(string Destination, DateTime LastSavedTime)
        {
            bool retValue = false;
            try
            {
                toolStripProgressBar1.ProgressBar.Show();

                // Names the .inf file like PopulateDirEntryListBox expects. Every dot in the full
                // path becomes '_', so "\USER\a.txt" becomes "\USER\a_txt.inf".
                string infDestination = Destination.Replace('.', '_') + ".inf";
                // GetTempFileName creates an empty file with a unique name, which is overwritten
                // below.
                string localFile = Path.GetTempFileName();

                // Create INF file
                System.IO.StreamWriter textWriter = new System.IO.StreamWriter(localFile);
                string saveFileName = Path.GetFileName(Destination);
                CultureInfo provider = new CultureInfo("en-GB");
                // The en-GB culture fixes the month names, so the reader's parse with the same
                // culture and format succeeds whatever culture the PC uses.
                textWriter.WriteLine(saveFileName + "=" + LastSavedTime.ToString("dd MMM yyyy HH:mm:ss", provider));                
                textWriter.Close();
                textWriter.Dispose();

                toolStripProgressBar1.Visible = true;

                // Ask for comms settings if none are defined
                if (m_Comms == null)
                {
                    UpdateCommsSettings();
                }

                if (m_Comms != null)
                {
                    // Uploads the temporary file under the .inf name. This upload also reports
                    // progress to the progress bar.
                    Class103.eCommandResult result = m_Comms.LoadFile(localFile, infDestination);
                    switch (result)
                    {
                        case Class103.eCommandResult.CommandFailure:
                            toolStripStatusLabel1.Text = "Status: ERROR - Failed to send command to relay";
                            break;
                        case Class103.eCommandResult.NoLoginFailure:
                            toolStripStatusLabel1.Text = "Status: ERROR - Must be logged in to relay.";
                            break;
                        case Class103.eCommandResult.ParameterFailure:
                            toolStripStatusLabel1.Text = "Status: ERROR - Invalid command parameter. Incorrect password?";
                            break;
                        case Class103.eCommandResult.Success:
                            retValue = true;
                            break;
                        case Class103.eCommandResult.ConnectionFailure:
                        case Class103.eCommandResult.DecodingFailure:
                        default:
                            toolStripStatusLabel1.Text = "Status: ERROR - Unknown Error";
                            break;
                    }
                }

                // Deletes the local copy once the upload has been attempted, whatever its result.
                File.Delete(localFile);
                toolStripProgressBar1.Visible = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return retValue;
        }

        /// <summary>
        /// Assigning FileName below also reads the chosen file's header lines. Cancelling leaves
        /// the current file and its properties unchanged.
        /// </summary>
        private void selectFileButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog openDlg = new OpenFileDialog();
            openDlg.Title = OpenDialogTitleText;
            openDlg.Filter = OpenDialogFilterText;
            if (openDlg.ShowDialog() == DialogResult.OK)
            {
                // The property setter updates the text box and reads the file's times and project
                // name.
                FileName = openDlg.FileName;
            }
            openDlg.Dispose();
        }

        /// <summary>
        /// Scans the file's lines for three header comments: ";File Last Modified: ", ";Project
        /// Last Modified: " and ";Project File: ". The text after each prefix is read; the dates
        /// use the en-GB "dd-MM-yy HH:mm:ss" format. The first occurrence of each wins, and the
        /// scan stops once all three are seen. A date that does not parse stays at "N/A" but still
        /// counts as found. Only IOException is caught; other exceptions reach the caller.
        /// </summary>
        private void ReadPropertiesFromFile(string FileName)
        {
            // Read properties from the txt file
            bool fileFound = false;
            bool projectFound = false;
            bool projectNameFound = false;

            // Check to see if file exists on disk
            if (File.Exists(FileName) == true)
            {
                // The values are reset only after the file is known to exist, so a missing file
                // keeps the previous ones.
                try
                {
                    // Open the file
                    using (TextReader txtReader = new StreamReader(FileName))
                    {
                        // Clear the data
                        ProjectFileName = "";
                        // Cleared so that values from a previously chosen file do not carry over
                        // when this file lacks a header.
                        FileModifiedTime = DateTime.MinValue;
                        ProjectModifiedTime = DateTime.MinValue;

                        // Read next line
                        string line = txtReader.ReadLine();
                        while (line != null)
                        {
                            CultureInfo provider = new CultureInfo("en-GB");
                            // Check for File properties
                            if ((fileFound == false) && (line.StartsWith(";File Last Modified: ")))
                            {
                                DateTime dt;
                                // 21 is the length of ";File Last Modified: ", so parsing starts
                                // at the date itself.
                                if (DateTime.TryParseExact((line.Substring(21)), "dd-MM-yy HH:mm:ss", provider, DateTimeStyles.None, out dt))
                                    FileModifiedTime = dt;
                                // Marked found even when the parse fails, so a later line with the
                                // same prefix is not used.
                                fileFound = true;
                            }
                            else if ((projectFound == false) && (line.StartsWith(";Project Last Modified: ")))
                            {
                                DateTime dt;
                                if (DateTime.TryParseExact((line.Substring(24)), "dd-MM-yy HH:mm:ss", provider, DateTimeStyles.None, out dt))
                                    ProjectModifiedTime = dt;
                                projectFound = true;
                            }
                            else if ((projectNameFound == false) && (line.StartsWith(";Project File: ")))
                            {
                                // 15 is the length of ";Project File: ". Trim removes padding
                                // around the name.
                                ProjectFileName = line.Substring(15).Trim();
                                projectNameFound = true;
                            }

                            // Check to see if all values have been read
                            if ((fileFound == true) && (projectNameFound == true) && (projectFound == true))
                                break;

                            // Read next line
                            line = txtReader.ReadLine();
                        }
                        // The using block would close the reader anyway; this explicit Close does
                        // the same earlier.
                        txtReader.Close();
                    }
                }
                catch (IOException ex)
                {
                    MessageBox.Show("Error reading file " + FileName + "\n" + ex.Message, "Error Reading File", MessageBoxButtons.OK, MessageBoxIcon.Error); 
                }
            }
        }

        /// <summary>
        /// Runs once the form is visible, so the blocking login and listing happen with the window
        /// already drawn. A failed login leaves the list empty and the label red.
        /// </summary>
        private void FileManager_Shown(object sender, EventArgs e)
        {
            toolStripStatusLabel1.Text = "Status: Working...";
            this.Refresh();

            // A null link, because no settings were entered, fails here without a connection
            // attempt.
            if (DoRelayLogin())
            {
                ChangeRelayCommsSettingsText(true);
                this.Refresh();
                // Logs in again and fills the list and the per-type counts the send checks need.
                RefreshDirectoryList(true);
                // Overrides the "Found" count message with a ready prompt only when a file set
                // before showing still exists on disk.
                if ((this.FileName != "") && (System.IO.File.Exists(this.FileName)))
                {
                    toolStripStatusLabel1.Text = "Status: Ready. Click Send File to send file to relay.";
                }
            }
            else
            {
                ChangeRelayCommsSettingsText(false);
            }
        }
    }
}
