/*
 * Reads and writes the text points file for a curve. The file holds a header of Key=value lines,
 * then one tab-separated X/Y pair per line for the operate curve, then (after a RESET_CURVE marker
 * line) the reset curve pairs. Each writer overload ends in the StreamWriter overload; the
 * file-path overload then stamps the file's times with the modified date that overload has just
 * set. The reader takes the same layout and also accepts pairs separated by a comma or a space,
 * keeping a default for any header key that is absent. Every number goes through one en-GB
 * culture, so a file written on one machine parses the same on another.
 */
using System;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using GraphControl;

namespace CurveEditor
{
    internal static class FileFormat_PointsFile
    {
        /// <summary>
        /// Parsing is left to the CurveFromPointsFile constructor. This wrapper only returns the
        /// result as CurveFromFile, so its signature fits ReadCurveHandler.
        /// </summary>
        public static CurveFromFile ReadPointsFileToCurve(string FileName)
        {
            return new CurveFromPointsFile(FileName);
        }

        /// <summary>
        /// Writes to the curve's own FilePath, creating or overwriting that file.
        /// </summary>
        public static void WritePointsFile(CurveFromPointsFile Curve)
        {
            WritePointsFile(
                Curve.FilePath,
                Curve.OperateCurvePoints,
                Curve.ResetCurvePoints,
                Curve.GradingMarginInMs,
                Curve.ResetGradingMarginInMs,
                Curve.TimeMultiplier,
                Curve.CurveFileProperties,
                Curve.ModeNameHint,
                Curve.InstOpTime,
                Curve.MaxOperateLevel,
                Curve.StepSize,
                Curve.MaxTimeMultiplier
                );
        }

        /// <summary>
        /// Writes to a stream the caller owns. The stream is flushed but not closed, so the caller
        /// still controls its lifetime.
        /// </summary>
        public static void WritePointsFile(CurveFromPointsFile Curve, StreamWriter CurveWriter)
        {
            WritePointsFile(
                CurveWriter,
                Curve.OperateCurvePoints,
                Curve.ResetCurvePoints,
                Curve.GradingMarginInMs,
                Curve.ResetGradingMarginInMs,
                Curve.TimeMultiplier,
                Curve.CurveFileProperties,
                Curve.ModeNameHint,
                Curve.InstOpTime,
                Curve.MaxOperateLevel,
                Curve.StepSize,
                Curve.MaxTimeMultiplier
                );
        }

        /// <summary>
        /// The inner call sets FileProperties.ProjectModifiedDate to the current time. The three
        /// stamps below reuse that value, so the file's creation, access and write times equal the
        /// time written in its header line.
        /// </summary>
        public static void WritePointsFile(
            string FileName,
            PointList OpPoints,
            PointList ResPoints,
            double OpGradMarginMs,
            double ResGradMarginMs,
            double TimeMultiplier,
            FilePropertiesClass FileProperties,
            string ModeNameHint,
            int InstOpTime,
            double MaxOperateLevel,            
            double StepSize,
            double MaxTimeMultiplier
            )
        {
            using (StreamWriter s = new StreamWriter(FileName))
            {
                WritePointsFile(s, OpPoints, ResPoints, OpGradMarginMs, ResGradMarginMs, TimeMultiplier, FileProperties, ModeNameHint, InstOpTime, MaxOperateLevel, StepSize, MaxTimeMultiplier);
                // The stream is closed before the times are set, so the file is no longer held
                // open when they change. The Dispose at the end of the using block is then a
                // second close of an already closed writer.
                s.Close();
                Directory.SetCreationTime(FileName, FileProperties.ProjectModifiedDate);
                Directory.SetLastAccessTime(FileName, FileProperties.ProjectModifiedDate);
                Directory.SetLastWriteTime(FileName, FileProperties.ProjectModifiedDate);
            }
        }

        /// <summary>
        /// Writes the header keys in a fixed order, then the operate points, then the reset
        /// section. Each key written here is one the reader recognises by prefix, so every header
        /// value has a matching branch when the file is read back.
        /// </summary>
        public static void WritePointsFile(
            StreamWriter CurveStreamWriter, 
            PointList OpPoints,
            PointList ResPoints,
            double OpGradMarginMs, 
            double ResGradMarginMs,
            double TimeMultiplier,
            FilePropertiesClass FileProperties,
            string ModeNameHint,
            int InstOpTime,
            double MaxOperateLevel,            
            double StepSize,
            double MaxTimeMultiplier
            )
        {
            // This overwrites the date on the caller's FileProperties object, so the caller sees
            // the new stamp after the call returns; the path overload depends on this.
            FileProperties.ProjectModifiedDate = DateTime.Now;

            CurveStreamWriter.WriteLine("File Last Modified=" + GetTimeStampString(FileProperties.ProjectModifiedDate));
            CurveStreamWriter.WriteLine("Author=" + FileProperties.Author);
            CurveStreamWriter.WriteLine("Company=" + FileProperties.Company);
            CurveStreamWriter.WriteLine("Version=" + FileProperties.Version);
            CurveStreamWriter.WriteLine("Curve Editor Mode=" + ModeNameHint);
            // Numbers are formatted with en-GB, giving '.' as the decimal point, which matches
            // what the reader parses with the same culture.
            CurveStreamWriter.WriteLine("InstOpTime=" + InstOpTime.ToString(s_GB_Culture));
            CurveStreamWriter.WriteLine("MaxOperateLevel=" + MaxOperateLevel.ToString(s_GB_Culture));
            CurveStreamWriter.WriteLine("StepSize=" + StepSize.ToString(s_GB_Culture));
            CurveStreamWriter.WriteLine("MaxTimeMultiplier=" + MaxTimeMultiplier.ToString(s_GB_Culture));
            CurveStreamWriter.WriteLine("TimeMultiplier=" + TimeMultiplier.ToString(s_GB_Culture));
            CurveStreamWriter.WriteLine("GradingMarginInMs=" + OpGradMarginMs.ToString(s_GB_Culture));
            CurveStreamWriter.WriteLine("ResetGradingMarginInMs=" + ResGradMarginMs.ToString(s_GB_Culture));
            
            OpPoints.Sort();
            foreach (GraphPoint p in OpPoints)
            {
                // Both coordinates are turned into strings before formatting, so each line is
                // simply X, a tab, then Y. For example, the point (1.5, 0.25) is written as
                // "1.5\t0.25".
                CurveStreamWriter.WriteLine("{0:F6}\t{1:F6}", p.X.ToString(s_GB_Culture), p.Y.ToString(s_GB_Culture));
            }
            // The reset section is written only for two or more points. A lone reset point is
            // dropped along with the RESET_CURVE marker, so reading the file back yields an empty
            // reset list.
            if (ResPoints.Count > 1)
            {
                ResPoints.Sort();
                CurveStreamWriter.WriteLine("RESET_CURVE");
                foreach (GraphPoint p in ResPoints)
                {
                    CurveStreamWriter.WriteLine("{0:F6}\t{1:F6}", p.X.ToString(s_GB_Culture), p.Y.ToString(s_GB_Culture));
                }
            }
            CurveStreamWriter.Flush();
        }

        /// <summary>
        /// Returns true only when the file was read without a bad point line and at least one
        /// operate or reset point was loaded. The point lists come in by ref and are cleared and
        /// refilled in place. Header values reach the out parameters only through lines present in
        /// the file.
        /// </summary>
        public static bool ReadPointsFromPointsFileOrCSVFile(
            string FileName,
            out FilePropertiesClass FileProperties,
            ref PointList OperatePointsList,
            ref PointList ResetPointsList,
            out double TimeMultiplier,
            out double GradingMarginInMs,
            out double ResetGradingMarginInMs,
            out string ModeName,
            out int InstOpTime,
            out double MaxOperateLevel,           
            out double StepSize,
            out double MaxTimeMultiplier
            )
        {
            // Every out parameter is assigned here, before any early return or exception. The
            // caller therefore always receives these defaults for keys the file lacks: multiplier
            // 1.0, grading margins 0, InstOpTime 20, MaxTimeMultiplier 20, StepSize 0.02 and
            // MaxOperateLevel 20.0.
            TimeMultiplier = 1.0;
            GradingMarginInMs = 0;
            ResetGradingMarginInMs = 0;
            InstOpTime = 20;
            MaxTimeMultiplier = 20;
            StepSize = 0.02;
            MaxOperateLevel = 20.0;
            ModeName = string.Empty;
            FileProperties = new FilePropertiesClass();
            // An empty name returns false at once, leaving the lists exactly as passed rather than
            // cleared.
            if (FileName != "")
            {
                bool FileError = false;
                try
                {
                    OperatePointsList.Clear();
                    ResetPointsList.Clear();
                    FileProperties.Clear();
                    using (StreamReader r = new StreamReader(FileName))
                    {
                        string buffer;
                        bool LoadingReset = false;
                        FileProperties.ProjectFile = FileName;
                        // Each line is matched by a case-sensitive prefix, and the first matching
                        // branch takes it. No key is a prefix of another key, so
                        // "MaxTimeMultiplier=" never reaches the TimeMultiplier branch. Any line
                        // with no known prefix falls through to the point parser.
                        while ((buffer = r.ReadLine()) != null)
                        {
                            if (buffer.StartsWith("Author="))
                            {
                                FileProperties.Author = buffer.Substring(buffer.IndexOf("=") + 1);
                            }
                            else if (buffer.StartsWith("Company="))
                            {
                                FileProperties.Company = buffer.Substring(buffer.IndexOf("=") + 1);
                            }
                            else if (buffer.StartsWith("Version="))
                            {
                                FileProperties.Version = buffer.Substring(buffer.IndexOf("=") + 1);
                            }
                            else if (buffer.StartsWith("TimeMultiplier="))
                            {
                                double newTimeMul = 1.0;
                                string val = buffer.Substring(buffer.IndexOf("=") + 1);
                                // If the value does not parse, TimeMultiplier keeps its default or
                                // the value from an earlier TimeMultiplier line.
                                if (double.TryParse(val, NumberStyles.Any, s_GB_Culture, out newTimeMul))
                                {
                                    TimeMultiplier = newTimeMul;
                                }
                            }
                            else if (buffer.StartsWith("GradingMarginInMs="))
                            {
                                double OpGradingMarginMs = 0;
                                string val = buffer.Substring(buffer.IndexOf("=") + 1);
                                if (double.TryParse(val, NumberStyles.Any, s_GB_Culture, out OpGradingMarginMs))
                                {
                                    GradingMarginInMs = OpGradingMarginMs;
                                }
                            }
                            else if (buffer.StartsWith("ResetGradingMarginInMs="))
                            {
                                double ResGradingMarginMs = 0;
                                string val = buffer.Substring(buffer.IndexOf("=") + 1);
                                if (double.TryParse(val, NumberStyles.Any, s_GB_Culture, out ResGradingMarginMs))
                                {
                                    ResetGradingMarginInMs = ResGradingMarginMs;
                                }
                            }
                            else if (buffer.StartsWith("File Last Modified="))
                            {
                                DateTime dt;
                                string val = buffer.Substring(buffer.IndexOf("=") + 1);
                                // The writer emits an empty value for DateTime.MinValue. That
                                // empty value fails to parse here, so no modified date is set from
                                // such a line.
                                if (DateTime.TryParse(val, s_GB_Culture, DateTimeStyles.None, out dt))
                                {
                                    FileProperties.ProjectModifiedDate = dt;
                                }
                            }
                            else if (buffer.StartsWith("RESET_CURVE"))
                            {
                                // The marker switches all later point lines to the reset list.
                                // Nothing switches back, so any operate points after the marker
                                // land in the reset list.
                                LoadingReset = true;
                            }
                            else if (buffer.StartsWith("Curve Editor Mode="))
                            {
                                ModeName = buffer.Substring(buffer.IndexOf("=") + 1);
                            }
                            else if (buffer.StartsWith("InstOpTime="))
                            {
                                // Here the out parameter is passed straight to TryParse. A value
                                // that fails to parse therefore sets it to 0, not back to the
                                // default; for example, "InstOpTime=abc" leaves InstOpTime at 0.
                                // The same holds for the next three keys.
                                int.TryParse(buffer.Substring(buffer.IndexOf("=") + 1), NumberStyles.Any, s_GB_Culture, out InstOpTime);
                            }
                            else if (buffer.StartsWith("MaxOperateLevel="))
                            {
                                double.TryParse(buffer.Substring(buffer.IndexOf("=") + 1), NumberStyles.Any, s_GB_Culture, out MaxOperateLevel);
                            }
                            else if (buffer.StartsWith("StepSize="))
                            {
                                double.TryParse(buffer.Substring(buffer.IndexOf("=") + 1), NumberStyles.Any, s_GB_Culture, out StepSize);
                            }
                            else if (buffer.StartsWith("MaxTimeMultiplier="))
                            {
                                double.TryParse(buffer.Substring(buffer.IndexOf("=") + 1), NumberStyles.Any, s_GB_Culture, out MaxTimeMultiplier);
                            }
                            else
                            {
                                // Exactly two fields are required after splitting on comma, space
                                // and tab. A blank line gives one field and is skipped. "1.5, 2"
                                // splits into "1.5", "" and "2" and is also skipped without error.
                                // Only a two-field line whose fields do not both parse, such as
                                // "Name abc", counts as a file error.
                                char[] Separator = { ',', ' ', '\t' };
                                string[] BufferSplit = buffer.Split(Separator);
                                if (BufferSplit.Length == 2)
                                {
                                    double X, Y;
                                    if (double.TryParse(BufferSplit[0], NumberStyles.Any, s_GB_Culture, out X) &&
                                        double.TryParse(BufferSplit[1], NumberStyles.Any, s_GB_Culture, out Y))
                                    {
                                        if (!LoadingReset)
                                        {
                                            OperatePointsList.Add(X, Y);
                                        }
                                        else
                                        {
                                            ResetPointsList.Add(X, Y);
                                        }
                                    }
                                    else
                                    {
                                        // Reading stops at the first bad point line. Points loaded
                                        // before it stay in the lists, but the method still
                                        // returns false.
                                        FileError = true;
                                        break;
                                    }
                                }
                            }
                        }
                        r.Close();
                    }
                    if (!FileError)
                    {
                        // A file made only of header lines is treated as unreadable, because at
                        // least one point is needed in either list.
                        if (OperatePointsList.Count > 0 || ResetPointsList.Count > 0)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                catch (Exception except)
                {
                    MessageBox.Show("Error reading file " + FileName + ". " + "The file does not exist or is in the wrong format", "Error Reading File", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Console.WriteLine("The file could not be read:");
                    Console.WriteLine(except.Message);
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// DateTime.MinValue, the value of an unset date, gives an empty string, so the header line
        /// is written with no value. Any other date is formatted as two-digit day, month and year,
        /// then 24-hour hours, minutes and seconds.
        /// </summary>
        private static string GetTimeStampString(DateTime DateTimeToConvert)
        {
            string TimeStampStr = string.Empty;
            if (DateTimeToConvert != DateTime.MinValue)
            {
                TimeStampStr = DateTimeToConvert.ToString("dd-MM-yy HH:mm:ss");
            }
            return TimeStampStr;
        }

        /*
         * This culture prevents the machine's culture setting being used
         * if its number formatting is different from the format used in
         * these files.
         */
        static System.Globalization.CultureInfo s_GB_Culture = new CultureInfo("en-GB");
    }
}
