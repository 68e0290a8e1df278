/*
 * Pairs a message text with its type; the constructor sets both, while derived classes can still
 * overwrite the protected fields afterwards.
 */
namespace Fenlelio.BrariVik.Compiler
{
    public class CompilerMessage
    {
        protected string m_Message = null;
        protected eCompilerMessageType m_MessageType;

        public string Message { get { return m_Message; } }
        public eCompilerMessageType MessageType { get { return m_MessageType; } }

        public CompilerMessage(string Message, eCompilerMessageType MessageType)
        {
            m_Message = Message;
            m_MessageType = MessageType;
        }
    }
}
