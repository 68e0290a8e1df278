/*
 * Describes one device template folder laid out as TemplateRoot\Product\Version\Variant, with the
 * DeviceCapability objects its *.cd files name. The constructor loads those capabilities eagerly,
 * while the settings-group count, revision and version are read lazily and cached. Index creation
 * and the copy-down list are gathered by asking every capability in turn. CopyTo uses that list to
 * put a template's files into a device folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using Fenlelio.Settings;
using Fenlelio.SolmeRen.DeviceIndex;

namespace Fenlelio.SolmeRen.Templates
{
    public class DeviceTemplateMapping
    {
        /// <summary>
        /// Combined with the device path, the leading "..\" points one level up, at the Version
        /// folder shared by all of its variants.
        /// </summary>
        public const string MinorRevisionFilename = @"..\MinorRevision.inf";
        public const string MinorRevisionRelayFileName = @"MinorRevision.inf";
        public const string MinorRevisionInfEntry = "MinorRevision";

        public const string TemplateVersionFileName = @"..\TemplateVersion.inf";
        public const string TemplateVersionInfEntry = "TemplateVersion";

        /// <summary>
        /// string.Compare returns 0 when the two strings are equal.
        /// </summary>
        private const int STRINGS_MATCH = 0;

        string m_DevicePath;
        public string DevicePath
        {
            get { return m_DevicePath; }
        }

        DeviceTemplateName m_TemplateName;
        public DeviceTemplateName TemplateName
        {
            get { return m_TemplateName; }
        }

        string m_TemplateRoot;

        uint m_NumGroups = 0;
        public uint NumberOfSettingGroups
        {
            get
            {
                // Zero doubles as "not yet read", so a template with no groups, or a failed read,
                // is checked again on every access.
                if (m_NumGroups == 0 && Directory.Exists(DevicePath))
                {
                    var SettingsTemplateFiles = Directory.GetFiles(DevicePath, @"*.SettingsTemplate");
                    if (SettingsTemplateFiles.Length > 0)
                    {
                        // device should only have one settings template
                        try
                        {
                            CSettingsFile SettingsFile = new CSettingsFile(SettingsTemplateFiles[0], DevicePath);
                            if (SettingsFile != null)
                            {
                                m_NumGroups = (uint)SettingsFile.NumGroups;
                            }
                        }
                        catch (Exception ex)
                        {
                            Console.Error.WriteLine(@"Error: Failed to read number of groups from settings template ({0}):", Path.Combine(DevicePath, SettingsTemplateFiles[0]));
                            Console.Error.WriteLine("  {0}", ex.Message);
                        }
                    }
                }

                return m_NumGroups;
            }
        }

        List<DeviceCapability> m_Capabilities = new List<DeviceCapability>();
        public List<DeviceCapability> Capabilities
        {
            get { return m_Capabilities; }
        }

        string m_TemplateRevision = string.Empty;
        public string TemplateRevision
        {
            get
            {
                // An empty string means "not read yet", so a missing file or a missing entry
                // causes a re-read on the next access.
                if (m_TemplateRevision == string.Empty)
                {
                    m_TemplateRevision = ReadTemplateRevisionInfFile();
                }

                return m_TemplateRevision;
            }
        }

        string m_TemplateVersion = string.Empty;
        public string TemplateVersion
        {
            get
            {
                if (m_TemplateVersion == string.Empty)
                {
                    m_TemplateVersion = ReadTemplateVersionInfFile();
                }

                return m_TemplateVersion;
            }
        }

        string m_CapabilityFilesPath = string.Empty;

        public DeviceTemplateMapping(string TemplateRoot, string FullTemplateName, string CapabilityFilesPath)
        {
            m_TemplateRoot = TemplateRoot;
            m_DevicePath = Path.Combine(TemplateRoot, FullTemplateName);
            m_TemplateName = new DeviceTemplateName(FullTemplateName);
            m_CapabilityFilesPath = CapabilityFilesPath;

            // A missing template folder leaves the mapping with no capabilities instead of
            // failing.
            if (!Directory.Exists(m_DevicePath))
            {
                return;
            }

            // The *.cd files in the template folder only choose which capabilities apply. Each
            // capability is loaded by file name from the shared capability directory, not from the
            // template folder.
            var CapabilityFiles = Directory.GetFiles(m_DevicePath, @"*.cd");
            foreach (var CapFile in CapabilityFiles)
            {
                try
                {
                    var CapabilityFileName = Path.GetFileName(CapFile);
                    DeviceCapability Cap = new DeviceCapability(Path.Combine(m_CapabilityFilesPath, CapabilityFileName));
                    m_Capabilities.Add(Cap);
                }
                catch (DeviceCapabilityException)
                {
                    // Any load failure ends construction, so one bad capability file makes the
                    // whole template mapping fail.
                    throw;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(@"Error: Caught an unknown error when loading capability file ({0}):", CapFile);
                    Console.WriteLine("  {0}", ex.Message);
                    throw new DeviceCapabilityException(string.Format(@"Unexpected error when loading capability: {0}", CapFile), ex);
                }
            }
        }

        public bool HasCapabilityByName(string CapabilityName)
        {
            bool HasCapability = false;

            foreach (var Cap in m_Capabilities)
            {
                // The comparison ignores case, so "Firmware" matches "firmware".
                if (string.Compare(CapabilityName, Cap.Name, true) == STRINGS_MATCH)
                {
                    HasCapability = true;
                    break;
                }
            }

            return HasCapability;
        }

        public bool HasCapabilityByFilename(string Filename)
        {
            bool HasCapability = false;

            foreach (var Cap in m_Capabilities)
            {
                // Compares only against the capability's file name, without its directory, and
                // ignores case.
                if (string.Compare(Filename, Cap.Filename, true) == STRINGS_MATCH)
                {
                    HasCapability = true;
                    break;
                }
            }

            return HasCapability;
        }

        public Dictionary<DeviceCapability, DeviceIndexFile> CreateIndexFilesForDevice(string DeviceDirectory)
        {
            var IndexFiles = new Dictionary<DeviceCapability, DeviceIndexFile>();

            foreach (var Cap in m_Capabilities)
            {
                IndexFiles[Cap] = Cap.CreateIndexForDevice(DeviceDirectory);
            }

            return IndexFiles;
        }

        /// <summary>
        /// Keys by capability name, so when two capabilities share a name, the later one's index
        /// replaces the earlier one.
        /// </summary>
        public Dictionary<string, DeviceIndexFile> CreateNamedIndexFilesForDevice(string DeviceDirectory)
        {
            var IndexFiles = new Dictionary<string, DeviceIndexFile>();

            var CapIndexFiles = CreateIndexFilesForDevice(DeviceDirectory);

            foreach (var CapIndex in CapIndexFiles)
            {
                IndexFiles[CapIndex.Key.Name] = CapIndex.Value;
            }

            return IndexFiles;
        }

        public override string ToString()
        {
            var String = string.Empty;

            // With FullName "Widget\2.0\Basic", the result is "Widget\2.0\Basic - Basic".
            String += string.Format("{0} - {1}", TemplateName.FullName, TemplateName.Variant);

            return String;
        }

        /// <summary>
        /// Returns false without logging when DestPath does not exist. Files land flat in DestPath
        /// under their own names and overwrite existing ones. If a copy throws partway through, the
        /// files already copied stay and the method returns false.
        /// </summary>
        public bool CopyTo(string SourcePath, string DestPath)
        {
            var Success = false;

            try
            {
                if (Directory.Exists(DestPath))
                {
                    var CopyList = CreateFileCopyList(SourcePath);

                    foreach (var CopyFile in CopyList)
                    {
                        File.Copy(CopyFile, Path.Combine(DestPath, Path.GetFileName(CopyFile)), true);
                    }

                    Success = true;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(@"Error: Failed to copy files from template ({0}) to device folder ({1}):", DevicePath, DestPath);
                Console.Error.WriteLine("  {0}", ex.Message);
            }

            return Success;
        }

        /// <summary>
        /// Concatenates each capability's copy-down matches in capability order, so a file named by
        /// two capabilities appears twice.
        /// </summary>
        List<string> CreateFileCopyList(string SourcePath)
        {
            var CopyList = new List<string>();

            foreach (var Cap in m_Capabilities)
            {
                CopyList.AddRange(Cap.GetFileCopyList(SourcePath));
            }

            return CopyList;
        }

        private string ReadTemplateRevisionInfFile()
        {
            string Value = string.Empty;
            var MinorRevFile = Path.Combine(m_DevicePath, MinorRevisionFilename);

            if (File.Exists(MinorRevFile))
            {
                Value = ReadInfEntry(MinorRevFile, MinorRevisionInfEntry);
            }

            return Value;
        }

        private string ReadTemplateVersionInfFile()
        {
            string Value = string.Empty;
            var TemplateVersionPath = Path.Combine(m_DevicePath, TemplateVersionFileName);

            if (File.Exists(TemplateVersionPath))
            {
                Value = ReadInfEntry(TemplateVersionPath, TemplateVersionInfEntry);
            }

            return Value;
        }

        /// <summary>
        /// Returns the value from the first line that starts exactly with the entry name, in any
        /// case, followed by optional whitespace and '='. For example, TemplateVersion = "3.1"
        /// gives 3.1. A line that begins with whitespace does not match, and an empty string comes
        /// back when nothing matches. The entry name is placed into the pattern unescaped.
        /// </summary>
        private string ReadInfEntry(string FullPathToInfFile, string InfEntryName)
        {
            string InfValue = string.Empty;

            var Lines = File.ReadAllLines(FullPathToInfFile);

            Regex Rx = new Regex("(^" + InfEntryName + @")(?:\s*)(=)(?:\s*)(.*)", RegexOptions.IgnoreCase);
            foreach (var Line in Lines)
            {
                var Matches = Rx.Matches(Line);

                if (Matches.Count == 1 && Matches[0].Groups.Count == 4)
                {
                    // Groups[3] will be the value in the INF file, strip off quotes and junk
                    InfValue = Matches[0].Groups[3].Value.Trim(new char[] { ' ', '"', '\''});
                    break;
                }
            }

            return InfValue;
        }
    }
}
