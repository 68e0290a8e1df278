/*
 * Builds a compiler message from a text and a type, handing both unchanged to the CompilerMessage
 * base constructor.
 */
using System;

namespace Fenlelio.BrariVik.Compiler
{
    public class CompilerGeneralUserMessage : CompilerMessage
    {
        public CompilerGeneralUserMessage(String Message, eCompilerMessageType MessageType)
            : base (Message, MessageType)
        {
        }
    } // End CompilerGeneralUserMessage
}
