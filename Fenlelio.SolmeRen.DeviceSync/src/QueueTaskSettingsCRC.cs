/*
 * Queue task that compares the settings CRC reported by the device with the CRC of the project's
 * settings file. On a mismatch in interactive mode it offers to rebuild the project settings from
 * the device. The rebuild downloads the device's Groups.rsf3 into a temporary subfolder and
 * applies the project's existing setting values onto it. It then deletes the old settings files
 * and Locks.bin from the device folder, moves the new files in and removes the temporary folder.
 * Each stage runs only if the previous one succeeded. Progress goes to the supplied delegate on a
 * 4-step scale for the check and a 5-step scale for the rebuild.
 */
using System;
using System.Collections.Generic;
using Fenlelio.Comms;
using Fenlelio.ExecutionQueue;
using Fenlelio.Settings;
using System.Windows.Forms;
using System.IO;

namespace Fenlelio.SolmeRen.DeviceSync
{
    class QueueTaskSettingsCRC : QueueTaskComms
    {
        /// <summary>
        /// string.Compare returns 0 when the two strings are equal under the chosen case rule.
        /// </summary>
        private const int STRINGS_MATCH = 0;

        private string m_DeviceDirectory = string.Empty;
        private string m_TemplateDirectory = string.Empty;
        private Class103.ProgressUpdateEventHandle m_ProgressUpdate;
        private string m_DeviceProjectName = string.Empty;
        private bool m_Passive = false;

        private SyncStatusPanel.ReportTaskStatusDelegate m_ReportMethod;

        public QueueTaskSettingsCRC(Comms.Class103 CommsObject,
                                    Class103.ProgressUpdateEventHandle ProgressUpdate,
                                    string DeviceDirectory,
                                    string TemplateDirectory,
                                    string DeviceProjectName,
                                    bool Passive,
                                    SyncStatusPanel.ReportTaskStatusDelegate ReportMethod)
            : base(CommsObject, "Check Settings CRC", "Checking the device has the expected settings")
        {
            m_DeviceDirectory = DeviceDirectory;
            m_TemplateDirectory = TemplateDirectory;
            m_ProgressUpdate = ProgressUpdate;
            m_DeviceProjectName = DeviceProjectName;
            m_ReportMethod = ReportMethod;
            m_Passive = Passive;

        }

        protected override eQueueTaskSuccessState Execute()
        {
            string Task = "Device Settings CRC";
            string Report = string.Empty;

            // Passive checks report a mismatch as Warning. Interactive checks report a declined
            // update as Failure.
            eQueueTaskSuccessState ErrorAction = m_Passive ? eQueueTaskSuccessState.Warning : eQueueTaskSuccessState.Failure;
            eQueueTaskSuccessState ReportState = eQueueTaskSuccessState.Success;

            Class103.eCommandResult Result = Class103.eCommandResult.UnknownFailure;

            UpdateTaskProgress(1, 4);

            Dictionary<string, string> SystemData;
            Result = m_CommsObject.GetSystemInfo(out SystemData);

            string SoftwareRevision = SystemData.ContainsKey(Class103.DeviceInfoField_SoftwareRevision) ? SystemData[Class103.DeviceInfoField_SoftwareRevision] : string.Empty;

            UpdateTaskProgress(2, 4);

            // A failed info request or a missing software revision returns Warning in both modes,
            // without calling the report delegate.
            if( Result != Class103.eCommandResult.Success || SoftwareRevision == string.Empty )
            {
                AddErrorMessage("Could not fetch system info from the device.");
                return eQueueTaskSuccessState.Warning;
            }

            // The device CRC is derived from the software revision string. When the CRCs match,
            // this CRC alone becomes the report text.
            string DeviceCRC = Class103.GetDeviceCRC(SoftwareRevision);
            Report = DeviceCRC;
            UpdateTaskProgress(3, 4);

            string ProjectCRC = GetSettingsCRCFromFile(m_DeviceDirectory, m_TemplateDirectory);
            UpdateTaskProgress(4, 4);

            // The comparison ignores case. If no project settings file is found, ProjectCRC is
            // empty, which counts as a mismatch against any non-empty device CRC.
            if( string.Compare(DeviceCRC, ProjectCRC, true) != STRINGS_MATCH )
            {
                Report = string.Format("Device has '{0}', project has '{1}'. Requires merge when syncing.", DeviceCRC, ProjectCRC);

                if( m_Passive )
                {
                    ReportState = ErrorAction;
                    AddErrorMessage(Report);
                }
                else
                {
                    string Message = "The settings on the PC do not match the device settings.\r\nIt will not be possible to synchronize settings until this is fixed.\r\nUpdate the PC settings to match the device settings now?";
                    if( AskYesNo(Message, m_DeviceProjectName, MessageBoxIcon.Question) == DialogResult.Yes )
                    {
                        // The rebuild's own result replaces the state. A Yes followed by a
                        // successful rebuild reports Success while the report text still describes
                        // the mismatch.
                        ReportState = UpgradeToRelaySettings();
                    }
                    else
                    {
                        AddErrorMessage(Report);
                        ReportState = ErrorAction;
                    }
                }
            }

            // Resets the progress display to 0 of 4 after the check or the rebuild.
            UpdateTaskProgress(0, 4);

            if( m_ReportMethod != null )
            {
                m_ReportMethod(ReportState, Task, Report);
            }
            return ReportState;
        }

        /// <summary>
        /// The delegate is invoked without a null check, so the ProgressUpdate passed to the
        /// constructor must be non-null.
        /// </summary>
        private void UpdateTaskProgress(int TaskNumber, int TotalNumberOfTasks)
        {
            CommsProgressEventArgs e = new CommsProgressEventArgs(TotalNumberOfTasks);
            e.Done = TaskNumber;
            m_ProgressUpdate(this, e);
        }

        /// <summary>
        /// Takes the first match in this order: a .rsf3 in the device folder, then a .rsf2 there,
        /// then a .SettingsTemplate in the template folder. If none exists it returns an empty
        /// string. When several files match one pattern, the first entry that GetFiles returns is
        /// used.
        /// </summary>
        private string GetSettingsCRCFromFile(string DeviceDirectory, string TemplateDirectory)
        {
            string ExpectedCRC = string.Empty;

            string[] Rsf3Files = Directory.GetFiles(DeviceDirectory, "*.rsf3");
            if( Rsf3Files.Length > 0 )
            {
                ExpectedCRC = CSettingsFile.GetSettingsCRC(Rsf3Files[0]);
                return ExpectedCRC;
            }

            string[] Rsf2Files = Directory.GetFiles(DeviceDirectory, "*.rsf2");
            if( Rsf2Files.Length > 0 )
            {
                ExpectedCRC = CSettingsFile.GetSettingsCRC(Rsf2Files[0]);
                return ExpectedCRC;
            }

            string[] SettingsTemplate = Directory.GetFiles(TemplateDirectory, "*.SettingsTemplate");
            if( SettingsTemplate.Length > 0 )
            {
                ExpectedCRC = CSettingsFile.GetSettingsCRC(SettingsTemplate[0]);
                return ExpectedCRC;
            }

            return ExpectedCRC;
        }

        private eQueueTaskSuccessState UpgradeToRelaySettings()
        {
            eQueueTaskSuccessState eRet = eQueueTaskSuccessState.Failure;

            const string GroupsFilename = "Groups.rsf3";
            string TempDir = Path.Combine(m_DeviceDirectory, "TempUpdateSettings");
            string TempGroups = Path.Combine(TempDir, GroupsFilename);
            string DevGroups = Path.Combine(m_DeviceDirectory, GroupsFilename);

            // The temporary folder is reused if it already exists, for example after an earlier
            // rebuild that stopped before the final move.
            if( !Directory.Exists(TempDir) )
            {
                Directory.CreateDirectory(TempDir);
            }

            UpdateTaskProgress(1, 5);

            // If the download fails, the device folder is left untouched and the result stays
            // Failure.
            if( m_CommsObject.GetRSF3File(TempGroups) == Class103.eCommandResult.Success )
            {
                UpdateTaskProgress(2, 5);

                if( ApplySettingsInProjectToNewRsfFile(TempGroups) )
                {
                    UpdateTaskProgress(3, 5);
                    if( RemovePreviousSettingFiles() )
                    {
                        UpdateTaskProgress(4, 5);
                        if( MoveNewSettingFiles(TempDir, m_DeviceDirectory) )
                        {
                            UpdateTaskProgress(5, 5);
                            eRet = eQueueTaskSuccessState.Success;
                        }
                        else
                        {
                            AddErrorMessage("Failed to move new settings files.");
                        }
                    }
                    else
                    {
                        AddErrorMessage("Failed to delete existing settings in device folder.");
                    }
                }
                else
                {
                    AddErrorMessage("Failed to apply existing settings to new settings file.");
                }
            }
            else
            {
                AddErrorMessage("Failed to download settings from device.");
            }


            return eRet;
        }

        private bool RemovePreviousSettingFiles()
        {
            bool Success = true;

            // The pattern covers settings files such as .rsf2 and .rsf3. Because &= does not
            // short-circuit, the Locks.bin deletion below still runs when this one fails, but the
            // combined result is false.
            string[] SettingFiles = Directory.GetFiles(m_DeviceDirectory, "*.RSF?");
            Success = DeleteFiles(SettingFiles);

            string[] AuthFiles = Directory.GetFiles(m_DeviceDirectory, "Locks.bin");
            Success &= DeleteFiles(AuthFiles);

            return Success;
        }

        /// <summary>
        /// Stops at the first file that cannot be deleted and returns false, leaving the later
        /// files in place. An empty array returns true.
        /// </summary>
        private bool DeleteFiles(string[] FilesToDelete)
        {
            bool Success = true;
            foreach( string OldSettings in FilesToDelete )
            {
                try
                {
                    File.Delete(OldSettings);
                }
                catch( Exception e)
                {
                    Console.WriteLine(e.Message);
                    Success = false;
                    break;
                }
            }
            return Success;

        }

        /// <summary>
        /// Returns false only when no original settings exist. The migration log is named with the
        /// current date and time to the minute. It is written beside the temporary file, so it
        /// moves into the device folder along with the new settings.
        /// </summary>
        private bool ApplySettingsInProjectToNewRsfFile(string TempRsf3FileName)
        {
            bool Result = false;

            string LogFilePath;
            // Use orignal settings in device directory.
            CSettingsFile OrigSettings = GetOriginalSettings();
            if( OrigSettings != null )
            {
                string LogFilename = "Settings Migration Log " + DateTime.Now.ToString("yyyy-MM-dd HH-mm") + ".txt";
                LogFilePath = Path.Combine(Path.GetDirectoryName(TempRsf3FileName), LogFilename);
                CSettingsFile NewSettings = new CSettingsFile(TempRsf3FileName, Path.GetDirectoryName(TempRsf3FileName));
                NewSettings.ApplySettingValuesToSettingsFile(OrigSettings, LogFilePath);
                NewSettings.SaveFiles();
                Result = true;
            }

            return Result;
        }

        /// <summary>
        /// Looks for a .rsf3 in the device folder, then a .SettingsTemplate in the template folder,
        /// and returns null when neither exists. Either file is opened against the device folder.
        /// </summary>
        private CSettingsFile GetOriginalSettings()
        {
            CSettingsFile OrigSettings = null;
            string[] Rsf3Files = Directory.GetFiles(m_DeviceDirectory, "*.rsf3");
            if( Rsf3Files.Length > 0 )
            {
                OrigSettings = new CSettingsFile(Rsf3Files[0], m_DeviceDirectory);
            }
            else
            {
                string[] SettingsTemplate = Directory.GetFiles(m_TemplateDirectory, "*.SettingsTemplate");

                if( SettingsTemplate.Length > 0 )
                {
                    OrigSettings = new CSettingsFile(SettingsTemplate[0], m_DeviceDirectory);
                }
            }

            return OrigSettings;
        }

        /// <summary>
        /// Files of the same name already in the destination are replaced. A failed move is logged
        /// and the loop continues, so the remaining files are still attempted. The temporary folder
        /// is removed only when every move succeeded, and a failure to remove it does not change
        /// the result.
        /// </summary>
        private bool MoveNewSettingFiles(string SourceDir, string DestinationDir)
        {
            bool Success = true;
            string[] FilesToMove = Directory.GetFiles(SourceDir);

            string NewDeviceFile;

            foreach( string SourceFile in FilesToMove )
            {
                NewDeviceFile = Path.Combine(DestinationDir, Path.GetFileName(SourceFile));
                try
                {
                    if( File.Exists(NewDeviceFile) )
                    {
                        File.Delete(NewDeviceFile);
                    }
                    File.Move(SourceFile, NewDeviceFile);
                }
                catch( Exception e )
                {
                    System.Console.WriteLine("Failed to move file: " + SourceFile + " to " + NewDeviceFile);
                    System.Console.WriteLine(e.Message);

                    Success = false;
                }
            }

            if( Success )
            {
                try
                {
                    Directory.Delete(SourceDir, true);
                }
                catch( Exception e )
                {
                    System.Console.WriteLine("Failed to remove directory: " + SourceDir);
                    System.Console.WriteLine(e.Message);
                }
            }
            return Success;
        }
    }
}
