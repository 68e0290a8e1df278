namespace Fenlelio.LanguageFile
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// LCD-encoded version of the language properties file. This format is still used by the relays.
    /// </summary>
    public class LngFileForLcd : LngFile, ILngFileWriter, ILngFileReader
    {
        /// <summary>
        /// Constant defining the header text for the language mapping file.
        /// </summary>
        private const string HEADER_MAPPING_FILE = ";LanguageMappingFile: ";

        /// <summary>
        /// Constant defining the header text for the language mapping version.
        /// </summary>
        private const string HEADER_MAPPING_VERSION = ";LanguageMappingVersion: ";

        /// <summary>
        /// The properties for the file.
        /// </summary>
        /// <seealso cref="Properties"/>
        private LanguageFileProperties m_Properties;
        
        /// <summary>
        /// The language mapping for converting between Unicode characters and LCD-encoded data bytes.
        /// </summary>
        private LanguageMapping m_LanguageMapping;

        /// <summary>
        /// Initializes a new instance of the <see cref="LngFileForLcd"/> class.
        /// </summary>
        /// <param name="mapping">The mapping used for converting between unicode characters and lcd encoded data bytes.</param>
        /// <param name="properties">The <see cref="LanguageFileProperties"/> in use.</param>
        public LngFileForLcd(LanguageMapping mapping, LanguageFileProperties properties)
        {
            m_LanguageMapping = mapping;
            m_Properties = properties;
        }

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
        /// Writes the language file.
        /// </summary>
        /// <param name="fileName">Name of the file to write out.</param>
        /// <returns>true if the file was written successfully, false otherwise.</returns>
        public bool WriteLanguageFile(string fileName)
        {
            bool success = false;

            string directory = Path.GetDirectoryName(fileName);

            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            { 
                Directory.CreateDirectory(directory);
            }

            // FileMode.Create truncates an existing file. Any write exception propagates, so the
            // method returns true or throws, and FileChanged stays set after a failure.
            using (BinaryWriter fileWriter = new BinaryWriter(File.Open(fileName, FileMode.Create)))
            {
                WriteHeader(fileWriter, this.Properties.LastModified, this.Properties.ProjectFileName, this.Properties.ProjectLastModified);
                WriteRevisionHistory(fileWriter, this.Properties.RevisionHistory);
                WriteTranslations(fileWriter, this.Properties.Translations, m_LanguageMapping);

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
        /// <returns>true if the file was read successfully, false otherwise. (Needs to at least populate the language data).</returns>
        public bool ReadLanguageFile(string fileName)
        {
            bool isValidFile = false;

            if(File.Exists(fileName))
            {
                byte[] allFileBytes = File.ReadAllBytes(fileName);
                // The whole file, ASCII header included, is decoded through the mapping table. The
                // header characters (letters, digits, ';', ':', '-' and space) must therefore be
                // in the table, or those lines decode to '?' and are not recognised. Splitting on
                // both CR and LF with empty entries removed treats CRLF as one break and drops
                // blank lines.
                string[] input = m_LanguageMapping.GetStringFromLcdBytes(allFileBytes, '?').Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // This replaces m_Properties with a new instance, so the one passed to the
                // constructor is no longer held here.
                m_Properties = this.ProcessLanguageFileStrings(input);

                // A file counts as valid only if both timestamps and the project file name were
                // read back.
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
        /// Attempts to get the name of the mapping file stored within the language properties file.
        /// </summary>
        /// <param name="languageFileName">Name of the language file to look at.</param>
        /// <returns>Name of the language file specified within the file itself, or string.Empty if the value could not be found.</returns>
        public static string GetLanguageMapping(string languageFileName)
        {
            string mappingFileName = string.Empty;
            string version = string.Empty;

            if (System.IO.File.Exists(languageFileName))
            {
                try
                {
                    // Encoding.Default is the system ANSI code page. Only the ASCII header lines
                    // matter, and reading stops at the first line not starting with ';'.
                    using (TextReader fileReader = new StreamReader(File.OpenRead(languageFileName), Encoding.Default))
                    {
                        string line;
                        while ((line = fileReader.ReadLine()) != null) // Read from the file (one line at a time).
                        {
                            if (line.StartsWith(HEADER_MAPPING_FILE))
                            {
                                mappingFileName = GetHeaderValue(line);
                            }
                            else if (line.StartsWith(HEADER_MAPPING_VERSION))
                            {
                                version = GetHeaderValue(line);
                            }
                            else if (!line.StartsWith(";")) // if the line is part of the source/original unicode file, do not process the rest of the file.
                            {
                                break;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Read errors go only to the console, and string.Empty is returned.
                    System.Console.WriteLine(e.Message);
                }
            }

            return mappingFileName;
        }

        /// <summary>
        /// Writes the header to the file.
        /// </summary>
        /// <param name="bw">The binary output writer to use for writing lcd and ascii encoded data.</param>
        /// <param name="lastModified">The last modified time.</param>
        /// <param name="projectFile">The name of the project file.</param>
        /// <param name="projectFileLastModified">The project file last modified time.</param>
        private void WriteHeader(BinaryWriter bw, DateTime lastModified, string projectFile, DateTime projectFileLastModified)
        {
            string lastModifiedTimeString = GetTimeStampString(lastModified);
            string projectFileTimeString = GetTimeStampString(projectFileLastModified);

            // Header text is written as ASCII, so non-ASCII characters in the mapping or project
            // file name become '?'. The header must come first, because GetLanguageMapping and
            // LngUtf8AndLcdFormat stop scanning at the first line without a leading ';'.
            bw.Write(Encoding.ASCII.GetBytes(";-----------------------------------------------------\r\n"));
            bw.Write(Encoding.ASCII.GetBytes(HEADER_MAPPING_FILE + m_LanguageMapping.MappingFileName + "\r\n"));
            bw.Write(Encoding.ASCII.GetBytes(HEADER_MAPPING_VERSION + m_LanguageMapping.Version + "\r\n"));
            // These labels must match the HEADER_* constants in LngFile exactly, with no space
            // after ';'. Otherwise ProcessLanguageFileStrings will not read them back, and will
            // not mistake them for history.
            bw.Write(Encoding.ASCII.GetBytes(";File Last Modified: " + lastModifiedTimeString + "\r\n"));
            bw.Write(Encoding.ASCII.GetBytes(";Project File: " + Path.GetFileName(projectFile) + "\r\n"));
            bw.Write(Encoding.ASCII.GetBytes(";Project Last Modified: " + projectFileTimeString + "\r\n"));
            
            bw.Write(Encoding.ASCII.GetBytes(";-----------------------------------------------------\r\n"));
            bw.Write(Encoding.ASCII.GetBytes(";\r\n"));
            bw.Write(Encoding.ASCII.GetBytes(";\r\n"));
        }

        /// <summary>
        /// Writes the revision history to the lcd-encoded stream.
        /// </summary>
        /// <param name="bw">The output stream to use for writing processed bytes.</param>
        /// <param name="revisionHistory">The revision history.</param>
        private void WriteRevisionHistory(BinaryWriter bw, string revisionHistory)
        {
            byte charIfNotPresent = Convert.ToByte('?');
            byte[] formatting = Encoding.ASCII.GetBytes("; ");
            byte[] newLine = Encoding.ASCII.GetBytes("\r\n");

            // The split drops blank history lines and the trim removes CR left from CRLF. Each
            // entry becomes one line with the "; " prefix, which marks it as history on reading.
            foreach (string historyEntry in revisionHistory.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string unicodeString = historyEntry.TrimEnd(new char[] { '\r', '\n' });
                // Characters missing from the table are written as the byte for '?', which is
                // 0x3F.
                byte[] lcdString = m_LanguageMapping.GetLcdStringFromUnicodeString(unicodeString, charIfNotPresent);

                bw.Write(formatting);
                bw.Write(lcdString);
                bw.Write(newLine);
            }
        }

        /// <summary>
        /// Writes the translations to the lcd-encoded output stream.
        /// </summary>
        /// <param name="bw">Output stream to use for writing bytes.</param>
        /// <param name="translatedStrings">The collection of translations where the key is the source string and the value is the hex string to translate to.</param>
        /// <param name="mapping">The language mapping to use for converting the translated strings into lcd-encoded data.</param>
        private void WriteTranslations(BinaryWriter bw, Dictionary<string, string> translatedStrings, LanguageMapping mapping)
        {
            byte charIfNotPresent = Convert.ToByte('?');
            byte[] formatting = Encoding.ASCII.GetBytes("\"=\"");
            byte[] newLine = Encoding.ASCII.GetBytes("\"\r\n");

            foreach (KeyValuePair<string, string> kvp in translatedStrings)
            {
                byte[] sourceString = mapping.GetLcdStringFromUnicodeString(kvp.Key, charIfNotPresent);
                byte[] destString = mapping.GetLcdStringFromUnicodeString(kvp.Value, charIfNotPresent);

                // BinaryWriter.Write(char) encodes with the writer's default UTF-8 encoding,
                // giving the single byte 0x22. Quotes inside keys or values are written as they
                // are; on reading, the greedy split at the last "\"=\"" decides where the key
                // ends.
                bw.Write('\"');
                bw.Write(sourceString);
                bw.Write(formatting);
                bw.Write(destString);
                bw.Write(newLine);
            }
        }

        /// <summary>
        /// Gets the header value from the specified string (assuming the string is on the format 'header desc: data' and there is only
        /// one ": " contained within the string (used for extracting the content from the mapping file header description).
        /// </summary>
        /// <param name="s">The line of text to extract the value (and remove the descriptive text) from.</param>
        /// <returns>value of the line passed in (assuming it followed the format above), or string.empty if this not valid.</returns>
        private static string GetHeaderValue(string s)
        {
            string goodMatch = string.Empty;

            // The greedy ".+" makes the value whatever follows the last ": ". For example,
            // ";LanguageMappingFile: table.xml" gives "table.xml". With no match, group 1 is empty
            // and string.Empty is returned.
            Match m = Regex.Match(s, ".+: (.+)");

            if (m.Groups.Count == 2)
            {
                goodMatch = m.Groups[1].Value.Trim();
            }

            return goodMatch;
        }
    }
}
