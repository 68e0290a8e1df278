/*
 * Writes a curve file as text to a caller-supplied StreamWriter: a commented header built from the
 * file properties, then integer data sampled from a curve of time in seconds against a multiple,
 * plus a reset block in the second GenerateCurveFile overload. The curve points are resampled at X
 * = 1 + k * StepSize along straight lines in log-log space. The instantaneous operate time is
 * taken off each sampled time, and the shortest remaining time sets a scale called Target. Each
 * data value is Target divided by that sample's time in milliseconds, so the fastest sample maps
 * to about 65500 unless Target was divided by MaxMultiplier. The reset block reuses the operate
 * block's Target, so the operate block must be built first.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GraphControl;


namespace CurveEditor
{
    /// <summary>
    /// Keeps no per-call state, since each call builds its own sample list, so one instance can
    /// write several files in turn.
    /// </summary>
    internal class CurveFileCreator
    {
        /// <summary>
        /// Top of the integer data range: written for times under 1 ms, and used as the scale for
        /// Target so the shortest time maps to about this value.
        /// </summary>
        private const int MAX_VALUE = 65500;
        /// <summary>
        /// One millisecond in seconds, the unit of the sampled Y values.
        /// </summary>
        private const double ONE_MILLISECOND = 0.001000;
        /// <summary>
        /// Formats doubles with a '.' decimal separator whatever the machine's culture, so the
        /// numeric header lines read the same everywhere.
        /// </summary>
        private CultureInfo GB_Culture = new CultureInfo("en-GB");

        /// <summary>
        /// Writes the header and the operate block only. Returns true once everything is written;
        /// if a write throws, it shows the error in a message box and returns false instead of
        /// passing the exception on.
        /// </summary>
        public bool GenerateCurveFile(GraphPoint[] OperateCurvePoints, double InstOpTime, double MaxOperateLevel, double StepSize, double MaxMultiplier, FilePropertiesClass FileProperties, StreamWriter sw, string Filename)
        {
            bool blRetVal = false;
            uint Target;
            string TxtCurve = this.CreateCurveFileStrings(OperateCurvePoints, InstOpTime, MaxOperateLevel, StepSize, MaxMultiplier, out Target);
            if (TxtCurve != "")
            {
                {
                    try
                    {
                        // Stamped before any write, so the caller's FileProperties keeps the new
                        // time even if a later write fails, and the header shows this same time.
                        FileProperties.FileModifiedDate = DateTime.Now;

                        sw.WriteLine(";-----------------------------------------------------");
                        sw.WriteLine(";File Last Modified: " + GetTimeStampString(FileProperties.FileModifiedDate));
                        sw.WriteLine(";Project File: " + Path.GetFileName(FileProperties.ProjectFile));
                        sw.WriteLine(";Project Last Modified: " + GetTimeStampString(FileProperties.ProjectModifiedDate));
                        sw.WriteLine(";-----------------------------------------------------");

                        sw.WriteLine(";");
                        sw.WriteLine(";");
                        sw.WriteLine("; Filename: {0}", Path.GetFileName(Filename));
                        sw.WriteLine("; Author:   {0}", FileProperties.Author);
                        sw.WriteLine("; Company:  {0}", FileProperties.Company);
                        sw.WriteLine("; Version:  {0}", FileProperties.Version);
                        sw.WriteLine(";----------------------------------------------");

                        // Needs no trailing WriteLine, because every line of TxtCurve was added
                        // with AppendLine and so it already ends in a newline.
                        sw.Write(TxtCurve);

                        blRetVal = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error Creating Curve File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        // The caller owns the writer (a file or a memory stream) and closes it.
                        sw.Flush();
                    }
                }
            }

            return blRetVal;
        }

        /*---------------------------------------------------------------------*/
        private string GetTimeStampString(DateTime DateTimeToConvert)
        {
            string strTimeStamp = string.Empty;

            // A DateTime.MinValue date, the default for an unset DateTime, gives an empty string,
            // so that header line ends after its label.
            if (DateTimeToConvert != DateTime.MinValue)
                strTimeStamp = DateTimeToConvert.ToString("dd-MM-yy HH:mm:ss");

            return strTimeStamp;
        }


        /*---------------------------------------------------------------------*/
        public bool GenerateCurveFile(GraphPoint[] OperateCurvePoints, double InstOpTime, double MaxOperateLevel,
                double StepSize, double MaxMultiplier, FilePropertiesClass FileProperties, StreamWriter sw, string Filename,
                                        GraphPoint[] ResetCurvePoints)
        {
            bool blRetVal = false;
            uint Target;
            string TxtCurve = this.CreateCurveFileStrings(OperateCurvePoints, InstOpTime, MaxOperateLevel,
                                                        StepSize, MaxMultiplier, out Target);

            // Takes the Target produced by the operate block, so both blocks share one scale and
            // this call has to come after the one above.
            string TxtRstCurve = this.CreateResetCurveFileStrings(ResetCurvePoints, InstOpTime, StepSize, Target);

            if (TxtCurve != "" && TxtRstCurve != "")
            {
                {
                    try
                    {
                        FileProperties.FileModifiedDate = DateTime.Now;

                        sw.WriteLine(";-----------------------------------------------------");
                        sw.WriteLine(";File Last Modified: " + GetTimeStampString(FileProperties.FileModifiedDate));
                        sw.WriteLine(";Project File: " + Path.GetFileName(FileProperties.ProjectFile));
                        sw.WriteLine(";Project Last Modified: " + GetTimeStampString(FileProperties.ProjectModifiedDate));
                        sw.WriteLine(";-----------------------------------------------------");

                        sw.WriteLine(";");
                        sw.WriteLine(";");
                        sw.WriteLine("; Filename: {0}", Path.GetFileName(Filename));
                        sw.WriteLine("; Author:   {0}", FileProperties.Author);
                        sw.WriteLine("; Company:  {0}", FileProperties.Company);
                        sw.WriteLine("; Version:  {0}", FileProperties.Version);
                        sw.WriteLine(";----------------------------------------------");

                        sw.Write(TxtCurve);

                        // A blank line and a marker divide the blocks; the reset block then
                        // repeats its own ;InstOpTimeInMs, ;TARGET, ;MAX_LEVEL and ;DATA headers.
                        sw.WriteLine();
                        sw.WriteLine(";RESET_CURVE");
                        sw.Write(TxtRstCurve);

                        blRetVal = true;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error Creating Curve File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    finally
                    {
                        // The caller owns the writer (a file or a memory stream) and closes it.
                        sw.Flush();
                    }
                }
            }

            return blRetVal;
        }

        /*---------------------------------------------------------------------*/
        private string CreateCurveFileStrings(GraphPoint[] OperateCurvePoints, double InstOpTime,
                                      double MaxOperateLevel, double StepSize, double MaxMultiplier, out uint Target)
        {
            // Example: MaxOperateLevel 20 and StepSize 0.05 give (20 - 1) / 0.05 = 380 samples, at
            // X = 1.05, 1.10 and on up to 20.0.
            int NumberOfInterpolatedPoints = this.GetNumberOfInterpolatedPoints(MaxOperateLevel, StepSize);
            ArrayList InterpolatedPoints = this.InterpolatePoints(OperateCurvePoints, NumberOfInterpolatedPoints, StepSize);
            // Must run before formatting: it edits the sampled Y values in place and returns the
            // Target that the formatter divides by.
            Target = this.SubtractInstOpTimeAndCalculateTarget(InterpolatedPoints, NumberOfInterpolatedPoints, InstOpTime, MaxMultiplier);
            string TxtCurve = this.ConvertInterpolatedPointsToCurveFormat(InterpolatedPoints, NumberOfInterpolatedPoints,
                                                                                InstOpTime, StepSize, MaxOperateLevel, Target);
            InterpolatedPoints.Clear();
            return TxtCurve;
        }

        /*---------------------------------------------------------------------*/
        private ArrayList InterpolatePoints(GraphPoint[] Points, int NumberOfInterpolatedPoints, double StepSize)
        {
            // Samples at X = 1 + (k + 1) * StepSize for k from 0 up to NumberOfInterpolatedPoints
            // - 1, so the first sample is one step above 1. Points needs at least two entries with
            // ascending X and positive X and Y, because each segment is fitted between logarithms.
            int IndexInputPoints;
            int IndexInterpolatedPointsRequired;
            ArrayList InterpolatedPoints = new ArrayList();

            IndexInputPoints = 0;
            IndexInterpolatedPointsRequired = 0;

            double M, C;
            double InterpolatedX = 1;
            double LogInterpolatedX = 0;

            // Starts on the first segment, between Points[0] and Points[1].
            this.GetNextLineGradientFromInputPoints(Points, IndexInputPoints, out M, out C);

            while (IndexInterpolatedPointsRequired < NumberOfInterpolatedPoints && IndexInputPoints < Points.Length - 1)
            {
                InterpolatedX = 1 + ((IndexInterpolatedPointsRequired + 1) * StepSize);

                // Moves on while the sample lies past the current segment's right end, but never
                // beyond the last segment. Samples above the last point's X are therefore
                // extrapolated along the last line, and samples below Points[0].X along the first.
                while (InterpolatedX > Points[IndexInputPoints + 1].X && (IndexInputPoints < Points.Length - 2))
                {
                    IndexInputPoints++;
                    this.GetNextLineGradientFromInputPoints(Points, IndexInputPoints, out M, out C);
                }

                LogInterpolatedX = Math.Log(InterpolatedX);
                GraphPoint InterpolatedPoint = new GraphPoint();
                InterpolatedPoint.X = InterpolatedX;
                // Back from log space: Y = e^C * X^M. Example: points (1, 10) and (10, 1) give M =
                // -1 and C = ln 10, so X = 2 gives Y = 5.
                InterpolatedPoint.Y = Math.Exp((M * LogInterpolatedX) + C);
                InterpolatedPoints.Add(InterpolatedPoint);

                IndexInterpolatedPointsRequired++;
            }

            while (IndexInterpolatedPointsRequired < NumberOfInterpolatedPoints)
            {
                InterpolatedX = 1 + ((IndexInterpolatedPointsRequired + 1) * StepSize);

                GraphPoint InterpolatedPoint = new GraphPoint();
                InterpolatedPoint.X = InterpolatedX;
                InterpolatedPoint.Y = Math.Exp((M * LogInterpolatedX) + C);
                InterpolatedPoints.Add(InterpolatedPoint);

                IndexInterpolatedPointsRequired++;
            }

            return InterpolatedPoints;
        }

        /*---------------------------------------------------------------------*/
        private void GetNextLineGradientFromInputPoints(GraphPoint[] Points, int InputPointsIndex, out double M, out double C)
        {
            // Fits ln Y = M ln X + C through two neighbouring points, so each segment is straight
            // on a log-log plot. Two points with equal X make the slope infinite, or NaN if their
            // Y values are also equal.
            double x1 = Math.Log(Points[InputPointsIndex].X);
            double x2 = Math.Log(Points[InputPointsIndex + 1].X);
            double y1 = Math.Log(Points[InputPointsIndex].Y);
            double y2 = Math.Log(Points[InputPointsIndex + 1].Y);

            M = (y2 - y1) / (x2 - x1);
            C = y1 - (M * x1);
        }

        /*--------------------------------------------------------------*/
        private int GetNumberOfInterpolatedPoints(double MaxOperateLevel, double StepSize)
        {
            int NumberOfInterpolatedPoints = 0;

            try
            {
                // Rounding rather than truncating lets a quotient such as 379.9999 from
                // floating-point division still count as 380. A MaxOperateLevel of 1 or less gives
                // zero or a negative count, so no samples are made, and the later step that reads
                // the first sample then throws.
                NumberOfInterpolatedPoints =
                        (int)Math.Round((MaxOperateLevel - 1) / StepSize, 0, MidpointRounding.AwayFromZero);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error Creating Curve File", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return NumberOfInterpolatedPoints;
        }

        /*--------------------------------------------------------------*/
        private string ConvertInterpolatedPointsToCurveFormat(ArrayList InterpolatedPoints, int NumberOfInterpolatedPoints,
                                double InstOpTimeInMs, double StepSize, double MaxOperateLevel, uint Target)
        {
            // Layout: the ;InstOpTimeInMs line, ;TARGET and its value, ;MAX_LEVEL and its value,
            // ;DATA, a leading 0, then one line per sample in list order.
            StringBuilder FileContents = new StringBuilder();

            FileContents.AppendLine(";InstOpTimeInMs=" + InstOpTimeInMs.ToString(GB_Culture));
            FileContents.AppendLine(";TARGET");
            FileContents.AppendLine(Target.ToString());

            FileContents.AppendLine(";MAX_LEVEL");
            FileContents.AppendLine(MaxOperateLevel.ToString(this.GB_Culture));

            FileContents.AppendLine(";DATA");

            // This fixed 0 comes before the samples, so the data part has one more line than there
            // are samples.
            FileContents.AppendLine("0");
            for (int Index = 0; Index < InterpolatedPoints.Count; Index++)
            {
                GraphPoint InterpolatedPoint = (GraphPoint)InterpolatedPoints[Index];
                uint Value;

                // Times under 1 ms get the top value, including those the subtraction step set to
                // zero.
                if (InterpolatedPoint.Y < ONE_MILLISECOND)
                {
                    Value = MAX_VALUE;
                }
                else
                {
                    // Adding 0.5 before the cast rounds to nearest. Example: Target 6550000
                    // (shortest time 0.1 s) and a 0.5 s sample give 6550000 / 500 = 13100, while
                    // the 0.1 s sample itself gives 65500.
                    Value = (uint)((Target / (InterpolatedPoint.Y * 1000)) + 0.5);
                    // A result of 0, from a time far longer than the shortest, is raised to 1, so
                    // only the leading line of the data is 0.
                    Value = (Value == 0) ? (uint)1 : Value;
                }

                FileContents.AppendLine(Value.ToString());
            }

            return FileContents.ToString();
        }

        /*--------------------------------------------------------------*/
        private uint SubtractInstOpTimeAndCalculateTarget(ArrayList InterpolatedPoints, int NumberOfInterpolatedPoints,
                                        double InstOpTimeInMs, double MaxMultiplier)
        {
            // The subtraction step both edits the samples and reports the shortest remaining time.
            double MinTimeInSeconds = this.SubtractInstOpTimeFromInterpolatedPoints(InterpolatedPoints, NumberOfInterpolatedPoints, InstOpTimeInMs);
            uint Target = 0;

            // If any sample was zeroed the minimum is 0 and Target is just 65500, so each data
            // value becomes 65500 divided by that sample's time in milliseconds.
            if (MinTimeInSeconds < ONE_MILLISECOND)
            {
                Target = MAX_VALUE;
            }
            else
            {
                /*
                    * Calculate the target.  Multiply it by 1000.0 so that
                    * the value is still in whole amounts when converted to integer.
                */
                double dblTarget = ((MinTimeInSeconds * MAX_VALUE * 1000.0) + 0.5);

                // Divides Target by MaxMultiplier when their product would not fit in a uint.
                // Example: a shortest time of 2 s gives 131000000.5; with MaxMultiplier 40 the
                // product 5.24e9 is above uint.MaxValue (4294967295), so Target becomes 3275000.
                if (dblTarget * MaxMultiplier > uint.MaxValue)
                {
                    dblTarget /= MaxMultiplier;

                    Target = (uint)dblTarget;
                }
                else
                {
                    Target = (uint)dblTarget;
                }
            }

            return Target;
        }

        /*--------------------------------------------------------------*/
        private double SubtractInstOpTimeFromInterpolatedPoints(ArrayList InterpolatedPoints, int NumberOfInterpolatedPoints,
                                            double InstOpTimeInMs)
        {
            double MinTimeInSeconds;    // used to find the minimum time and record.
            // Converted to seconds to match the sample times, which are compared against
            // ONE_MILLISECOND.
            double InstOpTimeInSeconds = InstOpTimeInMs / 1000.00;

            // Seeded from the first sample before it is adjusted, so the list must hold at least
            // one sample. With a nonnegative InstOpTime each adjustment only lowers a time, so the
            // value returned is the smallest adjusted time.
            MinTimeInSeconds = ((GraphPoint)InterpolatedPoints[0]).Y;
            for (int Index = 0; Index < InterpolatedPoints.Count; Index++)
            {
                GraphPoint InterpolatedPoint = (GraphPoint)InterpolatedPoints[Index];

                /*
                    * Times that would fall to 1ms or below once the instantaneous
                    * operate time is removed are set to zero.
                */
                if (InterpolatedPoint.Y - InstOpTimeInSeconds <= ONE_MILLISECOND)
                {
                    InterpolatedPoint.Y = 0;
                }
                else
                {
                    InterpolatedPoint.Y -= InstOpTimeInSeconds;
                }

                if (InterpolatedPoint.Y < MinTimeInSeconds)
                {
                    MinTimeInSeconds = InterpolatedPoint.Y;
                }
            }

            return MinTimeInSeconds;
        }

        /*--------------------------------------------------------------*/
        private string CreateResetCurveFileStrings(GraphPoint[] ResetCurvePoints, double InstOpTime,
                                                        double StepSize, uint Target)
        {
            // Reset samples run from X = 1 + StepSize up to 2, so there are round(1 / StepSize) of
            // them, e.g. 10 for a step of 0.1. This 2 is also written as the reset block's
            // MAX_LEVEL.
            double ResetLevel = 2;

            int NumberOfInterpolatedPoints = this.GetNumberOfInterpolatedPoints(ResetLevel, StepSize);
            ArrayList InterpolatedPoints = this.InterpolateResetPoints(ResetCurvePoints,
                                                                            NumberOfInterpolatedPoints, StepSize);
            // The returned minimum is discarded: the reset block keeps the operate curve's Target,
            // so its data share the operate scale.
            this.SubtractInstOpTimeFromInterpolatedPoints(InterpolatedPoints, NumberOfInterpolatedPoints, InstOpTime);

            string TxtCurve = this.ConvertInterpolatedPointsToCurveFormat(InterpolatedPoints, NumberOfInterpolatedPoints,
                                                        InstOpTime, StepSize, ResetLevel, Target);
            InterpolatedPoints.Clear();
            return TxtCurve;
        }

        /*--------------------------------------------------------------*/
        // Shift the 'x' values and swap the 'y' values around so that the reset curve
        // can be interpolated into the same format as the operate curve.
        private ArrayList InterpolateResetPoints(GraphPoint[] ResetCurvePoints, int NumberOfInterpolatedPoints, double StepSize)
        {
            int Index;
            int End;
            double TempY;

            // Moves each X up by 1 + StepSize, on copies so that the caller's points stay as given.
            ResetCurvePoints = Array.ConvertAll(ResetCurvePoints, gp => new GraphPoint(gp.X, gp.Y));
            // Example: with StepSize 0.1, X values 0 to 1 become 1.1 to 2.1, which spans the 1.1
            // to 2.0 sample grid.
            foreach (GraphPoint gp in ResetCurvePoints)
                gp.X += 1 + StepSize;

            // Reverses the order of the Y values while X stays ascending, swapping the first with
            // the last and moving inwards. With an odd count the middle Y stays put, so Ys 1, 2, 3
            // become 3, 2, 1.
            End = ResetCurvePoints.Length / 2;
            for (Index = 0; Index < End; Index++)
            {
                GraphPoint Point1 = ResetCurvePoints[Index];
                TempY = ResetCurvePoints[ResetCurvePoints.Length - Index - 1].Y;
                ResetCurvePoints[ResetCurvePoints.Length - Index - 1].Y = Point1.Y;
                Point1.Y = TempY;
            }

            // Uses the same log-log resampling as the operate curve, so the shifted points also
            // need positive X and Y.
            ArrayList InterpolatedPoints = InterpolatePoints(ResetCurvePoints, NumberOfInterpolatedPoints, StepSize);

            return InterpolatedPoints;
        }
    }
}
