namespace Fenlelio.LanguageFile
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Abstract base class for an instance of the language properties file.
    /// </summary>
    public abstract class LngFile
    {
        /// <summary>
        /// Constant defining the header text for the last modified value.
        /// </summary>
        private const string HEADER_LAST_MODIFIED = ";File Last Modified: ";
     
        /// <summary>
        /// Constant defining the header text for the project file.
        /// </summary>
        private const string HEADER_PROJECT_FILE = ";Project File: ";

        /// <summary>
        /// Constant defining the header text for the project last modified time.
        /// </summary>
        private const string HEADER_PROJECT_LAST_MODIFIED = ";Project Last Modified: ";

        /// <summary>
        /// Converts the date time to an output string format (currently <c>dd-MM-yy HH:mm:ss</c>).
        /// </summary>
        /// <param name="dateTimeToConvert">The date time to convert.</param>
        /// <returns>Formatted string.</returns>
        protected string GetTimeStampString(DateTime dateTimeToConvert)
        {
            string timeAsString = string.Empty;

            // DateTime.MinValue marks "not set" and is written as an empty string. Reading that
            // back leaves the value at MinValue, which ReadLanguageFile treats as invalid.
            if (dateTimeToConvert != DateTime.MinValue)
            {
                timeAsString = dateTimeToConvert.ToString("dd-MM-yy HH:mm:ss", CultureInfo.InvariantCulture);
            }

            return timeAsString;
        }

        /// <summary>
        /// Parses the time string to an absolute Date/Time.
        /// </summary>
        /// <param name="s">The string to parse (require in the format: anything: dd-MM-yy HH:mm:ss).</param>
        /// <param name="date">The date (which will not change if the value is not recognized).</param>
        /// <returns><c>true</c> if the value was extracted successfully, <c>false</c> otherwise.</returns>
        protected static bool ParseTimeString(string s, ref DateTime date)
        {
            bool goodConversion = false;
            // The regex finds the timestamp anywhere in the line, so the label before it is
            // ignored. It accepts one-digit fields and four-digit years, but TryParseExact then
            // rejects anything that is not exactly two digits per field.
            Match time = Regex.Match(s, @"(\d{1,2}-\d{1,2}-(?:\d{2}){1,2}\s\d{1,2}:\d{1,2}:\d{1,2})");

            if (time.Success)
            {
                // A regex match that fails the exact parse still overwrites date with
                // DateTime.MinValue, because TryParseExact assigns its out argument either way.
                goodConversion = DateTime.TryParseExact(
                    time.Value,
                    "dd-MM-yy HH:mm:ss",
                    new CultureInfo("en-GB"),
                    DateTimeStyles.None,
                    out date);
            }

            return goodConversion;
        }

        /// <summary>
        /// Replaces the tab characters with two characters ('\' and 't') which are displayed on the LCD for every tab.
        /// </summary>
        /// <param name="s">The string to process.</param>
        /// <returns>String with two chars.</returns>
        protected static string ReplaceTabCharactersWithBackslashT(string s)
        {
            return s.Replace("\t", "\\t");
        }

        /// <summary>
        /// Processes the language file strings and returns a file with all the attributes populated.
        /// </summary>
        /// <param name="languageFileStrings">The language file strings - each item should be a single line from the input file.</param>
        /// <returns><see cref="LanguageFileProperties"/> instance.</returns>
        protected LanguageFileProperties ProcessLanguageFileStrings(string[] languageFileStrings)
        {
            DateTime lastModified = DateTime.MinValue;
            DateTime projectFileLastModified = DateTime.MinValue;
            string projectFile = string.Empty;
            string revisionHistory = string.Empty;
            Dictionary<string, string> translations = new Dictionary<string, string>();

            foreach (string s in languageFileStrings)
            {
                // Tabs are escaped first, so a real tab and a literal "\t" read the same.
                // Translations turn both back into a tab, while history keeps the two-character
                // form.
                string lcdReplacedString = ReplaceTabCharactersWithBackslashT(s);

                // "; " must be tested before ";". History lines have a space after the semicolon,
                // and the headers written here do not. Each history line gets CRLF appended, so a
                // non-empty history always ends with CRLF.
                if (lcdReplacedString.StartsWith("; "))
                {
                    revisionHistory += lcdReplacedString.Substring(2) + "\r\n";
                }
                else if (lcdReplacedString.StartsWith(";"))
                {
                    // Any other ";" line, such as the dashed separators, is ignored.
                    if (lcdReplacedString.StartsWith(HEADER_LAST_MODIFIED))
                    {
                        ParseTimeString(lcdReplacedString, ref lastModified);
                    }
                    else if (lcdReplacedString.StartsWith(HEADER_PROJECT_FILE))
                    {
                        projectFile = lcdReplacedString.Replace(HEADER_PROJECT_FILE, string.Empty);
                    }
                    else if (lcdReplacedString.StartsWith(HEADER_PROJECT_LAST_MODIFIED))
                    {
                        ParseTimeString(lcdReplacedString, ref projectFileLastModified);
                    }
                }
                else
                {
                    // The greedy groups split at the last "\"=\"": the line "a"="b"="c" gives key
                    // a"="b and value c. The key must be non-empty; the value may be empty.
                    Match m = Regex.Match(lcdReplacedString, "\"(.+)\"=\"(.*)\"");

                    if (m.Success && m.Groups.Count == 3)
                    {
                        // Add throws on a repeated source string, which aborts the whole read.
                        translations.Add(m.Groups[1].Value.Replace("\\t", "\t"), m.Groups[2].Value.Replace("\\t", "\t"));
                    }
                    else
                    {
                        // Lines that match nothing are only written to the console and then
                        // dropped.
                        Console.WriteLine("Unknown line: " + lcdReplacedString);
                    }
                }
            }

            return new LanguageFileProperties(revisionHistory, lastModified, translations, projectFileLastModified, projectFile);
        }
    }
}
