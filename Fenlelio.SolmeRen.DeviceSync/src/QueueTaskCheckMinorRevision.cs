/*
 * Checks and, when allowed, sets the minor revision on a device, trying a fixed order of cases in
 * Execute. A project device whose revision differs from its template's fails at once. Otherwise
 * the revision file is fetched from the device's \USER folder and its value parsed. A match
 * succeeds, a passive task only reports a mismatch, and an active one writes the project revision
 * to a local copy of the file and loads it onto the device. A result other than Success is logged
 * as an error, and every result goes to the report method when one is given.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Fenlelio.Comms;
using Fenlelio.ExecutionQueue;
using Fenlelio.SolmeRen.Templates;

namespace Fenlelio.SolmeRen.DeviceSync
{
    /// <summary>
    /// Queue task checking the minor revision: the project device must have its template's
    /// revision, and the device the project device's. A device with another (or no) revision is
    /// given the project's when not passive.
    /// </summary>
    class QueueTaskCheckMinorRevision : QueueTaskComms
    {
        /// <summary>
        /// Local folder where the revision file is written before it is sent to the device.
        /// </summary>
        private string m_DeviceDirectory;
        private string m_MinorRevision;
        private string m_TemplateRevision;
        private bool m_Passive;
        private SyncStatusPanel.ReportTaskStatusDelegate m_ReportMethod;

        public QueueTaskCheckMinorRevision(Class103 CommsObject, string DeviceDirectory, string MinorRevision, string TemplateRevision, bool Passive, SyncStatusPanel.ReportTaskStatusDelegate ReportMethod)
            : base(CommsObject, "Check Minor Revision", "Check that the device has the minor revision of the project device")
        {
            m_DeviceDirectory = DeviceDirectory;
            m_MinorRevision = MinorRevision;
            m_TemplateRevision = TemplateRevision;
            m_Passive = Passive;
            m_ReportMethod = ReportMethod;
        }

        protected override eQueueTaskSuccessState Execute()
        {
            // On success the report is just the project's revision.
            string Report = m_MinorRevision;
            eQueueTaskSuccessState State = eQueueTaskSuccessState.Failure;
            string DeviceFile = string.Format(@"\USER\{0}", DeviceTemplateMapping.MinorRevisionRelayFileName);
            // Written in the same entry = "value" form that the regex reads back, ending in CRLF,
            // so a later check of the same device matches.
            string InfLine = string.Format("{0} = \"{1}\"\r\n", DeviceTemplateMapping.MinorRevisionInfEntry, m_MinorRevision);

            byte[] Contents;
            Class103.eCommandResult Result = m_CommsObject.GetFile(DeviceFile, out Contents);
            // The device keeps the revision as the template's inf file does: MinorRevision = "1".
            Match DeviceRevision = Regex.Match(Encoding.ASCII.GetString(Contents), "^" + DeviceTemplateMapping.MinorRevisionInfEntry + "\\s*=\\s*\"?([^\"\\r\\n]*)", RegexOptions.Multiline | RegexOptions.IgnoreCase);

            if( m_MinorRevision != m_TemplateRevision )
            {
                Report = string.Format("Project device has minor revision '{0}', its template '{1}'. Migrate the device.", m_MinorRevision, m_TemplateRevision);
            }
            else if( Result != Class103.eCommandResult.Success && Result != Class103.eCommandResult.ParameterFailure )
            {
                // Any fetch result other than Success or ParameterFailure fails here.
                // ParameterFailure goes on like a mismatched revision, to the passive report or
                // the write below.
                Report = "Failed to fetch the minor revision from the device.";
            }
            else if( Result == Class103.eCommandResult.Success && DeviceRevision.Groups[1].Value.Trim() == m_MinorRevision )
            {
                State = eQueueTaskSuccessState.Success;
            }
            else if( m_Passive )
            {
                // For example, device value 1 and project 2 give "Device has minor revision '1',
                // project has '2'."
                Report = string.Format("Device has minor revision '{0}', project has '{1}'.", DeviceRevision.Groups[1].Value.Trim(), m_MinorRevision);
            }
            else
            {
                string LocalFile = Path.Combine(m_DeviceDirectory, DeviceTemplateMapping.MinorRevisionRelayFileName);
                // Overwrites any earlier copy in the device directory.
                File.WriteAllText(LocalFile, InfLine);
                if( m_CommsObject.LoadFile(LocalFile, DeviceFile) == Class103.eCommandResult.Success )
                {
                    State = eQueueTaskSuccessState.Success;
                }
                else
                {
                    Report = "Failed to send the minor revision to the device.";
                }
            }

            if( State != eQueueTaskSuccessState.Success )
            {
                AddErrorMessage(Report);
            }
            if( m_ReportMethod != null )
            {
                m_ReportMethod(State, "Device Minor Revision", Report);
            }
            return State;
        }
    }
}
