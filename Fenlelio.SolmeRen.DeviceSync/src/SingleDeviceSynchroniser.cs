using System;
using System.IO;
using Fenlelio.Comms;
using Fenlelio.MLFB;
using Fenlelio.ExecutionQueue;
using Fenlelio.SolmeRen.Validator;
using System.Threading;
using System.Windows.Forms;

namespace Fenlelio.SolmeRen.DeviceSync
{
    /// <summary>
    /// QueueTask for Comms operations for the SingleDeviceSynchroniser.
    /// Task implementations need direct access to the CommsObject.
    /// </summary>
    abstract class QueueTaskComms : QueueTask
    {
        /// <summary>
        /// Shared by derived tasks to issue commands over the communications link.
        /// </summary>
        protected Class103 m_CommsObject;

        public QueueTaskComms(Class103 CommsObject, string TaskName, string TaskDescription) : base(TaskName, TaskDescription)
        {
            m_CommsObject = CommsObject;
        }

        // Questions run on the UI thread that made the task, one device at a time.
        private static readonly object QuestionLock = new object();
        private SynchronizationContext m_UiContext = SynchronizationContext.Current;

        protected DialogResult AskYesNo(string Message, string Caption, MessageBoxIcon Icon)
        {
            DialogResult Answer = DialogResult.None;
            lock( QuestionLock )
            {
                m_UiContext.Send(delegate { Answer = MessageBox.Show(Message, Caption, MessageBoxButtons.YesNo, Icon); }, null);
            }
            return Answer;
        }
    }

    /// <summary>
    /// QueueTask for Initialising the device to receive a particular Capability.
    /// Task fails if the index file cannot be deleted from the target device.
    /// </summary>
    class QueueTaskInitialiseCapabilityForSend : QueueTaskComms
    {
        public delegate void QueueTaskInitialiseCapabilityForSendCallback();

        private string m_DeviceDirectory;
        private SolmeRen.Templates.DeviceCapability m_Capability;
        private string m_RestartFilename;
        private QueueTaskInitialiseCapabilityForSendCallback m_Callback;

        public QueueTaskInitialiseCapabilityForSend(
            Class103 CommsObject, 
            string DeviceDirectory, 
            SolmeRen.Templates.DeviceCapability Capability, 
            string RestartFilename, 
            QueueTaskInitialiseCapabilityForSendCallback Callback)
            :
            base(CommsObject, 
            string.Format("Initialise {0}", Capability.Name), 
            string.Format("Prepare sending of {0}", Capability.Name))
        {
            m_DeviceDirectory = DeviceDirectory;
            m_Capability = Capability;
            m_RestartFilename = RestartFilename;
            m_Callback = Callback;
        }

        protected override eQueueTaskSuccessState Execute()
        {
            eQueueTaskSuccessState result = eQueueTaskSuccessState.Success;

            // Create the restart file if required.
            string DeviceIndexFilepath = string.Format(@"\USER\{0}", m_Capability.IndexFile);
            string RestartFilePath = System.IO.Path.Combine(m_DeviceDirectory, m_RestartFilename);

            try
            {
                if (m_Capability.RequiresRestartAfterSend)
                {
                    // The marker is only created when missing, so an existing restart file is left
                    // untouched and repeated runs for several capabilities share one marker.
                    if (!File.Exists(RestartFilePath))
                    {
                        // File.Create returns an open stream; closing it at once releases the
                        // handle so the empty marker file can be read or deleted later.
                        File.Create(RestartFilePath).Close();
                    }
                }
            }
            catch (Exception e)
            {
                AddErrorMessage(String.Format("Error creating '{0}'", RestartFilePath));
                Console.Error.WriteLine("Error creating '{0}' from QueueTaskInitialiseCapabilityForSend: {1}", RestartFilePath, e.Message);
                result = eQueueTaskSuccessState.Failure;
            }

            // Delete the index file on the relay to prevent a relay restart if it exists.
            if (result == eQueueTaskSuccessState.Success)
            {
                Class103.eCommandResult fileDeleteResult = m_CommsObject.DeleteFile(DeviceIndexFilepath);
                // NO_SUCH_FILE counts as success, since an index that is already absent leaves the
                // relay in the state this step wants.
                if (fileDeleteResult != Class103.eCommandResult.Success && fileDeleteResult != Class103.eCommandResult.ParameterFailure)
                {
                    AddErrorMessage("Failed to delete device index.");
                    result = eQueueTaskSuccessState.Failure;
                }
            }

            // The callback runs whether the task succeeded or failed, so it must not assume the
            // index was deleted.
            if (m_Callback != null)
            {
                m_Callback();
            }

            return result;
        }
    }
}
