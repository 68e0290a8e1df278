/*
 * Drives language-file editing for one device session: it loads the device's project file,
 * resolves a character mapping, and opens or creates the relay language file through an
 * LngFileForLcd writer that holds the translations. The constructor sets this up in a fixed order.
 * Later calls read and change translations through Properties and Translations and persist them
 * with Save. Mapping resolution falls back from an explicit file to a recorded name, then to the
 * pool in the mapping directory, then to the default mapping, and throws FileNotFoundException
 * when none loads. The language name and the support switch live in a separate configuration file
 * written by SaveLanguageConfigurationFile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace Fenlelio.LanguageFile
{
    public class RdmLanguageMode : ILanguageMode
    {
        private const string LANGUAGE_FILE_EXTENSION = ".lng";
        /// <summary>
        /// Regex fragments for one position of a name prefix: a single digit or letter, or a
        /// bracketed range such as [0-9] or [a-z-] standing for that position;
        /// RemovePossibleMLFBPrefixFromMappingName combines them.
        /// </summary>
        private const string defNumberInMLFBString = @"([0-9]|\[[0-9-]+\])";
        private const string defLetterInMLFBString = @"([a-z]|\[[a-z-]+\])";

        /// <summary>
        /// Set in both constructor paths, either from an existing language file or by
        /// RecreateLanguageFileFromDeviceFolder; Translations and Properties read through it.
        /// </summary>
        private LngFileForLcd m_LngWriter;

        private string m_LanguageFileName;
        private LanguageMapping m_LanguageMapping;
        private RlpFile m_RlpFile;
        private string m_FolderToSaveUserLanguageFile;
        private DelegateWriteLog m_WriteLogDelegate;
        private LanguageFileConfiguration m_LanguageFileConfig;
        private string m_ApplicationTitle;

        private IMappingPool m_MapPool;
        private string m_DefaultMappingFile;
        private string m_MappingDirectory;

        public IMappingPool MappingPool { get => m_MapPool; }

        public string[] MeterLines { get { return m_RlpFile.MeterLines; } }
        public string[] SettingLines { get { return m_RlpFile.SettingLines; } }
        public string Filename { get { return m_LanguageFileName; } set { m_LanguageFileName = value; } }
        public bool EnableLanguageSupport { get { return !m_LanguageFileConfig.RemoveLanguageFileSupport; } set { m_LanguageFileConfig.RemoveLanguageFileSupport = !value; } }
        public string LanguageName { get { return m_LanguageFileConfig.LanguageName; } set { m_LanguageFileConfig.LanguageName = value; } }

        public string RelayLanguageFileFolder { get { return m_FolderToSaveUserLanguageFile; } set { m_FolderToSaveUserLanguageFile = value; ; } }
        public string FullPathRelayLanguageFile
        {
            get
            {
                // The language name gets the .lng extension in place of any it has and is placed
                // in the device folder, so a name German gives German.lng in that folder.
                string filename = Path.ChangeExtension(LanguageName, LANGUAGE_FILE_EXTENSION);
                return Path.Combine(m_FolderToSaveUserLanguageFile, filename);
            }
        }

        public Dictionary<string, string> Translations
        {
            get { return m_LngWriter.Properties.Translations; }
            set { m_LngWriter.Properties.Translations = value; }
        }

        public LanguageFileProperties Properties { get { return m_LngWriter.Properties; } }

        public DelegateWriteLog WriteLog { get { return m_WriteLogDelegate; } set { m_WriteLogDelegate = value; } }

        public string Title { get { return m_ApplicationTitle; } }
        public bool ShowLanguageNameToolbar { get { return true; } }

        public RdmLanguageMode(ISessionProperties launchProperties, string LanguageSubfolder, string LanguageFileConfigurationFile, string MappingDirectory, string DefaultMappingFile)
        {
            string SuggestedLanguageName = string.Empty;

            // Loaded first because MeterLines, SettingLines and the base properties for a new
            // language file all come from it.
            m_RlpFile = RlpFile.Load(launchProperties.RlpFile, null);
            m_FolderToSaveUserLanguageFile = launchProperties.DeviceFolder;
            m_ApplicationTitle = launchProperties.Title;
            m_LanguageFileName = launchProperties.LanguageFile;

            m_MappingDirectory = MappingDirectory;
            m_DefaultMappingFile = DefaultMappingFile;

            // The pool must exist and the mapping directory and default name must be set before
            // GetLanguageMapping runs, because its fallbacks read all three.
            m_MapPool = new MappingFileDir(m_MappingDirectory);
            m_LanguageMapping = GetLanguageMapping(launchProperties.MappingFile, launchProperties.RlpFile);

            // An existing language file is read with the mapping recorded in it; otherwise its
            // folder is created if needed and the file is rebuilt from the project's translations.
            if (File.Exists(launchProperties.LanguageFile))
            {
                LanguageFileProperties properties = ReadExistingLanguageFile(launchProperties.MappingFile, launchProperties.LanguageFile, m_RlpFile.Properties);
                m_LngWriter = new LngFileForLcd(m_LanguageMapping, properties);
            }
            else
            {
                string folder = Path.GetDirectoryName(m_LanguageFileName);
                if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                    Directory.CreateDirectory(folder);

                SuggestedLanguageName = RecreateLanguageFileFromDeviceFolder(launchProperties);
            }
            // The configuration is read after the language file is set up, and a name suggested by
            // a .lng file found in the device folder replaces the configured language name.
            string filename = Path.Combine(LanguageSubfolder, LanguageFileConfigurationFile);
            m_LanguageFileConfig = new LanguageFileConfiguration(filename);

            if (!string.IsNullOrEmpty(SuggestedLanguageName))
                m_LanguageFileConfig.LanguageName = SuggestedLanguageName;

            EnableLanguageSupport = !m_LanguageFileConfig.RemoveLanguageFileSupport;
        }

        private string RecreateLanguageFileFromDeviceFolder(ISessionProperties launchProperties)
        {
            string suggestedLanguageName = string.Empty;
            m_LngWriter = new LngFileForLcd(m_LanguageMapping, m_RlpFile.Properties);
            // A .lng file in the device folder is taken over only when it is the only one there;
            // with none or several, the new file starts from the project's translations alone and
            // no name is suggested.
            string[] lngFilesInCurrentDeviceFolder = Directory.GetFiles(launchProperties.DeviceFolder, $"*{LANGUAGE_FILE_EXTENSION}");
            if (lngFilesInCurrentDeviceFolder.Length == 1)
            {
                m_LngWriter.ReadLanguageFile(lngFilesInCurrentDeviceFolder[0]);
                suggestedLanguageName = Path.GetFileNameWithoutExtension(lngFilesInCurrentDeviceFolder[0]);
            }
            // Written at once in every case, so a later Save(false) finds the file already
            // present.
            m_LngWriter.WriteLanguageFile(m_LanguageFileName);
            return suggestedLanguageName;
        }

        public bool Save()
        {
            return Save(false);
        }

        public bool Save(bool forceSave)
        {
            bool result = false;

            // The non-short-circuit | evaluates all three tests; the file is written when forced,
            // when it does not exist yet, or when the properties report a change, and result then
            // comes from WriteLanguageFile.
            if (forceSave | !File.Exists(m_LanguageFileName) | m_LngWriter.Properties.FileChanged)
                result = m_LngWriter.WriteLanguageFile(m_LanguageFileName);

            if(result)
                WriteEntryToLog(string.Format("Saved relay language file {0} to {1}", Path.GetFileName(m_LanguageFileName), m_LanguageFileName));
            else
                WriteEntryToLog(string.Format("Error saving relay language file {0} to {1}", Path.GetFileName(m_LanguageFileName), m_LanguageFileName));

            return result;
        }

        /// <summary>
        /// Converts text into the relay's character set through the mapping; the input comes back
        /// unchanged when no mapping is held.
        /// </summary>
        public string GetValidatedString(string s)
        {
            string validatedString = s;
            if(m_LanguageMapping != null)
            {
                validatedString = m_LanguageMapping.ConvertUnicodeToMappedRelayString(s);
            }
            return validatedString;
        }

        public void WriteEntryToLog(string message)
        {
            if (WriteLog != null)
                WriteLog(message);
        }

        public Dictionary<string, string> GetStringsAvailableForTranslation()
        {
            return m_RlpFile.LoadedStringTranslations;
        }

        public ResultMessage SaveLanguageConfigurationFile()
        {
            return m_LanguageFileConfig.Save();
        }

        /// <summary>
        /// Resolves the session mapping in this order: the file given on the command line, else the
        /// one named in the project file header; that path is loaded directly if it exists, then by
        /// bare file name from the pool, then the default from the pool. For example, a header path
        /// ending in X.xml that is missing on disk is tried as X.xml in the mapping directory.
        /// </summary>
        private LanguageMapping GetLanguageMapping(string mappingFileFromCommandLine, string rlpFile)
        {
            LanguageMapping mapping = null;

            string mappingFile = mappingFileFromCommandLine;
            if (string.IsNullOrEmpty(mappingFile))
                mappingFile = RlpFile.GetMappingFileUsedByProject(rlpFile);

            if (File.Exists(mappingFile))
                mapping = new LanguageMapping(mappingFile);

            if (mapping == null)
                mapping = m_MapPool.LoadMappingFile(Path.GetFileName(mappingFile));

            if (mapping == null)
                mapping = m_MapPool.LoadMappingFile(m_DefaultMappingFile);

            if (mapping == null)
            {
                // With no name from either source only the default was tried, so the message names
                // the default file in the mapping directory.
                if (string.IsNullOrEmpty(mappingFile))
                {
                    string defaultMapDataFile = Path.Combine(m_MappingDirectory, m_DefaultMappingFile);
                    string filename = Path.GetFileName(defaultMapDataFile);
                    string directory = Path.GetDirectoryName(defaultMapDataFile);
                    throw new FileNotFoundException(string.Format("The default mapping file '{0}' was not found in '{1}'", filename, directory), defaultMapDataFile);
                }
                else
                {
                    string MAP_DATA_FILE_PATH = Path.Combine(m_MappingDirectory, mappingFile);
                    string filename = Path.GetFileName(MAP_DATA_FILE_PATH);
                    string directory = Path.GetDirectoryName(MAP_DATA_FILE_PATH);
                    throw new FileNotFoundException(string.Format("The mapping file '{0}' was not found in '{1}'", filename, directory), MAP_DATA_FILE_PATH);
                }
            }

            return mapping;
        }

        private LanguageFileProperties ReadExistingLanguageFile(string explicitMappingFile, string languageFileName, LanguageFileProperties properties)
        {
            // The mapping name recorded in the existing language file, with any prefix matched by
            // RemovePossibleMLFBPrefixFromMappingName removed.
            string mappingFile = RemovePossibleMLFBPrefixFromMappingName(LngFileForLcd.GetLanguageMapping(languageFileName));
            LanguageFileProperties newProperties;

            LanguageMapping mapping = null;
            // The explicit mapping file is used only when it names the same mapping as the file
            // and exists on disk; otherwise the recorded name, then the default, are loaded from
            // the pool.
            if (IsSameMappingName(explicitMappingFile, mappingFile) && File.Exists(explicitMappingFile))
                mapping = new LanguageMapping(explicitMappingFile);
            else
            {
                mapping = MappingPool.LoadMappingFile(mappingFile);
                if (mapping == null)
                    mapping = MappingPool.LoadMappingFile(m_DefaultMappingFile);
            }

            if(mapping != null)
            {
                // Reading starts from the project file's properties, and the reader's Properties
                // after ReadLanguageFile are returned.
                LngFileForLcd lngFile = new LngFileForLcd(mapping, properties);
                lngFile.ReadLanguageFile(languageFileName);
                newProperties = lngFile.Properties;
            }
            else
            {
                if (string.IsNullOrEmpty(mappingFile))
                {
                    string defaultMapDataFile = Path.Combine(m_MappingDirectory, m_DefaultMappingFile);
                    string filename = Path.GetFileName(defaultMapDataFile);
                    string directory = Path.GetDirectoryName(defaultMapDataFile);
                    throw new FileNotFoundException(string.Format("The default mapping file '{0}' was not found in '{1}'", filename, directory), defaultMapDataFile);
                }
                else
                {
                    string MAP_DATA_FILE_PATH = Path.Combine(m_MappingDirectory, mappingFile);
                    string filename = Path.GetFileName(MAP_DATA_FILE_PATH);
                    string directory = Path.GetDirectoryName(MAP_DATA_FILE_PATH);
                    throw new FileNotFoundException(string.Format("The mapping file '{0}' was not found in '{1}'", filename, directory), MAP_DATA_FILE_PATH);
                }
            }
            return newProperties;
        }

        /// <summary>
        /// Compares file names only, case-insensitively and after stripping the prefix, so a full
        /// path ending in MAP.XML matches 1ab2345-6cd78-9ef0_Map.xml.
        /// </summary>
        private static bool IsSameMappingName(string MappingNameOrPath1, string MappingNameOrPath2)
        {
            MappingNameOrPath1 = Path.GetFileName(MappingNameOrPath1);
            MappingNameOrPath2 = Path.GetFileName(MappingNameOrPath2);
            MappingNameOrPath1 = RemovePossibleMLFBPrefixFromMappingName(MappingNameOrPath1);
            MappingNameOrPath2 = RemovePossibleMLFBPrefixFromMappingName(MappingNameOrPath2);
            return string.Compare(MappingNameOrPath1, MappingNameOrPath2, true) == 0;
        }

        private static string RemovePossibleMLFBPrefixFromMappingName(string MappingNameOrPath)
        {
            // Anchored at the start: digit, two letters, four digits, hyphen, digit, two letters,
            // two digits, hyphen, digit, two letters, digit, underscore, with each position also
            // accepting a bracketed range; IgnoreCase admits upper-case letters. For example
            // 1ab2345-6cd78-9ef0_Map.xml becomes Map.xml, and a name without the prefix comes back
            // unchanged.
            string pattern = string.Format(@"^{0}{1}{1}{0}{0}{0}{0}-{0}{1}{1}{0}{0}-{0}{1}{1}{0}_", defNumberInMLFBString, defLetterInMLFBString);
            Regex regExObject = new Regex(pattern, RegexOptions.IgnoreCase);
            return regExObject.Replace(MappingNameOrPath, string.Empty);
        }
    }

}
