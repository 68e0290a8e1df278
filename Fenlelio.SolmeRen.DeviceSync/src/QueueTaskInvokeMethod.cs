/*
 * Queue task that runs a fixed set of delegates when executed. Every parameterless method runs
 * first, in list order, then every method that takes a data object, each called with the object
 * stored for it. Any exception stops the remaining calls and makes the result Failure; otherwise
 * the task returns Success.
 */
using System.Collections.Generic;
using Fenlelio.ExecutionQueue;

namespace Fenlelio.SolmeRen.DeviceSync
{
    class QueueTaskInvokeMethod : QueueTask
    {
        public delegate void InvokeMethodDelegate();
        public delegate void InvokeMethodDelegateWithData(object Data);

        private List<InvokeMethodDelegate> m_MethodList = new List<InvokeMethodDelegate>();
        private List<InvokeMethodDelegateWithData> m_MethodWithDataList = new  List<InvokeMethodDelegateWithData>();
        /// <summary>
        /// Keyed by the delegate itself, so each method maps to one data object. The data
        /// constructor adds exactly one entry.
        /// </summary>
        private Dictionary<InvokeMethodDelegateWithData, object> m_MethodToDataMapping = new Dictionary<InvokeMethodDelegateWithData,object>();

        public QueueTaskInvokeMethod(string Name,
                                     string Description,
                                     List<InvokeMethodDelegate> MethodList)
            : base(Name, Description)
        {
            // Stores the caller's list rather than a copy, so changes the caller makes to that
            // list before Execute runs are seen by the task.
            m_MethodList = MethodList;
        }

        public QueueTaskInvokeMethod(string Name,
                                     string Description,
                                     InvokeMethodDelegate Method)
            : base( Name, Description )
        {
            m_MethodList.Add(Method);
        }

        public QueueTaskInvokeMethod(string Name,
                                     string Description,
                                     InvokeMethodDelegateWithData Method,
                                     object Data)
            : base( Name, Description )
        {
            m_MethodWithDataList.Add(Method);
            m_MethodToDataMapping.Add(Method, Data);
        }

        protected override eQueueTaskSuccessState Execute()
        {
            eQueueTaskSuccessState eRet = eQueueTaskSuccessState.Success;

            try
            {
                foreach( InvokeMethodDelegate method in m_MethodList )
                {
                    method();
                }

                foreach( InvokeMethodDelegateWithData method in m_MethodWithDataList )
                {
                    method(m_MethodToDataMapping[method]);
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
