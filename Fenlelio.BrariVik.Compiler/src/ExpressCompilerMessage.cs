using Fenlelio.RLD;
using Fenlelio.LogicProjectFile;

namespace Fenlelio.BrariVik.Compiler
{
    /// <summary>
    /// Messages from pre-compiling of an Express schem where the compiling changes or warns the user about something
    /// </summary>
    public class ExpressCompilerMessage_NoActiveLogicTemplate : CompilerGeneralUserMessage
    {
        /// <summary>
        /// Raised as an error, so any scheme checked without a resolvable logic template fails the
        /// compile.
        /// </summary>
        public ExpressCompilerMessage_NoActiveLogicTemplate()
            : base("Logic scheme has no active logic template or the logic template could not be found!", eCompilerMessageType.Error)
        { }
    }
    /// <summary>
    /// Cannot find the Express logic input file to use
    /// </summary>
    public class ExpressCompilerMessage_InputFileDoesNotExists : CompilerGeneralUserMessage
    {
        /// <summary>
        /// The path is put into the text so the user can see which file was looked for.
        /// </summary>
        public ExpressCompilerMessage_InputFileDoesNotExists(string InputFilePath)
            : base(string.Format("Logic scheme input file does not exists ({0})!", InputFilePath), eCompilerMessageType.Error)
        { }
    }
    /// <summary>
    /// Something potentially wrong with the Project/Logic file
    /// </summary>
    public class ExpressCompilerMessage_ProjectFileError : CompilerGeneralUserMessage
    {
        /// <summary>
        /// Only the exception's Message is kept; the exception object itself is not stored on the
        /// message.
        /// </summary>
        public ExpressCompilerMessage_ProjectFileError(ProjectFileException Ex)
            : base(string.Format("Problem reading logic scheme: {0}", Ex.Message), eCompilerMessageType.Error)
        { }
    }
}
