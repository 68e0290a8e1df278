/*
 * Defines two parameterless Error messages for reaching the limit on logic operations and on user
 * logic objects; they carry no counts.
 */
namespace Fenlelio.BrariVik.Compiler
{
    public class ExpressCompilerMessage_MaxOperationsError : CompilerGeneralUserMessage
    {
        public ExpressCompilerMessage_MaxOperationsError()
            : base("Max number of logic operations reached", eCompilerMessageType.Error)
        { }
    }

    public class ExpressCompilerMessage_MaxInternalsError : CompilerGeneralUserMessage
    {
        public ExpressCompilerMessage_MaxInternalsError()
            : base("Max number of user logic objects reached", eCompilerMessageType.Error)
        { }
    }
}
