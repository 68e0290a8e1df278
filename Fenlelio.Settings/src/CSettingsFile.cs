/*
 * Loads a device's settings from an rsf file or an XML SettingsTemplate, builds one setting object
 * per definition, and writes them back as an rsf3 file. Both readers fill the same settings list,
 * NumGroups, device line, notes and NUL-separated system info. Load then takes a snapshot of the
 * notes and value bytes, and HaveChanged compares against it until SaveFiles takes a new one. The
 * rsf reader also keeps the raw definition bytes, which saving and GetSettingsCRC reuse as they
 * are; for a template they are built from the settings. Comparing with another file and copying
 * its values go through CompareSettings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Fenlelio.Settings.SettingTypes;

namespace Fenlelio.Settings
{
    /// <summary>
    /// Rsf2 holds the values of one group and Rsf3 those of every group, both in the layout a relay
    /// gives them (see SettingsHandler in Fenlelio.Comms); a SettingsTemplate is the XML form.
    /// </summary>
    public enum EFiletype { Unknown, Rsf2, Rsf3, SettingsTemplate }

    /// <summary>
    /// The settings of one device: the ordered list of settings with their values per group.
    /// Rsf layout: the text header ("Settings for :-" line with type, software, boot block and the
    /// W, I, O, G counts), 0x1A, STX/ETX fields (writer, notes, system info), SOH, the settings
    /// definitions (form feed before each), 0x1A, the values of each group in list order (0x1A
    /// between groups), then the CRC of all that, low byte first.
    /// Saving always writes Groups.rsf3 into the working folder.
    /// </summary>
    public class CSettingsFile : INotifyPropertyChanged
    {
        private const string RsfTitle = "Fenlelio Protection";
        private const string SavedFileName = "Groups.rsf3";
        private const string WrittenBy = "Written by Fenlelio.Settings.dll.";
        private const string TemplateRoot = "SettingsTemplate";
        /// <summary>
        /// Index of the space-separated word of the device line that ReadRsf reads the group count
        /// from.
        /// </summary>
        private const int GroupsWord = 6;

        /// <summary>
        /// Single-byte encoding, so each byte of an rsf maps to one char and back. ReadRsf relies
        /// on this to use char positions in the decoded text as byte offsets into the raw data.
        /// </summary>
        private static readonly Encoding Ansi = Encoding.GetEncoding("windows-1252");

        private CSettingsList m_SettingsList = new CSettingsList();
        /// <summary>
        /// Shared by every list and ratio setting, and by CreateSetting, which asks it for the
        /// options of a display rule.
        /// </summary>
        private CBnfRepository m_BnfRepository = new CBnfRepository();
        private string m_WorkingFolder;
        private string m_Device = string.Empty;
        private string m_SysInfo = string.Empty;
        private string m_Notes = string.Empty;
        /// <summary>
        /// Notes and value bytes as they were last loaded or saved; HaveChanged compares against
        /// them.
        /// </summary>
        private string m_SavedNotes;
        private byte[] m_SavedValues;
        /// <summary>
        /// Definitions exactly as read from an rsf; null after a template, in which case they are
        /// built from the settings when needed.
        /// </summary>
        private byte[] m_Definitions;

        public event PropertyChangedEventHandler PropertyChanged;

        public CSettingsList SettingsList
        {
            get { return m_SettingsList; }
        }

        /// <summary>
        /// Comes from the template's groups attribute or from the device line; it is 1 when the
        /// device line has no such number.
        /// </summary>
        public int NumGroups { get; private set; }

        public string Notes
        {
            get { return m_Notes; }
            set
            {
                // A null is stored as an empty string, so Notes never returns null.
                m_Notes = value ?? string.Empty;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Notes"));
            }
        }

        public CSettingsFile(string FileName, string WorkingFolder)
        {
            // The type is judged from the file's content, not its extension; an Unknown result
            // throws before anything is loaded.
            EFiletype type = IsSettingsFile(FileName);
            if (type == EFiletype.Unknown)
            {
                throw new CExceptionSettings(string.Format("{0} is not a settings file", FileName));
            }
            using (FileStream stream = File.OpenRead(FileName))
            {
                // Loading from a file name always applies dependencies.
                Load(stream, WorkingFolder, type == EFiletype.SettingsTemplate, true);
            }
        }

        /// <param name="IsTemplate">The stream holds a SettingsTemplate rather than an rsf file.</param>
        public CSettingsFile(Stream SettingsStream, string WorkingFolder, bool IsTemplate, bool UseDependencies)
        {
            Load(SettingsStream, WorkingFolder, IsTemplate, UseDependencies);
        }

        public static EFiletype IsSettingsFile(string FileName)
        {
            EFiletype type = EFiletype.Unknown;
            try
            {
                // Only the first 64 bytes (fewer for a shorter file) are tested for the title line
                // followed by "2 Settings for :-" or "3 Settings for :-", with either line ending.
                // Only if that test fails is the whole file parsed as XML and its root name
                // checked. Any exception, from opening the file or from parsing, leaves the result
                // Unknown.
                byte[] start = new byte[64];
                int read;
                using (FileStream stream = File.OpenRead(FileName))
                {
                    read = stream.Read(start, 0, start.Length);
                }
                Match rsf = Regex.Match(Ansi.GetString(start, 0, read), "^" + RsfTitle + @"\r?\n([23]) Settings for :-");
                if (rsf.Success)
                {
                    type = rsf.Groups[1].Value == "2" ? EFiletype.Rsf2 : EFiletype.Rsf3;
                }
                else if (XDocument.Load(FileName).Root.Name == TemplateRoot)
                {
                    type = EFiletype.SettingsTemplate;
                }
            }
            catch (Exception)
            {
                // unreadable or not XML: not a settings file
            }
            return type;
        }

        /// <summary>
        /// CRC-16 (polynomial 0xA001, reflected, starting at 0xFFFF) over the first Length bytes.
        /// </summary>
        public static ushort CalculateCRC(byte[] Data, int Length)
        {
            ushort crc = 0xFFFF;
            // Only the first Length bytes count, so a buffer longer than the data may be passed.
            for (int i = 0; i < Length; i++)
            {
                crc ^= Data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
                }
            }
            return crc;
        }

        /// <summary>
        /// The CRC of the settings definitions, as four hex digits: the value a relay with the
        /// same settings reports after the '#' of its software revision.
        /// </summary>
        public static string GetSettingsCRC(string FileName)
        {
            // The file's own folder becomes the working folder; nothing is saved.
            CSettingsFile file = new CSettingsFile(FileName, Path.GetDirectoryName(FileName));
            byte[] definitions = file.m_Definitions ?? file.GetDefinitionBytes();
            // For example, a CRC of 0x0A1F gives "0A1F".
            return CalculateCRC(definitions, definitions.Length).ToString("X4");
        }

        public string GetSysInfo()
        {
            // Each NUL-separated entry goes on its own line under the device line.
            return m_Device + Environment.NewLine + m_SysInfo.Replace("\0", Environment.NewLine);
        }

        public string GetMLFB()
        {
            string entry = m_SysInfo.Split('\0').FirstOrDefault(e => e.StartsWith("MLFB:"));
            // The five characters of "MLFB:" are dropped and the rest is trimmed, so "MLFB: 123 "
            // yields "123"; with no such entry the result is an empty string.
            return entry == null ? string.Empty : entry.Substring(5).Trim();
        }

        public bool HaveChanged()
        {
            // Values are compared as their serialized bytes across all groups, so a change to any
            // group's value counts.
            return m_Notes != m_SavedNotes || !GetValueBytes().SequenceEqual(m_SavedValues);
        }

        public void SaveFiles()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // Always writes a type 3 header, so the saved file holds every group whichever type
            // was loaded; the time of saving goes into the From line.
            writer.Write(Ansi.GetBytes(string.Format("{0}\r\n3 Settings for :- {1}\r\nFrom :- {2}\r\n", RsfTitle, m_Device, DateTime.Now.ToString("HH:mm dd/MM/yyyy"))));
            // The fields come in the order ReadRsf splits them: empty, writer, notes, empty,
            // system info. The closing SOH marks where the definitions begin.
            writer.Write(Ansi.GetBytes(string.Format("\x1A\x02{0}\x02{1}\x03\x02\x03\x02{2}\x03\x01", WrittenBy, m_Notes, m_SysInfo)));
            // Definitions read from an rsf are written back unchanged, so the settings CRC stays
            // the same; a template's definitions are generated here.
            writer.Write(m_Definitions ?? GetDefinitionBytes());
            writer.Write((byte)0x1A);
            writer.Write(GetValueBytes());
            // Flushed so the stream holds every byte before the CRC is taken over it.
            writer.Flush();
            ushort crc = CalculateCRC(stream.ToArray(), (int)stream.Length);
            // The CRC goes low byte first, so 0x1234 is written as 0x34 then 0x12; the CRC itself
            // is not covered by the CRC.
            writer.Write(new byte[] { (byte)(crc & 0xFF), (byte)(crc >> 8) });
            // Overwrites any Groups.rsf3 already in the working folder.
            File.WriteAllBytes(Path.Combine(m_WorkingFolder, SavedFileName), stream.ToArray());

            m_SavedNotes = m_Notes;
            // A new snapshot, so HaveChanged reports false until something changes again.
            m_SavedValues = GetValueBytes();
        }

        /// <summary>
        /// Takes the values of the settings of SourceFile that match settings of this file, group
        /// by group, and writes the comparison and what was applied to LogFileName.
        /// </summary>
        public void ApplySettingValuesToSettingsFile(CSettingsFile SourceFile, string LogFileName)
        {
            // This file is the destination and SourceFile the source of the values.
            CompareSettings comparison = new CompareSettings(SourceFile, this);
            comparison.Compare();

            StringBuilder logText = new StringBuilder();
            foreach (SettingMatch match in comparison.Matches)
            {
                // Every matched setting, common or not, is applied for each group both files have:
                // with 4 groups here and 2 in SourceFile, groups 0 and 1.
                for (int group = 0; group < NumGroups && group < SourceFile.NumGroups; group++)
                {
                    CompareSettings.ApplyNewSettingValue(logText, group, match.FileBSetting, match.FileASetting);
                }
            }
            // The comparison log replaces any existing file, and the applied values are appended
            // after it.
            File.WriteAllLines(LogFileName, comparison.Log);
            File.AppendAllText(LogFileName, logText.ToString());
        }

        private void Load(Stream SettingsStream, string WorkingFolder, bool IsTemplate, bool UseDependencies)
        {
            m_WorkingFolder = WorkingFolder;
            if (IsTemplate)
            {
                ReadTemplate(XDocument.Load(SettingsStream).Root);
            }
            else
            {
                MemoryStream data = new MemoryStream();
                // Copied into memory so that ReadRsf works on the whole file as one array,
                // whatever kind of stream was given.
                SettingsStream.CopyTo(data);
                ReadRsf(data.ToArray());
            }
            // Dependencies are set up only after every setting is in the list.
            m_SettingsList.UseDependencies(UseDependencies);
            m_SavedNotes = m_Notes;
            // The snapshot is taken after loading, so a freshly loaded file does not count as
            // changed.
            m_SavedValues = GetValueBytes();
        }

        private void ReadTemplate(XElement Root)
        {
            // The groups attribute must be present and hold an integer, or this line throws.
            NumGroups = int.Parse(Root.Attribute("groups").Value);
            m_Device = (string)Root.Element("Device") ?? string.Empty;
            // System info lines are trimmed, blank lines are dropped and the rest are joined with
            // NUL, the form an rsf holds: "A\r\n  B\r\n" becomes "A\0B".
            m_SysInfo = string.Join("\0", ((string)Root.Element("SystemInfo") ?? string.Empty).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Trim()));
            m_Notes = (string)Root.Element("Notes") ?? string.Empty;

            // Setting elements anywhere below the root, in document order, give the list order,
            // which is also the order of the saved values.
            foreach (XElement node in Root.Descendants("Setting"))
            {
                m_SettingsList.Add(CreateSetting(node));
            }
        }

        private CSettingBase CreateSetting(XElement Node)
        {
            // An explicit type attribute picks the class directly; string and sizedstring share
            // one class.
            switch (Node.Attribute("type").Value)
            {
                case "menu": return new CSettingMenu(Node, m_SettingsList, NumGroups);
                case "bitfield": return new CSettingBitList(Node, m_SettingsList, NumGroups);
                case "bigbitfield": return new CSettingBigBitList(Node, m_SettingsList, NumGroups);
                case "string":
                case "sizedstring": return new CSettingString(Node, m_SettingsList, NumGroups);
                case "equationstring": return new CSettingEquationString(Node, m_SettingsList, NumGroups);
                case "password": return new CSettingPassword(Node, m_SettingsList, NumGroups);
                case "ratio": return new CSettingRatio(Node, m_SettingsList, m_BnfRepository, NumGroups);
                case "date": return new CSettingDate(Node, m_SettingsList, NumGroups);
                case "time": return new CSettingTime(Node, m_SettingsList, NumGroups);
                case "hidden": return new CSettingHidden(Node, m_SettingsList, NumGroups);
            }

            // Any other type falls back to the display rule's options, checked the same way
            // CreateSetting(string) checks an rsf entry.
            List<string> options = m_BnfRepository.Add(Node.Element("DisplayRule").Value);
            if (IsBool(options, "Disabled", "Enabled")) return new CSettingBool(Node, m_SettingsList, NumGroups);
            if (IsBool(options, "Enabled", "Disabled")) return new CSettingInvertBool(Node, m_SettingsList, NumGroups);
            if (options.Count > 0) return new CSettingList(Node, m_SettingsList, m_BnfRepository, NumGroups);
            return new CSettingAddress(Node, m_SettingsList, NumGroups);
        }

        private void ReadRsf(byte[] Data)
        {
            string text = Ansi.GetString(Data);
            // The header runs up to the first 0x1A.
            int headerEnd = text.IndexOf('\x1A');
            Match header = Regex.Match(text.Substring(0, headerEnd), @"([23]) Settings for :- ([^\r\n]*)");
            // A type 2 header means one group's values follow; type 3 means values for every
            // group.
            bool allGroups = header.Groups[1].Value == "3";
            m_Device = header.Groups[2].Value.Trim();
            string[] words = m_Device.Split(' ');
            int groups;
            // For example, a device line of seven words whose seventh is "4" gives 4 groups; six
            // words, or a seventh word that is not a number, gives 1.
            NumGroups = (words.Length > GroupsWord && int.TryParse(words[GroupsWord], out groups)) ? groups : 1;

            int definitionsStart = text.IndexOf('\x01', headerEnd) + 1;
            // Takes the text between the 0x1A and the SOH and splits it on STX. For the layout
            // SaveFiles writes, this yields empty, writer, notes+ETX, ETX and sysinfo+ETX, so
            // field 2 holds the notes and the last field the system info, each with the ETX
            // removed.
            string[] fields = text.Substring(headerEnd + 1, definitionsStart - headerEnd - 2).Split('\x02');
            m_Notes = fields.Length > 2 ? fields[2].TrimEnd('\x03') : string.Empty;
            m_SysInfo = fields[fields.Length - 1].TrimEnd('\x03');

            // The definitions run from just after the SOH up to the next 0x1A.
            int definitionsEnd = text.IndexOf('\x1A', definitionsStart);
            m_Definitions = new byte[definitionsEnd - definitionsStart];
            Array.Copy(Data, definitionsStart, m_Definitions, 0, m_Definitions.Length);
            // Each definition follows a form feed; empty pieces, such as the one before the first
            // form feed, are skipped.
            foreach (string entry in text.Substring(definitionsStart, m_Definitions.Length).Split(new[] { '\f' }, StringSplitOptions.RemoveEmptyEntries))
            {
                m_SettingsList.Add(CreateSetting(entry));
            }

            // An rsf2 file holds one group's values, which every group takes.
            int offset = definitionsEnd + 1;
            for (int group = 0; group < (allGroups ? NumGroups : 1); group++)
            {
                if (group > 0)
                {
                    // Skips the 0x1A that separates one group from the next.
                    offset++;
                }
                foreach (CSettingBase setting in m_SettingsList)
                {
                    // Each setting reads its value at offset and returns the number of bytes it
                    // used, so the settings must be read in list order.
                    offset += allGroups ? setting.SetValueFromByteStream(Data, offset, group) : setting.SetValueFromByteStream(Data, offset);
                }
            }
        }

        /// <summary>
        /// An entry is the title (name, then BEL and units), the display rule "[flags[...]]", the
        /// dependency rule and display modifiers in brackets, and a tail: "{n}" for a menu n levels
        /// down, "[&lt;LOGIC&gt;,...]" for an equation, a further "]" for a big bit list. The rule
        /// tells the kind: "[$" string, "[#" bit list, "[[" ratio, MENU, PASSWORD, empty for a
        /// hidden setting, else a list of options (a bool when they are Disabled and Enabled) or an
        /// address.
        /// </summary>
        private CSettingBase CreateSetting(string Entry)
        {
            // For "T[f[A,B]]x", ruleStart is 1, and the scan counts nested brackets from index 2
            // until the depth returns to zero, which leaves ruleEnd at 9, one past the closing
            // bracket. That gives title "T", flags "f", exBnf "[A,B]" (without the outer closing
            // bracket) and tail "x".
            int ruleStart = Entry.IndexOf('[');
            int ruleEnd = ruleStart + 1;
            for (int depth = 1; depth > 0; ruleEnd++)
            {
                depth += Entry[ruleEnd] == '[' ? 1 : Entry[ruleEnd] == ']' ? -1 : 0;
            }
            string title = Entry.Substring(0, ruleStart);
            int inner = Entry.IndexOf('[', ruleStart + 1);
            string flags = Entry.Substring(ruleStart + 1, inner - ruleStart - 1);
            string exBnf = Entry.Substring(inner, ruleEnd - 1 - inner);
            string tail = Entry.Substring(ruleEnd);
            // The BNF given to each setting is the entry from its first bracket on, without the
            // title.
            byte[] bnf = Ansi.GetBytes(Entry.Substring(ruleStart));
            int length = bnf.Length;

            // The checks run in order: the prefix tests come first, then the exact matches, then
            // the option lookup.
            if (exBnf.StartsWith("[$"))
            {
                return tail.Contains("[<LOGIC>,")
                    ? new CSettingEquationString(bnf, 0, length, title, flags, exBnf, tail, NumGroups, m_SettingsList)
                    : new CSettingString(bnf, 0, length, title, flags, exBnf, tail, NumGroups, m_SettingsList);
            }
            if (exBnf.StartsWith("[#"))
            {
                return tail.EndsWith("]]")
                    ? new CSettingBigBitList(bnf, 0, length, title, flags, exBnf, tail, NumGroups, m_SettingsList)
                    : new CSettingBitList(bnf, 0, length, title, flags, exBnf, tail, NumGroups, m_SettingsList);
            }
            if (exBnf.StartsWith("[[")) return new CSettingRatio(bnf, 0, length, title, flags, exBnf, tail, m_BnfRepository, NumGroups, m_SettingsList);
            if (exBnf == "[MENU]") return new CSettingMenu(bnf, 0, length, title, flags, exBnf, tail, NumGroups, m_SettingsList);
            if (exBnf == "[PASSWORD]") return new CSettingPassword(bnf, 0, length, title, flags, exBnf, tail, NumGroups, m_SettingsList);
            if (exBnf == "[]") return new CSettingHidden(bnf, 0, length, title, flags, exBnf, tail, NumGroups, m_SettingsList);

            // Anything else is parsed by the repository, and the options it returns decide between
            // bool, inverted bool, list and address.
            List<string> options = m_BnfRepository.Add(exBnf);
            if (IsBool(options, "Disabled", "Enabled")) return new CSettingBool(bnf, 0, length, title, flags, exBnf, tail, NumGroups, m_SettingsList);
            if (IsBool(options, "Enabled", "Disabled")) return new CSettingInvertBool(bnf, 0, length, title, flags, exBnf, tail, NumGroups, m_SettingsList);
            if (options.Count > 0) return new CSettingList(bnf, 0, length, title, flags, exBnf, tail, m_BnfRepository, NumGroups, m_SettingsList);
            return new CSettingAddress(bnf, 0, length, title, flags, exBnf, tail, NumGroups, m_SettingsList);
        }

        private static bool IsBool(List<string> Options, string Off, string On)
        {
            // Only exactly two options in this order match, so ["Enabled","Disabled"] is an
            // inverted bool and three options make a list.
            return Options.Count == 2 && Options[0] == Off && Options[1] == On;
        }

        private byte[] GetDefinitionBytes()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            foreach (CSettingBase setting in m_SettingsList)
            {
                // Settings are written in list order, each writing its own definition.
                setting.WriteBnf(writer);
            }
            writer.Flush();
            return stream.ToArray();
        }

        private byte[] GetValueBytes()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            for (int group = 0; group < NumGroups; group++)
            {
                if (group > 0)
                {
                    // A 0x1A goes between groups only, never before the first or after the last.
                    // Two groups give the values of group 0, then 0x1A, then the values of group
                    // 1, which is the layout ReadRsf reads.
                    writer.Write((byte)0x1A);
                }
                foreach (CSettingBase setting in m_SettingsList)
                {
                    setting.WriteValue(writer, group);
                }
            }
            writer.Flush();
            return stream.ToArray();
        }
    }
}
