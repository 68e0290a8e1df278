namespace Fenlelio.LanguageFile
{
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Application configuration class for saving/loading application options.
    /// </summary>
    public class LanguageFileConfiguration
    {
        /// <summary>
        /// Private field for holding the language name.
        /// </summary>
        private string m_LanguageName = "User Defined";

        /// <summary>
        /// Private (smart) field for holding the configuration file name (used for saving/loading the configuration data).
        /// Usage of the <see cref="Save()"/> and <see cref="Load()"/> <c>overrides</c> automatically also update this field too.
        /// </summary>
        /// <seealso cref="Save()"/>
        /// <seealso cref="Load()"/>
        private string m_ConfigurationFile;

        /// <summary>
        /// Private field to keep track of the language name between loads/saves for detecting whether the language name has changed.
        /// </summary>
        /// <seealso cref="Load()"/>
        /// <seealso cref="Save()"/>
        /// <seealso cref="LanguageNameChanged"/>
        private string m_PreviousLanguageName = string.Empty;

        /// <summary>
        /// Private field indicating whether the <c>Language File</c> support should be removed from the project file.
        /// </summary>
        private bool m_RemoveLanguageFileSupport;

        /// <summary>
        /// Gets or sets the name of the language of interest.
        /// </summary>
        public string LanguageName
        {
            get
            {
                return m_LanguageName;
            }
            set
            {
                m_LanguageName = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the language file support should be removed from the project file.
        /// </summary>
        public bool RemoveLanguageFileSupport
        {
            get
            {
                return m_RemoveLanguageFileSupport;
            }
            set
            {
                m_RemoveLanguageFileSupport = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the language name changed during the last <see cref="Load()"/>.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [language name changed]; otherwise, <c>false</c>.
        /// </value>
        public bool LanguageNameChanged
        {
            get
            {
                // The comparison ignores case, so changing only letter case does not count as a
                // change. m_PreviousLanguageName starts empty, so this stays true until a Load
                // finds a LanguageName element or Save(string) runs.
                return (String.Compare(m_PreviousLanguageName, m_LanguageName, true) != 0);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageFileConfiguration"/> class.
        /// </summary>
        /// <param name="configFile">The configuration file name.</param>
        public LanguageFileConfiguration(string configFile)
        {
            m_ConfigurationFile = configFile;
            // The result is ignored; a missing or unreadable file leaves the defaults in place.
            this.Load();
        }

        /// <summary>
        /// Saves the configuration.
        /// </summary>
        /// <returns>ResultMessage indicating if the operation succeeded, and a message if something went wrong.</returns>
        /// <remarks>This uses the <see cref="m_ConfigurationFile"/> for the file output and the message returned is <see cref="string.Empty"/> if the file saving was successful.</remarks>
        public ResultMessage Save()
        {
            bool savedOkay = false;
            string message = string.Empty;

            string directory = Path.GetDirectoryName(m_ConfigurationFile);

            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // This is created outside the try, so a failure to open the file throws instead of
            // returning a failed ResultMessage. An existing file is truncated before anything is
            // written.
            XmlTextWriter configXml = new XmlTextWriter(m_ConfigurationFile, Encoding.UTF8);

            try
            {
                XmlDocument configData = new XmlDocument();
                configXml.Formatting = System.Xml.Formatting.Indented;

                XmlNode root = configData.CreateElement("LanguageConfig");
                configData.AppendChild(root);

                XmlNode language = configData.CreateElement("LanguageName");
                language.InnerText = m_LanguageName;
                root.AppendChild(language);

                XmlNode removeLanguageFileSupport = configData.CreateElement("RemoveLanguageFileSupport");
                // The text must be lowercase, because Load accepts only the exact string "true".
                removeLanguageFileSupport.InnerText = (m_RemoveLanguageFileSupport == true ? "true" : "false");
                root.AppendChild(removeLanguageFileSupport);

                configData.Save(configXml);
                savedOkay = true;
            }
            catch (Exception e)
            {
                message = string.Format("Error saving file '{0}'.\r\n\nError: {1}", m_ConfigurationFile, e.Message);
            }
            finally
            {
                // Closing in finally releases the file even when building or saving the document
                // fails.
                configXml.Close();
            }

            return new ResultMessage(savedOkay, message);
        }

        /// <summary>
        /// Saves the configuration.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>ResultMessage indicating if the operation succeeded, and a message if something went wrong.</returns>
        /// <remarks>This uses the <see cref="m_ConfigurationFile"/> member for controlling the configuration file to save and the result of the 
        /// operation is the same as the method that does note have a filename parameter (<see cref="Save()"/>).</remarks>
        public ResultMessage Save(string fileName)
        {
            m_ConfigurationFile = fileName;
            ResultMessage result = this.Save();
            // Only this overload records the name as the baseline for LanguageNameChanged, and it
            // does so even when the save failed. Save() leaves the baseline as it was.
            m_PreviousLanguageName = m_LanguageName;
            return result;
        }

        /// <summary>
        /// Loads the configuration from the <see cref="m_ConfigurationFile"/> property.
        /// </summary>
        /// <returns>ResultMessage indicating whether the configuration was read completely, and a message if something went wrong.</returns>
        public ResultMessage Load()
        {
            string message = string.Empty;
            bool goodConfig = false;
            XmlDocument configData = new XmlDocument();

            // A missing file returns false with an empty message and changes nothing.
            if (File.Exists(m_ConfigurationFile))
            {
                try
                {
                    configData.Load(m_ConfigurationFile);

                    XmlNode language = configData.SelectSingleNode("//LanguageName");

                    if (language != null)
                    {
                        m_LanguageName = language.InnerText;
                        m_PreviousLanguageName = language.InnerText;
                    }

                    XmlNode removeLanguageFileSupport = configData.SelectSingleNode("//RemoveLanguageFileSupport");

                    if (removeLanguageFileSupport != null)
                    {
                        // Any other text, including "True", reads as false.
                        m_RemoveLanguageFileSupport = (removeLanguageFileSupport.InnerText == "true");
                    }

                    // Values found are applied even when the other element is missing; success
                    // needs both.
                    goodConfig = (language != null && removeLanguageFileSupport != null);
                }
                catch (Exception e)
                {
                    // Fields read before the failure keep their new values.
                    message = "Error reading configuration file. Options will be defaulted.\r\n\nError: " + e.Message;
                }
            }

            return new ResultMessage(goodConfig, message);
        }

        /// <summary>
        /// Loads the configuration from the specified file name.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <returns>Result of the operation.</returns>
        /// <remarks>This simply sets the <see cref="m_ConfigurationFile"/> member prior to the standard operation of the <see cref="Load()"/> method.</remarks>
        public ResultMessage Load(string fileName)
        {
            m_ConfigurationFile = fileName;
            return this.Load();
        }
    }
}
