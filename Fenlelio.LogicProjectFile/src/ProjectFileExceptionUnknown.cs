using System;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// An unknown exception relating to the project file.
    /// </summary>
    public class ProjectFileExceptionUnknown : ProjectFileException
    {
        /// <summary>
        /// Creates a new instance of a unknown exception with an unknown base exception.
        /// </summary>
        public ProjectFileExceptionUnknown()
            : this(null)
        {
        }
        /// <summary>
        /// Creates a new instance of an unknown exception.
        /// </summary>
        /// <param name="BaseException">The base exception.</param>
        public ProjectFileExceptionUnknown(Exception BaseException)
            : base("An unknown error occured while reading the logic project file.", BaseException)
        {
        }
    }
}
