/*
 * Exception type whose two constructors hand a message, and optionally the exception that caused
 * it, to the base Exception.
 */
using System;

namespace RLExpress
{
    class ExceptionInvalidFileOrPath : Exception
    {
        public ExceptionInvalidFileOrPath(string Message)
                : base(Message)
        {}

        public ExceptionInvalidFileOrPath(string Message, Exception InnerException)
                : base(Message, InnerException)
        {}
    }
}
