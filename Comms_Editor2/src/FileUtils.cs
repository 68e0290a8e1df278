using System;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace Comms_Editor2
{
    /// <summary>
    /// Contains file helper functions
    /// </summary>
    static class FileUtils
    {
        const string TIME_STAMP = "; LastSave: ";

        #region decSep10
        /// <summary>
        /// Format a double for a file, keeping the original text if the value is unchanged
        /// </summary>
        static public string GetDoubleAsString(double d, string OriginalValue, int pad)
        {
            string s;
            // OriginalValue must parse under the current culture, or this throws.
            double difference = Math.Abs(d - double.Parse(OriginalValue.Trim()));
            // Differences up to 1e-15 count as unchanged, so text read from the file is written
            // back exactly as it was, spacing included.
            if (difference > 0.000000000000001) // Required to overcome the fact that the same figure read from a csv file and using double.Parse ends up a different value, maybe to the 15th DP!
            {
                // en-GB keeps '.' as the decimal separator, and the '#' digits drop trailing
                // zeros; e.g. 1.5 padded to 6 gives "   1.5".
                s = d.ToString("0.########################################", UsefulGlobals.GB_Culture).PadLeft(pad);
            }
            else
            {
                s = OriginalValue;
            }
            return s;
        }
        #endregion

        #region ByteStringConversion
        /// <summary>
        /// Returns dDefault when s does not parse as a number under en-GB with NumberStyles.Any.
        /// </summary>
        static public double GetDoubleFromString(string s, double dDefault)
        {
            double dValue = 0;
            if (double.TryParse(s, System.Globalization.NumberStyles.Any, UsefulGlobals.GB_Culture, out dValue))
            {
                dDefault = dValue;
            }
            return dDefault;
        }
        #endregion

        #region TimeStampHelpers
        /// <summary>
        /// Lines starting with TIME_STAMP are save stamps, not data.
        /// </summary>
        static public bool IsTimeStamp(string l)
        {
            bool b = l.StartsWith(TIME_STAMP);
            return b;
        }

        static public string GetLastSavedTime()
        {
            // Local time with day first and a 24-hour clock, in the form "; LastSave: dd/MM/yyyy
            // HH:mm:ss".
            return TIME_STAMP + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        }
        #endregion

    }
}
