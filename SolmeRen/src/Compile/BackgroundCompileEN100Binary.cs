using System;
using System.Xml;
using System.IO;
using Fenlelio;
using Fenlelio.Comms.Utils;
using Fenlelio.ExecutionQueue;
using System.Collections.Generic;

namespace SolmeRen.Compile
{
    /// <summary>
    /// Starts a background compile of a device's network binary when the IXD, SCD or KPF checksums
    /// differ from the ones stored on the device node, and stores the new checksums once the
    /// compile has finished.
    /// </summary>
    class BackgroundCompileEN100Binary
    {
        #region Private Class

        /// <summary>
        /// Keeps track of any checksums that have
        /// been utilised in the compilation as we need to add this
        /// information to the node that is being compiled once the 
        /// compilation has successfully completed
        /// </summary>
        class CompileDevice
        {
            private string _ixdMD5;
            private string _scdMD5;
            private string _kpfMD5;
            private XmlNode _node;

            public string IxdMD5
            {
                get { return _ixdMD5; }
            }

            public string ScdMD5
            {
                get { return _scdMD5; }
            }

            public string KpfMD5
            {
                get { return _kpfMD5; }
            }

            public XmlNode Node
            {
                get { return _node; }
            }

            public CompileDevice(string ixd, string scd, string kpf, XmlNode node)
            {
                _ixdMD5 = ixd;
                _scdMD5 = scd; 
                _kpfMD5 = kpf;
                _node = node;
            }
        }
        #endregion

        #region Private Variables

        private SolmeRenPaths _solmeRenPaths;
        /// <summary>
        /// Keyed by queue task so that the exit event can find which node and checksums belong to a
        /// finished compile.
        /// </summary>
        private Dictionary<QueueTask, CompileDevice> _checksums = new Dictionary<QueueTask, CompileDevice>();
        #endregion

        #region Events

        public event QueueTask.QueueTaskExitEventHandler TaskExit;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the class
        /// </summary>
        public BackgroundCompileEN100Binary(SolmeRenPaths solmeRenPaths)
        {
            _solmeRenPaths = solmeRenPaths;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Compile the 61850 ied file for the node
        /// </summary>
        /// <param name="deviceNode">Node representing the device to be compiled</param>
        /// <param name="scdFileName">Full path to the SCD file</param>
        public bool CompileBinary(XmlNode deviceNode, string scdFileName)
        {
            return CompileBinary(deviceNode, scdFileName, false);
        }

        /// <summary>
        /// Compile the 61850 ied file for the node
        /// </summary>
        /// <param name="deviceNode">Node representing the device to be compiled</param>
        /// <param name="scdFileName">Full path to the SCD file</param>
        /// <param name="showBackgroundTasks">Whether to show the background task window</param>
        /// <returns>true if started compile okay</returns>
        public bool CompileBinary(XmlNode deviceNode, string scdFileName, bool showBackgroundTasks)
        {
            bool compileStarted = false;
            string fileName = ProjectFileUtilities.GetFullFilePath(_solmeRenPaths.ProjectDirectory, deviceNode);
            string ixdFileName = Path.ChangeExtension(fileName, ".ixd");

            // When either file is missing no compile starts and false is returned, and TaskExit is
            // not raised.
            if(File.Exists(ixdFileName) && File.Exists(scdFileName))
            {
                string ixdMD5 = ProjectFileUtilities.GetFileMD5Checksum(ixdFileName);
                string scdMD5 = ProjectFileUtilities.GetStationFileMD5Checksum(scdFileName);

                compileStarted = CompileBinary(deviceNode, scdFileName, showBackgroundTasks, ixdMD5, scdMD5);
            }

            return compileStarted;
        }

        /// <summary>
        /// Compile the 61850 ied file for the node
        /// </summary>
        /// <param name="deviceNode">Node representing the device to be compiled</param>
        /// <param name="scdFileName">Full path to the SCD file</param>
        /// <param name="showBackgroundTasks">Whether to show the background task window</param>
        /// <param name="ixdChecksum">An option to pass in the ixd checksum instead of it being calculated from the ixd file</param>
        public bool CompileBinary(XmlNode deviceNode, string scdFileName, bool showBackgroundTasks, string ixdChecksum)
        {
            string scdMD5;

            // Get the scd MD5 checksum
            scdMD5 = ProjectFileUtilities.GetStationFileMD5Checksum(scdFileName);

            return CompileBinary(deviceNode, scdFileName, showBackgroundTasks, ixdChecksum, scdMD5);
        }


        /// <summary>
        /// Compile the 61850 ied file for the node
        /// </summary>
        /// <param name="deviceNode">Node representing the device to be compiled</param>
        /// <param name="scdFileName">Full path to the SCD file</param>
        /// <param name="showBackgroundTasks">Whether to show the background task window</param>
        /// <param name="ixdChecksum">An option to pass in the ixd checksum instead of it being calculated from the ixd file</param>
        /// <param name="scdChecksum">An option to pass in the scd checksum instead of it being calculated from the scd file</param>
        public bool CompileBinary(XmlNode deviceNode, string scdFileName, bool showBackgroundTasks, string ixdChecksum, string scdChecksum)
        {
            return CompileBinary(deviceNode, scdFileName, showBackgroundTasks, ixdChecksum, scdChecksum, false);
        }

        /// <summary>
        /// Compile the 61850 ied file for the node
        /// </summary>
        /// <param name="deviceNode">Node representing the device to be compiled</param>
        /// <param name="scdFileName">Full path to the SCD file</param>
        /// <param name="showBackgroundTasks">Whether to show the background task window</param>
        /// <param name="ixdChecksum">An option to pass in the ixd checksum instead of it being calculated from the ixd file</param>
        /// <param name="scdChecksum">An option to pass in the scd checksum instead of it being calculated from the scd file</param>
        /// <param name="forceRecompile">Forces a recompile</param>
        public bool CompileBinary(XmlNode deviceNode, string scdFileName, bool showBackgroundTasks, string ixdChecksum, string scdChecksum, bool forceRecompile)
        {
            bool compileStarted = false;

            // What is the checksum for the current ied file and scd file?
            string ixdChecksumFromProjectFile = XmlUtilities.GetXmlAttribute(deviceNode, "ixdChecksum");
            string scdChecksumFromProjectFile = XmlUtilities.GetXmlAttribute(deviceNode, "scdChecksum");

            // What is the kpf checksum
            string kpfFileName = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(_solmeRenPaths.ProjectDirectory, deviceNode);
            string kpfChecksumFromProjectFile = String.Empty; 
            string kpfChecksum = String.Empty;

            // The KPF is only part of the comparison when the device has an associated KPF file.
            if (kpfFileName != String.Empty)
            {
                kpfChecksumFromProjectFile = XmlUtilities.GetXmlAttribute(deviceNode, "kpfChecksum");
                kpfChecksum = ProjectFileUtilities.GetKpfFileMD5Checksum(kpfFileName);
            }

            // Checksum has changed so recompile the en100
            if ((ixdChecksumFromProjectFile != ixdChecksum) ||
                (scdChecksumFromProjectFile != scdChecksum) ||
                ((kpfFileName != String.Empty) && (kpfChecksumFromProjectFile != kpfChecksum)) ||
                forceRecompile)
            {
                CompileEN100Binary compileBinaryTask;

                compileBinaryTask = new CompileEN100Binary(_solmeRenPaths, deviceNode, scdFileName);

                // Add the checksums to our queue of compiling devices
                CompileDevice compileDevice = new CompileDevice(ixdChecksum, scdChecksum, kpfChecksum, deviceNode);

                // Adding the same queue task twice would throw; each CompileEN100Binary is
                // expected to supply its own task.
                _checksums.Add(compileBinaryTask.Task, compileDevice);

                // Without a TaskExit subscriber the exit handler is never attached, so the
                // checksums are never written back and the next call compiles again.
                if (TaskExit != null)
                {
                    compileBinaryTask.Task.TaskExit += new QueueTask.QueueTaskExitEventHandler(Compile_TaskExit);
                }

                compileStarted = compileBinaryTask.CompileBinary();

                if (showBackgroundTasks)
                {
                    SingleInstanceBackgroundTaskForm.Show();
                }
            }
            else
            {
                // Up to date counts as success: TaskExit is raised at once with a null task so
                // callers waiting on completion can go on.
                compileStarted = true;

                // The IXD and SCD files are up to date so report a successful exit
                if (TaskExit != null)
                {
                    TaskExit(this, new QueueTaskExitEventArgs(null, eQueueTaskSuccessState.Success));
                }
            }

            return compileStarted;
        }

        #endregion

        #region Private Methods

        private void Compile_TaskExit(object sender, QueueTaskExitEventArgs e)
        {
            // Exits from tasks this object did not start, or from the null up-to-date event, are
            // ignored.
            if ((e.Task != null) && _checksums.ContainsKey(e.Task))
            {
                CompileDevice compileDevice = _checksums[e.Task];

                // Only a successful compile records its checksums, so a failed one is tried again.
                if (e.SuccessState == eQueueTaskSuccessState.Success)
                {
                    XmlUtilities.SetXmlAttribute(compileDevice.Node, "ixdChecksum", compileDevice.IxdMD5);
                    XmlUtilities.SetXmlAttribute(compileDevice.Node, "scdChecksum", compileDevice.ScdMD5);
                    XmlUtilities.SetXmlAttribute(compileDevice.Node, "kpfChecksum", compileDevice.KpfMD5);
                }

                // The entry is removed before TaskExit is forwarded, so a handler that starts a
                // new compile sees an up-to-date dictionary.
                _checksums.Remove(e.Task);

                if (TaskExit != null)
                {
                    TaskExit(sender, e);
                }
            }
        }
        #endregion
    }
}
