/*
 * A borderless progress dialog for file transfers with a relay device: derived classes call
 * DoBackgroundComms from their constructors, and their _CommsWorker_DoWork override does the
 * transfer on a BackgroundWorker thread. The worker's per-file reports feed
 * _CommsWorker_ProgressChanged, and byte-level events from the comms classes feed
 * UpdateStatusBars, which updates the bound CGetSetStatus and advances a pie-shaped spinner. The
 * window cannot close until DialogResult is set, either by completion or by a confirmed Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.IO;
using Fenlelio.Comms.Loader;
using Fenlelio.Comms;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using System.Globalization;

namespace Comms_Editor2
{
    /// <summary>
    /// Interaction logic for WindowFilesToFromDevice.xaml
    /// </summary>
    public partial class FilesToFromDevice : Window
    {
        protected BackgroundWorker _CommsWorker;
        public CGetSetStatus statusGetSet = new CGetSetStatus();
        protected bool FilesSuccess = false;
        protected long m_ThisFileSize = 0;
        private int Angle = 0;
        private bool bSpinnerLocked = false;
        private DateTime NextSpin = DateTime.Now;

        /// <summary>
        /// m_MaxData is the byte total of all files, m_TotalProgress the bytes of files already
        /// finished; derived DoWork code sets them before transferring.
        /// </summary>
        protected int m_MaxData = 0;
        protected int m_TotalProgress = 0;
        protected bool m_udpUse = false;
        protected string m_udpAddress = "";
        protected UInt16 m_udpPort = 0;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        // Mimics the constructor for BackgroundWorker
        // Creates a BackgroundWorker with Progress and Done and starts it.
        protected void DoBackgroundComms(object arg, bool CanCancel)
        {
            _CommsWorker = new BackgroundWorker();
            _CommsWorker.DoWork += new DoWorkEventHandler(_CommsWorker_DoWork);
            _CommsWorker.ProgressChanged += new ProgressChangedEventHandler(_CommsWorker_ProgressChanged);
            _CommsWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_CommsWorker_RunWorkerCompleted);
            _CommsWorker.WorkerReportsProgress = true;
            _CommsWorker.WorkerSupportsCancellation = CanCancel;
            // The worker starts at once, so the derived class must have set its own fields before
            // calling this, since DoWork reads them.
            _CommsWorker.RunWorkerAsync(arg);
        }

        void _CommsWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A confirmed Cancel has already set DialogResult and closed the window, so the later
            // completion must not report or close again.
            if (DialogResult != null)
            {
                return;
            }
            if (FilesSuccess == false)
            {
                System.Windows.MessageBox.Show("Not all files were processed", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            DialogResult = FilesSuccess;
            Close();
        }

        void _CommsWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            CommsStatus status = e.UserState as CommsStatus;
            // ProgressChanged is raised on the thread that started the worker, here the UI thread.
            // FileData holds the bytes of completed files, e.g. after file 2 of 5 the text reads
            // "Processing File 2 of 5".
            m_TotalProgress = status.FileData;
            statusGetSet.Status  = "Processing File " + status.FileNumber.ToString() + " of " + status.MaxFiles.ToString();
        }

        public FilesToFromDevice(double x, double y, bool udpUse, string udpAddress, UInt16 udpPort)
        {
            InitializeComponent();
            statusGetSet.Status = "Reading File List";
            this.DataContext = statusGetSet;
            Left = x - (this.Width / 2);
            Top = y - (this.Height / 2);
            m_udpUse = udpUse;
            m_udpAddress = udpAddress;
            m_udpPort = udpPort;
        }

        // Updates the progress bars when there is a change reported
        protected void UpdateStatusBars(long Done)
        {
            // Integer division truncates: Done 512 of a 2048-byte file gives 25.
            this.statusGetSet.FilePercent = (100 * Done) / m_ThisFileSize;
            // The overall figure is finished files plus the current file's bytes, e.g. (1000 +
            // 500) * 100 / 4000 = 37; it only ever increases, so a late or repeated event cannot
            // move the bar back.
            double x = ((100 * (m_TotalProgress + Done)) / m_MaxData);
            if (this.statusGetSet.OverallPercent < x)
            {
                this.statusGetSet.OverallPercent = x;
            }
            else
            {
                x = 0;
            }

            // The spinner is queued on the Dispatcher at Background priority, so it redraws on the
            // UI thread whenever it is idle.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background,
                                          new System.Windows.Threading.DispatcherOperationCallback((m) => {
                                              UpdateSpinner();
                                              return null;
                                          }), null);
        }

        // Triggered when the contained class has progress updates - collates them and passes them to Backgroundworker for update
        protected void ReceivedProgressUpdateEvent(object Sender, Fenlelio.Comms.CommsProgressEventArgs EventArgs)
        {
            // Just send the progress updates to the UI.
            UpdateStatusBars(EventArgs.Done);
        }

        private void UpdateSpinner()
        {
            // Check that it is actually time
            if (DateTime.Now < NextSpin)
            {
                return;
            }

            // Redraws are throttled to one every 100 ms, however often progress events arrive.
            NextSpin = DateTime.Now.AddMilliseconds(100);

            // And finally update the spinner
            if (bSpinnerLocked == false)
            {
                bSpinnerLocked = true;

                // Each full turn swaps colours: the slice takes the old outer colour and the outer
                // area gets a random colour, so the next pie grows over a fresh background.
                if (Angle >= 360)
                {
                    // Move to the next colour and start a new 
                    System.Random random = new Random(Environment.TickCount);
                    fillPath.Fill = fillOuter.Background;
                    fillOuter.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)random.Next(255), (byte)random.Next(255), (byte)random.Next(255)));
                    Angle = 0;
                }

                Angle += 3;

                double radius;
                double centerX;
                double centerY;
                double theta1;
                double x1;
                double y1;
                string PathData;

                // Using the larger side as the radius makes the slice reach past the control's
                // edges, so the wedge fills the corners as well.
                radius = fillOuter.Width > fillOuter.Height ? fillOuter.Width : fillOuter.Height;
                centerX = fillOuter.Width / 2;
                centerY = fillOuter.Height / 2;
                // The start point is Angle + 90 degrees from the centre; with screen y pointing
                // down, 90 degrees is straight below, so the slice grows from the bottom.
                theta1 = System.Math.PI * (Angle + 90) / 180;         //  Convert From degrees to radians
                x1 = centerX + (radius * System.Math.Cos(theta1));
                y1 = centerY + (radius * System.Math.Sin(theta1));
                // Numbers are written with the invariant culture because Geometry.Parse expects
                // '.' as the decimal point; a comma decimal would be read as a separator.
                PathData = "M " + centerX.ToString(CultureInfo.InvariantCulture) + "," + centerY.ToString(CultureInfo.InvariantCulture);
                PathData += " L " + x1.ToString(CultureInfo.InvariantCulture) + "," + y1.ToString(CultureInfo.InvariantCulture);
                theta1 = System.Math.PI / 2.0;
                x1 = centerX + (radius * System.Math.Cos(theta1));
                y1 = centerY + (radius * System.Math.Sin(theta1));
                // The arc ends at the bottom point with the large-arc and sweep flags set, and Z
                // closes it back to the centre, giving a wedge.
                PathData += " A " + radius.ToString(CultureInfo.InvariantCulture) + "," + radius.ToString(CultureInfo.InvariantCulture) + "," + (360 - Angle).ToString(CultureInfo.InvariantCulture) + ",1,1," + x1.ToString(CultureInfo.InvariantCulture) + "," + y1.ToString(CultureInfo.InvariantCulture);
                PathData += " Z";
                fillPath.Data = System.Windows.Media.Geometry.Parse(PathData);
               
                bSpinnerLocked = false;
            }
        }

        #region Window data Controls
        private void labMouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        #endregion

        // The user initfeed Cancel - so abort the transfer and tell the form it has happened
        private void Click_Cancel(object sender, RoutedEventArgs e)
        {
            MessageBoxResult mr = System.Windows.MessageBox.Show("Are you sure ?", "Confirm Cancel", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (mr == MessageBoxResult.Yes)
            {
                buttonCancel.IsEnabled = false;
                // CancelAsync throws when cancellation is unsupported, so it is called only when
                // the worker was created with CanCancel.
                if (_CommsWorker.WorkerSupportsCancellation == true)
                {
                    _CommsWorker.CancelAsync();
                }
                // Setting DialogResult first lets Window_Closing allow the close and makes the
                // later completion handler return early.
                DialogResult = false;
                Close();
            }
        }

        // Refuses to close until a result has been set - the operation runs in the background and we might get reentancy errors
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DialogResult == null)
            {
                e.Cancel = true;
            }
        }

        // Override the Window events to hide the close button
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new WindowInteropHelper(this).Handle;
            // -16 is the window style index and 0x80000 the system menu style; clearing it removes
            // the title-bar close button, so Cancel is the only way out.
            SetWindowLong(hwnd, -16, GetWindowLong(hwnd, -16) & ~0x80000);
        }


        // Overridden by the derived classes to do the actual transfer
        protected virtual void _CommsWorker_DoWork(object sender, DoWorkEventArgs e)
        {
        }
    }
}
