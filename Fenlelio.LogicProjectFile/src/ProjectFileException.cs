using System;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// Base class for logic project file exceptions.
    /// </summary>
    public abstract class ProjectFileException : Exception
    {
        /// <summary>
        /// This is kept separately from Exception.InnerException, because the constructors pass
        /// only the message to the base class.
        /// </summary>
        private Exception m_BaseException;

        /// <summary>
        /// The base exception (if any) associated with the exception.
        /// </summary>
        public Exception BaseException
        {
            get { return m_BaseException; }
        }
        /// <summary>
        /// The base exception message.
        /// </summary>
        public string BaseExceptionMessage
        {
            get
            {
                // An empty string is returned rather than null, so callers can show the message
                // without a null check.
                if (m_BaseException == null)
                    return "";
                else
                    return m_BaseException.Message;
            }
        }
        /// <summary>
        /// Creates a logic file exception.
        /// </summary>
        /// <param name="Message">the generic exception message.</param>
        public ProjectFileException(string Message)
            : base(Message)
        {
        }

        /// <summary>
        /// Creates a logic file exception.
        /// </summary>
        /// <param name="Message">the generic exception message</param>
        /// <param name="TheBaseException">the base exception</param>
        public ProjectFileException(string Message, Exception TheBaseException)
            : base(Message)
        {
            // Stored only here; InnerException on the base Exception stays null.
            m_BaseException = TheBaseException;
        }
    }
}
