/*
 * Runs a capability's validator with an environment naming the device directory and the device
 * type, and turns its return code into a queue state. Success and success with warnings both pass;
 * any other code fails and is logged. The tool's trimmed output is the report, with a default
 * wording when it is empty.
 */
using System.Collections.Generic;
using Fenlelio.ExecutionQueue;
using Fenlelio.SolmeRen.Validator;

namespace Fenlelio.SolmeRen.DeviceSync
{
    /// <summary>
    /// Queue task running a capability's validation tool on the device directory; the tool finds
    /// the device and template directories in its environment.
    /// </summary>
    class QueueTaskValidateCapability : QueueTask
    {
        private string m_CapabilityName;
        private string m_Validator;
        private string m_DeviceDirectory;
        private string m_DeviceType;
        private SyncStatusPanel.ReportTaskStatusDelegate m_ReportMethod;

        public QueueTaskValidateCapability(string CapabilityName, string Validator, string DeviceDirectory, string DeviceType, bool Passive, SyncStatusPanel.ReportTaskStatusDelegate ReportMethod)
            : base(string.Format("Validate {0}", CapabilityName), string.Format("Check that the {0} configuration is valid", CapabilityName))
        {
            m_CapabilityName = CapabilityName;
            m_Validator = Validator;
            m_DeviceDirectory = DeviceDirectory;
            m_DeviceType = DeviceType;
            m_ReportMethod = ReportMethod;
        }

        protected override eQueueTaskSuccessState Execute()
        {
            Dictionary<string, string> Environment = new Dictionary<string, string>();
            Environment["reyval_devicedirectory"] = m_DeviceDirectory;
            // The template directory variable gets the device type string exactly as passed in.
            Environment["reyval_devicetemplatedirectory"] = m_DeviceType;

            ValidatorOutput Output = Validator.Validator.Call(m_Validator, Environment);
            string Report = Output.OutputString.Trim();
            eQueueTaskSuccessState State = eQueueTaskSuccessState.Success;

            if( Output.ReturnCode != eReturnCode.Success && Output.ReturnCode != eReturnCode.SuccessWithWarnings )
            {
                // Empty output on failure becomes a message naming the return code, so a failure
                // report is never empty.
                Report = (Report == string.Empty) ? string.Format("Validation failed ({0}).", Output.ReturnCode) : Report;
                AddErrorMessage(Report);
                State = eQueueTaskSuccessState.Failure;
            }

            if( m_ReportMethod != null )
            {
                // Only a passing run can reach here with an empty report, which is shown as Valid;
                // warning text from a passing run is still shown.
                m_ReportMethod(State, string.Format("{0} Validation", m_CapabilityName), (Report == string.Empty) ? "Valid" : Report);
            }
            return State;
        }
    }
}
