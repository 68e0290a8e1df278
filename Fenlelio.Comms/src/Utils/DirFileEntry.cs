using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Fenlelio.Comms.Utils
{
    /// <summary>
    /// Stores an entry in a DIR type file proving Size, Filename and Filesystem.
    /// Also provided parser to read DIR entries from a string.
    /// </summary>
    public class DirFileEntry
    {
        private string m_Filename;

        /// <summary>
        /// Unsigned 32-bit, so sizes are limited to 4294967295 bytes.
        /// </summary>
        private uint m_Size;

        private string m_Filesystem;

        public string Filename { get { return m_Filename; } }
        public uint Size { get { return m_Size; } }
        public string Filesystem { get { return m_Filesystem; } }

        /// <summary>
        /// Initialise a directory entry with a file name size and the filesystem it belongs to.
        /// </summary>
        /// <param name="Filename"></param>
        /// <param name="Size"></param>
        /// <param name="Filesystem"></param>
        public DirFileEntry(string Filename, uint Size, string Filesystem)
        {
            m_Filename = Filename;
            m_Size = Size;
            m_Filesystem = Filesystem;
        }

        /// <summary>
        /// Returns a list a DirFile entries by parsing a string.
        /// </summary>
        /// <param name="DirString">String of data parsed for DIR entries.</param>
        /// <param name="Filesystem">Filesystem to associate with these entries.</param>
        /// <returns></returns>
        public static List<DirFileEntry> EntryListFromDirString(string DirString, string Filesystem)
        {
            // Multiline makes ^ match at the start of every line. "D T 1024 config.cfg" gives size
            // 1024 and name "config.cfg". Lines in any other form are skipped, and an empty string
            // gives an empty list.
            Regex FileEntries = new Regex(@"^D\s+T\s+(\d+)\s+(.+)", RegexOptions.Multiline);
            List<DirFileEntry> addresses = new List<DirFileEntry>();

            foreach (Match match in FileEntries.Matches(DirString))
            {
                // Trim strips the trailing '\r' that (.+) keeps from CRLF text. Convert.ToUInt32
                // throws OverflowException for sizes above 4294967295.
                addresses.Add(new DirFileEntry(match.Groups[2].Value.Trim(), Convert.ToUInt32(match.Groups[1].Value), Filesystem));
            }
            return addresses;
        }

    }
}
