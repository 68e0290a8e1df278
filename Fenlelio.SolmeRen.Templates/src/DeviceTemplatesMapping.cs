using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Fenlelio.SolmeRen.DeviceIndex;

namespace Fenlelio.SolmeRen.Templates
{
    #region container class with template management functions

    public class DeviceTemplatesMapping
    {
        // device templates are stored in directories
        // each mapping holds a directory 

        private String m_TemplateDirectory;

        public String TemplateDirectory
        {
            get { return m_TemplateDirectory; }
        }
        
        private List<DeviceTemplateMapping> m_TemplateList = new List<DeviceTemplateMapping>();

        /// <summary>
        /// The live list is returned, so callers' changes affect this mapping.
        /// </summary>
        public List<DeviceTemplateMapping> TemplateList
        {
            get { return m_TemplateList; }
        }

        public DeviceTemplatesMapping(String TemplateDirectory, String CapabilityFilesLocation)
        {
            m_TemplateDirectory = TemplateDirectory;

            // The list is built once here; a missing directory leaves it empty without an error.
            PopulateTemplateListForPath(m_TemplateDirectory, CapabilityFilesLocation);
        }

        private void PopulateTemplateListForPath(String ThePath, String CapabilityFilesLocation)
        {
            // check for template directory
            if (Directory.Exists(ThePath))
            {
                // Subfolders are read before the files, even though they are only used when no .cd
                // files exist.
                String[] TheDirectories = Directory.GetDirectories(ThePath);
                String[] TheFiles = Directory.GetFiles(ThePath, "*.cd"); // Get device capability files

                // A folder counts as a template when it directly holds at least one .cd file; if
                // the root itself qualifies, its relative path is empty.
                if (TheFiles.Length > 0)
                {
                    // extract relative location. This modification also ensures that we do not get a leading '\'
                    // which can effect how GetDirectoryName works
                    String newString = Regex.Replace(ThePath, String.Format("^{0}", Regex.Escape(m_TemplateDirectory)), "");

                    // CLEAN UP
                    String SimplifiedDirectory = newString.Trim('\\', Path.DirectorySeparatorChar);

                    // create new mapping
                    m_TemplateList.Add(new DeviceTemplateMapping(m_TemplateDirectory, SimplifiedDirectory, CapabilityFilesLocation));
                }
                else
                {
                    // Subfolders are searched only when this folder holds no .cd files, so
                    // templates nested under another template folder are never found.
                    foreach (String Directory in TheDirectories)
                    {
                        PopulateTemplateListForPath(Directory, CapabilityFilesLocation);
                    }
                }
            }
        }
    }

    #endregion
}
