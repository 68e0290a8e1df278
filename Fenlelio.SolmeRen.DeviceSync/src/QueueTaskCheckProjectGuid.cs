/*
 * Queue task that checks whether the device belongs to this project. It reads a GUID file from the
 * device's \USER directory and compares the file's first line with the project GUID. On a mismatch
 * it may overwrite the device's association, but only over a serial comms object: automatically
 * when the device has none, and after a yes/no prompt otherwise. Passive mode never prompts or
 * writes, and it downgrades every failure to Warning. Each outcome goes through ReportState, which
 * records an error message for anything but Success and forwards the result to the optional report
 * delegate.
 */
using System.Windows.Forms;
using System.IO;
using System.Text;

using Fenlelio.Comms;
using Fenlelio.ExecutionQueue;
using Fenlelio.SolmeRen.Templates;

namespace Fenlelio.SolmeRen.DeviceSync
{
    partial class QueueTaskCheckProjectGuid : QueueTaskComms
    {
        private const string ProjectGuidFilename = "ProjectGuid.txt";

        private bool m_Passive;
        private string m_ProjectGuid;
        private string m_DeviceProjectPathName;

        private enum ePromptOverrideResult { Override, NotSerial, NoOverride }

        SyncStatusPanel.ReportTaskStatusDelegate m_ReportMethod;

        public QueueTaskCheckProjectGuid(Class103 CommsObject, string ProjectGuid, string DeviceProjectPathName, bool Passive, SyncStatusPanel.ReportTaskStatusDelegate ReportMethod)
            : base(CommsObject, "Check Project Association", "Check that the device is associated with this project.")
        {
            m_ProjectGuid = ProjectGuid;
            m_Passive = Passive;
            m_DeviceProjectPathName = DeviceProjectPathName;
            m_ReportMethod = ReportMethod;
        }

        protected override eQueueTaskSuccessState Execute()
        {
            string Report = "";

            byte[] ProjectGuidForDevice;

            // SuccessState starts at the failure value. Any path that does not explicitly set
            // Success therefore returns Warning in passive mode and Failure otherwise.
            eQueueTaskSuccessState FailState = m_Passive ? eQueueTaskSuccessState.Warning : eQueueTaskSuccessState.Failure;
            eQueueTaskSuccessState SuccessState = FailState;

            string UserFilename = Path.Combine(@"\USER", ProjectGuidFilename);

            Class103.eCommandResult Result = m_CommsObject.GetFile(UserFilename, out ProjectGuidForDevice);

            // A ParameterFailure from GetFile is treated as a missing file and becomes an empty
            // GUID. That counts as an unassociated device rather than a fetch error.
            if( Result == Class103.eCommandResult.ParameterFailure )
            {
                ProjectGuidForDevice = new byte[] { };
            }
            else if( Result != Class103.eCommandResult.Success )
            {
                Report = "Failed to fetch project association from device.";
                ReportState(SuccessState, Report);
                return SuccessState;
            }

            // Only the first line is compared, after trimming. File bytes "abc-123\r\nxyz" split
            // to "abc-123\r", which trims to "abc-123". The comparison with the project GUID is
            // exact and case-sensitive.
            string DeviceGuid = Encoding.ASCII.GetString(ProjectGuidForDevice).Split('\n')[0].Trim();
            bool GuidsDontMatch = (m_ProjectGuid != DeviceGuid);
            bool EmptyRemote = (DeviceGuid == string.Empty);

            if( GuidsDontMatch )
            {
                switch( PromptForOverrideOfProjectGuid(EmptyRemote) )
                {
                    case ePromptOverrideResult.Override:
                        Result = DoProjectOverride(UserFilename);

                        if( Result == Class103.eCommandResult.Success )
                        {
                            Report = "Device is now associated with this project.";
                            SuccessState = eQueueTaskSuccessState.Success;
                        }
                        else
                        {
                            Report = "An error occured while attempting to associate the device to this project.";
                        }
                        break;
                    case ePromptOverrideResult.NotSerial:
                        if( EmptyRemote )
                        {
                            Report = "Device is not associated with a project, requires sync over USB or rear COMMS port.";
                        }
                        else
                        {
                            Report = "Device is associated with a different project, requires sync over USB or rear COMMS port.";
                        }
                        break;
                    case ePromptOverrideResult.NoOverride:
                    default:
                        if( EmptyRemote )
                        {
                            Report = "Device is not associated with a project.";
                        }
                        else
                        {
                            Report = "Device is associated with a different project.";
                        }
                        break;
                }
            }
            else
            {
                Report = "Device is associated with this project.";
                SuccessState = eQueueTaskSuccessState.Success;
            }

            ReportState(SuccessState, Report);

            return SuccessState;

        }

        /// <summary>
        /// Called on every path out of Execute, so the report delegate sees the same state that
        /// Execute returns.
        /// </summary>
        private void ReportState(eQueueTaskSuccessState State, string Report)
        {
            if( State != eQueueTaskSuccessState.Success )
            {
                AddErrorMessage(Report);
            }

            if( m_ReportMethod != null )
            {
                m_ReportMethod(State, "Device Project Association", Report);
            }
        }

        /// <summary>
        /// Passive mode returns NoOverride before any other check, so it never reaches the serial
        /// test or the prompt. Non-serial comms always yield NotSerial. On a serial link, an empty
        /// device GUID is overridden without asking, and a different GUID asks the user, who must
        /// answer Yes to override.
        /// </summary>
        private ePromptOverrideResult PromptForOverrideOfProjectGuid(bool EmptyRemote)
        {
            ePromptOverrideResult ePrompt = ePromptOverrideResult.NoOverride;
            if( m_Passive )
            {
                return ePrompt;
            }

            if( m_CommsObject is Class103Serial )
            {
                if( EmptyRemote )
                {
                    ePrompt = ePromptOverrideResult.Override;
                }
                else
                {
                    DialogResult eOverride = AskYesNo("Device is associated with a different project, associate device with this project?", m_DeviceProjectPathName, MessageBoxIcon.Question);

                    if( eOverride == DialogResult.Yes )
                    {
                        ePrompt = ePromptOverrideResult.Override;
                    }
                }
            }
            else
            {
                ePrompt = ePromptOverrideResult.NotSerial;
            }

            return ePrompt;
        }

        /// <summary>
        /// The GUID file is written only when the delete step returns Success. Otherwise the delete
        /// step's failing result is returned unchanged.
        /// </summary>
        private Class103.eCommandResult DoProjectOverride(string Filename)
        {
            Class103.eCommandResult Result = DeleteAllFilesInUserDirectory();

            if( Result == Class103.eCommandResult.Success )
            {
                Result = WriteNewGuidFile(m_ProjectGuid, Filename);
            }

            return Result;
        }

        /// <summary>
        /// Writes the project GUID followed by a newline as ASCII, which the first-line read in
        /// Execute then parses back. The stream is rewound to position 0 before LoadFile so the
        /// upload starts at the first byte.
        /// </summary>
        private Class103.eCommandResult WriteNewGuidFile(string Guid, string Filename)
        {
            Class103.eCommandResult Result;
            byte[] ProjGuidAsByteArray = Encoding.ASCII.GetBytes(string.Format("{0}\n", m_ProjectGuid));
            MemoryStream ProjGuidAsFile = new MemoryStream();

            ProjGuidAsFile.Write(ProjGuidAsByteArray, 0, ProjGuidAsByteArray.Length);
            ProjGuidAsFile.Seek(0L, SeekOrigin.Begin);

            Result = m_CommsObject.LoadFile(ProjGuidAsFile, Filename);

            return Result;
        }
    }
}
