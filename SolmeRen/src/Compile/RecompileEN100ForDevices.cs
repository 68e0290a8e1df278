using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using Fenlelio;
using Fenlelio.ExecutionQueue;

namespace SolmeRen.Compile
{
    /// <summary>
    /// Automatically checks the ixd, kpf, and scd files for each module.
    /// Recompiles the binaries if the checksums for ixd or scd or checksum/tag for kpf are different.
    /// Displays a modal dialog box while this is happening.
    /// </summary>
    internal class RecompileEN100BinaryForDevices : Form
    {
        #region Private Member(s)

        private List<Iec61850DeviceState> _devices;
        private string _projectDirectory;
        private BackgroundCompileEN100Binary _backgroundCompiler;
        private int _deviceIndex;
        private bool _errorsCompiling = false;

        #endregion

        #region Public Property(ies) 

        /// <summary>
        /// Did the compilation fail
        /// </summary>
        public bool ErrorsCompiling { get { return _errorsCompiling; } }

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Constructor for checking & compiling the binaries for a single device.
        /// </summary>
        /// <param name="backgroundCompiler">The object that handles the interface between the
        /// SolmeRen and EN100 Configurator executables.</param>
        /// <param name="projectDirectory">Path to the Cyteno Manager project directory</param>
        /// <param name="deviceNode">XML node of the device that you want to check & possibly 
        /// recompile the binary for</param>
        public RecompileEN100BinaryForDevices(BackgroundCompileEN100Binary backgroundCompiler, 
                                        String projectDirectory,
                                        XmlNode deviceNode)
        {
            InitializeComponent();
            InitialiseRecompileForm(backgroundCompiler, projectDirectory);

            if (deviceNode.Name == "FenlelioDevice")
            {
                if (ProjectFileUtilities.DeviceSupports61850(deviceNode))
                {
                    _devices.Add(new Iec61850DeviceState(projectDirectory, deviceNode));
                }
            }

            RemoveDevicesNotRequiringRecompile();
        }

        /// <summary>
        /// Constructor for checking & compiling the binaries for a group of devices.
        /// </summary>
        /// <param name="backgroundCompiler">The object that handles the interface between the
        /// SolmeRen and EN100 Configurator executables.</param>
        /// <param name="projectDirectory">Path to the Cyteno Manager project directory</param>
        /// <param name="deviceNodes">XML node list of the devices that you want to check & possibly 
        /// recompile the binary for</param>
        public RecompileEN100BinaryForDevices(BackgroundCompileEN100Binary backgroundCompiler,
                                        String projectDirectory,
                                        XmlNodeList deviceNodes)
        {
            InitializeComponent();
            InitialiseRecompileForm(backgroundCompiler, projectDirectory);

            foreach (XmlNode deviceNode in deviceNodes)
            {
                if (deviceNode.Name == "FenlelioDevice")
                {
                    if (ProjectFileUtilities.DeviceSupports61850(deviceNode))
                    {
                        _devices.Add(new Iec61850DeviceState(projectDirectory, deviceNode));
                    }
                }
            }

            RemoveDevicesNotRequiringRecompile();
        }
        
        /// <summary>
        /// Constructor for checking & compiling the binaries for a group of devices.
        /// 
        /// This version is more efficient because the list of is only generated from the XmlNodeList once at 
        /// the point where you decided you needed to update the IEC 61850 binary files. 
        /// i.e. the XmlNodeList doesn't have to be converted again later.
        /// </summary>
        /// <param name="backgroundCompiler">The object that handles the interface between the
        /// SolmeRen and EN100 Configurator executables.</param>
        /// <param name="projectDirectory">Path to the Cyteno Manager project directory</param>
        /// <param name="devices">A list containing the nodes of the FenlelioDevices you want to recompile</param>
        public RecompileEN100BinaryForDevices(BackgroundCompileEN100Binary backgroundCompiler,
                                        String projectDirectory,
                                        List<Iec61850DeviceState> devices)
        {
            InitializeComponent();
            InitialiseRecompileForm(backgroundCompiler, projectDirectory);

            _devices.AddRange(devices);
            
            RemoveDevicesNotRequiringRecompile();
        }
        #endregion


        #region Public Method(s)

        /// <summary>
        /// This hides Form.ShowDialog. When no device needs a recompile, it returns OK without
        /// showing anything, so callers can call it unconditionally.
        /// </summary>
        new public DialogResult ShowDialog()
        {
            if (_devices.Count > 0)
            {
                if (_deviceIndex < _devices.Count)
                {
                    UpdateLabelDelegate updateLabel = new UpdateLabelDelegate(this.UpdateLabel);
                    updateLabel(_devices[_deviceIndex].DeviceNode);

                    // The label is set before the modal loop starts, because later updates only
                    // arrive from TaskExit.
                    return base.ShowDialog(this.Parent);
                }
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// This behaves like the parameterless overload, but the dialog is owned by the given
        /// window.
        /// </summary>
        new public DialogResult ShowDialog(IWin32Window parent)
        {
            if (_devices.Count > 0)
            {
                if (_deviceIndex < _devices.Count)
                {
                    UpdateLabelDelegate updateLabel = new UpdateLabelDelegate(this.UpdateLabel);
                    updateLabel(_devices[_deviceIndex].DeviceNode);

                    return base.ShowDialog(parent);
                }
            }

            return DialogResult.OK;
        }

        #endregion


        #region Private Member(s)

        private void InitialiseRecompileForm(BackgroundCompileEN100Binary backgroundCompiler, String projectDirectory)
        {
            _backgroundCompiler = backgroundCompiler;
            // The window handle is created here, on the UI thread, before any compile is queued,
            // so that TaskExit from the worker thread is always marshalled to the UI thread.
            if (!this.IsHandleCreated)
            {
                this.CreateHandle();
            }
            // This subscription must be undone in Dispose; otherwise the compiler keeps the form
            // alive and calls into it after it has closed.
            _backgroundCompiler.TaskExit += new QueueTask.QueueTaskExitEventHandler(Task_TaskExit);
            _projectDirectory = projectDirectory;
            // The list is created here, so every constructor must call this method before adding
            // devices.
            _devices = new List<Iec61850DeviceState>();
        }

        /// <summary>
        /// Check for devices which don't need recompiling and remove them from the device list.
        /// </summary>
        private void RemoveDevicesNotRequiringRecompile()
        {
            List<Iec61850DeviceState> requiringCompile = new List<Iec61850DeviceState>();

            foreach (Iec61850DeviceState deviceState in _devices)
            {
                if (deviceState.RecompileRequired)
                {
                    // If a station update is pending (the kpf changed or the scd is missing), a
                    // device is compiled only when forced. Otherwise any change is enough.
                    if ((deviceState.StationUpdateRequired && deviceState.ForceRecompile) ||
                        (!deviceState.StationUpdateRequired))
                    {
                        requiringCompile.Add(deviceState);
                    }
                }
            }

            // The index-based progress in TaskExit counts against this filtered list, so it must
            // match the order in which the compiles are queued.
            _devices = requiringCompile;

            // Compile each device
            foreach (Iec61850DeviceState deviceState in _devices)
			{
                // All compiles are queued at once from the constructor, before the dialog is
                // shown. Each TaskExit event then moves the dialog on by one device.
                _backgroundCompiler.CompileBinary(deviceState.DeviceNode,
                                                deviceState.ScdFileName, 
                                                false, 
                                                deviceState.IxdFileMD5, 
                                                deviceState.ScdFileMD5, 
                                                deviceState.ForceRecompile);
			}
        }

        #endregion


        #region Event Handler(s)

        /// <summary>
        /// This can be called from a worker thread. In that case it re-posts itself asynchronously
        /// to the UI thread.
        /// </summary>
        private void UpdateLabel(XmlNode deviceNode)
        {
            if (InvokeRequired)
            {
                UpdateLabelDelegate updateLabel = new UpdateLabelDelegate(this.UpdateLabel);
                this.BeginInvoke(updateLabel, deviceNode);
            }
            else
            {
                // Get the name of the device currently being compiled and display the in a label above the progress bar.
                labelDescription.Text = "Updating IEC 61850 configuration files for " + XmlUtilities.GetXmlAttribute(deviceNode, "name");

                // Put the index and current number of devices in the dialog title bar.
                this.Text = string.Format("Update Relay Configuration - Device {0}/{1}", (_deviceIndex+1),_devices.Count);
          }
        }

        /// <summary>
        /// This is always marshalled to the UI thread, so _deviceIndex is only ever changed there.
        /// </summary>
        private void Task_TaskExit(object sender, QueueTaskExitEventArgs e)
        {
            if (!this.InvokeRequired)
            {
                // This re-reads the checksums after the compile, so that the state reflects the
                // files the compile produced.
                _devices[_deviceIndex].UpdateDeviceState();

                // Move to the next device?
                _deviceIndex++;

                // The dialog closes once the number of exits reaches the number of queued devices.
                // A missing exit event would leave it open.
                if (_deviceIndex < _devices.Count)
                {
                    UpdateLabelDelegate updateLabel = new UpdateLabelDelegate(this.UpdateLabel);
                    updateLabel(_devices[_deviceIndex].DeviceNode);
                }
                else
                {
                    // Close normally
                    CloseFormOKDelegate closeFormOK = new CloseFormOKDelegate(this.CloseFormOK);
                    this.Invoke(closeFormOK);
                }

                // This is checked after the close has been requested. It still runs, because
                // setting DialogResult only ends the modal loop once this handler returns.
                if (e.SuccessState != 0)
                {
                    _errorsCompiling = true;
                }

            }
            else
            {
                TaskExitDelegate taskExitDelegate = new TaskExitDelegate(this.Task_TaskExit);
                this.Invoke(taskExitDelegate, sender, e);
            }
        }

        private void CloseFormOK()
        {
            if (InvokeRequired)
            {
                CloseFormOKDelegate closeFormOK = new CloseFormOKDelegate(this.CloseFormOK);
                this.Invoke(closeFormOK);
            }
            else
            {
                // Setting DialogResult while the form is shown modally is what ends ShowDialog.
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Recommended pattern dispose Background_TaskExit
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            if (disposing)
            {
                if (_backgroundCompiler != null)
                {
                    // This removes the handler that was added in InitialiseRecompileForm. A new
                    // delegate instance for the same method still matches for removal.
                    _backgroundCompiler.TaskExit -= new QueueTask.QueueTaskExitEventHandler(Task_TaskExit);
                }
            }

            base.Dispose(disposing);
        }

        #endregion


        #region Windows Form Designer Generated Code

        delegate void TaskExitDelegate(object sender, QueueTaskExitEventArgs e);
        delegate void UpdateLabelDelegate(XmlNode deviceNode);
        delegate void CloseFormOKDelegate();

        // Required designer variable
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label labelDescription;
       

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(12, 28);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(332, 23);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 1;
            // 
            // labelDescription
            // 
            this.labelDescription.AutoEllipsis = true;
            this.labelDescription.AutoSize = true;
            this.labelDescription.Location = new System.Drawing.Point(13, 9);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(82, 13);
            this.labelDescription.TabIndex = 2;
            this.labelDescription.Text = "labelDescription";
            // 
            // RecompileEN100BinaryForDevices
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(356, 71);
            this.ControlBox = false;
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.progressBar1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(800, 100);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(200, 90);
            this.Name = "RecompileEN100BinaryForDevices";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Update Relay Configuration";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Uses bit flags to store the state of Iec 61850 devices
    /// </summary>
    [Flags]
    enum e61850DeviceState
    {
        /// <summary>
        /// The values are single bits, so several file states can be combined in one value. A value
        /// of 0 means every file was found and matches.
        /// </summary>
        IxdChecksumAttributePresent = 0x0001,
        IxdChecksumDifferent = 0x0002,
        IxdFileNotFound = 0x0004,

        ScdFileNotFound = 0x0010,
        ScdChecksumDifferent = 0x0020,
        ScdChecksumAttributeNotPresent = 0x0040,

        KpfChecksumDifferent = 0x0080,
        KpfFileNotFound = 0x0100
    }

    /// <summary>
    /// Keep the state of Iec 61850 devices
    /// </summary>
    class Iec61850DeviceState
    {
        System.Xml.XmlNode _deviceNode;
        e61850DeviceState _deviceState;
        bool _forceRecompile = false;
        string _projectDirectory;
        string _ixdFileName = string.Empty;
        string _scdFileName = string.Empty;
        string _kpfFileName = string.Empty;
        string _ixdFileMD5 = string.Empty;
        string _scdFileMD5 = string.Empty;
        string _kpfFileMD5 = string.Empty;

        public System.Xml.XmlNode DeviceNode { get { return _deviceNode; } }
        public e61850DeviceState Status { get { return _deviceState; } }
        
        /// <summary>
        /// Only the Different flags and ForceRecompile count here. A missing file on its own does
        /// not require a recompile.
        /// </summary>
        public bool RecompileRequired
        {
            get
            {
                bool required = false;

                if (_forceRecompile ||
                    ((_deviceState & e61850DeviceState.KpfChecksumDifferent) != 0) ||
                    ((_deviceState & e61850DeviceState.IxdChecksumDifferent) != 0) ||
                    ((_deviceState & e61850DeviceState.ScdChecksumDifferent) != 0))
                {
                    required = true;
                }

                return required;
            }
        }

        public bool StationUpdateRequired
        {
            get
            {
                bool update = false;

                if (((_deviceState & e61850DeviceState.KpfChecksumDifferent) != 0) ||
                     ((_deviceState & e61850DeviceState.ScdFileNotFound) != 0))
                {
                    update = true;
                }

                return update;
            }
        }

        public bool ForceRecompile
        {
            get { return _forceRecompile; }
            set { _forceRecompile = value; }
        }

        public string IxdFileName { get { return _ixdFileName; } }

        public string ScdFileName
        {
            get { return _scdFileName; }
            // The setter re-checks whether the file exists, so ScdFileNotFound stays consistent
            // with the new path.
            set 
            {
                _scdFileName = value;
                if (System.IO.File.Exists(_scdFileName))
                {
                    _deviceState &= ~e61850DeviceState.ScdFileNotFound;
                }
                else
                {
                    _deviceState |= e61850DeviceState.ScdFileNotFound;
                }
            }
        }

        public string KpfFileName { get { return _kpfFileName; } }
        public string IxdFileMD5 { get { return _ixdFileMD5; } }

        public string ScdFileMD5
        {
            get { return _scdFileMD5; }
            // The stored value is compared with the device node's scdChecksum attribute, which
            // sets or clears ScdChecksumDifferent.
            set
            {
                _scdFileMD5 = value;
 
                string scdChecksum = XmlUtilities.GetXmlAttribute(_deviceNode, "scdChecksum");
                if (_scdFileMD5 != scdChecksum)
                {
                    _deviceState |= e61850DeviceState.ScdChecksumDifferent;
                }
                else
                {
                    _deviceState &= ~e61850DeviceState.ScdChecksumDifferent;
                }
            }
        }

        public string KpfFileMD5
        {
            get { return _kpfFileMD5; }
            // This compares the value with the kpfChecksum attribute in the same way as
            // ScdFileMD5.
            set
            {
                _kpfFileMD5 = value;

                string kpfChecksum = XmlUtilities.GetXmlAttribute(_deviceNode, "kpfChecksum");
                if (_kpfFileMD5 != kpfChecksum)
                {
                    _deviceState |= e61850DeviceState.KpfChecksumDifferent;
                }
                else
                {
                    _deviceState &= ~e61850DeviceState.KpfChecksumDifferent;
                }
            }
        }


        public Iec61850DeviceState(string projectDirectory, System.Xml.XmlNode deviceNode)
        {
            _deviceNode = deviceNode;
            _deviceState = 0;
            _projectDirectory = projectDirectory;
            // The files are read from disk during construction, so creating this object has I/O
            // cost.
            UpdateDeviceState();
        }

        public void UpdateDeviceState()
        {
            // This resets every flag and clears ForceRecompile, so a forced recompile lasts for
            // only one check.
            _deviceState = 0;
            _forceRecompile = false;
            GetIxdState();
            GetScdState();
            GetKpfState();
        }

        private void GetIxdState()
        {
            string fileName = ProjectFileUtilities.GetFullFilePath(_projectDirectory, _deviceNode);

            if (System.IO.File.Exists(fileName))
            {
                string ixdFileName = System.IO.Path.ChangeExtension(fileName, ".ixd");
                if (System.IO.File.Exists(ixdFileName))
                {
                    // Get the MD5 checksum and compare it to what's already in the project file.
                    string ixdFileMD5 = ProjectFileUtilities.GetFileMD5Checksum(ixdFileName);
                    string oldFileMD5 = XmlUtilities.GetXmlAttribute(_deviceNode, "ixdChecksum");

                    // The name and checksum are only recorded when the file exists. Otherwise they
                    // keep their previous or empty values.
                    _ixdFileName = ixdFileName;
                    _ixdFileMD5 = ixdFileMD5;

                    if (ixdFileMD5 != oldFileMD5)
                    {
                        _deviceState |= e61850DeviceState.IxdChecksumDifferent;
                    }
                }
                else
                {
                    _deviceState |= e61850DeviceState.IxdFileNotFound;
                }
            }
            else
            {
                // A missing device file is reported the same way as a missing ixd file.
                _deviceState |= e61850DeviceState.IxdFileNotFound;
            }
        }

        private void GetScdState()
        {
            string scdFullPath = ProjectFileUtilities.GetFullPathToAssociatedScdFile(_projectDirectory, _deviceNode);

            if (System.IO.File.Exists(scdFullPath))
            {
                string currentScdChecksum = ProjectFileUtilities.GetStationFileMD5Checksum(scdFullPath);
                string oldScdChecksum = XmlUtilities.GetXmlAttribute(_deviceNode, "scdChecksum");

                _scdFileName = scdFullPath;
                _scdFileMD5 = currentScdChecksum;

                if (currentScdChecksum != oldScdChecksum)
                {
                    _deviceState |= e61850DeviceState.ScdChecksumDifferent;
                }
            }
            else
            {
                _deviceState |= e61850DeviceState.ScdFileNotFound;
            }
        }

        private void GetKpfState()
        {
            string kpfFullPath = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(_projectDirectory, _deviceNode);
            if (System.IO.File.Exists(kpfFullPath))
            {
                string currentKpfChecksum = ProjectFileUtilities.GetKpfFileMD5Checksum(kpfFullPath);
                string oldKpfChecksum = XmlUtilities.GetXmlAttribute(_deviceNode, "kpfChecksum");

                _kpfFileName = kpfFullPath;
                _kpfFileMD5 = currentKpfChecksum;

                if (currentKpfChecksum != oldKpfChecksum)
                {
                    _deviceState |= e61850DeviceState.KpfChecksumDifferent;
                }
            }
            else
            {
                _deviceState |= e61850DeviceState.KpfFileNotFound;
            }
        }
    }
}
