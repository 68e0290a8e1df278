using System;
using System.Collections.Generic;
using System.IO;
using Fenlelio.Comms;
using Fenlelio.Comms.Utils;
using Fenlelio.ExecutionQueue;

namespace Fenlelio.SolmeRen.DeviceSync
{
    /// <summary>
    /// Queue task copying the index files the device holds in its \USER folder into the device
    /// directory, so they can be compared with the project's files. A device without an index
    /// leaves none, and all its files count as changed.
    /// </summary>
    class QueueTaskFetchDeviceIndex : QueueTaskComms
    {
        private string m_DeviceDirectory;

        public QueueTaskFetchDeviceIndex(Class103 CommsObject, string DeviceDirectory)
            : base(CommsObject, "Fetch Device Index", "Fetch the index of the files on the device")
        {
            m_DeviceDirectory = DeviceDirectory;
        }

        protected override eQueueTaskSuccessState Execute()
        {
            List<DirFileEntry> Entries;
            if( m_CommsObject.Dir(@"\USER", out Entries) != Class103.eCommandResult.Success )
            {
                AddErrorMessage("Failed to list the files on the device.");
                return eQueueTaskSuccessState.Failure;
            }

            foreach( DirFileEntry Entry in Entries )
            {
                if( string.Equals(Path.GetExtension(Entry.Filename), ".index", StringComparison.OrdinalIgnoreCase) )
                {
                    byte[] Contents;
                    if( m_CommsObject.GetFile(string.Format(@"\USER\{0}", Entry.Filename), out Contents) != Class103.eCommandResult.Success )
                    {
                        AddErrorMessage(string.Format("Failed to fetch '{0}' from the device.", Entry.Filename));
                        return eQueueTaskSuccessState.Failure;
                    }
                    File.WriteAllBytes(Path.Combine(m_DeviceDirectory, Entry.Filename), Contents);
                }
            }

            return eQueueTaskSuccessState.Success;
        }
    }
}
