/*
 * Wraps one error-level CompilerMessage in an exception that halts compilation; the constructor
 * throws ArgumentException for a null or non-Error message, so any constructed instance holds a
 * non-null Error.
 */
using System;

namespace Fenlelio.BrariVik.Compiler
{
    /// <summary>
    /// Represents an exception that stops the compilation process, with the desired message
    /// </summary>
    class StopCompilerException : Exception
    {
        private CompilerMessage m_CompilerMessage;
        public CompilerMessage CompilerMessage
        {
            get { return m_CompilerMessage; }
        }
        /// <summary>
        /// The base constructor gets no text, so the details live only in CompilerMessage, not in
        /// Exception.Message.
        /// </summary>
        public StopCompilerException(CompilerMessage Message)
            : base()
        {
            if (Message == null)
            {
                throw new ArgumentException("Message passed to StopCompilerException was invalid (null).");
            }
            if (Message.MessageType != eCompilerMessageType.Error)
            {
                throw new ArgumentException(String.Format("Message passed to StopCompilerError should have been an error, got: {0}", Message.MessageType));
            }
            m_CompilerMessage = Message;
        }
    }
}
