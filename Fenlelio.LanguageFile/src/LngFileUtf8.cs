namespace Fenlelio.LanguageFile
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Class defining the UTF8-encoded language properties file.
    /// </summary>
    public class LngFileUtf8 : LngFile, ILngFileWriter, ILngFileReader
    {
        /// <summary>
        /// The properties for the file.
        /// </summary>
        /// <seealso cref="Properties"/>
        private LanguageFileProperties m_Properties;
        
        /// <summary>
        /// Gets the properties embedded within the underlying file.
        /// </summary>
        public LanguageFileProperties Properties
        {
            get
            {
                return m_Properties;
            }
            set
            {
                m_Properties = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LngFileUtf8"/> class.
        /// </summary>
        /// <param name="properties"> <see cref="LanguageFileProperties"/> instance to use.</param>
        public LngFileUtf8(LanguageFileProperties properties)
        {
            m_Properties = properties;
        }

        /// <summary>
        /// Writes the language file.
        /// </summary>
        /// <param name="fileName">Name of the file to write out.</param>
        /// <returns>true if the file was written successfully, false otherwise. (Needs to at least populate the language data).</returns>
        public bool WriteLanguageFile(string fileName)
        {
            bool success = false;

            string directory = Path.GetDirectoryName(fileName);

            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // Encoding.UTF8 writes a byte-order mark, which File.ReadAllLines with UTF-8 strips on
            // reading. An existing file is overwritten. The method returns true or throws, and
            // FileChanged is cleared only after every section is written.
            using(StreamWriter fileWriter = new StreamWriter(fileName, false, Encoding.UTF8))
            {
                WriteHeader(fileWriter, this.Properties.LastModified, this.Properties.ProjectFileName, this.Properties.ProjectLastModified);
                WriteRevisionHistory(fileWriter, this.Properties.RevisionHistory);
                WriteTranslations(fileWriter, this.Properties.Translations);

                fileWriter.Close();
                success = true;
                this.Properties.FileChanged = false;
            }

            return success;
        }

        /// <summary>
        /// Reads the language file.
        /// </summary>
        /// <param name="fileName">Name of the file to read in.</param>
        /// <returns>true if the file was read successfully, false otherwise.</returns>
        public bool ReadLanguageFile(string fileName)
        {
            bool isValidFile = false;

            if(File.Exists(fileName))
            {
                string[] input = File.ReadAllLines(fileName, Encoding.UTF8);
                // This replaces m_Properties with a new instance, and the one given to the
                // constructor is not updated.
                m_Properties = this.ProcessLanguageFileStrings(input);

                if (m_Properties.LastModified > DateTime.MinValue &&
                    m_Properties.ProjectLastModified > DateTime.MinValue &&
                    m_Properties.ProjectFileName != string.Empty)
                {
                    isValidFile = true;
                }
            }

            return isValidFile;
        }

        /// <summary>
        /// Writes the header.
        /// </summary>
        /// <param name="sw">The stream writer to use.</param>
        /// <param name="lastModified">The last modified.</param>
        /// <param name="projectFile">Name of the project file being used (not the path is extracted).</param>
        /// <param name="projectFileLastModified">The project file last modified time.</param>
        private void WriteHeader(StreamWriter sw, DateTime lastModified, string projectFile, DateTime projectFileLastModified)
        {
            string lastModifiedTimeString = GetTimeStampString(lastModified);
            string projectFileTimeString = GetTimeStampString(projectFileLastModified);

            // No LanguageMappingFile line is written. Its absence is what makes
            // LngUtf8AndLcdFormat.Open read the file back as UTF-8. The labels must match the
            // HEADER_* constants in LngFile.
            sw.WriteLine(";-----------------------------------------------------");
            sw.WriteLine(";File Last Modified: " + lastModifiedTimeString);
            sw.WriteLine(";Project File: " + Path.GetFileName(projectFile));
            sw.WriteLine(";Project Last Modified: " + projectFileTimeString);
            sw.WriteLine(";-----------------------------------------------------");
            sw.WriteLine(";");
            sw.WriteLine(";");
        }

        /// <summary>
        /// Writes the revision history to the passed in stream writer.
        /// </summary>
        /// <param name="sw">The stream writer.</param>
        /// <param name="revisionHistory">The revision history.</param>
        private void WriteRevisionHistory(StreamWriter sw, string revisionHistory)
        {
            string[] historyEntries = revisionHistory.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

            if (historyEntries.Length > 0)
            {
                foreach (string historyEntry in historyEntries)
                {
                    // Blank entries are dropped by the split. The "; " prefix is what marks each
                    // line as history when the file is read back.
                    sw.Write("; " + historyEntry.TrimEnd(new char[] { '\r', '\n' }) + "\r\n");
                }
            }
        }

        /// <summary>
        /// Writes the translations.
        /// </summary>
        /// <param name="sw">The stream writer.</param>
        /// <param name="translatedStrings">The translated strings.</param>
        private void WriteTranslations(StreamWriter sw, Dictionary<string, string> translatedStrings)
        {
            foreach (KeyValuePair<string, string> kvp in translatedStrings)
            {
                // Keys and values are written raw: tabs stay as tabs and inner quotes are kept as
                // they are. On reading, the greedy split at the last "\"=\"" decides where the key
                // ends.
                string formattedMapping = string.Format("\"{0}\"=\"{1}\"", kvp.Key, kvp.Value);
                sw.WriteLine(formattedMapping);
            }
        }
    }
}
