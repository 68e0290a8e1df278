/*
 * Helpers for writing the config text: culture-independent number formatting and a "last saved"
 * stamp line that can be written and later recognised.
 */
using System;

namespace Comms_Editor2
{
    static class FileUtils
    {
        private const string TIME_STAMP = "; LastSave: ";

        public static string GetDoubleAsString(double d, int pad)
        {
            // Invariant culture always uses '.' for the decimal point; the format drops trailing
            // zeros. Example: 1.5 with pad 11 gives eight spaces then "1.5".
            string s = d.ToString("0.########################################", System.Globalization.CultureInfo.InvariantCulture).PadLeft(pad);
            return s;
        }

        public static bool IsTimeStamp(string l)
        {
            // Spots a line made by GetLastSavedTime by its fixed prefix.
            return l.StartsWith(TIME_STAMP);
        }

        public static string GetLastSavedTime()
        {
            // Uses local time, written day first.
            return TIME_STAMP + System.DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        }
    }
}
