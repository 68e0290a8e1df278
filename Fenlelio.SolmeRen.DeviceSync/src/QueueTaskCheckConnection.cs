using Fenlelio.Comms;
using Fenlelio.ExecutionQueue;

namespace Fenlelio.SolmeRen.DeviceSync
{
    /// <summary>
    /// Queue task checking that the device answers on its connection. A device that does not
    /// answer ends the task list, since every later task needs the connection.
    /// </summary>
    class QueueTaskCheckConnection : QueueTaskComms
    {
        private SyncStatusPanel.ReportTaskStatusDelegate m_ReportMethod;

        public QueueTaskCheckConnection(Class103 CommsObject, SyncStatusPanel.ReportTaskStatusDelegate ReportMethod)
            : base(CommsObject, "Check Connection", "Check that the device can be reached")
        {
            m_ReportMethod = ReportMethod;
        }

        protected override eQueueTaskSuccessState Execute()
        {
            string Report = "Device is connected.";
            eQueueTaskSuccessState State = eQueueTaskSuccessState.Success;

            Class103.eCommandResult Result = m_CommsObject.OpenConnectionAndReset();
            m_CommsObject.CloseConnection();

            if( Result != Class103.eCommandResult.Success )
            {
                Report = "Could not connect to the device.";
                AddErrorMessage(Report);
                State = eQueueTaskSuccessState.FatalFailure;
            }

            if( m_ReportMethod != null )
            {
                m_ReportMethod(State, "Device Connection", Report);
            }
            return State;
        }
    }
}
