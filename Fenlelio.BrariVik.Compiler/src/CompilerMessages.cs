/*
 * Defines the fixed error messages raised while running the external compiler; each subclass
 * builds its text from its argument, always marks itself as an Error, and keeps that argument in a
 * read-only property where it has one.
 */
namespace Fenlelio.BrariVik.Compiler
{
    public class CompilerErrorFailedToLaunch : CompilerMessage
    {
        public CompilerErrorFailedToLaunch()
            : base("Compiler failed to launch!", eCompilerMessageType.Error)
        { }
    }

    /// <summary>
    /// Compile adds this for any exception other than StopCompilerException, so its text carries no
    /// detail from the caught exception.
    /// </summary>
    public class CompilerErrorUnknown : CompilerMessage
    {
        public CompilerErrorUnknown()
            : base("Unknown error in compiler!", eCompilerMessageType.Error)
        { }
    }

    /// <summary>
    /// Added after the compiler process exits with a non-zero code, e.g. code 3 gives "Compiler
    /// returned error code 3".
    /// </summary>
    public class CompilerErrorReturnCode : CompilerMessage
    {
        private int m_ErrorCode;
        public int ErrorCode { get { return m_ErrorCode; } }
        public CompilerErrorReturnCode(int ErrorCode)
            : base(string.Format("Compiler returned error code {0}", ErrorCode), eCompilerMessageType.Error)
        {
            m_ErrorCode = ErrorCode;
        }
    }

    /// <summary>
    /// Raised for the first missing path in the input list, before the compiler process is started.
    /// </summary>
    public class CompilerErrorInputFileNotFound : CompilerMessage
    {
        private string m_FileName;
        public string FileName { get { return m_FileName; } }
        public CompilerErrorInputFileNotFound(string FileName)
            : base(string.Format("Compiler input file ({0}) was not found.", FileName), eCompilerMessageType.Error)
        {
            m_FileName = FileName;
        }
    }

    /// <summary>
    /// Raised when the output path's extension, compared in upper case, is not .RLS.
    /// </summary>
    public class CompilerErrorOutputNotRls : CompilerMessage
    {
        private string m_AttemptedFileName;
        public string AttemptedFileName { get { return m_AttemptedFileName; } }
        public CompilerErrorOutputNotRls(string AttemptedFileName)
            : base(string.Format("Given output file ({0}) does not have an RLS extension.", AttemptedFileName), eCompilerMessageType.Error)
        {
            m_AttemptedFileName = AttemptedFileName;
        }
    }

    /// <summary>
    /// Raised when an existing .log file beside the output cannot be deleted before compiling.
    /// </summary>
    public class CompilerErrorCannotRemoveLogFile : CompilerMessage
    {
        private string m_LogFilePath;
        public string LogFilePath { get { return m_LogFilePath; } }
        public CompilerErrorCannotRemoveLogFile(string LogFilePath)
            : base(string.Format("Cannot delete log file: {0}", LogFilePath), eCompilerMessageType.Error)
        {
            m_LogFilePath = LogFilePath;
        }
    }
}
