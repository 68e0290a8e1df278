/*
 * Exception raised when a project file fails to parse; its message gets a fixed "Project File
 * Parse Error: " prefix.
 */
namespace Fenlelio.LogicProjectFile
{
    public class ProjectFileExceptionParseError : ProjectFileException
    {
        public ProjectFileExceptionParseError(string Message) : this(Message, null)
        { }
        /// <summary>
        /// For example, "bad token" becomes "Project File Parse Error: bad token".
        /// </summary>
        public ProjectFileExceptionParseError(string Message, System.Exception TheBaseException) : base(System.String.Format("Project File Parse Error: {0}", Message))
        { }
    }
}
