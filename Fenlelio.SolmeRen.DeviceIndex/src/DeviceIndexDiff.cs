/*
 * Builds, reads and compares line-based text indexes of files, where each line is "TYPE,data": a
 * LOAD line holds a load timestamp and FILE lines hold a name, a hex MD5 digest and a last-write
 * time. The parsing constructor of DeviceIndexFile splits the text into lines, matches each one
 * and raises IndexEntryFoundEvent, which its own subscribed handler turns into entries.
 * IndexString writes the text back out with CRLF line endings. DeviceIndexDiff takes two indexes
 * and sorts every filename into unique, newer or same lists, computed once in its constructor.
 */
using System;
using System.IO;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Collections.Generic;

namespace Fenlelio.SolmeRen.DeviceIndex
{
    /// <summary>
    /// The lists are filled once by the constructor, so later changes to either index are not
    /// reflected.
    /// </summary>
    public class DeviceIndexDiff
    {
        DeviceIndexFile m_DeviceIndexA;
        DeviceIndexFile m_DeviceIndexB;
        public DeviceIndexFile DeviceIndexA
        {
            get { return m_DeviceIndexA; }
        }
        public DeviceIndexFile DeviceIndexB
        {
            get { return m_DeviceIndexB; }
        }

        List<string> m_FilesUniqueOnA = new List<string>();
        List<string> m_FilesUniqueOnB = new List<string>();
        List<string> m_FilesNewerOnA = new List<string>();
        List<string> m_FilesNewerOnB = new List<string>();
        List<string> m_FilesSameOnAAndB = new List<string>();

        public bool IndexDiffers
        {
            get
            {
                bool HaveDifferences = false;

                // FilesSameOnAAndB is ignored here, so two indexes whose files all match report no
                // difference.
                if ((FilesUniqueOnA.Count > 0) || (FilesUniqueOnB.Count > 0) || (FilesNewerOnA.Count > 0) || (FilesNewerOnB.Count > 0))
                    HaveDifferences = true;

                return HaveDifferences;
            }
        }
        public List<string> FilesUniqueOnA
        {
            get { return m_FilesUniqueOnA; }
        }
        public List<string> FilesUniqueOnB
        {
            get { return m_FilesUniqueOnB; }
        }
        public List<string> FilesNewerOnA
        {
            get { return m_FilesNewerOnA; }
        }
        public List<string> FilesNewerOnB
        {
            get { return m_FilesNewerOnB; }
        }
        public List<string> FilesSameOnAAndB
        {
            get { return m_FilesSameOnAAndB; }
        }

        public DeviceIndexDiff(DeviceIndexFile DeviceIndexA, DeviceIndexFile DeviceIndexB)
        {
            m_DeviceIndexA = DeviceIndexA;
            m_DeviceIndexB = DeviceIndexB;

            DoDiff();
        }
        /// <summary>
        /// The first pass classifies every file of A against B, and the second pass only adds B
        /// names missing from A, so no shared file is counted twice. Each GetFile call is a linear
        /// scan, so the cost grows with the product of the two list sizes.
        /// </summary>
        void DoDiff()
        {
            foreach (DeviceIndexEntryFile ThisEntry in m_DeviceIndexA.ListOfFiles)
            {
                DeviceIndexEntryFile EntryB = m_DeviceIndexB.GetFile(ThisEntry.Filename);
                if (EntryB == null)
                    FilesUniqueOnA.Add(ThisEntry.Filename);
                else
                {
                    // Digests are compared as case-sensitive strings, and equal digests count as
                    // the same file whatever their timestamps.
                    if (ThisEntry.Digest != EntryB.Digest)
                    {
                        // Only a strictly later A time wins, so differing digests with equal
                        // LastModified values land in FilesNewerOnB.
                        if (ThisEntry.LastModified > EntryB.LastModified)
                            FilesNewerOnA.Add(ThisEntry.Filename);
                        else
                            FilesNewerOnB.Add(ThisEntry.Filename);
                    }
                    else
                    {
                        FilesSameOnAAndB.Add(ThisEntry.Filename);
                    }
                }
            }
            foreach (DeviceIndexEntryFile ThisEntry in m_DeviceIndexB.ListOfFiles)
            {
                DeviceIndexEntryFile EntryA = m_DeviceIndexA.GetFile(ThisEntry.Filename);
                if (EntryA == null)
                    FilesUniqueOnB.Add(ThisEntry.Filename);
            }
        }
    }

    /// <summary>
    /// ToString of these names gives the type words written at the start of each index line.
    /// </summary>
    internal enum eDeviceIndexEntryTypes
    {
        LOAD,
        FILE
    }

    public interface IDeviceIndexEntry
    {
        string EntryString { get; }
    }

    public class DeviceIndexEntryLoadDate : IDeviceIndexEntry
    {
        DateTime m_LoadDateTime;

        public DateTime LoadDateTime
        {
            get { return m_LoadDateTime; }
        }
        public string EntryString
        {
            // Produces for example "LOAD," followed by the formatted time and CRLF.
            get { return string.Format("{0},{1}\r\n", eDeviceIndexEntryTypes.LOAD.ToString(), DeviceIndexFile.DateTimeToString(m_LoadDateTime)); }
        }

        public DeviceIndexEntryLoadDate(DateTime LoadDate)
        {
            m_LoadDateTime = LoadDate;
        }
        /// <summary>
        /// A string that does not fit DateTimeFormat leaves the fixed fallback time from
        /// StringToDateTime.
        /// </summary>
        public DeviceIndexEntryLoadDate(string DateTimeString)
        {
            m_LoadDateTime = DeviceIndexFile.StringToDateTime(DateTimeString);
        }
    }

    public class IndexEntryEventArgs : EventArgs
    {
        string m_IndexType;
        string m_IndexContent;

        public string IndexType
        {
            get { return m_IndexType; }
        }
        public string IndexContent
        {
            get { return m_IndexContent; }
        }

        public IndexEntryEventArgs(string IndexType, string IndexContent)
        {
            m_IndexType = IndexType;
            m_IndexContent = IndexContent;
        }
    }

    public delegate void DeviceIndexEntryFoundEventHandler(object sender, IndexEntryEventArgs e);

    public class DeviceIndexFile
    {
        /// <summary>
        /// The format keeps only whole seconds and no time zone, so a round trip through the index
        /// drops fractions of a second.
        /// </summary>
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public event DeviceIndexEntryFoundEventHandler IndexEntryFoundEvent;

        protected virtual void OnIndexEntryFoundEvent(IndexEntryEventArgs e)
        {
            if (IndexEntryFoundEvent != null)
                IndexEntryFoundEvent(this, e);
        }

        /// <summary>
        /// Starts from a string that cannot parse, so an index with no LOAD line carries the
        /// fallback time.
        /// </summary>
        DeviceIndexEntryLoadDate m_LoadDateEntry = new DeviceIndexEntryLoadDate("");

        List<DeviceIndexEntryFile> m_ListOfFiles = new List<DeviceIndexEntryFile>();

        public virtual string IndexString
        {
            get 
            {
                // The LOAD line always comes first, followed by the file lines in list order.
                string Entries = m_LoadDateEntry.EntryString;
                foreach (DeviceIndexEntryFile IndexEntryFile in m_ListOfFiles)
                {
                    Entries += IndexEntryFile.EntryString;
                }
                return Entries; 
            }
        }

        public virtual List<DeviceIndexEntryFile> ListOfFiles
        {
            // Returns the live list, so callers can change the index through it.
            get { return m_ListOfFiles; }
        }

        /// <summary>
        /// No handler is subscribed here, so entries can only be added with AddLoadDateEntry and
        /// AddFileEntry.
        /// </summary>
        public DeviceIndexFile()
        {
        }

        public DeviceIndexFile(string IndexContents)
        {
            // The type must be letters only, and the data is the rest of the line including
            // further commas, e.g. "FILE,a.txt,0AFF,t" gives type "FILE" and data "a.txt,0AFF,t".
            Regex IndexEntryRegex = new Regex("^([a-zA-Z]+?),(.*)$");

            string[] endOfLine = new[] { "\n" };
            // Splitting on "\n" alone and then trimming removes the "\r" that EntryString writes.
            // Blank or non-matching lines are skipped silently.
            string[] entries = IndexContents.Split(endOfLine, StringSplitOptions.None);

            // The subscription must come before the loop or no entry would be stored. Outside
            // subscribers cannot attach in time to see these events.
            IndexEntryFoundEvent += new DeviceIndexEntryFoundEventHandler(IndexFile_IndexEntryFoundEvent);

            foreach (string ThisLine in entries)
            {
                string TrimmedLine = ThisLine.Trim();
                Match ItemMatch = IndexEntryRegex.Match(TrimmedLine);
                if (ItemMatch.Success)
                {
                    string Type = ItemMatch.Groups[1].Value;
                    string Data = ItemMatch.Groups[2].Value;
                    OnIndexEntryFoundEvent(new IndexEntryEventArgs(Type, Data));
                }
            }
        }

        public static string DateTimeToString(DateTime TheDateTime)
        {
            return TheDateTime.ToString(DateTimeFormat);
        }

        public static DateTime StringToDateTime(string TheDateTimeString)
        {
            DateTime RetVal;

            // With a null provider the current culture is used. Any mismatch yields the fixed
            // fallback rather than an exception.
            if (DateTime.TryParseExact(TheDateTimeString, DateTimeFormat, null, DateTimeStyles.None, out RetVal) == false)
                RetVal = new DateTime(1970,1,1,0,0,0);
            
            return RetVal;
        }

        /// <summary>
        /// Returns an empty string when no entry has this name.
        /// </summary>
        public string GetDigestOfFile(string Filename)
        {
            string RetVal = string.Empty;

            DeviceIndexEntryFile TheFile = GetFile(Filename);
            if (TheFile != null)
                RetVal = TheFile.Digest;
            return RetVal;
        }
        public DateTime GetModifiedDateOfFile(string Filename)
        {
            // A missing file returns the same fallback time that an unparsable date produces, so
            // the two cases cannot be told apart here.
            DateTime RetVal = new DateTime(1970, 1, 1, 0, 0, 0);
            
            DeviceIndexEntryFile TheFile = GetFile(Filename);
            if (TheFile != null)
                RetVal = TheFile.LastModified;
            return RetVal;
        }

        public void AddLoadDateEntry(DeviceIndexEntryLoadDate TheEntry)
        {
            // Replaces the single load entry instead of adding one.
            m_LoadDateEntry = TheEntry;
        }

        public void AddFileEntry(DeviceIndexEntryFile TheEntry)
        {
            // No duplicate check is made, and GetFile will only ever find the first entry with a
            // given name.
            m_ListOfFiles.Add(TheEntry);
        }

        public DeviceIndexEntryFile GetFile(string Filename)
        {
            DeviceIndexEntryFile RetVal = null;

            foreach (DeviceIndexEntryFile Entry in m_ListOfFiles)
            {
                // Ordinal, case-sensitive comparison of stored names.
                if (Entry.Filename == Filename)
                {
                    RetVal = Entry;
                    break;
                }
            }

            return RetVal;
        }

        void IndexFile_IndexEntryFoundEvent(object sender, IndexEntryEventArgs e)
        {
            // The greedy name group lets filenames contain commas: "a,b.txt,0AFF,t" yields name
            // "a,b.txt". The digest must be uppercase hex or the line is dropped.
            Regex RegexFileEntry = new Regex("^(.+),([0-9A-F]+?),(.*)$");

            string FileType = eDeviceIndexEntryTypes.FILE.ToString();
            string LoadType = eDeviceIndexEntryTypes.LOAD.ToString();

            if (e.IndexType == FileType)
            {
                Match RegexMatch = RegexFileEntry.Match(e.IndexContent);
                if (RegexMatch.Success)
                {
                    m_ListOfFiles.Add(new DeviceIndexEntryFile(RegexMatch.Groups[1].Value, RegexMatch.Groups[2].Value, StringToDateTime(RegexMatch.Groups[3].Value)));
                }
            }
            else if (e.IndexType == LoadType)
            {
                // A later LOAD line overrides any earlier one.
                m_LoadDateEntry = new DeviceIndexEntryLoadDate(e.IndexContent);
            }
        }
    }

    public class DeviceIndexEntryFile : IDeviceIndexEntry
    {
        string m_Filename;
        string m_Digest;
        DateTime m_LastModified;

        public string Filename
        {
            get { return m_Filename; }
        }
        public string Digest
        {
            get { return m_Digest; }
        }
        public DateTime LastModified
        {
            get { return m_LastModified; }
        }
        public string LastModifiedString
        {
            get { return DeviceIndexFile.DateTimeToString(LastModified); }
        }

        public string EntryString
        {
            get { return string.Format("{0},{1},{2},{3}\r\n", eDeviceIndexEntryTypes.FILE.ToString(), Filename, Digest, LastModifiedString); }
        }

        public DeviceIndexEntryFile(string Filename)
        {
            // Only the name without its directory is kept, so same-named files from different
            // folders collide in lookups and diffs.
            m_Filename = Path.GetFileName(Filename);
            MD5 md5 = new MD5CryptoServiceProvider();
            // The whole file is read into memory before hashing.
            byte[] digest = md5.ComputeHash(File.ReadAllBytes(Filename));
            // BitConverter yields dash-separated uppercase pairs, and removing the dashes gives 32
            // hex characters that the parser's digest pattern accepts.
            m_Digest = BitConverter.ToString(digest).Replace("-", "");
            // Uses local time, which is written without any offset.
            m_LastModified = File.GetLastWriteTime(Filename);
        }

        public DeviceIndexEntryFile(string Filename, string Digest, DateTime LastModified)
        {
            // Values are stored as given, without validation.
            m_Filename = Filename;
            m_Digest = Digest;
            m_LastModified = LastModified;
        }
    }
}
