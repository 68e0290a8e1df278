using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Fenlelio.Comms.Utils
{
    /// <summary>
    /// One file from a device directory listing: its name, its size, and the tag of the filesystem
    /// it was listed from.
    /// </summary>
    public class DirFileEntry
    {
        #region Private fields

        private string m_Filename;
        private uint m_Size;
        private string m_Filesystem;

        #endregion

        #region Public Properties

        public string Filename
        {
            get { return m_Filename; }
        }
        public uint Size
        {
            get { return m_Size; }
        }

        public string Filesystem
        {
            get { return m_Filesystem; }
        }
        #endregion

        #region Constructors

        public DirFileEntry(string Filename, uint Size, string Filesystem)
        {
            m_Filename = Filename;
            m_Size = Size;
            m_Filesystem = Filesystem;
        }


        /// <summary>
        /// Parse a 'dir' directory listing in string format  of the form  'D   T         0 1r3_Rsln_cde             '
        /// into a list of files with file size and property separated
        /// </summary>
        /// <param name="DirString">Directory Listing of the form 'D   T         0 1r3_Rsln_cde             '</param>
        /// <param name="Filesystem">Filesystem tag string corresponding to the directory.</param>
        /// <returns>List of DirFileEntry</returns>
        public static List<DirFileEntry> EntryListFromDirString(string DirString, string Filesystem)
        {
            // Multiline makes ^ match at the start of every line, so each listing line beginning
            // "D", then "T", then a size becomes one entry; other lines are skipped. Group 1 is
            // the size and group 2 is the rest of the line.
            var reg = new Regex(@"^D\s+T\s+(\d+)\s+(.+)",RegexOptions.Multiline);
            List<DirFileEntry> EntryList = new List<DirFileEntry>();
            foreach (Match mat in reg.Matches(DirString))
            {
                // The name is trimmed because listing lines pad it with trailing spaces. A size
                // above uint.MaxValue makes Convert.ToUInt32 throw OverflowException.
                EntryList.Add(new DirFileEntry((mat.Groups[2].Value).Trim(), Convert.ToUInt32(mat.Groups[1].Value), Filesystem));
            }

            return EntryList;
        }
      #endregion
    }
}
