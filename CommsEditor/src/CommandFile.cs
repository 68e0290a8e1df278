/*
 * Holds the text of one relay command file (.cmd or .IDR) in memory and rewrites it when an
 * inf/fun pair is renumbered. ValueChanged picks the field positions of inf and fun from the file
 * extension, then passes each line through CheckCurrentLine. CheckCurrentLine rebuilds the buffer
 * field by field and re-pads columns with AddWhiteSpace, using per-field widths from SetIDRPadding
 * for .IDR files. SaveCommandFile writes the buffer to disk as is. RelayFileName must be set
 * before ValueChanged, since its extension selects the layout.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace CommsEditor
{
    public class CommandFile
    {
        public const string CMD_EXT = ".cmd";
        public const string IDR_EXT = ".IDR";

        /// <summary>
        /// Column widths used to align fields in .cmd lines; NUMBER_CHAR is also the default width
        /// after inf and fun.
        /// </summary>
        const int GENERAL_COMMAND_CHAR = 28;
        const int NUMBER_CHAR = 8;
        const int DIRECTION_CHAR = 13;
        const int ON_COMMAND_CHAR = 26;

        /// <summary>
        /// Zero-based field positions of inf and fun within a comma-separated line: fun comes
        /// before inf, at fields 1 and 2 in .cmd lines and at fields 2 and 3 in .IDR lines.
        /// </summary>
        const int CMD_INF = 2;
        const int CMD_FUN = 1;

        const int IDR_INF = 3;
        const int IDR_FUN = 2;

        #region Member Variables

        private string m_RelayFileName = "";
        private string m_FileBuffer = "";

        #endregion

        #region Properties

        public string RelayFileName
        {
            get
            {
                return m_RelayFileName;
            }
            set
            {
                m_RelayFileName = value;
            }
        }
        public string FileBuffer
        {
            get
            {
                return m_FileBuffer;
            }
            set
            {
                m_FileBuffer = value;
            }
        }

        #endregion

        public void SaveCommandFile(string FileLocation)
        {
            StreamWriter FileWriter = new StreamWriter(FileLocation);
            FileWriter.Write(m_FileBuffer);
            FileWriter.Close();
        }

        /// <summary>
        /// Replaces every line's OldInf/OldFun pair with NewInf/NewFun and rebuilds the buffer with
        /// CRLF line endings. If the extension is neither .cmd nor .IDR, both indexes stay 0, so
        /// field 0 is read as both inf and fun.
        /// </summary>
        public void ValueChanged(int OldInf, int OldFun, int NewInf, int NewFun)
        {
            StringReader FileBuf = new StringReader(m_FileBuffer);
            string CurrentLine = "";
            string NewBuffer = "";
            int InfIndex=0, FunIndex=0;
            if (Path.GetExtension(m_RelayFileName).ToLower() == CMD_EXT.ToLower())
            {
                InfIndex = CMD_INF;
                FunIndex = CMD_FUN;
            }
            else if (Path.GetExtension(m_RelayFileName).ToLower() == IDR_EXT.ToLower())
            {   
                InfIndex = IDR_INF;
                FunIndex = IDR_FUN;
            }
            // Peek returns -1 only at the end of the buffer, so every line, including the last, is
            // processed.
            while (FileBuf.Peek() != -1)
            {
                CurrentLine = FileBuf.ReadLine();
                CheckCurrentLine(CurrentLine, ref NewBuffer, InfIndex, FunIndex, OldInf, OldFun, NewInf, NewFun);
            }
            m_FileBuffer = NewBuffer;
        }
        /// <summary>
        /// Appends one rewritten line to NewBuffer. Convert.ToInt32 on the inf and fun fields
        /// throws if either is not a number or the line has too few fields. Fields other than inf
        /// and fun are copied as read, spacing included.
        /// </summary>
        private void CheckCurrentLine(string CurrentLine, ref string NewBuffer, int InfIndex, int FunIndex, int OldInf, int OldFun, int NewInf, int NewFun)
        {
            int Padding = NUMBER_CHAR;
            bool IsIDr = false;
            if (Path.GetExtension(m_RelayFileName).ToUpperInvariant() == IDR_EXT.ToUpperInvariant())
            {
                // .IDR padding starts one narrower, then SetIDRPadding sets it per field.
                Padding = NUMBER_CHAR - 1;
                IsIDr = true;
            }
            //lines that start with ; or # are copied unchanged
            if (CurrentLine.StartsWith(";") || CurrentLine.StartsWith("#"))
            {//for time stamp lines
                NewBuffer += CurrentLine + "\r\n";
                return;
            }
            string[] ReadLine = Regex.Split(CurrentLine, ",");
            for (int i = 0; i < ReadLine.Length; i++)
            {
                if (IsIDr)
                {
                    SetIDRPadding(ref Padding, i);
                }
                //if value is a changed inf or fun, replaced with the new values
                if (i == InfIndex || i == FunIndex)
                {
                    // The pair must match as a whole: a line with the old inf but a different fun
                    // keeps its values and is only re-padded.
                    if (Convert.ToInt32(ReadLine[InfIndex]) == OldInf && Convert.ToInt32(ReadLine[FunIndex]) == OldFun)
                    {
                        if (i == FunIndex)
                        {
                            // The fun field is always followed by a comma and padding, since inf
                            // comes after it in both layouts.
                            NewBuffer += NewFun + "," + AddWhiteSpace(NewFun.ToString().Length, Padding);
                        }
                        else if (i == InfIndex)
                        {
                            NewBuffer += NewInf;
                            // No comma after the last field, so the line does not end with an
                            // empty field.
                            if (i != ReadLine.Length - 1)
                            {
                                NewBuffer += "," + AddWhiteSpace(NewInf.ToString().Length, Padding);
                            }
                            
                        }
                    }
                    else
                    {
                        NewBuffer += ReadLine[i].Trim();
                        if (i != ReadLine.Length - 1)
                        {
                            NewBuffer += "," + AddWhiteSpace(ReadLine[i].Trim().Length, Padding);
                        }
                    }
                }
                else
                {
                    NewBuffer += ReadLine[i];
                    if (i != ReadLine.Length - 1)
                    {
                        NewBuffer += ",";
                    }
                }
                
                // In .cmd lines, fields 0, 3 and 4 get extra padding after their comma to align
                // the columns.
                if (!IsIDr)
                {
                    //add white spaces so the file looks nice
                    if (i == 0)
                    {//command type
                        NewBuffer += AddWhiteSpace(ReadLine[i].Trim().Length, GENERAL_COMMAND_CHAR);
                    }
                    else if (i == 3)
                    {//direction
                        NewBuffer += AddWhiteSpace(ReadLine[i].Trim().Length, DIRECTION_CHAR);
                    }
                    else if (i == 4)
                    {//on or off command
                        NewBuffer += AddWhiteSpace(ReadLine[i].Trim().Length, ON_COMMAND_CHAR);
                    }
                }
            }
            NewBuffer += "\r\n";
        }
        /// <summary>
        /// Returns TotalLength - CurrentLength - 1 spaces, or none when the text already fills the
        /// width; the minus one leaves room for the comma written before it. E.g. length 3 and
        /// width 8 give 4 spaces.
        /// </summary>
        private string AddWhiteSpace(int CurrentLength, int TotalLength)
        {
            string WhiteSpace = "";
            for (int i = CurrentLength + 1; i < TotalLength; i++)
            {
                WhiteSpace += " ";
            }
            return WhiteSpace;
        }

        /// <summary>
        /// Sets the width for .IDR field Count; fields past 3 keep the width from field 3.
        /// </summary>
        private void SetIDRPadding(ref int Padding, int Count)
        {
            switch(Count)
            {
                case 0://iec type
                    Padding = 7;
                    break;
                case 1://number
                    Padding = 11;
                    break;
                case 2://fun
                    Padding = 10;
                    break;
                case 3://inf
                    Padding = 8;
                    break;
                default://actual value
                    break;
            }
        }
    }
}
