namespace Fenlelio.LanguageFile
{
    using System.IO;

    /// <summary>
    /// Implementation of the <see cref="IMappingPool"/> which loads the Language Mapping files from disk. This is suitable for viewing them
    /// on the PC, but not suitable on the Diagram (which stores all the LUT files in a single data block).
    /// This simply opens the stream based on the stored fully qualified mapping file name.
    /// </summary>
    public class MappingFileDir : IMappingPool
    {
        /// <summary>
        /// Private field storing the Mapping files directory.
        /// </summary>
        private string m_MappingDir;

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingFileDir"/> class.
        /// </summary>
        /// <param name="MappingDir">The mapping directory.</param>
        /// <seealso cref="IMappingPool.LoadMappingFile"/>
        public MappingFileDir(string MappingDir)
        {
            m_MappingDir = MappingDir;
        }

        /// <summary>
        /// Loads the Character mapping by using the language mapping file.
        /// </summary>
        /// <param name="MappingFileName">The Character mapping file name (no path must be included).</param>
        /// <returns>LanguageMapping loaded from the language mapping file, or null if the file does not exist.</returns>
        public LanguageMapping LoadMappingFile(string MappingFileName)
        {
            // A file that cannot be found gives null rather than an exception, but a malformed
            // file still throws from the LanguageMapping constructor.
            string lutFile = GetLanguageMappingFile(this.m_MappingDir, MappingFileName);

            if(File.Exists(lutFile))
            {
                return new LanguageMapping(lutFile);
            }

            return null;
        }

        /// <summary>
        /// Gets the name and path of the look up table file to use.
        /// </summary>
        /// <param name="mappingDir">The mapping directory where the XML mapping files are stored.</param>
        /// <param name="mappingFileToFind">The original mapping file specified in the converter xml file.</param>
        /// <returns>Fully qualified filename of the mapping to use.</returns>
        private static string GetLanguageMappingFile(string mappingDir, string mappingFileToFind)
        {
            string lutFileName = mappingFileToFind;
            // Directory.GetFiles throws if m_MappingDir does not exist, even when the requested
            // name is empty.
            string[] files = Directory.GetFiles(mappingDir, "*.xml");

            if (!string.IsNullOrEmpty(mappingFileToFind))
            {
                foreach (string s in files)
                {
                    // The comparison ignores case, so "Table.XML" finds "table.xml".
                    if (string.Compare(Path.GetFileName(s), mappingFileToFind, true) == 0)
                    {
                        lutFileName = s;
                    }
                }
            }

            // When nothing in the directory matches, the name comes back as given, and File.Exists
            // then resolves it against the current working directory.
            return lutFileName;
        }
    }
}
