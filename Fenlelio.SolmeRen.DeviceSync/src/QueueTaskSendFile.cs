/*
 * Sends one local file to a path on the device through the comms object's LoadFile. If the command
 * does not succeed, the task fails with an error naming the local file.
 */
using System.IO;
using Fenlelio.Comms;
using Fenlelio.ExecutionQueue;

namespace Fenlelio.SolmeRen.DeviceSync
{
    /// <summary>
    /// Queue task sending one project file to the device; the capability's type of the file, when
    /// it has one, names it in the description.
    /// </summary>
    class QueueTaskSendFile : QueueTaskComms
    {
        private string m_LocalFile;
        private string m_DeviceFile;

        public QueueTaskSendFile(Class103 CommsObject, string LocalFile, string DeviceFile)
            : this(CommsObject, LocalFile, DeviceFile, string.Empty)
        {

        }

        /// <summary>
        /// For LocalFile "a.xml" and FileType "Settings" the title is "Send a.xml" and the
        /// description is "Send Settings file to device". An empty FileType, which the
        /// three-argument constructor passes, gives "Send file to device".
        /// </summary>
        public QueueTaskSendFile(Class103 CommsObject, string LocalFile, string DeviceFile, string FileType)
            : base(CommsObject, string.Format("Send {0}", Path.GetFileName(LocalFile)),
            (FileType == string.Empty) ? "Send file to device" : string.Format("Send {0} file to device", FileType))
        {
            m_LocalFile = LocalFile;
            m_DeviceFile = DeviceFile;
        }

        protected override eQueueTaskSuccessState Execute()
        {
            if( m_CommsObject.LoadFile(m_LocalFile, m_DeviceFile) != Class103.eCommandResult.Success )
            {
                AddErrorMessage(string.Format("Failed to send '{0}' to the device.", Path.GetFileName(m_LocalFile)));
                return eQueueTaskSuccessState.Failure;
            }
            return eQueueTaskSuccessState.Success;
        }
    }
}
