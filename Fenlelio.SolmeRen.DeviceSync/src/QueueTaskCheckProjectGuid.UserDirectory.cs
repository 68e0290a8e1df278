using System.Collections.Generic;
using Fenlelio.Comms;
using Fenlelio.Comms.Utils;

namespace Fenlelio.SolmeRen.DeviceSync
{
    partial class QueueTaskCheckProjectGuid
    {
        /// <summary>
        /// Deletes each file in the device's \USER folder, stopping at the first that fails, so a
        /// device taken over by this project keeps nothing of another.
        /// </summary>
        private Class103.eCommandResult DeleteAllFilesInUserDirectory()
        {
            List<DirFileEntry> Entries;
            Class103.eCommandResult Result = m_CommsObject.Dir(@"\USER", out Entries);

            foreach( DirFileEntry Entry in Entries )
            {
                if( Result != Class103.eCommandResult.Success )
                {
                    break;
                }
                Result = m_CommsObject.DeleteFile(string.Format(@"\USER\{0}", Entry.Filename));
            }

            return Result;
        }
    }
}
