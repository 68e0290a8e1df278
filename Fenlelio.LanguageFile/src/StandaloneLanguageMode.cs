/*
 * Runs a language session directly on one project file. The constructor resolves a character
 * mapping, loads the project with it, and builds an LCD language-file writer that shares the
 * loaded project's properties. Most members pass straight through to that loaded project, so they
 * work only after construction succeeds. Save writes the project first and writes the language
 * file only if that succeeds, reporting each outcome through the optional WriteLog callback.
 * GetValidatedString converts text through the same mapping that was used for loading.
 */
using System.Collections.Generic;
using System.IO;

namespace Fenlelio.LanguageFile
{
    public class StandaloneLanguageMode : ILanguageMode
    {
        /// <summary>
        /// Extension forced onto LanguageName when building the output path.
        /// </summary>
        private const string LANGUAGE_FILE_EXTENSION = ".lng";

        private RlpFile m_RlpFile;
        private LngFileForLcd m_LngWriter;
        private bool m_EnableLanguageSupport;
        private string m_LanguageName;
        /// <summary>
        /// Output folder for the language file; it starts as the project file's directory.
        /// </summary>
        private string m_FolderToSaveUserLanguageFile;
        private DelegateWriteLog m_WriteLogDelegate;
        private string m_ApplicationTitle;
        /// <summary>
        /// This mapping is shared by the loaded project, the writer and GetValidatedString, so all
        /// three use the same character conversion.
        /// </summary>
        private LanguageMapping m_LanguageMapping;
        private IMappingPool m_MapPool;
        private string m_DefaultMappingFile;
        private string m_MappingDirectory;

        public IMappingPool MappingPool => m_MapPool;

        public string[] MeterLines => m_RlpFile.MeterLines;

        public string[] SettingLines => m_RlpFile.SettingLines;

        public string Filename
        {
            get => m_RlpFile.Properties.ProjectFileName;

            set => m_RlpFile.Properties.ProjectFileName = value;
        }

        public bool EnableLanguageSupport
        {
            get => m_EnableLanguageSupport;

            set => m_EnableLanguageSupport = value;
        }

        public string LanguageName
        {
            get => m_LanguageName;

            set => m_LanguageName = value;
        }

        public string RelayLanguageFileFolder
        {
            get => m_FolderToSaveUserLanguageFile;

            set => m_FolderToSaveUserLanguageFile = value;
        }


        /// <summary>
        /// ChangeExtension replaces any existing extension, so LanguageName "Demo.v2" with folder
        /// "out" gives "out/Demo.lng".
        /// </summary>
        public string FullPathRelayLanguageFile
        {
            get
            {
                string filename = Path.ChangeExtension(LanguageName, LANGUAGE_FILE_EXTENSION);
                return Path.Combine(m_FolderToSaveUserLanguageFile, filename);
            }
        }

        public Dictionary<string, string> Translations
        {
            get => m_RlpFile.Properties.Translations;

            set => m_RlpFile.Properties.Translations = value;
        }

        public LanguageFileProperties Properties => m_RlpFile.Properties;

        public DelegateWriteLog WriteLog
        {
            get => m_WriteLogDelegate;

            set => m_WriteLogDelegate = value;
        }

        public string Title => m_ApplicationTitle;

        public bool ShowLanguageNameToolbar => false;

        /// <summary>
        /// Order matters: the mapping must be resolved before RlpFile.Load, and the writer needs
        /// the loaded properties. For "proj/Demo.rlp" the folder becomes "proj", LanguageName
        /// becomes "Demo" and Title is the full path. A FileNotFoundException from
        /// GetLanguageMapping stops construction.
        /// </summary>
        public StandaloneLanguageMode(string rlpFile, string MappingDirectory, string DefaultMappingFile)
        {
            m_MappingDirectory = MappingDirectory;
            m_DefaultMappingFile = DefaultMappingFile;
            m_EnableLanguageSupport = true;
            m_FolderToSaveUserLanguageFile = Path.GetDirectoryName(rlpFile);
            m_LanguageName = Path.GetFileNameWithoutExtension(rlpFile);
            m_ApplicationTitle = rlpFile;

            m_LanguageMapping = GetLanguageMapping(rlpFile);
            m_RlpFile = RlpFile.Load(rlpFile, m_LanguageMapping);

            m_LngWriter = new LngFileForLcd(m_LanguageMapping, m_RlpFile.Properties);

            // This pool is a separate instance from the one GetLanguageMapping creates, and it is
            // only exposed through MappingPool.
            m_MapPool = new MappingFileDir(MappingDirectory);
        }

        public bool Save()
        {
            return Save(false);
        }

        /// <summary>
        /// Returns true only when both the project and the language file were written. It also
        /// returns false when nothing needed saving, meaning the project is unchanged and both
        /// files already exist.
        /// </summary>
        public bool Save(bool forceSave)
        {
            bool success = false;
            string fullPathLanguageFile = FullPathRelayLanguageFile;

            // If either file is missing, saving is forced so that a deleted output is recreated
            // even when there are no edits.
            if (!File.Exists(m_RlpFile.Properties.ProjectFileName) || !File.Exists(fullPathLanguageFile))
            {
                forceSave = true;
            }

            if (forceSave || m_RlpFile.Properties.FileChanged)
            {
                if (m_RlpFile.Save())
                {
                    WriteEntryToLog(string.Format("Saved language project {0} to {1}.", Path.GetFileName(m_RlpFile.Properties.ProjectFileName), m_RlpFile.Properties.ProjectFileName));

                    // The language file is attempted only after the project saved, so a project
                    // failure never produces a language file from unsaved state.
                    success = m_LngWriter.WriteLanguageFile(fullPathLanguageFile);
                    if (success)
                    {
                        WriteEntryToLog(string.Format("Saved language file {0} to {1}.", Path.GetFileName(fullPathLanguageFile), fullPathLanguageFile));
                    }
                    else
                    {
                        WriteEntryToLog(string.Format("Error saving language file {0}.", fullPathLanguageFile));
                    }
                }
                else
                {
                    WriteEntryToLog(string.Format("Error saving language project {0}.", m_RlpFile.Properties.ProjectFileName));
                }
            }

            return success;
        }

        public string GetValidatedString(string s)
        {
            // Converts Unicode text into the relay's mapped form using the mapping chosen at
            // construction.
            return m_LanguageMapping.ConvertUnicodeToMappedRelayString(s);
        }

        /// <summary>
        /// Does nothing when no callback is attached, so callers can log without a null check.
        /// </summary>
        public void WriteEntryToLog(string message)
        {
            if (WriteLog != null)
            {
                WriteLog(message);
            }
        }

        public Dictionary<string, string> GetStringsAvailableForTranslation()
        {
            return m_RlpFile.LoadedStringTranslations;
        }

        /// <summary>
        /// Tries the mapping named inside the project first and falls back to the default mapping
        /// file. If neither loads, it throws. The message names the project's mapping when the
        /// project specified one, even though the default was also tried.
        /// </summary>
        private LanguageMapping GetLanguageMapping(string rlpFile)
        {
            IMappingPool mapPool = new MappingFileDir(m_MappingDirectory);
            LanguageMapping mapping = null;

            // Load the preferred mapping file first.
            string mappingUsedByRlpFile = RlpFile.GetMappingFileUsedByProject(rlpFile);
            if (!string.IsNullOrEmpty(mappingUsedByRlpFile))
            {
                mapping = mapPool.LoadMappingFile(mappingUsedByRlpFile);
            }

            // Load the default mapping file, if we couldn't load the preferred mapping.
            if (mapping == null)
            {
                mapping = mapPool.LoadMappingFile(m_DefaultMappingFile);
            }

            // Throw an error if no mapping file can be loaded.
            if (mapping == null)
            {
                if (string.IsNullOrEmpty(mappingUsedByRlpFile))
                {
                    // Combine followed by a split reports the name and folder separately, which
                    // also handles a default name that carries its own subfolder.
                    string fullpath = Path.Combine(m_MappingDirectory, m_DefaultMappingFile);
                    string filename = Path.GetFileName(fullpath);
                    string directory = Path.GetDirectoryName(fullpath);
                    throw new FileNotFoundException(string.Format("The default mapping file '{0}' was not found in '{1}'", filename, directory), fullpath);
                }
                else
                {
                    string fullpath = Path.Combine(m_MappingDirectory, mappingUsedByRlpFile);
                    string filename = Path.GetFileName(fullpath);
                    string directory = Path.GetDirectoryName(fullpath);
                    throw new FileNotFoundException(string.Format("The mapping file '{0}' was not found in '{1}'", filename, directory), fullpath);
                }
            }

            return mapping;
        }
    }
}
