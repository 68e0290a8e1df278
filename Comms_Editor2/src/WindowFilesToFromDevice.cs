using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.Generic;
using Fenlelio.Comms;
using System.IO;
using CE;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Globalization;

namespace Comms_Editor2
{
#if !COMMS_EDITOR2 // Comms_Editor2 builds the FilesToFromDevice and SendFilesToDevice of WindowFilesToFromDevice.xaml.cs, and this GetFilesFromDevice
    /// <summary>
    /// Interaction logic for WindowFilesToFromDevice.xaml
    /// </summary>
    public partial class FilesToFromDevice : Window
    {
        /// <summary>
        /// Created anew by DoBackgroundComms for each run; Click_Cancel relies on it being set,
        /// which the derived constructors do before the window is shown.
        /// </summary>
        protected BackgroundWorker _CommsWorker;
        /// <summary>
        /// Stays false unless every listed file was processed; the completed handler shows a
        /// warning when false and uses it as the DialogResult, unless Cancel already set one.
        /// </summary>
        protected bool FilesSuccess;
        /// <summary>
        /// Size of the file in transfer, used as the divisor for the per-file percentage; a
        /// zero-length file would make that division fail.
        /// </summary>
        protected long m_ThisFileSize;
        private int Angle;
        private bool bSpinnerLocked;
        /// <summary>
        /// Sum of all file sizes, the divisor for overall progress; set before any transfer starts.
        /// </summary>
        protected int m_MaxData;
        /// <summary>
        /// Bytes of the files already finished, copied from CommsStatus.FileData on the UI thread;
        /// the running file's bytes are added on top of it.
        /// </summary>
        protected int m_TotalProgress;
        
        protected bool m_udpUse;
        protected string m_udpAddress;
        protected ushort m_udpPort;

        /// <summary>
        /// Setup the Background Communications and Start Task
        /// </summary>
        /// <param name="arg"></param>
        protected void DoBackgroundComms(object arg, bool CanCancel)
        {
            // The worker is wired and started here, so it begins as soon as a derived constructor
            // calls this, before the window is shown.
            _CommsWorker = new BackgroundWorker();
            _CommsWorker.DoWork += new DoWorkEventHandler(_CommsWorker_DoWork);
            _CommsWorker.ProgressChanged += new ProgressChangedEventHandler(_CommsWorker_ProgressChanged);
            _CommsWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_CommsWorker_RunWorkerCompleted);
            _CommsWorker.WorkerReportsProgress = true;
            _CommsWorker.WorkerSupportsCancellation = CanCancel;
            _CommsWorker.RunWorkerAsync(arg);
        }

        /// <summary>
        /// Background Worker Completed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _CommsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread, so it can show the warning and close the window; the dialog's
            // result is the overall success flag. After a confirmed Cancel the window is already
            // closed with a result, and setting DialogResult again would throw.
            if (this.DialogResult != null)
            {
                return;
            }
            if(false == FilesSuccess)
            {
                MessageBox.Show("Not all files were processed", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            this.DialogResult = FilesSuccess;
            this.Close();
        }

        /// <summary>
        /// Progress Has Been Made in the Background Worker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _CommsWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The worker always passes a CommsStatus as UserState, so this cast is relied on not
            // to give null.
            CommsStatus Status = e.UserState as CommsStatus;
            m_TotalProgress = Status.FileData;
            statusGetSet.Status = "Processing File " + Status.FileNumber + " of " + Status.MaxFiles;
        }

        /// <summary>
        /// Called from the comms progress event, on whichever thread raises it; only the bound
        /// status values are written here, and the spinner redraw goes through the Dispatcher.
        /// </summary>
        protected void UpdateStatusBars(long Done)
        {
            // Done is bytes of the current file, e.g. 512 of 2048 gives 25.
            statusGetSet.FilePercent = (100 * Done) / m_ThisFileSize;
            // Integer division: finished 3000 plus current 500 over a total of 7000 gives 50; a
            // total of 0 would throw.
            double p = ((100 * ((long)m_TotalProgress + Done)) / m_MaxData);
            // Overall percent only moves forward, so out-of-order or repeated reports never pull
            // the bar back.
            if (statusGetSet.OverallPercent < p)
            {
                statusGetSet.OverallPercent = p;
            }
            else
            {
                p = 0;
            }

            //update the Spinner
            // Here we can update the WPF elements directly because it is on the UI thread.
            Dispatcher.BeginInvoke(
                        DispatcherPriority.Background,
                        (DispatcherOperationCallback)delegate(object o)
                        {
                            UpdateSpinner();
                            return null;
                        }, null);
        }

        /// <summary>
        /// Received Progress Update From Comms System
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="EventArgs"></param>
        protected void ReceivedProgressUpdateEvent(object Sender, CommsProgressEventArgs EventArgs)
        {
            UpdateStatusBars(EventArgs.Done);
        }

        protected virtual void _CommsWorker_DoWork(object sender, DoWorkEventArgs e)
        {

        }
        public CGetSetStatus statusGetSet = new CGetSetStatus();

        /// <summary>
        /// x and y are the point the window is centred on.
        /// </summary>
        public FilesToFromDevice(double x, double y, bool udpUse, string udpAddress, ushort udpPort)
        {
            InitializeComponent();
            statusGetSet.Status = "Reading File List";
            this.DataContext = statusGetSet;
            this.Left = (x - this.Width / 2.0);
            this.Top = (y - this.Height / 2.0);
            m_udpUse = udpUse;
            m_udpAddress = udpAddress;
            m_udpPort = udpPort;
        }

        /// <summary>
        /// Rotates the Spinner
        /// </summary>
        private void UpdateSpinner()
        {
            // Guards against a queued redraw starting while one is still in progress.
            if (false == bSpinnerLocked)
            {
                bSpinnerLocked = true;

                // After each full turn the sweep colour becomes the old background and the
                // background gets a random colour, so each turn paints over the last.
                if (Angle >= 360)
                {
                    Random rand = new Random(Environment.TickCount);
                    fillPath.Fill = fillOuter.Background;
                    fillOuter.Background = new SolidColorBrush(Color.FromRgb((byte)rand.Next(255), (byte)rand.Next(255), (byte)rand.Next(255)));
                    Angle = 0;
                }

                // 3 degrees per progress report, so a full turn takes 120 reports.
                Angle+= 3;
 
                // The larger side is used as the radius, so the wedge reaches past the canvas
                // edges, which ClipToBounds then trims.
                double Radius = fillOuter.Width > fillOuter.Height ? fillOuter.Width : fillOuter.Height;
                double cX = fillOuter.Width/2;
                double cY = fillOuter.Height/2;

                // The +90 starts the sweep at the bottom of the circle, since WPF's y axis points
                // down.
                double dAngle = (Math.PI * (Angle + 90)) / 180.0;

                double x = cX + (Radius * Math.Cos(dAngle));
                double y = cY + (Radius * Math.Sin(dAngle));

                // ToString uses the invariant culture, since the path parser needs '.' as the
                // decimal point.
                string sPathString = "M "+cX.ToString(CultureInfo.InvariantCulture)+","+cY.ToString(CultureInfo.InvariantCulture);
                sPathString += " L " + x.ToString(CultureInfo.InvariantCulture) + "," + y.ToString(CultureInfo.InvariantCulture);

                dAngle = (Math.PI * 90) / 180.0;

                x = cX + (Radius * Math.Cos(dAngle));
                y = cY + (Radius * Math.Sin(dAngle));

                // Arc flags 1,1 are large-arc and clockwise, ending back at the bottom start
                // point.
                sPathString += " A " + Radius.ToString(CultureInfo.InvariantCulture) + "," + Radius.ToString(CultureInfo.InvariantCulture) + "," + (360 - Angle).ToString(CultureInfo.InvariantCulture) + ",1,1," + x.ToString(CultureInfo.InvariantCulture) + "," + y.ToString(CultureInfo.InvariantCulture);

                sPathString += " Z";

                fillPath.Data = Geometry.Parse(sPathString);

                bSpinnerLocked = false;
            }
        }

        /// <summary>
        /// Drag and Move Window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void labMouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Click_Cancel(object sender, RoutedEventArgs e)
        {
            if (MessageBoxResult.Yes == MessageBox.Show("Are you sure ?", "Confirm Cancel", MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                buttonCancel.IsEnabled = false;
                // Cancellation is only a request; the dialog closes at once without waiting for
                // the worker.
                if (_CommsWorker.WorkerSupportsCancellation == true)
                {
                    // Cancel the asynchronous operation.
                    _CommsWorker.CancelAsync();
                }
                this.DialogResult = false;
                this.Close();
            }
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {

        }
    }
#endif
    public class GetFilesFromDevice : FilesToFromDevice
    {
        private bool m_GetDefaultFiles;

        /// <summary>
        /// Construct the Get File From Device Window
        /// </summary>
        /// <param name="SessionFolder"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="GetDefaultFiles"></param>
        public GetFilesFromDevice(string SessionFolder, double x, double y, bool GetDefaultFiles, bool udpUse, string udpAddress, ushort udpPort)
            :base(x, y, udpUse, udpAddress, udpPort)
        {
            // Must be set before DoBackgroundComms, because the worker reads it straight away.
            m_GetDefaultFiles = GetDefaultFiles;
            DoBackgroundComms(SessionFolder, true);
        }

        /// <summary>
        /// Gets an Individual File from the relay
        /// </summary>
        /// <param name="SourceName">Source File</param>
        /// <param name="TargetName">Target File</param>
        /// <returns></returns>
        private bool GetFileFromDevice(string SourceName, string TargetName)
        {
            bool bReturnValue = false;
            byte[] Buffer = null;
            Class103 comms;

            // A fresh connection per file, closed again whatever the result; null means none could
            // be opened and the file counts as failed.
            comms = RelayCommunications.CreateConnection(m_udpUse, m_udpAddress, m_udpPort);
            if (comms != null)
            {
                comms.ReceiveDataProgressUpdateEvent += ReceivedProgressUpdateEvent;

                if (comms.GetFile(SourceName, out Buffer) == Class103.eCommandResult.Success)
                {
                    // Writing happens only on a command result of Success; any other result leaves
                    // the target file untouched.
                    File.WriteAllBytes(TargetName, Buffer);
                    bReturnValue = true;
                }

                comms.CloseConnection();
            }
            return bReturnValue;
        }

        /// <summary>
        /// Checks that a name reported by the relay is a single file name with no folder part
        /// </summary>
        /// <param name="Name"></param>
        /// <returns></returns>
        private static bool IsPlainFileName(string Name)
        {
            // Stops names sent by the relay from reaching outside SessionFolder when combined with
            // it.
            return !string.IsNullOrEmpty(Name)
                && Name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && Name != "."
                && Name != "..";
        }

        /// <summary>
        /// Gets all the files from the device
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void _CommsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (RelayCommunications.DoCommsReset(m_udpUse, m_udpAddress, m_udpPort))
            {
                string SessionFolder = (string)e.Argument;

                RelayCommunications.SystemInfo(SessionFolder, m_udpUse, m_udpAddress, m_udpPort);

                List<RelayFileInfo> lstFiles = RelayCommunications.GetFileList(m_GetDefaultFiles, m_udpUse, m_udpAddress, m_udpPort, UsefulGlobals.advNameDnp3, UsefulGlobals.advNameI101);
                // Reset here so an empty or null list, or a failed reset, gives false.
                FilesSuccess = false;
                if (lstFiles != null && 0 < lstFiles.Count)
                {
                    m_TotalProgress = 0;
                    m_MaxData = 0;
                    foreach (RelayFileInfo Info in lstFiles)
                    {
                        m_MaxData += Info.Size;
                    }

                    CommsStatus Status = new CommsStatus(lstFiles.Count, m_MaxData);
                    if (true)
                    {
                        _CommsWorker.ReportProgress(0, Status);
                        foreach (RelayFileInfo Info in lstFiles)
                        {
                            Status.FileName = Info.Name;
                            m_ThisFileSize = Info.Size;
                            // A cancel request, the first rejected name or failed copy stops the
                            // loop, so later files are not fetched.
                            if (_CommsWorker.CancellationPending || false == IsPlainFileName(Info.Name) || false == GetFileFromDevice(Info.SourceDir + "\\" + Info.Name, SessionFolder + "\\" + Info.Name))
                            {
                                break;
                            }
                            Status.FileNumber++;
                            Status.FileData += Info.Size;
                            _CommsWorker.ReportProgress(((Status.FileData * 100) / m_MaxData), Status);
                        }
                        // FileNumber counts only files that were copied, so this is only true when
                        // the loop ran to the end.
                        FilesSuccess = Status.FileNumber == lstFiles.Count;
                    }
                }
            }

            e.Result = FilesSuccess;
        }
    }
#if !COMMS_EDITOR2
    public class SendFilesToDevice : FilesToFromDevice
    {
        string _Password;

        public SendFilesToDevice(List<string> files, string Password, double x, double y, bool udpUse, string udpAddress, ushort udpPort)
            :base(x, y, udpUse, udpAddress, udpPort)
        {
            Title = "Send Files...";
            Uri iconURI = new Uri("pack://application:,,,/Resources/Send.png", UriKind.RelativeOrAbsolute);
            Icon = BitmapFrame.Create(iconURI);
            statusGetSet.Status = "Preparing Files...";
            buttonCancel.Visibility = System.Windows.Visibility.Hidden;
            _Password = Password;
            DoBackgroundComms(files, false);
        }

        /// <summary>
        /// Sends a File to the device
        /// </summary>
        /// <param name="SourceName"></param>
        /// <param name="TargetName"></param>
        /// <returns></returns>
        private bool SendFileToDevice(string SourceName, string TargetName)
        {
            bool bReturnValue = false;
            Class103 comms;

            comms = RelayCommunications.CreateConnection(m_udpUse, m_udpAddress, m_udpPort);
            if (comms != null)
            {
                comms.ProgressUpdateEvent += ReceivedProgressUpdateEvent;
                // The password is set on each new connection before loading, and the session is
                // logged out again afterwards.
                comms.Password = _Password;
                if (Class103.eCommandResult.None == comms.LoadFile(SourceName, TargetName))
                {
                    bReturnValue = true;
                }
                comms.Logout();
                comms.CloseConnection();
            }
            return bReturnValue;
        }

        /// <summary>
        /// Is all the files are compatible with the relay we are talking to
        /// </summary>
        /// <param name="files"></param>
        /// <returns></returns>
        private bool CompatibilityCheck(List<string> files)
        {
            // True here asks for the default list, which the files must match one-to-one, ignoring
            // case.
            List<RelayFileInfo> list = RelayCommunications.GetFileList(true, m_udpUse, m_udpAddress, m_udpPort, UsefulGlobals.advNameDnp3, UsefulGlobals.advNameI101);
            bool listCount = (0 < list.Count);

            foreach(string s in files)
            {
                string filename = Path.GetFileName(s).ToLower();
                int count = 0;
                while(count < list.Count)
                {
                    // At most one relay entry is removed per local file, so duplicates among the
                    // local names cannot hide a missing file.
                    if(filename == list[count].Name.ToLower())
                    {
                        list.RemoveAt(count);
                        // Setting count to the list size ends the search after the first match.
                        count = list.Count; //Stop Loop
                    }
                    else
                    {
                        count++;
                    }
                }
            }
            //The List in the relay should be empty since all files are consistent and Not Empty
            return (listCount && (0 == list.Count));
        }

        /// <summary>
        /// Performs the background work of Sending files
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void _CommsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (RelayCommunications.DoCommsReset(m_udpUse, m_udpAddress, m_udpPort))
            {
                List<string> files = e.Argument as List<string>;

                if (CompatibilityCheck(files))
                {
                    m_TotalProgress = 0;
                    m_MaxData = 0;
                    foreach (string sfilename in files)
                    {
                        FileInfo Info = new FileInfo(sfilename);
                        // Lengths are cast to int, so a total of 2 GB or more would overflow.
                        m_MaxData += (int)Info.Length;
                    }

                    CommsStatus Status = new CommsStatus(files.Count, m_MaxData);
                    if (true)
                    {
                        _CommsWorker.ReportProgress(0, Status);
                        foreach (string sfilename in files)
                        {
                            Status.FileName = sfilename;
                            FileInfo Info = new FileInfo(sfilename);
                            m_ThisFileSize = Info.Length;
                            // Every file is sent into the relay's \USER\ folder under its own name
                            // only.
                            if (!SendFileToDevice(sfilename, "\\USER\\" + Path.GetFileName(sfilename)))
                            {
                                break;
                            }
                            Status.FileNumber++;
                            Status.FileData += (int)Info.Length;
                            _CommsWorker.ReportProgress(((Status.FileData * 100) / m_MaxData), Status);
                        }
                        FilesSuccess = Status.FileNumber == files.Count;
                        e.Result = FilesSuccess;
                        // Returns early so the compatibility warning below is only shown when the
                        // check fails.
                        return;
                    }
                }
                // Shown from the worker thread; also reached when FilesSuccess is never set, so
                // the result is false.
                MessageBox.Show("Failed Compatibility Check\r\nWrong Type of Device", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
#endif
}
