/*
 * Queue task that restarts the device through its comms object, optionally only when a local flag
 * file exists. The flag file is deleted before any restart, whether or not a restart follows.
 */
using System;
using System.IO;
using Fenlelio.ExecutionQueue;

namespace Fenlelio.SolmeRen.DeviceSync
{
    class QueueTaskRestartDevice : QueueTaskComms
    {
        private const string RestartDevice = "Restart Device";
        private const string RestartDeviceIfRequired = "Restart Device If Requried";

        private string m_CheckIfRequiredFile = string.Empty;
        private bool m_CheckIfRequired = false;

        public QueueTaskRestartDevice(Comms.Class103 CommsObject, string CheckIfRequiredFile, bool CheckIfRequired)
            : base(CommsObject, CheckIfRequired ? RestartDeviceIfRequired : RestartDevice,
            "Some configuration changes will not take effect until the device is restarted.")
        {
            m_CheckIfRequiredFile = CheckIfRequiredFile;
            m_CheckIfRequired = CheckIfRequired;
        }

        public QueueTaskRestartDevice(Comms.Class103 CommsObject)
            : this(CommsObject, string.Empty, false)
        {

        }

        protected override eQueueTaskSuccessState Execute()
        {
            bool ShouldRestart = true;
            eQueueTaskSuccessState eRet = eQueueTaskSuccessState.Success;

            try
            {
                if( m_CheckIfRequired )
                {
                    if( !File.Exists(m_CheckIfRequiredFile) )
                    {
                        ShouldRestart = false;
                    }
                }

                try
                {
                    // With the one-argument constructor the path is empty, so File.Delete throws
                    // ArgumentException, and this catch keeps that from failing the task. A file
                    // that does not exist is not an error for File.Delete.
                    File.Delete(m_CheckIfRequiredFile);
                }
                catch( ArgumentException )
                {
                    Console.WriteLine("Error: Failed to delete restart required flag file!");
                }

                if( ShouldRestart )
                {
                    m_CommsObject.Restart();
                }

            }
            catch
            {
                eRet = eQueueTaskSuccessState.Failure;
            }

            return eRet;
        }
    }
}
