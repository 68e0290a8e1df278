/*
 * Reads the device's system information, takes its trimmed MLFB field and checks it against the
 * project variant with MLFBVariant.VariantMLFBMatch. A failed read, a missing or blank field, or a
 * mismatch each ends as Failure and adds its report as an error message. On success the report is
 * the device MLFB itself. Every outcome is passed to the report callback when one is given.
 */
using System.Collections.Generic;
using Fenlelio.Comms;
using Fenlelio.ExecutionQueue;
using Fenlelio.MLFB;

namespace Fenlelio.SolmeRen.DeviceSync
{
    /// <summary>
    /// Queue task checking that the MLFB (order number) the device reports is one the project
    /// device's template variant covers.
    /// </summary>
    class QueueTaskCheckMLFB : QueueTaskComms
    {
        private string m_Variant;
        private SyncStatusPanel.ReportTaskStatusDelegate m_ReportMethod;

        public QueueTaskCheckMLFB(Class103 CommsObject, string Variant, bool Passive, SyncStatusPanel.ReportTaskStatusDelegate ReportMethod)
            : base(CommsObject, "Check Device MLFB", "Check that the device is the model of the project device")
        {
            m_Variant = Variant;
            m_ReportMethod = ReportMethod;
        }

        protected override eQueueTaskSuccessState Execute()
        {
            string Report;
            eQueueTaskSuccessState State = eQueueTaskSuccessState.Success;

            Dictionary<string, string> SystemInfo;
            Class103.eCommandResult Result = m_CommsObject.GetSystemInfo(out SystemInfo);
            // A missing field becomes an empty string, which the check below treats the same as a
            // failed read.
            string DeviceMLFB = SystemInfo.ContainsKey(Class103.DeviceInfoField_MLFB) ? SystemInfo[Class103.DeviceInfoField_MLFB].Trim() : string.Empty;

            // A variant naming only the leading blocks of the order number (as the template
            // folders do, e.g. 7SR4503-1GA20) leaves the last block open.
            string Variant = (m_Variant.Split('-').Length == 2) ? m_Variant + "-xxxx" : m_Variant;

            // A failed command and a blank MLFB produce the same report, so the message does not
            // say which of the two happened.
            if( Result != Class103.eCommandResult.Success || DeviceMLFB == string.Empty )
            {
                Report = "Could not read the MLFB of the device.";
                State = eQueueTaskSuccessState.Failure;
            }
            else if( !MLFBVariant.VariantMLFBMatch(DeviceMLFB, Variant) )
            {
                // The report shows the variant as it was configured, without the "-xxxx" suffix
                // that is added only for matching.
                Report = string.Format("Device MLFB ({0}) does not match the project device ({1}).", DeviceMLFB, m_Variant);
                State = eQueueTaskSuccessState.Failure;
            }
            else
            {
                Report = DeviceMLFB;
            }

            if( State != eQueueTaskSuccessState.Success )
            {
                AddErrorMessage(Report);
            }
            if( m_ReportMethod != null )
            {
                m_ReportMethod(State, "Device MLFB", Report);
            }
            return State;
        }
    }
}
