using System;

namespace Fenlelio.LogicProjectFile
{
    /// <summary>
    /// An exception returned when a file format version which was newer than the version used by the application was attempted to be loaded.
    /// </summary>
    public class ProjectFileExceptionFileVersionNewer : ProjectFileException
    {
        /// <summary>
        /// Both versions are kept so the caller can report or compare them without parsing the
        /// message.
        /// </summary>
        private uint m_LatestSupportedVersion;
        private uint m_NewerVersion;

        /// <summary>
        /// Gets the latest file format that the application supports.
        /// </summary>
        public uint LatestSupportedVersion
        {
            get { return m_LatestSupportedVersion; }
        }
        /// <summary>
        /// Gets the file format which was attempted to be used.
        /// </summary>
        public uint NewerVersion
        {
            get { return m_NewerVersion; }
        }
        /// <summary>
        /// Creates a new instance of a file version exception.
        /// </summary>
        /// <param name="LatestSupportedVersion">The latest file version supported by the application.</param>
        /// <param name="NewVersion">The file version that was newer than the latest file version supported by the application.</param>
        public ProjectFileExceptionFileVersionNewer(uint LatestSupportedVersion, uint NewVersion)
            : base(String.Format("Attempted to open file format {0} which was newer than latest supported version {1}.", NewVersion, LatestSupportedVersion))
        {
            // The message is already built in the base call, so changing these fields later would
            // not change the message.
            m_LatestSupportedVersion = LatestSupportedVersion;
            m_NewerVersion = NewVersion;
        }
    }
}
