/*
 * Describes one device capability loaded from an XML capability file: its name, optional
 * validator, the index file name, whether a restart follows a send, and two lists of file-name
 * patterns. The constructor reads everything up front, and the other methods only apply the stored
 * patterns to directories. Send patterns build a fresh DeviceIndexFile for a device directory,
 * which IndexForDeviceOutOfDate compares with the index stored there. Copy-down patterns list the
 * files to copy from a source folder. A pattern that carries a type attribute also maps matching
 * file names to that type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using Fenlelio.SolmeRen.DeviceIndex;

namespace Fenlelio.SolmeRen.Templates
{
    public class DeviceCapability
    {
        public string FilePath { get { return m_FilePath; } }
        string m_Name = string.Empty;
        public string Name { get { return m_Name; } }
        string m_FilePath = string.Empty;
        public string Filename { get { return Path.GetFileName(m_FilePath); } }
        string m_Validator = string.Empty;
        public string Validator { get { return m_Validator; } }
        bool m_RequiresRestartAfterSend = true;
        public bool RequiresRestartAfterSend { get { return m_RequiresRestartAfterSend; } }

        string m_IndexFile = string.Empty;
        public string IndexFile { get { return m_IndexFile; } }

        XmlDocument m_XmlDoc;

        /// <summary>
        /// Glob patterns such as "*.cfg", taken in document order from capability/device-files/file
        /// and capability/send/file.
        /// </summary>
        List<string> m_FilePatternsToCopyDownToDevice = new List<string>();
        List<string> m_FilePatternsToSendToDevice = new List<string>();

        /// <summary>
        /// Keyed by the pattern text exactly as written, so a repeated send pattern keeps the type
        /// from its last occurrence.
        /// </summary>
        Dictionary<string, string> m_PatternsToType = new Dictionary<string, string>();

        public DeviceCapability(string CapabilityFilePath)
        {
            try
            {
                m_FilePath = CapabilityFilePath;
                m_XmlDoc = new XmlDocument();
                // With no resolver, the document's external DTDs and entities are not fetched
                // while loading.
                m_XmlDoc.XmlResolver = null;
                m_XmlDoc.Load(m_FilePath);

                // A root element without a name attribute throws NullReferenceException here,
                // which the general catch below wraps in a DeviceCapabilityException.
                m_Name = m_XmlDoc.DocumentElement.Attributes[@"name"].Value;

                var ValidatorNode = m_XmlDoc.SelectSingleNode("capability/@validator");
                m_Validator = (ValidatorNode != null) ? ValidatorNode.Value : string.Empty;

                var SendCapabilityNode = m_XmlDoc.SelectSingleNode(@"capability/send");
                if (SendCapabilityNode != null)
                {
                    // When a send element is present, its index attribute is required; a missing
                    // one fails the same way as a missing name.
                    m_IndexFile = SendCapabilityNode.Attributes["index"].Value;

                    // Only the exact, case-sensitive value "false" turns the restart off; an
                    // absent attribute or any other value leaves the default of true.
                    if (SendCapabilityNode.Attributes["requiresRestart"] != null)
                    {
                        m_RequiresRestartAfterSend = true;
                        var RequiresRestart = SendCapabilityNode.Attributes["requiresRestart"].Value;
                        if (RequiresRestart == "false")
                        {
                            m_RequiresRestartAfterSend = false;
                        }
                    }

                    foreach (XmlNode FileNode in SendCapabilityNode.SelectNodes(@"file"))
                    {
                        if (FileNode.Attributes[@"type"] != null)
                        {
                            m_PatternsToType[FileNode.InnerText] = FileNode.Attributes[@"type"].Value;
                        }

                        // Every send pattern is listed here, whether or not it has a type, so
                        // listing and typing are independent.
                        m_FilePatternsToSendToDevice.Add(FileNode.InnerText);
                    }
                }

                XmlNodeList CapabilityFilesNodes = m_XmlDoc.SelectNodes(@"capability/device-files/file");
                foreach (XmlNode FileNode in CapabilityFilesNodes)
                {
                    m_FilePatternsToCopyDownToDevice.Add(FileNode.InnerText);
                }

            }
            catch (DeviceCapabilityException)
            {
                // Passes an already-specific exception through unchanged rather than wrapping it
                // again below.
                throw;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Error: Unknown/unexpected error occurred while reading capability file ({0}):", CapabilityFilePath);
                Console.Error.WriteLine("  {0}", ex.Message);
                throw new DeviceCapabilityException(ex.Message, ex);
            }
        }

        /// <summary>
        /// Builds the current index from the device directory's files and pairs it with the stored
        /// index file named by the capability. If no stored file exists, an empty DeviceIndexFile
        /// stands in, so every current file is compared against nothing.
        /// </summary>
        public DeviceIndexDiff IndexForDeviceOutOfDate(string DeviceDirectory)
        {
            var IndexFilePath = Path.Combine(DeviceDirectory, m_IndexFile);
            var CurrentIndex = CreateIndexForDevice(DeviceDirectory);
            DeviceIndexFile StoredIndex;

            if (File.Exists(IndexFilePath))
            {
                StoredIndex = new DeviceIndexFile(File.ReadAllText(IndexFilePath));
            }
            else
            {
                StoredIndex = new DeviceIndexFile();
            }

            var DevIndexDiff = new DeviceIndexDiff(CurrentIndex, StoredIndex);

            return DevIndexDiff;
        }

        /// <summary>
        /// Only '*' becomes a wildcard, because Regex.Escape makes every other character literal,
        /// and the match is unanchored. For example, "*.bin" becomes ".*\.bin", which also matches
        /// "a.bin.old". The result is the type of the first matching pattern in dictionary
        /// enumeration order, or empty when none matches.
        /// </summary>
        public string GetFileType(string Filename)
        {
            var Type = string.Empty;

            foreach(var Pair in m_PatternsToType)
            {
                string Pattern = Regex.Escape(Pair.Key);
                Pattern = Pattern.Replace(@"\*", ".*");
                
                if (Regex.Match(Path.GetFileName(Filename), Pattern).Success)
                {
                    Type = Pair.Value;
                    break;
                }
            }

            return Type;
        }

        public DeviceIndexFile CreateIndexForDevice(string DeviceDirectory)
        {
            DeviceIndexFile NewIndex = new DeviceIndexFile();

            var IndexFileList = CreateFileListFromPatterns(DeviceDirectory, m_FilePatternsToSendToDevice);

            foreach (var FilePath in IndexFileList)
            {
                NewIndex.AddFileEntry(new DeviceIndexEntryFile(FilePath));
            }

            return NewIndex;
        }

        public List<string> GetFileCopyList(string SourcePath)
        {
            return CreateFileListFromPatterns(SourcePath, m_FilePatternsToCopyDownToDevice);
        }

        /// <summary>
        /// Returns an empty list when the directory does not exist. A file that matches several
        /// patterns is added once per pattern, so duplicates are possible.
        /// </summary>
        List<string> CreateFileListFromPatterns(string Path, List<string> Patterns)
        {
            var List = new List<string>();

            if (Directory.Exists(Path))
            {
                foreach (string Pattern in Patterns)
                {
                    string[] Files = Directory.GetFiles(Path, Pattern);
                    foreach (string File in Files)
                    {
                        List.Add(File);
                    }
                }
            }

            return List;
        }
    }
}
