/*
 * Runs a configured external program as a task. The constructor resolves path variables in the
 * program path, arguments and working folder, and builds the internal callback tasks. RunTask
 * starts the process. When it exits, or when the program file is missing, the callbacks run in
 * list order and then OnTaskExit is raised. ShowTask brings a running process's window to the
 * front, and CloseTask asks its main window to close.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using SolmeRen.SolmeRenTasks.InternalTasks;

namespace SolmeRen.SolmeRenTasks.ExternalTasks
{
    class RunExternalApplicationTask : BaseTask, ISolmeRenTask
    {
        public event OnTaskExitEventHandler OnTaskExit;
        private Process _process;
        private string _fileName;
        public string FileName
        {
            get { return _fileName; }
        }

        /// <summary>
        /// Built once in the constructor from the task item's internal callback nodes, and run each
        /// time the exit handler fires.
        /// </summary>
        List<ISolmeRenTask> _callBacks = new List<ISolmeRenTask>();

        private string _arguments;
        private string _workingFolder;

        #region P/Invoke
        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);
        #endregion

        public RunExternalApplicationTask(ExternalApplicationTaskNode taskPaneItem, SolmeRenPaths solmeRenPaths, XmlNode node)
            :base(node,solmeRenPaths, taskPaneItem)
        {
            _fileName = solmeRenPaths.ReplacePathVariables(node, taskPaneItem.ApplicationPath);
            _arguments = solmeRenPaths.ReplacePathVariables(node, taskPaneItem.Arguments);
            _workingFolder = solmeRenPaths.ReplacePathVariables(node, taskPaneItem.WorkingFolder);

            foreach (InternalTaskNode internalTaskNode in taskPaneItem.InternalCallbackNodes)
            {
                _callBacks.Add(internalTaskNode.CreateTask(Paths, Node));
            }
        }

        public void RunTask()
        {

            _process = new Process();
            ProcessStartInfo methodInfo =
                new ProcessStartInfo(_fileName, _arguments);

            methodInfo.WorkingDirectory = _workingFolder;

            _process.StartInfo = methodInfo;
            // Exited is raised only because EnableRaisingEvents is set. With no
            // SynchronizingObject it arrives on a thread-pool thread, so the callbacks and
            // OnTaskExit may run off the UI thread.
            _process.Exited += new EventHandler(RunProcess_Exited);
            _process.EnableRaisingEvents = true;
                        
            if (!File.Exists(_fileName))
            {
                string message = string.Format("File \"{0}\" not found.", _fileName);
                MessageBox.Show(message, "File Not Found", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // A missing program still goes through the exit handler, so the callbacks run and
                // listeners see the task end. Here the sender is this task, not the Process.
                RunProcess_Exited(this,new EventArgs());
            }
            else
            {
                _process.Start();
            }
        }

        public void ShowTask()
        {
            if (_process != null &&
                !_process.HasExited)
            {
                SetForegroundWindow(_process.MainWindowHandle);
            }
        }

        /// <summary>
        /// Requires RunTask to have been called first, since _process is only assigned there.
        /// </summary>
        public void CloseTask()
        {
            _process.CloseMainWindow();
        }

        void RunProcess_Exited(object sender, EventArgs e)
        {
            // Before signalling the exit, run a callback(s)?
            try
            {
                // The first callback that throws stops the remaining callbacks, but OnTaskExit is
                // still raised afterwards.
                foreach (ISolmeRenTask callBack in this._callBacks)
                {
                    callBack.RunTask();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error Running Callback for task {0}.\r\n{1}",this.Name,ex.ToString());
            }


            TaskExitEventArgs te = new TaskExitEventArgs(this);
            if (OnTaskExit != null)
            {
                OnTaskExit(sender, te);
            }
        }
    }
}
