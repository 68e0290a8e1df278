using System.IO;
using System.Xml;
using Fenlelio;
using Fenlelio.ExecutionQueue;
using Fenlelio.ExecutionQueue.ProcessTask;

namespace SolmeRen.Compile
{
    /// <summary>
    /// Builds a device's EN100 binary from its IXD and a station (SCD or CID) file by running
    /// CompileEN100Binary.exe, which sits beside the program, as a task of the background task
    /// list. The task is tagged with the device node, so the device counts as busy until it ends.
    /// </summary>
    class CompileEN100Binary
    {
        #region Private Variables

        private const string COMPILER_FILENAME = "CompileEN100Binary.exe";
        private const string EN100_FILENAME = "IEC61850Binary.En100Bin";
        private const int COMPILE_EN100_SUCCESS = 0;

        private ProcessTask _task;
        private string _deviceDirectory;
        private string _iedName;
        private string _scdFileName;
        #endregion

        #region Properties

        /// <summary>
        /// The compile, queued by <see cref="CompileBinary"/>.
        /// </summary>
        public QueueTask Task
        {
            get { return _task; }
        }
        #endregion

        #region Constructors

        /// <param name="solmeRenPaths">Paths of the program and the project</param>
        /// <param name="deviceNode">Node of the device to compile; its IXD lies beside its ICD</param>
        /// <param name="scdFileName">Full path to the station file</param>
        public CompileEN100Binary(SolmeRenPaths solmeRenPaths, XmlNode deviceNode, string scdFileName)
        {
            string ixdFileName = Path.ChangeExtension(ProjectFileUtilities.GetFullFilePath(solmeRenPaths.ProjectDirectory, deviceNode), ".ixd");

            _deviceDirectory = ProjectFileUtilities.GetFullDirectoryPath(solmeRenPaths.ProjectDirectory, deviceNode);
            _iedName = XmlUtilities.GetXmlAttribute(deviceNode, "iedName");
            _scdFileName = scdFileName;

            // /v has the compiler print the outcome, which a failed task keeps as its error.
            string arguments = string.Format("\"{0}\" \"{1}\" /ied=\"{2}\" /output=\"{3}\" /v",
                                             ixdFileName, scdFileName, _iedName, Path.Combine(_deviceDirectory, EN100_FILENAME));

            _task = new ProcessTask("Update IEC 61850 Configuration",
                                    XmlUtilities.GetXmlNodeHierarchy(deviceNode, " / "),
                                    Path.Combine(SolmeRenPaths.ApplicationDirectory, COMPILER_FILENAME),
                                    arguments,
                                    _deviceDirectory);
            _task.Tag = deviceNode;
            _task.Process.StartInfo.UseShellExecute = false;
            _task.Process.StartInfo.CreateNoWindow = true;
            _task.Process.StartInfo.RedirectStandardOutput = true;
            _task.ValidateOnTaskCompletion += new ProcessTask.ValidationHandler(Task_ValidateOnTaskCompletion);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Writes the device's IP address file from the station file and queues the compile.
        /// </summary>
        /// <returns>true once the compile is queued</returns>
        public bool CompileBinary()
        {
            CreateIpInfFile.CreateIpAddressConfigurationFile(_deviceDirectory, _iedName, _scdFileName);

            return SingleInstanceBackgroundTaskForm.TaskList.AddTask(_task) != null;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Any exit code but success fails the task, with what the compiler printed.
        /// </summary>
        private void Task_ValidateOnTaskCompletion(object sender, ProcessTaskValidationEventArgs e)
        {
            string output = _task.Process.StandardOutput.ReadToEnd();

            if (e.ReturnCode != COMPILE_EN100_SUCCESS)
            {
                e.SetError(output);
            }
        }
        #endregion
    }
}
