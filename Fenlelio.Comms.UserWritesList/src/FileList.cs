/*
 * Builds an in-memory list of files from the lines of a user-writes log, holding one record per
 * filename with size, CRC and timestamp. Filenames are matched ignoring case. When a name repeats,
 * the later line overwrites the size, CRC and timestamp of the earlier record, so the list ends up
 * with the last values logged for each name.
 */
namespace Fenlelio.Comms.UserWritesList
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text.RegularExpressions;

    public abstract class FileList
    {
        private List<FileEntry> m_FileEntries;
        /// <summary>
        /// Returns a new array on each call, but the entries in it are the same objects the list
        /// holds.
        /// </summary>
        public FileEntry[] FileEntries { get { return m_FileEntries.ToArray(); } }

        public FileList()
        {
            m_FileEntries = new List<FileEntry>();
        }

        protected virtual FileEntry AddOrUpdateFileEntry(FileEntry fileEntry)
        {
            // The comparison ignores case, so "A.TXT" updates an entry stored as "a.txt", and the
            // stored entry keeps its first-seen casing.
            FileEntry existingFileEntry = m_FileEntries.Find(existing => { return string.Compare(existing.Filename, fileEntry.Filename, true) == 0; });

            if (existingFileEntry != null)
            {
                existingFileEntry.FileSize = fileEntry.FileSize;
                existingFileEntry.CRC16 = fileEntry.CRC16;
                existingFileEntry.LastWritten = fileEntry.LastWritten;

                // The caller gets back the stored object, not the argument, so later edits through
                // it affect the list.
                fileEntry = existingFileEntry;
            }
            else
            {
                m_FileEntries.Add(fileEntry);
            }

            return fileEntry;
        }

        internal FileEntry FindFile(string fileName)
        {
            return m_FileEntries.Find(fe => { return string.Compare(fe.Filename, fileName, true) == 0; });
        }
    }

    /// <summary>
    /// The name is fixed at construction, while size, CRC and timestamp stay settable so an
    /// existing entry can be updated in place.
    /// </summary>
    public class FileEntry
    {
        private DateTime m_LastWritten;
        private string m_Filename;
        private Int64 m_FileSize;
        private UInt16 m_CRC;

        public DateTime LastWritten
        {
            get { return m_LastWritten; }
            set { m_LastWritten = value; }
        }

        public string Filename
        {
            get { return m_Filename; }
        }

        public Int64 FileSize
        {
            get { return m_FileSize; }
            set { m_FileSize = value; }
        }

        public UInt16 CRC16
        {
            get { return m_CRC; }
            set { m_CRC = value; }
        }

        public FileEntry(string fileName, Int64 fileSizeInBytes, UInt16 fileCrc16, DateTime lastWritten)
        {
            m_Filename = fileName;
            m_FileSize = fileSizeInBytes;
            m_CRC = fileCrc16;
            m_LastWritten = lastWritten;
        }
    }

    internal class FileListUserWrites : FileList
    {
        internal FileListUserWrites(string[] userWriteLines)
        {
            // A line must hold a time and a day/month/year date, then "\USER\" and a name, then
            // decimal byte and CRC counts, then trailing text that is captured but not used.
            Regex regEx = new Regex(@"(\d{2}:\d{2}:\d{2}\.\d{3}, \d{2}/\d{2}/\d{4}), \\USER\\(.+), (\d+) bytes, (\d+) CRC, (.+)");

            foreach (string line in userWriteLines)
            {
                Match match = regEx.Match(line);

                // Group 0 is the whole match, so 6 means the five captures plus that match.
                if (match.Success && match.Groups.Count == 6)
                {
                    // A line whose timestamp does not fit this exact 24-hour, day-first layout is
                    // skipped without error.
                    if (DateTime.TryParseExact(match.Groups[1].Value, "HH:mm:ss.fff, dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime userWriteDateTime))
                    {
                        string filename = match.Groups[2].Value;
                        Int64 size = Int64.Parse(match.Groups[3].Value);
                        // A CRC above 65535, or a size beyond Int64, makes Parse throw out of the
                        // constructor instead of skipping the line.
                        UInt16 crc = UInt16.Parse(match.Groups[4].Value);

                        FileEntry fileEntry = new FileEntry(filename, size, crc, userWriteDateTime);
                        AddOrUpdateFileEntry(fileEntry);
                    }
                }
            }
        }
    }
}
