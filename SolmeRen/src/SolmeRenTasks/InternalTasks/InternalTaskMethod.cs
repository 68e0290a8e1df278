/*
 * Pairs an internal task handler delegate with a name for it; both are set once in the constructor
 * and exposed read-only.
 */
namespace SolmeRen.SolmeRenTasks.InternalTasks
{
    internal class InternalTaskMethod
    {
        private InternalTaskMethodHandler _methodHandler;
        private string _methodName;

        public InternalTaskMethodHandler Method
        {
            get { return _methodHandler; }
        }

        public string MethodName
        {
            get { return _methodName; }
        }

        public InternalTaskMethod(InternalTaskMethodHandler method, string methodName)
        {
            _methodHandler = method;
            _methodName = methodName;
        }
    }
}
