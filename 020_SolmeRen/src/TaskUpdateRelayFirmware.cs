using System;
using System.Diagnostics;
using Fenlelio.ExecutionQueue;

namespace SolmeRen
{
    /// <summary>
    /// Runs a firmware update executable and reports the internal task as ended when the process
    /// exits.
    /// </summary>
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
            // Exited is only raised when EnableRaisingEvents is true; without it the task would
            // never be reported as ended.
            _process.EnableRaisingEvents = true;
            _process.Exited += new EventHandler(TaskUpdateRelayFirmware_ProcessExited);
        }

        public void RunFirmwareExecutable()
        {
            // If Start throws, Exited never fires, so the caller must end the task itself.
            _process.Start();
        }

        private void TaskUpdateRelayFirmware_ProcessExited(object sender, EventArgs e)
        {
            _task.NotifyTaskExit();
        }
    }
}
