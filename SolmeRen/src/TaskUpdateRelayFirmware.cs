/*
 * Runs a firmware update executable chosen by the user as a separate process and reports the
 * internal task's exit when that process ends. UpdateRelayFirmware builds an instance bound to the
 * RunInternalTask, and its Exited handler calls NotifyTaskExit, so the task stays active while the
 * executable runs. When no process is started, exit is notified directly.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml;
using Fenlelio.ExecutionQueue;
using SolmeRen.SolmeRenTasks;
using SolmeRen.SolmeRenTasks.InternalTasks;

namespace SolmeRen
{
    class TaskUpdateRelayFirmware
    {
        private Process _process;
        private SolmeRen.SolmeRenTasks.InternalTasks.RunInternalTask _task;

        public TaskUpdateRelayFirmware(string firmwareFile, SolmeRen.SolmeRenTasks.InternalTasks.RunInternalTask task)
        {
            _task = task;
            _process = new Process();
            ProcessStartInfo info = new ProcessStartInfo(firmwareFile);
            info.ErrorDialog = true;
            _process.StartInfo = info;
            // Without this the Exited event is not raised, and the task would never be reported as
            // finished.
            _process.EnableRaisingEvents = true;
            _process.Exited += new EventHandler(TaskUpdateRelayFirmware_ProcessExited);
        }

        /// <summary>
        /// The internal task: runs the firmware update executable the user picks. A cancelled
        /// choice or a failed start ends the task at once.
        /// </summary>
        public static void UpdateRelayFirmware(ISolmeRenTask task, XmlNode node)
        {
            RunInternalTask internalTask = (RunInternalTask)task;
            try
            {
                using (OpenFileDialog openFileDialog = new OpenFileDialog())
                {
                    openFileDialog.Filter = "Firmware Update (*.exe)|*.exe";
                    openFileDialog.Title = "Update Relay Firmware";
                    if (openFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        new TaskUpdateRelayFirmware(openFileDialog.FileName, internalTask).RunFirmwareExecutable();
                        // Returning here skips the NotifyTaskExit below, because the Exited
                        // handler reports the exit once the process ends.
                        return;
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message);
            }
            // Reached on a cancelled dialog or on any exception, including a failed process start.
            internalTask.NotifyTaskExit();
        }

        public void RunFirmwareExecutable()
        {
            _process.Start();
        }

        private void TaskUpdateRelayFirmware_ProcessExited(object sender, EventArgs e)
        {
            _task.NotifyTaskExit();
        }
    }
}
