namespace Fenlelio.LanguageFile
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Container class for both UTF8 and LCD-encoded language properties file.
    /// </summary>
    public class LngUtf8AndLcdFormat
    {
        /// <summary>
        /// Constant defining the header text for the language mapping file.
        /// </summary>
        private const string HEADER_LANGUAGE_MAPPING = ";LanguageMappingFile: ";

        /// <summary>
        /// Filename for the language properties file.
        /// </summary>
        /// <seealso cref="FileName"/>
        private string m_FileName;
        
        /// <summary>
        /// Language properties container holding a UTF8 language properties file.
        /// </summary>
        /// <seealso cref="Properties"/>
        private LanguageFileProperties m_LanguageFileProperties;

        /// <summary>
        /// The language mapping instance for converting between a unicode and LCD-encoded byte format.
        /// </summary>
        /// <seealso cref="m_LngFileLcdWriter"/>
        private LanguageMapping m_LanguageMapping;

        /// <summary>
        /// UTF8-encoded reader/writer instance.
        /// </summary>
        /// <seealso cref="m_LngFileLcdWriter"/>
        private LngFileUtf8 m_LngFileUtf8ReaderWriter;

        /// <summary>
        /// Private field for holding the lcd writer.
        /// </summary>
        private ILngFileWriter m_LngFileLcdWriter;

        /// <summary>
        /// Gets or sets the name of the file.
        /// </summary>
        public string FileName
        {
            get
            {
                return m_FileName;
            }
            set
            {
                m_FileName = value;
            }
        }

        /// <summary>
        /// Gets the properties embedded within the underlying file.
        /// </summary>
        public LanguageFileProperties Properties
        {
            get
            {
                return m_LanguageFileProperties;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LngUtf8AndLcdFormat"/> class.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="languageFileProperties">The language file properties.</param>
        /// <param name="languageMapping">The language mapping to use.</param>
        private LngUtf8AndLcdFormat(string fileName, LanguageFileProperties languageFileProperties, LanguageMapping languageMapping)
        {
            m_FileName = fileName;
            m_LanguageFileProperties = languageFileProperties;
            m_LanguageMapping = languageMapping;
            // Both writers wrap the same LanguageFileProperties instance. Edits made through
            // Properties reach both formats, and a save through either one clears FileChanged.
            m_LngFileUtf8ReaderWriter = new LngFileUtf8(m_LanguageFileProperties);

            if (languageMapping != null)
            {
                m_LngFileLcdWriter = new LngFileForLcd(languageMapping, m_LanguageFileProperties);
            }
            else
            {
                // Without a mapping, SaveInRelayFormat writes UTF-8, the same as SaveUtf8.
                m_LngFileLcdWriter = new LngFileUtf8(m_LanguageFileProperties);
            }
        }

        /// <summary>
        /// Opens the specified language file.
        /// </summary>
        /// <param name="MappingPool">The mapping pool containing all Unicode to LCD-encoded lookup tables.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>LngUtf8AndLcdFormat instance caontaining the language file properties.</returns>
        public static LngUtf8AndLcdFormat Open(IMappingPool MappingPool, string fileName)
        {
            return LngUtf8AndLcdFormat.Open(MappingPool, fileName, string.Empty);
        }

        /// <summary>
        /// Opens the specified file, using a mapping of the specified name if possible.
        /// </summary>
        /// <param name="MappingPool">The mapping pool containing all Unicode to LCD-encoded lookup tables.</param>
        /// <param name="fileName">Name of the file to open.</param>
        /// <param name="mappingFile">Name of the mapping file.</param>
        /// <returns>LngUtf8AndLcdFormat instance.</returns>
        public static LngUtf8AndLcdFormat Open(IMappingPool MappingPool, string fileName, string mappingFile)
        {
            LngUtf8AndLcdFormat lngFileReaderWriter = null;
            LanguageFileProperties properties;
            ILngFileReader fileReader;
            LanguageMapping mapping = null;

            // Returns null when the file does not exist.
            if (File.Exists(fileName))
            {
                // This is a placeholder only; both readers replace it with a freshly parsed
                // instance during ReadLanguageFile.
                properties = new LanguageFileProperties(string.Empty, DateTime.Now, new Dictionary<string, string>(),DateTime.MinValue, string.Empty);
                fileReader = new LngFileUtf8(properties);
                string fileMapping;

                // A LanguageMappingFile header marks an LCD-encoded file. If the named table
                // cannot be loaded, the file is read as UTF-8 instead.
                if (LngUtf8AndLcdFormat.LanguageFileUsesLcdMappingFile(fileName, out fileMapping))
                {
                    mapping = LanguageMapping.GetLanguageMapping(MappingPool, mappingFile, fileMapping);
                  
                    if (mapping != null)
                    {
                        fileReader = new LngFileForLcd(mapping, properties);
                    }
                }

                // This mapping serves later relay-format saves and validation only; it does not
                // change how this file is read.
                if (mapping == null && !string.IsNullOrEmpty(mappingFile))
                {
                    mapping = MappingPool.LoadMappingFile(mappingFile);
                }

                // The validity result is not checked, so an instance is returned even when
                // timestamps or the project name were missing. The read must happen before
                // construction, because it replaces the Properties object that the constructor
                // captures.
                fileReader.ReadLanguageFile(fileName);
                lngFileReaderWriter = new LngUtf8AndLcdFormat(fileName, fileReader.Properties, mapping);
            }

            return lngFileReaderWriter;
        }

        /// <summary>
        /// Creates a fresh instance of a language properties file for editing.
        /// </summary>
        /// <param name="languageFileName">Name of the language file to open, including path.</param>
        /// <param name="projectLastModified">The project last modified.</param>
        /// <param name="projectFileName">Name of the project file.</param>
        /// <returns>LngUtf8AndLcdFormat instance.</returns>
        public static LngUtf8AndLcdFormat CreateBlank(string languageFileName, DateTime projectLastModified, string projectFileName)
        {
            return CreateBlank(languageFileName, projectLastModified, projectFileName, null);
        }

        /// <summary>
        /// Creates a fresh instance of a language properties file for editing with an associated language mapping.
        /// </summary>
        /// <param name="languageFileName">Name of the language file to open, including path.</param>
        /// <param name="projectLastModified">The project last modified.</param>
        /// <param name="projectFileName">Name of the project file.</param>
        /// <param name="languageMapping">The language mapping.</param>
        /// <returns>LngUtf8AndLcdFormat instance.</returns>
        public static LngUtf8AndLcdFormat CreateBlank(string languageFileName, DateTime projectLastModified, string projectFileName, LanguageMapping languageMapping)
        {
            Dictionary<string, string> translatedStrings = new Dictionary<string, string>();
            // LastModified starts at the current time, so a blank file is saved with a timestamp.
            // FileChanged starts false.
            LanguageFileProperties properties = new LanguageFileProperties(string.Empty, DateTime.Now, translatedStrings, projectLastModified, projectFileName);

            return new LngUtf8AndLcdFormat(languageFileName, properties, languageMapping);
        }

        /// <summary>
        /// Checks whether the Language file uses an <c>Language Mapping</c> and if so, gets the name of that mapping file.
        /// </summary>
        /// <param name="fileName">Name of the file to check - including path.</param>
        /// <param name="mappingName">The mapping name (only upon success).</param>
        /// <returns>true if found, false otherwise.</returns>
        private static bool LanguageFileUsesLcdMappingFile(string fileName, out string mappingName)
        {
            bool isMapping = false;
            mappingName = string.Empty;

            // File.ReadAllLines decodes as UTF-8, which is enough for the ASCII header. Scanning
            // stops at the first line without a leading ';'.
            foreach (string line in File.ReadAllLines(fileName))
            {
                if (!line.StartsWith(";"))
                {
                    break;
                }
                else if (line.StartsWith(HEADER_LANGUAGE_MAPPING))
                { 
                    // A header with nothing after the label still returns true, with an empty
                    // name. If the header appears twice, the later one wins.
                    isMapping = true;
                    
                    if (line.Length > HEADER_LANGUAGE_MAPPING.Length)
                    {
                        mappingName = line.Substring(HEADER_LANGUAGE_MAPPING.Length);
                    }
                }
            }

            return isMapping;
        }

        /// <summary>
        /// Saves the language file as a utf-8 encoded file.
        /// </summary>
        /// <returns>True if file was saved, false if there was an error.</returns> 
        /// <remarks>The <see cref="FileName"/> property is used for saving the file.</remarks>
        public bool SaveUtf8()
        {
            return this.SaveUtf8(m_FileName);
        }

        /// <summary>
        /// Saves the language file as a utf-8 encoded file in the specific filename.
        /// </summary>
        /// <param name="fileName">The name of the file to use when saving.</param>
        /// <returns>True if file was saved, false if there was an error.</returns>
        public bool SaveUtf8(string fileName)
        { 
            return m_LngFileUtf8ReaderWriter.WriteLanguageFile(fileName);
        }

        /// <summary>
        /// Saves the language file as a nominated language board output format.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>True if file was saved, false if there was an error.</returns>
        /// <remarks>This uses the <see cref="m_LngFileLcdWriter"/> to provide the output format. This is configured during the constructor
        /// logic based on the presence of a non-null <see cref="LanguageMapping"/> instance.</remarks>
        /// <seealso cref="LngUtf8AndLcdFormat(string, LanguageFileProperties, LanguageMapping)"/>
        public bool SaveInRelayFormat(string fileName)
        {
            return m_LngFileLcdWriter.WriteLanguageFile(fileName);
        }

        /// <summary>
        /// Gets the validated string - if the string provides valid displayable Language board characters the same string is returned.
        /// Otherwise the mapped character set string is returned.
        /// </summary>
        /// <param name="s">The string to validate.</param>
        /// <returns>validated string.</returns>
        public string GetValidatedString(string s)
        {
            string validatedString = s;

            if (m_LanguageMapping != null)
            {
                // With a mapping, characters missing from the table are dropped and remapped ones
                // are replaced. Without one, the string is returned unchanged.
                validatedString = m_LanguageMapping.ConvertUnicodeToMappedRelayString(s);
            }

            return validatedString;
        }

        /// <summary>
        /// Gets the validated character.
        /// </summary>
        /// <param name="c">The character to validate against the Language board character set.</param>
        /// <returns>validated character.</returns>
        public char GetValidatedCharacter(char c)
        {
            char validatedCharacter = c;

            if (m_LanguageMapping != null)
            {
                // Returns '\0' for a character the table cannot display.
                validatedCharacter = m_LanguageMapping.ConvertUnicodeToMappedRelayCharacter(c);
            }

            return validatedCharacter;
        }
    }
}
