using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using GraphControl;

namespace CurveEditor
{
    /// <summary>
    /// Writes a single current-device table containing the operate curve only.
    /// </summary>
    internal static class FileFormat_OmicronDcc
    {
        /// <summary>
        /// Each Y value is passed through the mode's settings first; in thermal mode that
        /// multiplies it by Tauh. When the mode disallows an operate curve, the table is written
        /// with no points. Points are written in list order, not sorted.
        /// </summary>
        public static void WriteDccFile(Curve CurveToWrite, ICurveEditorMode CurveEditorMode, string Filename, StreamWriter sw)
        {
            List<GraphPoint> tmp = new List<GraphPoint>();
            if (CurveEditorMode.AllowOperateCurve ==true)
                {
                    foreach (GraphPoint g in CurveToWrite.OperateCurvePoints)
                    {                        
                        tmp.Add(new GraphPoint(g.X, CurveEditorMode.ApplySettingsToOperatePoint(g.Y)));
                    }
                }
            
            WriteDccFile(tmp, Filename, sw);
        }

        public static void WriteDccFile(List<GraphPoint> OperatePoints, string Filename, StreamWriter sw)
        {
            sw.WriteLine("BEGIN CURR-DEVICE");
            sw.WriteLine("  BEGIN TABLE");
            /*  Table name for exported curves from the Curve Editor are always 
             *  set to be the name of the file that they're being exported to. This
             *  is to ensure the table has a unique name when it's imported into test universe.
             */
            sw.WriteLine("    NAME " + Path.GetFileNameWithoutExtension(Filename));
            sw.WriteLine("    REM  I/Ip, t");
            foreach (GraphPoint evalPoint in OperatePoints)
            {
                sw.WriteLine(string.Format(CultureInfo.InvariantCulture, "      {0:F6}, {1:F6}", evalPoint.X, evalPoint.Y));
            }
            sw.WriteLine("  END TABLE");
            sw.WriteLine("END CURR-DEVICE");
            // Flushes but does not close the writer, because the caller owns it.
            sw.Flush();
        }
    }
}
