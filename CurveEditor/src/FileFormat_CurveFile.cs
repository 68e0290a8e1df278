using System.Collections.Generic;
using System.Globalization;
using System.IO;
using GraphControl;

namespace CurveEditor
{
    /// <summary>
    /// Reads the curve files (.I_CRV, .V_CRV, .THERM_CRV) that CurveFileCreator writes. Each block
    /// holds ;InstOpTimeInMs=, a ;TARGET, a ;MAX_LEVEL and a ;DATA list that starts with 0 and then
    /// gives Target / (time in ms, less the instantaneous operate time) for the multiples
    /// 1 + i * step. An optional second block after ;RESET_CURVE holds the reset curve, whose
    /// multiples were shifted up by 1 + step and whose times were reversed when it was written.
    /// </summary>
    internal static class FileFormat_CurveFile
    {
        private static CultureInfo s_GB_Culture = new CultureInfo("en-GB");

        public static CurveFromFile ReadCurveFile(string FilePath)
        {
            return new CurveFromCurveFile(FilePath);
        }

        public static void ReadCurveFile(string FilePath, out PointList OperatePoints, out PointList ResetPoints)
        {
            List<PointList> Blocks = new List<PointList>();
            List<double> Steps = new List<double>();
            double InstOpTimeInMs = 0, MaxLevel = 0, Target = 0;
            List<uint> Data = null;
            string Section = string.Empty;
            List<string> Lines = new List<string>(File.ReadAllLines(FilePath));
            // The end of the file closes the last block as the reset marker closes the first.
            Lines.Add(";RESET_CURVE");
            foreach (string Buffer in Lines)
            {
                string Line = Buffer.Trim();
                if (Line.StartsWith(";RESET_CURVE"))
                {
                    if (Data != null)
                    {
                        // Data[0] is the leading 0 at a multiple of 1.
                        double Step = (MaxLevel - 1) / (Data.Count - 1);
                        PointList Points = new PointList();
                        for (int i = 1; i < Data.Count; i++)
                        {
                            Points.Add(1 + i * Step, Target / (Data[i] * 1000.0) + InstOpTimeInMs / 1000.0);
                        }
                        Blocks.Add(Points);
                        Steps.Add(Step);
                    }
                    Data = null;
                }
                else if (Line.StartsWith(";InstOpTimeInMs="))
                {
                    InstOpTimeInMs = double.Parse(Line.Substring(Line.IndexOf("=") + 1), s_GB_Culture);
                }
                else if (Line.StartsWith(";"))
                {
                    Section = Line;
                    if (Section == ";DATA")
                    {
                        Data = new List<uint>();
                    }
                }
                else if (Line.Length > 0)
                {
                    if (Section == ";TARGET")
                    {
                        Target = double.Parse(Line, s_GB_Culture);
                    }
                    else if (Section == ";MAX_LEVEL")
                    {
                        MaxLevel = double.Parse(Line, s_GB_Culture);
                    }
                    else if (Section == ";DATA")
                    {
                        Data.Add(uint.Parse(Line, s_GB_Culture));
                    }
                }
            }
            if (Blocks.Count == 0)
            {
                throw new InvalidDataException("No curve data in " + FilePath);
            }
            OperatePoints = Blocks[0];
            ResetPoints = new PointList();
            if (Blocks.Count > 1)
            {
                // Undo the shift and the reversal of the times made for the reset curve.
                PointList Shifted = Blocks[1];
                for (int i = 0; i < Shifted.Count; i++)
                {
                    ResetPoints.Add(Shifted[i].X - 1 - Steps[1], Shifted[Shifted.Count - 1 - i].Y);
                }
            }
        }

        /// <summary>
        /// Compares two curve files line by line. The ";File Last Modified:" line changes at every
        /// export, so it is left out of the comparison.
        /// </summary>
        public static bool CurveStreamsAreSame(StreamReader First, StreamReader Second)
        {
            string FirstLine, SecondLine;
            do
            {
                FirstLine = First.ReadLine();
                SecondLine = Second.ReadLine();
                if (FirstLine != SecondLine &&
                    !(FirstLine != null && SecondLine != null && FirstLine.StartsWith(";File Last Modified:") && SecondLine.StartsWith(";File Last Modified:")))
                {
                    return false;
                }
            }
            while (FirstLine != null);
            return true;
        }
    }
}
