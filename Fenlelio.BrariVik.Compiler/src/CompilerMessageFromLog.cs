/*
 * Classifies one compiler log line by its opening word, ignoring case.
 */
using System;

namespace Fenlelio.BrariVik.Compiler
{
    public class CompilerMessageFromLog : CompilerMessage
    {
        public CompilerMessageFromLog(string Message)
            : base(Message, eCompilerMessageType.Info)
        {
            // Upper-casing first means "error: x" and "Error x" both match; anything not starting
            // with ERROR or WARNING stays Info.
            if (Message.ToUpper().StartsWith("ERROR"))
            {
                m_MessageType = eCompilerMessageType.Error;
            }
            else
	        {
                if (Message.ToUpper().StartsWith("WARNING"))
                {
                    m_MessageType = eCompilerMessageType.Warning;
                }
                else
                {
                    m_MessageType = eCompilerMessageType.Info;
                }
	        }

        }
    }
}
