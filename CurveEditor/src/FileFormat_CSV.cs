using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using GraphControl;
using Fenlelio;

namespace CurveEditor
{
    /// <summary>
    /// Handler to read and write curves as csv files of x,y values
    /// </summary>
    static class FileFormat_CSV
    {
        /// <summary>
        /// Decodes a Csv File (delimited by space, comman and/or tab) of x,y values into a Curve.
        /// </summary>
        /// <param name="FilePath">The actual disk file (full path)</param>
        /// <returns>A DOUBLE PRECISION Curve class object</returns>
        public static CurveFromFile ReadCsvFile(string FilePath)
        {
            // Parsing happens in the constructor, so I/O errors surface as exceptions from this
            // call.
            var NewCurve = new CurveFromCsvFile(FilePath);
            return NewCurve;
        }

        /// <summary>
        /// Writes the specified CurveToWrite to a csv file. 
        /// </summary>
        /// <param name="CurveToWrite">The curve to write.</param>
        /// <param name="CurveEditorMode"></param>
        /// <param name="Filename">The filename.</param>
        /// <param name="sw">The sw.</param>
        public static void WriteCsvFile(Curve CurveToWrite,
                                        ICurveEditorMode CurveEditorMode,
                                        string Filename,
                                        StreamWriter sw)
        {
            // Stays empty when the mode disallows operate curves, giving a file with no lines.
            // Reset points are never written.
            var operatePoints = new List<GraphPoint>();

            if (CurveEditorMode.AllowOperateCurve)
            {
                foreach (GraphPoint point in CurveToWrite.OperateCurvePoints)
                {
                    // X is kept as is; only Y goes through the mode's settings.
                    operatePoints.Add(new GraphPoint(point.X, CurveEditorMode.ApplySettingsToOperatePoint(point.Y)));
                }
            }

            WriteCsvFile(operatePoints, Filename, sw);
            return;
        }

        /// <summary>
        /// Writes the specified Curve to the specified stream writer as x,y pairs. 
        /// </summary>
        /// <param name="OperatePoints">Curve (points) to write to the stream</param>
        /// <param name="Filename">Filename, not used yet</param>
        /// <param name="sw">The stream writer to write the curve to.</param>
        public static void WriteCsvFile(List<GraphPoint> OperatePoints,
                                        string Filename,
                                        StreamWriter sw)
        {
            // Fixed culture keeps '.' as the decimal separator on any machine; a ',' separator
            // would be split as a field delimiter by the reader.
            var culture = new CultureInfo("en-GB");
            foreach (GraphPoint point in OperatePoints)
            {
                sw.WriteLine("{0:F6}, {1:F6}", point.X.ToString(culture), point.Y.ToString(culture));
            }
            // The caller owns the writer; it is flushed here but not closed.
            sw.Flush();
        }


        private class CurveFromCsvFile:CurveFromFile
        {
            public CurveFromCsvFile(String FilePath):base(FilePath)
            {
                CultureInfo culture = new CultureInfo("en-GB");
                
                using (StreamReader FileData = new StreamReader(FilePath))
                {
                    while (!FileData.EndOfStream)
                    {
                        string line = FileData.ReadLine();
                        // Separators may be mixed and repeated, so "1.5, 0.25" and "1.5\t0.25"
                        // both give two fields.
                        string[] values = line.Split(new[] { ' ', ',', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        float x, y;
                        // Lines without exactly two numeric fields, such as headers or blank
                        // lines, are skipped silently. Values are parsed as float, so 0.1 is
                        // stored as about 0.100000001490116.
                        if (values.Length == 2 && float.TryParse(values[0].Trim(), NumberStyles.Any,culture, out x) && float.TryParse(values[1].Trim(), NumberStyles.Any, culture, out y))
                        {
                            m_OperatePoints.Add(Convert.ToDouble(x), Convert.ToDouble(y));
                        }
                    }
                }
            }
        }
    }
}
