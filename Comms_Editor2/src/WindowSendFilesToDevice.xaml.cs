using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.IO.Ports;
using Fenlelio.Comms.Loader;
using Fenlelio.Comms;
using CE;
using System.IO;
using System.ComponentModel;

namespace Comms_Editor2
{
    public class SendFilesToDevice : FilesToFromDevice
    {
        string _Password;
        bool m_UseFastSerial;
        public SendFilesToDevice(List<string> files, string Password, double x, double y, bool udpUse, string udpAddress, UInt16 udpPort, bool UseFastSerial)
            : base(x, y, udpUse, udpAddress, udpPort)
        {
            this.Title = "Send Files...";
            Uri IconUri = new Uri("pack://application:,,,/Resources/Send.png", UriKind.RelativeOrAbsolute);
            Icon = BitmapFrame.Create(IconUri);
            this.statusGetSet.Status = "Preparing Files...";
            this.buttonCancel.Visibility = Visibility.Hidden;

            this._Password = Password;
            m_UseFastSerial = UseFastSerial;
            DoBackgroundComms(files, false);
        }

        // delegate defintion as the FAST Operation needs different parameters depending on where it is in the 
        private delegate bool delSendFileToDevice(FileLoader fl, SerialPort myPort, string SourceName, string TargetName, bool FirstTime);

        // Slow Version for Send Single file to the Device
        // Returns False if anything fails otherwise true (to indicate no issue), if TargetFolder isn't which will autocreate the required part.
        // failure to create the folder (seems not to care if it already exists) causes it to fail.
        private bool SendFileToDeviceSlow(FileLoader dummyLoader, SerialPort dummyPort, string SourceName, string TargetName, bool FirstTime)
        {
            bool Results = false;
            // Get the Source Name and type here and then call the command to get it
            Class103 Relay;
            Relay = RelayCommunications.CreateConnection(m_udpUse, m_udpAddress, m_udpPort);
            if (Relay != null)
            {
                // Setup the Comma class to send the progress updates to this window
                Relay.ProgressUpdateEvent += new Class103.ProgressUpdateEventHandle(ReceivedProgressUpdateEvent);
                Relay.Password = _Password;
                if (Relay.LoadFile(SourceName, TargetName) == Class103.eCommandResult.Success)
                {
                    Results = true;
                }
                Relay.Logout();
                Relay.CloseConnection();
            }
            return (Results);
        }

        // This just monitors the progress updates from the FAST file loader
        void Loader_ProgressUpdate(object sender, FileLoader.ProgressUpdateEventArgs e)
        {
            // e.Percent is a percent of this file - so convert to a progress event
            // m_ThisFileSize is the size of the current file so need to convert the percentage to the number of bytes
            UpdateStatusBars(System.Convert.ToInt32(((double)e.Percent * (double)m_ThisFileSize) / 100));
        }

        // Fast Version for Send Single file to the Device
        // Returns False if anything fails otherwise true (to indicate no issue), if TargetFolder isn't which will autocreate the required part.
        // failure to create the folder (seems not to care if it already exists) causes it to fail.
        private bool SendFileToDeviceFast(FileLoader Loader, SerialPort myPort, string SourceName, string TargetName, bool FirstTime)
        {
            bool Results = true;
            if (FirstTime == true)
            {
                // Get the current status
                Class103Serial Relay = new Class103Serial(myPort) { Password = _Password };
                Dictionary<string, string> SystemInfo;
                if (Relay.GetSystemInfo(out SystemInfo) == Class103.eCommandResult.Success)
                {
                    Relay.Restart(Class103.eRestartType.Warmstart);
                }

                // on an unsuccesssul Get System Info we can assume one of the following
                // 1) a long file has just been read and TIGHT is still sending data to IEDLINK, and finally the request was corrupted.
                // 2) it is not a relay or not connected to the right port.
                // We can just assume that a second Get System Info will Fail dew to port corruption - so die 
                if (Loader.FileLoad("cd.bat", System.Text.Encoding.ASCII.GetBytes("cd \\USER\n")) != FileLoader.eFileLoadResult.Ok)
                {
                    Results = false;
                }
            }
            if (Results == true)
            {
                // Then start the transfer
                if (Loader.FileLoad(SourceName) != FileLoader.eFileLoadResult.Ok)
                {
                    Results = false;
                }
            }
            return (Results);
        }

        // Check whether the Files supplied conform to the Ath version of this device - for compatibility
        private bool CompatibilityCheck(List<string> files)
        {
            // all we want the DeviceType from the infoserver
            List<RelayFileInfo> DevFiles = RelayCommunications.GetFileList(true, m_udpUse, m_udpAddress, m_udpPort, UsefulGlobals.advNameDnp3, UsefulGlobals.advNameI101);
            bool HasDeviceFiles = (DevFiles.Count > 0);
            foreach (string sfilename in files)
            {
                string name = Path.GetFileName(sfilename).ToLower();
                for (int i = 0; i < DevFiles.Count; i++)
                {
                    if (name == DevFiles[i].Name.ToLower())
                    {
                        DevFiles.RemoveAt(i);
                        i = DevFiles.Count;
                    }
                }

                // Ok everything is in the files supplied
                // if no Files returned it is a fail
            }
            return (HasDeviceFiles && (DevFiles.Count == 0));
        }

        // All the work here is done in a background thread but reports backto the UI using _CommsWorker.ReportProgress
        // argument here is a list containing the names of the files to send
        // reults from this are used in _CommsWorker_RunWorkerCompleted - if true it closes this form otherwise it reports to the user
        protected override void _CommsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            delSendFileToDevice CurrentMethod;
            SerialPort myPort = null;
            FileLoader Loader = null;
            if ((m_udpUse == false) && (m_UseFastSerial == true))
            {
                CurrentMethod = SendFileToDeviceFast;
                myPort = new SerialPort();
                myPort.PortName = "com" + RelayCommunications.FindUsbPort().ToString();
                myPort.BaudRate = 57600;
                myPort.Parity = Parity.None;
                myPort.DataBits = 8;
                myPort.StopBits = StopBits.One;
                Loader = new FileLoader(myPort);
                Loader.OpenPortBeforeLoad = true;
                Loader.ClosePortAfterLoad = true;
                Loader.Password = _Password;
                Loader.ProgressUpdate += new EventHandler<FileLoader.ProgressUpdateEventArgs>(Loader_ProgressUpdate);
            }
            else
            {
                CurrentMethod = SendFileToDeviceSlow;
            }
            if (RelayCommunications.DoCommsReset(m_udpUse, m_udpAddress, m_udpPort) == true)
            {
                List<string> files = e.Argument as List<string>;     // Holds the names of the files to send
                if (CompatibilityCheck(files))
                {

                    m_TotalProgress = 0;
                    m_MaxData = 0;
                    foreach (string filename in files)
                    {
                        FileInfo finfo = new FileInfo(filename);
                        m_MaxData += (int)finfo.Length;
                    }
                    CommsStatus cs = new CommsStatus(files.Count, m_MaxData);
                    _CommsWorker.ReportProgress(0, cs);
                    bool FirstTime = true;
                    bool AllSent = true;
                    foreach (string filename in files)
                    {
                        cs.FileName = filename;
                        cs.FileNumber++;
                        FileInfo finfo = new FileInfo(filename);
                        m_ThisFileSize = finfo.Length;
                        if (CurrentMethod(Loader, myPort, filename, "\\USER\\" + Path.GetFileName(filename), FirstTime) == false)
                        {
                            AllSent = false;
                            break;
                        }
                        FirstTime = false;
                        cs.FileData += (int)finfo.Length;
                        _CommsWorker.ReportProgress((cs.FileData * 100) / m_MaxData, cs);
                    }
                    FilesSuccess = AllSent && (cs.FileNumber == files.Count);
                    e.Result = FilesSuccess;
                    return;
                }
                System.Windows.MessageBox.Show("Failed Compatibility Check\r\nWrong Type of Device", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }
    }
}
