/*
 * Defines execution-queue tasks for syncing a device: checking its software revision against the
 * project, checking its serial number against a file in the device directory, sending a device
 * index to it, and deleting local index files. Each task overrides Execute, returns a queue
 * success state and records failures through AddErrorMessage. Both check tasks read the dictionary
 * from GetSystemInfo. In passive mode they turn Failure into Warning. They then pass the final
 * state, a display name and an info string to an optional report delegate. The send task writes a
 * temporary file, loads it to the device and, when asked, moves it over the local index copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenlelio.Comms;
using Fenlelio.SolmeRen.DeviceIndex;
using Fenlelio.SolmeRen;
using System.IO;
using Fenlelio.SolmeRen.DeviceSync;
using System.Windows.Forms;
using Fenlelio.Comms.Utils;
using System.Net.NetworkInformation;
using Fenlelio.MLFB;
using Fenlelio.SolmeRen.Validator;
using Fenlelio.Settings;

namespace Fenlelio.SolmeRen.DeviceSync
{
    /// <summary>
    /// Compares the version part of the device's software revision string with the version string
    /// the project expects.
    /// </summary>
    class QueueTaskCheckVersion : QueueTaskComms
    {
        private string m_VersionString;
        /// <summary>
        /// When true the check only reports: a Failure result is turned into a Warning before it is
        /// reported and returned.
        /// </summary>
        private bool m_Passive;
        /// <summary>
        /// Optional; when null, no status is reported.
        /// </summary>
        private SyncStatusPanel.ReportTaskStatusDelegate m_ReportMethod;
        public QueueTaskCheckVersion(Class103 CommsObject, string VersionString, bool Passive, SyncStatusPanel.ReportTaskStatusDelegate ReportMethod):base(CommsObject, "Check Device Version", "Check that the device is compatible")
        {
            
            m_VersionString = VersionString;
            m_Passive = Passive;
            m_ReportMethod = ReportMethod;
        }

        protected override ExecutionQueue.eQueueTaskSuccessState Execute()
        {
            string Name = "Device Version";
            string Info = string.Empty;
            bool Success = true;
            ExecutionQueue.eQueueTaskSuccessState State = ExecutionQueue.eQueueTaskSuccessState.Success;

            var GetSys = m_CommsObject.GetSystemInfo(out Dictionary<string, string> Information);
            // A missing revision key gives an empty string, which is handled the same way as a
            // failed GetSystemInfo call below.
            var DeviceVersion = Information.ContainsKey(Class103.DeviceInfoField_SoftwareRevision) ? Information[Class103.DeviceInfoField_SoftwareRevision] : string.Empty;

            if (!(GetSys == Class103.eCommandResult.Success && DeviceVersion != string.Empty))
            {
                Info = "Could not determine device version.";
                AddErrorMessage(Info);
                State = ExecutionQueue.eQueueTaskSuccessState.Failure;
                Success = false;
            }

            if (Success)
            {
                // The version is the text from the first 'R' up to, but not including, the last
                // '#'; for example "V2.R1.4#7" gives IndexOf 3, Last 7 and the substring "R1.4".
                int IndexOf = DeviceVersion.IndexOf('R');
                int Last = DeviceVersion.LastIndexOf('#');

                bool VersionExtracted = false;
                if (IndexOf >= 0 && Last > IndexOf)
                {
                    DeviceVersion = DeviceVersion.Substring(IndexOf, Last - IndexOf);
                    VersionExtracted = true;
                }
                // If no such span exists, no comparison is made and the state stays Success with
                // an empty Info.
                if (VersionExtracted)
                {
                    Info = DeviceVersion;
                    // The comparison is exact and case-sensitive against the project version
                    // string.
                    if (DeviceVersion != m_VersionString)
                    {
                        // Not success
                        Info = $"Device version ({DeviceVersion}) was not compatible with project device version ({m_VersionString}).";
                        AddErrorMessage(Info);
                        State = ExecutionQueue.eQueueTaskSuccessState.Failure;
                    }
                }
            }
            if (m_Passive)
            {
                // Only Failure is remapped; Success and Warning pass through unchanged.
                State = State == ExecutionQueue.eQueueTaskSuccessState.Failure ? ExecutionQueue.eQueueTaskSuccessState.Warning : State;
            }

            if (m_ReportMethod != null)
            {
                m_ReportMethod.Invoke(State, Name, Info);
            }

            return State;
        }
    }

    /// <summary>
    /// Compares the device serial number with the one stored in DeviceSerialNumber.txt in the
    /// device directory and, when not passive, creates or updates that file.
    /// </summary>
    class QueueTaskCheckSerialNumber : QueueTaskComms
    {
        private string m_DeviceProjectPathName = string.Empty;
        private string m_DeviceDirectory = string.Empty;
        private bool m_Passive;
        private SyncStatusPanel.ReportTaskStatusDelegate m_ReportMethod;

        public QueueTaskCheckSerialNumber(Class103 CommsObject, string DeviceDirectory, string DeviceProjectPathName, bool Passive, SyncStatusPanel.ReportTaskStatusDelegate ReportMethod)
            : base(CommsObject, "Check Device Serial Number", "Check that the device has the expected serial number")
        {
            m_DeviceProjectPathName = DeviceProjectPathName;
            m_DeviceDirectory = DeviceDirectory;
            m_Passive = Passive;
            m_ReportMethod = ReportMethod;
        }

        protected override ExecutionQueue.eQueueTaskSuccessState Execute()
        {
            string Name = "Device Serial Number";
            string Info = string.Empty;
            string SerialNumberFile = Path.Combine(m_DeviceDirectory, "DeviceSerialNumber.txt");
            ExecutionQueue.eQueueTaskSuccessState Success = ExecutionQueue.eQueueTaskSuccessState.Success;
            
            var GetSys = m_CommsObject.GetSystemInfo(out Dictionary<string, string> Information);
            if (GetSys == Class103.eCommandResult.Success)
            {
                bool Written = true;
                // Defaults to Yes, so a missing file or an unchanged number goes on without a
                // prompt.
                DialogResult Response = DialogResult.Yes;
                if (Information.ContainsKey(Class103.DeviceInfoField_SerialNumber))
                {

                    string DeviceSerialNumber = Information[Class103.DeviceInfoField_SerialNumber];
                    // A missing or unreadable file yields an empty string, so SerialNumberChanged
                    // is then true for any non-empty device number.
                    string ProjectSerialNumber = ReadFile(SerialNumberFile, out bool FileExists, out bool ReadError);
                    bool SerialNumberChanged = (DeviceSerialNumber != ProjectSerialNumber);
                    Info = DeviceSerialNumber;
                    if (!m_Passive && FileExists && SerialNumberChanged)
                    {
                        // Query whether to continue with the changed serial number
                        Response = AskYesNo("Serial number of device has changed, continue?", m_DeviceProjectPathName, MessageBoxIcon.Warning);
                    }

                    // The file is written when it does not exist yet, or when it exists, differs
                    // and the user agreed; passive checks never write.
                    if (!m_Passive && (!FileExists || (SerialNumberChanged && Response == DialogResult.Yes)))
                    {
                        // Update serial number file
                        Written = WriteFile(SerialNumberFile, DeviceSerialNumber);
                    }

                    // A read error fails the task even if the user agreed and the write succeeded.
                    if (!Written || ReadError)
                    {
                        Info = "Failed to access serial number file.";
                        Success = ExecutionQueue.eQueueTaskSuccessState.Failure;
                        AddErrorMessage(Info);
                    }
                    else
                    {
                        // A changed number fails when passive, where no prompt was shown, or when
                        // the user declined; for example file "A1", device "B2" and answer No give
                        // Failure with both numbers in Info.
                        if (SerialNumberChanged && (m_Passive || Response == DialogResult.No))
                        {
                            Info = $"Serial number has changed. Currently '{DeviceSerialNumber}', previously '{ProjectSerialNumber}'.";
                            Success = ExecutionQueue.eQueueTaskSuccessState.Failure;
                            AddErrorMessage(Info);
                        }
                    }
                }
                else
                {
                    Info = "Device has no serial number set.";
                    // A device without a serial number is only a Warning in both passive and
                    // active mode.
                    Success = ExecutionQueue.eQueueTaskSuccessState.Warning;
                    AddErrorMessage(Info);
                }
            }
            else
            {
                Info = "Failed to fetch serial number from device.";
                Success = ExecutionQueue.eQueueTaskSuccessState.Failure;
                AddErrorMessage(Info);
            }

            if (m_Passive)
            {
                Success = Success == ExecutionQueue.eQueueTaskSuccessState.Failure ? ExecutionQueue.eQueueTaskSuccessState.Warning : Success;
            }

            if (m_ReportMethod != null)
            {
                m_ReportMethod.Invoke(Success, Name, Info);
            }

            return Success;
        }

        /// <summary>
        /// Returns false instead of throwing on any I/O or permission error, which Execute reports
        /// as a file access failure.
        /// </summary>
        private static bool WriteFile(string File, string Contents)
        {
            try
            {
                // Write file & preserve file ACL settings
                System.IO.File.WriteAllText(File, Contents);
                return true;
            }
            catch
            {
                // Likely wrong permission, not critical
                return false;
            }
        }

        /// <summary>
        /// Exists reports presence only; ReadError is set only when an existing file could not be
        /// read, and the empty Text is then returned.
        /// </summary>
        private static string ReadFile(string File, out bool Exists, out bool ReadError)
        {
            string Text = string.Empty;
            Exists = System.IO.File.Exists(File);
            ReadError = false;
            if (Exists)
            {
                try
                {
                    Text = System.IO.File.ReadAllText(File);
                }
                catch
                {
                    ReadError = true;
                }
            }
            return Text;
        }
    }

    /// <summary>
    /// Writes the device index to a temporary file, loads it into the device's USER folder under
    /// the local index file's name, and optionally keeps it as the local copy.
    /// </summary>
    class QueueTaskSendIndex : QueueTaskComms
    {
        private DeviceIndexFile m_DeviceIndex;
        private bool m_WriteLocal;
        private string m_IndexLocalFilePath;

        public QueueTaskSendIndex(Class103 CommsObject, string Name, DeviceIndexFile DeviceIndex, string IndexLocalFilePath, bool WriteLocal):base(CommsObject, $"Send {Name} Index", "Send file index to device")
        {
            m_DeviceIndex = DeviceIndex;
            m_WriteLocal = WriteLocal;
            m_IndexLocalFilePath = IndexLocalFilePath;

        }

        protected override ExecutionQueue.eQueueTaskSuccessState Execute()
        {
            ExecutionQueue.eQueueTaskSuccessState Success = ExecutionQueue.eQueueTaskSuccessState.Success;
            string LocalFileName = Path.GetFileName(m_IndexLocalFilePath);
            // Adds a load-date entry stamped with the current local time before IndexString is
            // read, so the sent index can carry it.
            m_DeviceIndex.AddLoadDateEntry(new DeviceIndexEntryLoadDate(DateTime.Now));

            string TemporaryFile = Path.GetTempFileName();
            File.WriteAllText(TemporaryFile, m_DeviceIndex.IndexString);

            // Only the file name is used on the device side; for example a local path ending in
            // Main.index is sent as \USER\Main.index.
            var SendResult = m_CommsObject.LoadFile(TemporaryFile, $"\\USER\\{LocalFileName}");
            if (SendResult != Class103.eCommandResult.Success)
            {
                AddErrorMessage("Failed to send index file to device.");
                Success = ExecutionQueue.eQueueTaskSuccessState.Failure;
            }

            // The local copy is only replaced after a successful send.
            if (SendResult == Class103.eCommandResult.Success && m_WriteLocal)
            {
                try
                {
                    if (File.Exists(m_IndexLocalFilePath))
                    {
                        // Clearing attributes such as read-only lets Delete succeed on an old
                        // index, and the old file must go first because File.Move throws when the
                        // target exists.
                        File.SetAttributes(m_IndexLocalFilePath, FileAttributes.Normal);
                        File.Delete(m_IndexLocalFilePath);
                    }
                    File.Move(TemporaryFile, m_IndexLocalFilePath);
                }
                catch
                {
                    AddErrorMessage("Failed to write device index to disk. Check project permissions.");
                    Success = ExecutionQueue.eQueueTaskSuccessState.Failure;
                }
            }
            return Success;
        }
    }

    /// <summary>
    /// Deletes each *.index file directly in the working directory; subdirectories are not
    /// searched.
    /// </summary>
    class QueueTaskDeleteLocalIndex : ExecutionQueue.QueueTask
    {
        private string m_WorkingDirectory;

        public QueueTaskDeleteLocalIndex(string WorkingDirectory):base("Remove Local Device Index","")
        {
            m_WorkingDirectory = WorkingDirectory;
        }

        protected override ExecutionQueue.eQueueTaskSuccessState Execute()
        {
            try
            {
                // Delete old device index files in the working directory
                string[] Files = Directory.GetFiles(m_WorkingDirectory, "*.index");
                foreach (string File in Files)
                {
                    // A read-only file would make Delete throw, so its attributes are reset first.
                    System.IO.File.SetAttributes(File, FileAttributes.Normal);
                    System.IO.File.Delete(File);
                }
            }
            catch
            {
                // The first error stops the loop, so files after it stay in place and the whole
                // task fails.
                AddErrorMessage("Error removing local device index.");
                return ExecutionQueue.eQueueTaskSuccessState.Failure;
            }
            return ExecutionQueue.eQueueTaskSuccessState.Success;
        }
    }
}
