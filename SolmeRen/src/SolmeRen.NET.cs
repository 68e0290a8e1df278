using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.VisualBasic;
using Fenlelio;
using SolmeRen;

namespace SolmeRen
{
    public class SolmeRenPaths
    {
        private static string appDir;
        private static string templateDir;
        private static string capabilitiesDir;
        private string _projectDir;

        /// <summary>
        /// The application, template and capabilities folders are resolved once per process,
        /// relative to the executable's folder (SolmeRen.exe's, also when another process hosts
        /// it).
        /// </summary>
        static SolmeRenPaths()
        {
            appDir = System.IO.Path.GetDirectoryName(typeof(SolmeRenPaths).Assembly.Location);
            templateDir = System.IO.Path.Combine(appDir, Properties.Resources.TemplateFolder);
            capabilitiesDir = System.IO.Path.Combine(appDir, Properties.Resources.CapabilitiesFolder);
        }

        public SolmeRenPaths(string projectDir)
        {
            _projectDir = projectDir;
        }

        public static string ApplicationDirectory
        {
            get
            {
                return appDir;
            }
        }

        public static string TemplateDirectory
        {
            get
            {
                return templateDir;
            }
        }

        public static string CapabilitiesDirectory
        {
            get
            {
                return capabilitiesDir;
            }
        }

        public string ProjectDirectory
        {
            get
            {
                return _projectDir;
            }
        }

        // see http://msdn.microsoft.com/en-us/library/system.environment.specialfolder.aspx
        public static string ReplaceBasicPathVariables(string inputString)
        {
            // Handles only the placeholders that need no project or node; project-specific ones
            // are left in the string.
            string retVal = inputString;

            retVal = retVal.Replace("%AppDir%", ApplicationDirectory);
            retVal = retVal.Replace("%ProgramFiles%", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
            retVal = retVal.Replace("%MyDocuments%", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            retVal = retVal.Replace("%WinDir%", Environment.GetEnvironmentVariable("windir"));

            Console.WriteLine("Took in: {0}", inputString);
            Console.WriteLine("Output: {0}", retVal);

            return retVal;
        }

        public string ReplacePathVariables(XmlNode node, string inputString)
        {
            string retVal = inputString;

            String templateName = XmlUtilities.GetXmlAttribute(node, "templateName");
            String filePath = ProjectFileUtilities.GetFullFilePath(ProjectDirectory, node);
            String fileDir = ProjectFileUtilities.GetFullDirectoryPath(ProjectDirectory, node);
            String iedName = XmlUtilities.GetXmlAttribute(node, "iedName");
            String itemName = XmlUtilities.GetXmlAttribute(node, "name");
            // The name ends up inside quoted strings in generated config files, so backslashes are
            // doubled before quotes are escaped; the other order would double the backslash just
            // added before each quote.
            itemName = itemName.Replace("\\", "\\\\");                // Change single back-slashes to double-backslashes here so that the config files are created correctly
            itemName = itemName.Replace("\"", "\\\"");                // Escape double quotes so they don't mess up the quotes in the config files 
            // Hierarchy segments are joined with "/" and escaped the same way as the item name,
            // backslashes first.
            String itemHierarchy = XmlUtilities.GetXmlNodeHierarchy(node, "/");
            itemHierarchy = itemHierarchy.Replace("\\", "\\\\");    // Change single back-slashes to double-backslashes here so that the config files are created correctly
            itemHierarchy = itemHierarchy.Replace("\"", "\\\"");    // Escape double quotes so they don't mess up the quotes in the config files 
            String kpfFile = ProjectFileUtilities.GetFullPathToAssociatedKpfFile(ProjectDirectory, node);
            String scdFile = ProjectFileUtilities.GetFullPathToAssociatedScdFile(ProjectDirectory, node);
            int ipAddressModifiable = 0;
            // Only a FenlelioDevice using the default station gets 1; every other node gets 0.
            if (node.Name == "FenlelioDevice" && ProjectFileUtilities.IsDeviceUsingDefaultStation(ProjectDirectory, node))
            {
                ipAddressModifiable = 1;
            }

            // Replacement is plain text in this order, so a value inserted earlier that itself
            // contains a later placeholder is expanded again.
            retVal = retVal.Replace("%ProjectDir%", ProjectDirectory);
            retVal = retVal.Replace("%ItemName%", itemName);
            retVal = retVal.Replace("%ItemDirHierarchy%", itemHierarchy);
            retVal = retVal.Replace("%ItemDir%", fileDir);
            retVal = retVal.Replace("%IedName%", iedName);
            retVal = retVal.Replace("%File%", filePath);
            retVal = retVal.Replace("%AppDir%", ApplicationDirectory);
            retVal = retVal.Replace("%KpfFile%", kpfFile);
            retVal = retVal.Replace("%ScdFile%", scdFile);
            retVal = retVal.Replace("%TemplateName%", templateName);
            retVal = retVal.Replace("%IpAddressModifiable%", ipAddressModifiable.ToString());
            retVal = retVal.Replace("%ProgramFiles%", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
            retVal = retVal.Replace("%MyDocuments%", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            retVal = retVal.Replace("%WinDir%", Environment.GetEnvironmentVariable("windir"));
            // With an empty template name this yields the template folder itself.
            retVal = retVal.Replace("%TemplateDir%", Path.Combine(TemplateDirectory,templateName));

            Console.WriteLine("Took in: {0}", inputString);
            Console.WriteLine("Output: {0}", retVal);

            return retVal;
        }

        public string GetRelativePathIfInsideProjectDirectory(string fileName)
        {
            string retVal;

            retVal = fileName;
            // GetDirectoryName returns null for a root path, and StartsWith would then throw.
            string fileDir = System.IO.Path.GetDirectoryName(fileName);
            // Tests that the file's folder is the project folder or lies below it, case sensitive.
            // That leading part is then removed.
            string projectPrefix = _projectDir.TrimEnd(System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            if (string.Equals(fileDir, _projectDir, StringComparison.Ordinal) || fileDir.StartsWith(projectPrefix, StringComparison.Ordinal))
            {
                // Example: project "C:\P" and file "C:\P\sub\a.cfg" give "\sub" and "a.cfg",
                // combined as "\sub\a.cfg", then trimmed to "sub\a.cfg". A file directly in the
                // project folder gives just "a.cfg".
                retVal = System.IO.Path.Combine(fileDir.Substring(_projectDir.Length), System.IO.Path.GetFileName(fileName));
                if (retVal.StartsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    retVal = retVal.Substring(1);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Later relative paths and placeholder expansions use the new folder; the static folders
        /// stay unchanged.
        /// </summary>
        public void UpdateProjectDirectory(string projectDirectory)
        {
            _projectDir = projectDirectory;
        }
    }
}
