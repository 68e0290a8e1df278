using System;
using System.Collections.Generic;
using System.Windows;
using System.IO;
using Fenlelio.Comms.Loader;
using Fenlelio.Comms;
using CE;
using System.ComponentModel;

namespace Comms_Editor2
{
    public class GetFilesFromDevice : FilesToFromDevice
    {
        private bool m_GetDefaultFiles = false;

        public GetFilesFromDevice(string SessionFolder, double x, double y, bool GetDefaultFiles, bool udpUse, string udpAddress, UInt16 udpPort)
            : base(x, y, udpUse, udpAddress, udpPort)
        {
            m_GetDefaultFiles = GetDefaultFiles;
            DoBackgroundComms(SessionFolder, true);
        }

        private bool GetFileFromDevice(string SourceName, string TargetName)
        {
            bool Results = false;
            byte[] Data = null;
            Class103 Relay;
            Relay = RelayCommunications.CreateConnection(m_udpUse, m_udpAddress, m_udpPort);
            if (Relay != null)
            {
                Relay.ReceiveDataProgressUpdateEvent += new Class103.ReceiveDataProgressUpdateEventHandle(ReceivedProgressUpdateEvent);
                if (Relay.GetFile(SourceName, ref Data) == Class103.eCommandResult.Ok)
                {
                    System.IO.File.WriteAllBytes(TargetName, Data);
                    Results = true;
                }
                Relay.CloseConnection();
            }
            return (Results);
        }

        // All the work here is done in a background thread but reports backto the UI using _CommsWorker.ReportProgress
        // argument here is a string containing the target folder
        // reults from this are used in _CommsWorker_RunWorkerCompleted - if true it closes this form otherwise it reports to the user
        protected override void _CommsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (RelayCommunications.DoCommsReset(m_udpUse, m_udpAddress, m_udpPort) == true)
            {
                string FolderName = (string)e.Argument;

                // Read and create the SYSTEM.INI which Reflects the type (by folder) and Serial Number (in DC) nof the file
                RelayCommunications.SystemInfo(FolderName, m_udpUse, m_udpAddress, m_udpPort);

                // Get the list of files that need reading
                List<RelayFileInfo> RelayFiles = RelayCommunications.GetFileList(m_GetDefaultFiles, m_udpUse, m_udpAddress, m_udpPort, UsefulGlobals.advNameDnp3, UsefulGlobals.advNameI101);

                FilesSuccess = false;
                if ((RelayFiles != null) && (RelayFiles.Count > 0))
                {
                    m_TotalProgress = 0;
                    m_MaxData = 0;
                    foreach (RelayFileInfo RelayFile in RelayFiles)
                    {
                        m_MaxData += RelayFile.Size;
                    }

                    CommsStatus cs = new CommsStatus(RelayFiles.Count, m_MaxData);
                    _CommsWorker.ReportProgress(0, cs);
                    bool AllFilesOk = true;
                    foreach (RelayFileInfo RelayFile in RelayFiles)
                    {
                        // Get the Source Name and type here and then call the command to get it
                        cs.FileName = (string)RelayFile.Name;
                        cs.FileNumber++;
                        m_ThisFileSize = RelayFile.Size;
                         if (_CommsWorker.CancellationPending || GetFileFromDevice(RelayFile.SourceDir + "\\" + RelayFile.Name, FolderName + "\\" + RelayFile.Name) == false)
                        {
                            AllFilesOk = false;
                            break;
                        }
                        cs.FileData += RelayFile.Size;
                        _CommsWorker.ReportProgress((cs.FileData * 100) / m_MaxData, cs);
                    }
                    FilesSuccess = AllFilesOk;
                }
            }
            e.Result = FilesSuccess;
        }
    }
}
