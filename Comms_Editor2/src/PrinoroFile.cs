using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace Comms_Editor2
{
    /// <summary>
    /// One configuration file held as an ordered list of lines, so writing it back keeps the
    /// original order, blank lines and comments. The file extension picks the line parser.
    /// </summary>
    class PrinoroFile
    {
        public List<LineBlankComment> Lines = new List<LineBlankComment>();

        public enum FileType { FT_UNKNOWN, FT_DNP3, FT_CMD, FT_EVT, FT_IDR, FT_MODBUS, FT_I101 };
        public FileType Type;

        string SrcFileName;
        public string FileName { get {return SrcFileName;} }

        private delegate void ProcessLine(string s, bool Enabled);

        /// <summary>
        /// The original name is kept for writing back. The lowered copy is used to match extensions
        /// and is also the path that gets opened. An unrecognised extension leaves Type as
        /// FT_UNKNOWN and Lines empty.
        /// </summary>
        public PrinoroFile(string FileName)
        {
            SrcFileName = FileName;
            FileName = FileName.ToLower();

            if (FileName.EndsWith(".2.dnp3"))
            {
                Type = FileType.FT_DNP3;
                ReadFile(FileName, new ProcessLine(HandleDnpLine));
            }
            else if (FileName.EndsWith(".cmd"))
            {
                Type = FileType.FT_CMD;
                ReadFile(FileName, new ProcessLine(HandleCmdLine));
            }
            else if (FileName.EndsWith(".2.evt"))
            {
                Type = FileType.FT_EVT;
                ReadFile(FileName, new ProcessLine(HandleEvtLine));
            }
            else if (FileName.EndsWith(".2.i01"))
            {
                Type = FileType.FT_I101;
                ReadFile(FileName, new ProcessLine(HandleI01Line));
            }
            else if (FileName.EndsWith(".idr"))
            {
                Type = FileType.FT_IDR;
                ReadFile(FileName, new ProcessLine(HandleIdrLine));
            }
            else if (FileName.EndsWith(".modbus"))
            {
                Type = FileType.FT_MODBUS;
                ReadFile(FileName, new ProcessLine(HandleModbusLine));
            }
            else
            {
                MessageBox.Show(FileName, "Not Handled");
            }
        }

        private void HandleDnpLine(String Line, bool Enabled)
        {
            Lines.Add(new LineDnp(Line, Enabled));
        }
        private void HandleCmdLine(String Line, bool Enabled)
        {
            Lines.Add(new LineCmd(Line, Enabled));
        }
        /// <summary>
        /// In event files, lines starting with "#" and the END marker are kept as plain text lines
        /// and are not parsed as points; a commented-out END keeps its ";//".
        /// </summary>
        private void HandleEvtLine(String Line, bool Enabled)
        {
            if (Line.Trim().StartsWith("#"))
                Lines.Add(new LineBlankComment(Line));
            else if (Line.Trim().StartsWith("END"))
                Lines.Add(new LineBlankComment(Enabled ? Line : ";//" + Line));
            else
                Lines.Add(new LineEvt(Line, Enabled));
        }
        /// <summary>
        /// Only the END marker is kept as plain text; every other line is parsed as a point.
        /// </summary>
        private void HandleI01Line(String Line, bool Enabled)
        {
            if (Line.Trim().StartsWith("END"))
                Lines.Add(new LineBlankComment(Enabled ? Line : ";//" + Line));
            else
                Lines.Add(new LineI01(Line, Enabled));
        }
        private void HandleModbusLine(String Line, bool Enabled)
        {
            if (Line.Trim().StartsWith("END"))
                Lines.Add(new LineBlankComment(Enabled ? Line : ";//" + Line));
            else
                Lines.Add(new LineModbus(Line, Enabled));
        }
        private void HandleIdrLine(String Line, bool Enabled)
        {
            if (Line.Trim().StartsWith("#"))
                Lines.Add(new LineBlankComment(Line));
            else if (Line.Trim().StartsWith("END"))
                Lines.Add(new LineBlankComment(Enabled ? Line : ";//" + Line));
            else
                Lines.Add(new LineIdr(Line, Enabled));
        }
        /// <summary>
        /// A line commented out with ";//" is still a point. It is parsed from the text after the
        /// marker, flagged disabled, and its leading whitespace is stored as Padding so the write
        /// can restore it. For example, "  ;//X" gives Padding 2 and text "X". Any other ";" line
        /// is a plain comment.
        /// </summary>
        private void HandleLine(String Line, ProcessLine ProcLine)
        {
            String TrmLine = Line.TrimStart();
            int Padding = Line.Length - TrmLine.Length;

            if (TrmLine.StartsWith(";//"))
            {
                ProcLine(TrmLine.Substring(3), false);
                // This relies on the handler having just appended exactly one entry, which is then
                // the last item in Lines.
                Lines[Lines.Count-1].Padding = Padding;
            }
            else if (TrmLine.StartsWith(";"))
            {
                Lines.Add(new LineBlankComment(Line, Padding));
            }
            else if (TrmLine.Length == 0)
            {
                Lines.Add(new LineBlankComment(Line));
            }
            else
            {
                // Enabled lines are passed untrimmed, so their indentation stays part of the line
                // text.
                ProcLine(Line, true);
            }
        }
        /// <summary>
        /// Peek returns -1 at end of stream, so every line is read. Any failure is only shown in a
        /// message box and is not thrown, and lines already read stay in Lines.
        /// </summary>
        private void ReadFile(string FileName, ProcessLine ProcLine)
        {
            try{
                    FileStream fileStream = new FileStream(FileName, FileMode.Open, FileAccess.Read);
                    StreamReader streamReader = new StreamReader(fileStream);

                    while (streamReader.Peek() >= 0)
                            HandleLine(streamReader.ReadLine(), ProcLine);

                    streamReader.Close();
                    fileStream.Close();
            }
            catch (Exception e)
            {
                    System.Windows.MessageBox.Show("Error Opening File\r\n\r\n"+ e.ToString(), FileName);
            }
        }

        /// <summary>
        /// Writes the conf file to the required location and determines if the contents has changed when compared to the original file. 
        /// If the contnet is not different, then no changes are made to the original file.
        /// </summary>
        /// <param name="FileName">The file to write to</param>
        public void WriteFile(String FileName, bool ManagerMode)
        {
            // Content is first written to "<name>.tmp" beside the target. The original is replaced
            // only when the comparison finds a real difference, so an unchanged file keeps its
            // bytes and modification time.
            try
            {
                string tempfile = FileName + ".tmp";

                FileStream fileStream = new FileStream(tempfile, FileMode.Create, FileAccess.Write);
                StreamWriter streamWriter = new StreamWriter(fileStream);

                // add or replace timestamp
                if (Lines.Count > 0 && FileUtils.IsTimeStamp(Lines[0].Comment))
                {
                    // In manager mode the timestamp line is neither added nor refreshed.
                    if (!ManagerMode)
                        Lines[0].Comment = FileUtils.GetLastSavedTime();
                }
                else
                {
                    // Inserting at index 0 changes Lines itself, so a later save finds this line
                    // and replaces it instead of adding another one.
                    if (!ManagerMode)
                        Lines.Insert(0, new LineBlankComment(FileUtils.GetLastSavedTime()));
                }

                foreach (LineBlankComment Line in Lines)
                {
                    // Padding followed by text reverses the split made in HandleLine.
                    string Text = (Line.GetPadding() + Line.Get());
                    streamWriter.WriteLine(Text);
                }

                streamWriter.Close();
                fileStream.Close();

                // if required,  rewrite the orginal file 
                bool isContentDifferent = DoesFileDifferFromOriginal(FileName, tempfile);
                if (isContentDifferent)
                {
                    // The target is deleted first because File.Move throws when the destination
                    // already exists.
                    File.Delete(FileName);
                    File.Move(tempfile, FileName);
                }
                else
                {
                    // Delete temp copy of conf file
                    File.Delete(tempfile);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Opening File\r\n\r\n" + e.ToString(), FileName);
            }
        }

        // Compares all lines in FileName to TemporaryFileName to see 
        // if content is different.  Returns TRUE if different
        private bool DoesFileDifferFromOriginal (string originalFile, string newFile)
        {
            bool isDifferent = false;

            // if original disn't exist, then new file is different
            if (File.Exists(originalFile))
            {
                string[] originalFileLines = File.ReadAllLines(originalFile);
                string[] newFileLines = File.ReadAllLines(newFile);

                isDifferent = CompareFileLines(originalFileLines, newFileLines);
            }
            else
            {
                isDifferent = true;
            }
            return isDifferent;
        }

        /// <summary>
        /// A leading save timestamp is skipped in either file, so a refreshed timestamp alone does
        /// not count as a change. The remaining line counts must match. Lines are then compared
        /// pairwise, and any textual difference goes to LinesContentDiffers.
        /// </summary>
        private bool CompareFileLines (string[] originalFileLines, string[] newFileLines)
        {
            bool isDifferent = false;
            int originalFileInd = GetFirstLineToCompare(originalFileLines);
            int newFileInd = GetFirstLineToCompare (newFileLines);

            // check if number of lines differ
            if ((newFileLines.Length - newFileInd) != (originalFileLines.Length - originalFileInd))
                isDifferent = true;
            else
            {
                // check if each line is the same or differs
                while (originalFileInd < originalFileLines.Length && newFileInd < newFileLines.Length)
                {
                    if (string.Compare(originalFileLines[originalFileInd], newFileLines[newFileInd]) != 0)
                    {
                        if (LinesContentDiffers (originalFileLines[originalFileInd], newFileLines[newFileInd]))
                        {
                            isDifferent = true;
                            break;
                        }
                    }
                    originalFileInd++;
                    newFileInd++;
                }
            }
            return isDifferent;
        }

        // identifies the first line to compare contents.
        // Ignore first line of files that start with "; LastSave:"
        private int GetFirstLineToCompare (string[] fileLines)
        {
            int retVal = 0;

            // The Length > 1 test means a file that holds only a timestamp line still has that
            // line compared.
            if ((fileLines.Length > 1) && (fileLines[0].StartsWith ("; LastSave:")))
                retVal = 1;

            return retVal;
        }

        //  compares 2 lines to see if they really contain different content.
        //  This is necessary because the space character needs to be ignored.
        // Blank space is removed from each string because a character by character comparison is necessary.
        // If not all charters match, see if all values can be converted to floats and are equal.
        // If not , then they really do differ.
        private bool LinesContentDiffers (string lineA, string lineB)
        {
            // Lines that differ only in spaces or in how numbers are written count as equal. For
            // example, "1.50, 2" and "1.5,2" become "1.50,2" and "1.5,2", and both first fields
            // parse to 1.5. A field that differs and does not parse as a float on both sides marks
            // the lines as different.
            bool retVal = false;

            // If not floats or not of the same length then flag as different so it can be written.
            string lineAtemp = lineA.Replace(" ", "");
            string lineBtemp = lineB.Replace(" ", "");

            // just in case something has gone wrong, check that the strings are still different
            if (string.Compare(lineAtemp, lineBtemp) != 0)
            {
                string[] lineAvalues = lineAtemp.Split(',');
                string[] lineBvalues = lineBtemp.Split(',');

                // check for diff numbers of elements
                if (lineAvalues.Length != lineBvalues.Length)
                {
                    retVal = true;
                }
                else
                {
                    // lengths same , so need to check each split value as contents may not be a match.
                    for (int i = 0; i < lineAvalues.Length; i++)
                    {
                        if (string.Compare(lineAvalues[i], lineBvalues[i]) != 0)
                        {
                            // values there may be floats, so check for conversion
                            float floatA;
                            float floatB = 0;
                            bool conversionSuccessA = float.TryParse(lineAvalues[i], System.Globalization.NumberStyles.Any, UsefulGlobals.GB_Culture, out floatA);
                            bool conversionSuccessB = conversionSuccessA && float.TryParse(lineBvalues[i], System.Globalization.NumberStyles.Any, UsefulGlobals.GB_Culture, out floatB);

                            // continue with next loop cycle if float equal
                            if (conversionSuccessA && conversionSuccessB )
                            {
                                if (floatA != floatB)
                                {
                                    retVal = true;
                                    break;
                                }
                            }
                            else
                            {
                                retVal = true;
                                break;
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Files whose name ends in ".bak" are never written back.
        /// </summary>
        public void WriteFile(bool ManagerMode)
        {
            if (!SrcFileName.ToLower().EndsWith(".bak"))
            {
                WriteFile(SrcFileName, ManagerMode);
            }
        }
    }
}
