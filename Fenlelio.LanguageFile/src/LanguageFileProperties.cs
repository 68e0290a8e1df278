namespace Fenlelio.LanguageFile
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Container class for all the properties contained within a language properties file.
    /// </summary>
    public class LanguageFileProperties
    {
        /// <summary>
        /// Private field containing a history of changes.
        /// </summary>
        /// <seealso cref="RevisionHistory"/>
        private string m_RevisionHistory;

        /// <summary>
        /// Private field containing the last modified time.
        /// </summary>
        private DateTime m_FileLastModifiedTime;

        /// <summary>
        /// Private field containing the project file name.
        /// </summary>
        /// <seealso cref="ProjectFileName"/>
        private string m_ProjectFileName;

        /// <summary>
        /// Private field containing the last modified time of the project.
        /// </summary>
        private DateTime m_ProjectFileLastModifiedTime;

        /// <summary>
        /// Private field containing the translated strings.
        /// </summary>
        /// <seealso cref="Translations"/>
        private Dictionary<string, string> m_Translations;

        /// <summary>
        /// Private field for indicating the properties have changed (since the last save).
        /// </summary>
        private bool m_FileChanged;
        
        /// <summary>
        /// Gets or sets the revision history.
        /// </summary>
        /// <remarks>This value is saved as is in the "; Comment" added into the language properties file. Carriage return/line feed characters
        /// are permitted.</remarks>
        public string RevisionHistory
        {
            get
            {
                return m_RevisionHistory;
            }
            set
            {
                // Only an actual change, compared as strings, marks the file changed and stamps
                // LastModified with local time. Assigning the same text leaves both untouched.
                if (m_RevisionHistory != value)
                {
                    m_FileChanged = true;
                    m_FileLastModifiedTime = DateTime.Now;
                }
                m_RevisionHistory = value;
            }
        }

        /// <summary>
        /// Gets the last modified time of this properties file.
        /// </summary>
        public DateTime LastModified
        {
            get
            {
                return m_FileLastModifiedTime;
            }
        }

        /// <summary>
        /// Gets the last modified time of the project file used to source the translations.
        /// </summary>
        public DateTime ProjectLastModified
        {
            get
            {
                return m_ProjectFileLastModifiedTime;
            }
        }

        /// <summary>
        /// Gets or sets the project file name.
        /// </summary>
        public string ProjectFileName
        {
            get
            {
                return m_ProjectFileName;
            }
            // Unlike RevisionHistory and Translations, any assignment marks the file changed, even
            // one with the same name, and LastModified is not updated.
            set
            {
                m_ProjectFileName = value;
                m_FileChanged = true;
            }
        }

        /// <summary>
        /// Gets or sets the list of translations.
        /// </summary>
        /// <remarks>The key is the original data from the file, and the value is the translated.</remarks>
        public Dictionary<string, string> Translations
        {
            get
            {
                return m_Translations;
            }
            set
            {
                // The comparison is by content, not reference, so a new dictionary with the same
                // pairs does not mark the file changed. Edits made in place on the dictionary
                // returned by the getter never pass through here and never set FileChanged.
                if(TranslationsDiffer(m_Translations, value))
                {
                    m_FileChanged = true;
                    m_FileLastModifiedTime = DateTime.Now;
                }

                m_Translations = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the file changed.
        /// </summary>
        /// <remarks>This value is set to True if the revision history or translations are modified, and reset to False when this
        /// file has been saved.</remarks>
        public bool FileChanged
        {
            get
            {
                return m_FileChanged;
            }
            // Both writers set this to false only after every section of a save has been written.
            set
            {
                m_FileChanged = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageFileProperties"/> class.
        /// </summary>
        /// <param name="revisionHistory">The revision history.</param>
        /// <param name="lastModified">Last modified time of this file.</param>
        /// <param name="translations">The list of translations.</param>
        /// <param name="projectLastModified">The project file last modified time.</param>
        /// <param name="projectFileName">Name of the project file.</param>
        public LanguageFileProperties(string revisionHistory, DateTime lastModified, Dictionary<string, string> translations, DateTime projectLastModified, string projectFileName)
        {
            // m_FileChanged is never set here, so a freshly built or freshly read instance starts
            // unchanged. The dictionary is stored by reference.
            m_RevisionHistory = revisionHistory;
            m_FileLastModifiedTime = lastModified;
            m_ProjectFileName = projectFileName;
            m_ProjectFileLastModifiedTime = projectLastModified;
            m_Translations = translations;
        }

        /// <summary>
        /// Check whether the translation properties differ from each other.
        /// </summary>
        /// <param name="a">The current translations.</param>
        /// <param name="b">The translations to compare against.</param>
        /// <returns><c>true</c> if the translations differ, <c>false</c> otherwise.</returns>
        private bool TranslationsDiffer(Dictionary<string, string> a, Dictionary<string, string> b)
        {
            if(a == null && b == null)
            {
                return false; // Nothing has been set yet - so no file change.
            }

            if(a == null || b == null)
            {
                return true; // One of the translations was set - assume file change.
            }

            if(a == b)
            {
                return false; // the objects point to the same instance, so they *must* be identical.
            }

            if(a.Count != b.Count)
            {
                return true; // number of items differs, so the file must be different.
            }

            // The counts are equal at this point, so if every key of a is in b with an equal
            // value, the two hold exactly the same pairs. Values are compared ordinally, so case
            // matters.
            foreach(KeyValuePair<string, string> kvp in a)
            {
                if(!b.ContainsKey(kvp.Key))
                {
                    return true;
                }

                if(b[kvp.Key] != kvp.Value)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
