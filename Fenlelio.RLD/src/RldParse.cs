/*
 * Reads the text of an RLD diagram file into a properties object and lists of diagram objects and
 * connections. Sections are blocks between start and end tags that begin lines, such as [DSS] and
 * [DSE] for tag DS. ExtractMultiLineValue and ExtractMultiLineValues cut these blocks out,
 * ExtractValueForOptionLine reads NAME=value lines inside them, and StringToInt, StringToBool and
 * StringToDate turn the text into values, keeping a given default when the text is empty.
 * Connection lines feed the RldConnection constructors, with the overload chosen by whether an
 * extended point number follows. The Return*ForOption helpers read NAME=value pairs, each ended by
 * RldObject.SeperatorCharacter, from a single parameter string.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Fenlelio.RLD
{
    internal static class RldParse
    {
        /// <summary>
        /// Each extractor scans the whole file text by itself. The first two both write into
        /// Properties, and objects and connections are appended to the given lists without clearing
        /// them first, so a reused list keeps its earlier entries.
        /// </summary>
        public static void ReadDiagramFromFileContents(string FileContents, ref RldProperties Properties,
            ref List<RldObject> Objects, ref List<RldConnection> Connections)
        {
            ExtractOptionsFromFileContents(FileContents, ref Properties);
            ExtractRevisionHistoryFromFileContents(FileContents, ref Properties);
            ExtractObjectsFromFileContents(FileContents, ref Objects);
            ExtractConnectionsFromFileContents(FileContents, ref Connections);
        }

        /// <summary>
        /// Reads the DS block and, inside it, the F, PL and EO blocks, which feed the descriptive
        /// fields, the page sizes and the display flags. When a block or line is missing, the
        /// lookups return an empty string, so the matching property keeps the value it already had.
        /// </summary>
        public static void ExtractOptionsFromFileContents(string FileContents, ref RldProperties Properties)
        {
            string optionsBuffer = ExtractMultiLineValue(FileContents, "DS");

            string diagramBuffer = ExtractMultiLineValue(optionsBuffer, "F");
            string pageBuffer = ExtractMultiLineValue(optionsBuffer, "PL");
            string extraBuffer = ExtractMultiLineValue(optionsBuffer, "EO");

            string diagramTitle = ExtractValueForOptionLine(diagramBuffer, "DT");
            string diagramDescription = ExtractMultiLineValue(diagramBuffer, "DC");
            string diagramArticleNumber = ExtractValueForOptionLine(diagramBuffer, "AN");
            string diagramAuthor = ExtractValueForOptionLine(diagramBuffer, "OA");
            string diagramCompany = ExtractValueForOptionLine(diagramBuffer, "CN");
            string diagramFilename = ExtractValueForOptionLine(diagramBuffer, "FN");
            string diagramCreated = ExtractValueForOptionLine(diagramBuffer, "OD");
            string diagramModified = ExtractValueForOptionLine(diagramBuffer, "LR");

            Properties.Title = (diagramTitle == "") ? Properties.Title : diagramTitle;
            Properties.Description = (diagramDescription == "") ? Properties.Description : diagramDescription;
            Properties.ArticleNumber = (diagramArticleNumber == "") ? Properties.ArticleNumber : diagramArticleNumber;
            Properties.Author = (diagramAuthor == "") ? Properties.Author : diagramAuthor;
            Properties.Company = (diagramCompany == "") ? Properties.Company : diagramCompany;
            Properties.Filename = (diagramFilename == "") ? Properties.Filename : diagramFilename;
            // A date that matches none of StringToDate's day-first formats leaves Created or
            // Modified unchanged.
            Properties.Created = StringToDate(diagramCreated, Properties.Created);
            Properties.Modified = StringToDate(diagramModified, Properties.Modified);
            
            string pageWidth = ExtractValueForOptionLine(pageBuffer, "PW");
            string pageHeight = ExtractValueForOptionLine(pageBuffer, "PH");
            string pagesDown = ExtractValueForOptionLine(pageBuffer, "PD");
            string pagesAcross = ExtractValueForOptionLine(pageBuffer, "PA");

            // A non-empty page value goes straight to Convert.ToInt32, and only an empty value
            // keeps the current setting.
            Properties.PageWidth = StringToInt(pageWidth, Properties.PageWidth);
            Properties.PageHeight = StringToInt(pageHeight, Properties.PageHeight);
            Properties.PagesDown = StringToInt(pagesDown, Properties.PagesDown);
            Properties.PagesAcross = StringToInt(pagesAcross, Properties.PagesAcross);

            string showGrid = ExtractValueForOptionLine(extraBuffer, "SG");
            string showMargins = ExtractValueForOptionLine(extraBuffer, "SM");
            string snapToGrid = ExtractValueForOptionLine(extraBuffer, "SN");
            string storeDiagram = ExtractValueForOptionLine(extraBuffer, "DI");

            // Only 1 and 0 change a flag; other text, such as "true", keeps the current value.
            Properties.ShowGrid = StringToBool(showGrid, Properties.ShowGrid);
            Properties.ShowMargins = StringToBool(showMargins, Properties.ShowMargins);
            Properties.SnapToGrid = StringToBool(snapToGrid, Properties.SnapToGrid);
            Properties.StoreDiagramInOutput = StringToBool(storeDiagram, Properties.StoreDiagramInOutput);
        }

        public static void ExtractRevisionHistoryFromFileContents(string FileContents, ref RldProperties Properties)
        {
            string revisionHistoryBuffer = ExtractMultiLineValue(FileContents, "RH");

            // Each entry needs N=, A= and D= lines in that order, joined by CRLF, with a CRLF
            // after the date line.
            Regex r = new Regex("^N=(.*)\r\nA=(.*)\r\nD=(.*?)\r\n", RegexOptions.Singleline | RegexOptions.Multiline);
            Match m;

            foreach (string revisionEntry in ExtractMultiLineValues(revisionHistoryBuffer, "R"))
            {
                m = r.Match(revisionEntry);

                // If the pattern did not match, every group reads as an empty string, so the entry
                // is still added with an empty number and author and with the default revision
                // date.
                string number = m.Groups[1].Value;
                string author = m.Groups[2].Value;
                string date = m.Groups[3].Value;

                string comments = ExtractMultiLineValue(revisionEntry, "C");

                Properties.RevisionHistory.Revisions.Add( new RldRevisionEntry(number, author, StringToDate(date, RldDefaultProperties.RevisionDate), comments));
            }
        }

        public static void ExtractObjectsFromFileContents(string FileContents, ref List<RldObject> ObjectList)
        {
            // sC finds each block from a line starting with [SS<digits>] to the first [SE] after
            // it, across line breaks. oC then reads only the block's first line.
            Regex sC = new Regex(@"^\[SS\d+\].+?\[SE\]", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Singleline);
            // oC has no Singleline or Multiline option, so (.*) stops at the first line break, and
            // the parameter text keeps its leading space untrimmed.
            Regex oC = new Regex(@"^\[SS(\d+)\](\d+) (\d+) (\d+) (\d+)(.*)");

            MatchCollection matches = sC.Matches(FileContents);
            Match m;
            RldObject o;

            string parameters;

            int number;
            int type;
            int x;
            int y;
            int rotation;

            // For a first line such as "[SS3]4 120 40 90 ...", the object gets number 3, type 4
            // (Input), position 120,40 and rotation 90. Blocks whose first line does not match oC
            // are skipped.
            foreach (Match match in matches)
            {
                m = oC.Match(match.Value);
                if (m.Success)
                {
                    number = Convert.ToInt32(m.Groups[1].Value);
                    // Type, x, y and rotation go through Convert.ToInt16, so each must fit in 0 to
                    // 32767. The enum cast does not check that the number names a member.
                    type = Convert.ToInt16(m.Groups[2].Value);
                    x = Convert.ToInt16(m.Groups[3].Value);
                    y = Convert.ToInt16(m.Groups[4].Value);
                    rotation = Convert.ToInt16(m.Groups[5].Value);
                    parameters = m.Groups[6].Value;

                    o = new RldObject(number, (eBrariVikObjectType)type, x, y, rotation, parameters);
                    ObjectList.Add(o);
                }
            }
        }

        public static void ExtractConnectionsFromFileContents(string FileContents, ref List<RldConnection> ConnectionList)
        {
            // Same scheme as the object blocks, using [LS<digits>] … [LE]: the first line gives
            // the connection number, the primary and secondary object numbers and the connection
            // point.
            Regex sC = new Regex(@"^\[LS\d+\].+?\[LE\]", RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Singleline);
            Regex cC = new Regex(@"^\[LS(\d+)\](\d+) (\d+) (\d+)(.*)");
            Regex pC = new Regex(@"(\d+)");

            MatchCollection matches = sC.Matches(FileContents);
            Match m, p;
            RldConnection c;

            int number;
            int pri;
            int sec;
            int cp;
            int epn = -1;

            foreach (Match match in matches)
            {
                m = cC.Match(match.Value);
                if (m.Success)
                {
                    number = Convert.ToInt16(m.Groups[1].Value);
                    pri = Convert.ToInt32(m.Groups[2].Value);
                    sec = Convert.ToInt32(m.Groups[3].Value);
                    cp = Convert.ToInt32(m.Groups[4].Value);

                    // The first run of digits in the trimmed rest is taken as the extended point.
                    // For "[LS7]3 5 2 9[LE]", the rest is "9[LE]", giving 9. For "[LS7]3 5 2[LE]",
                    // the rest "[LE]" has no digits, so the four-argument constructor marks the
                    // connection as having no extended point.
                    p = pC.Match(m.Groups[5].Value.Trim());
                    if (p.Success)
                    {
                        epn = Convert.ToInt32(p.Groups[1].Value);
                        c = new RldConnection(pri, sec, cp, number, epn);
                    }
                    else
                    {
                        c = new RldConnection(pri, sec, cp, number);
                    }

                    ConnectionList.Add(c);
                }
            }
        }

        public static string ExtractMultiLineValue(string FileContents, string Tag)
        {
            // Returns the trimmed text between the first [<Tag>S] and the next [<Tag>E]; both tags
            // must begin a line and case is ignored. For tag "RH", this is the text between [RHS]
            // and [RHE]. The lazy match means the first end tag closes the block, and an empty
            // string is returned when no block is found.
            Regex r = new Regex(string.Format(@"^\[{0}S\](.+?)^\[{0}E\]", Tag), RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match m = r.Match(FileContents);

            string s = "";
            if (m.Success)
            {
                s = m.Groups[1].Value;
            }

            return s.Trim();
        }

        /// <summary>
        /// Uses the same pattern but returns every non-overlapping block in order, each trimmed, or
        /// an empty array when none is found.
        /// </summary>
        public static string[] ExtractMultiLineValues(string FileContents, string Tag)
        {
            List<string> s = new List<string>();

            Regex r = new Regex(string.Format(@"^\[{0}S\](.+?)^\[{0}E\]", Tag), RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.IgnoreCase);
            MatchCollection m = r.Matches(FileContents);

            foreach (Match match in m)
            {
                s.Add(match.Groups[1].Value.Trim());
            }

            return s.ToArray();
        }

        /// <summary>
        /// Only an empty string selects the default; any other text is passed to Convert.ToInt32.
        /// </summary>
        public static int StringToInt(string Input, int DefaultOnFail)
        {
            int t = DefaultOnFail;
            if (Input != "")
            {
                t = Convert.ToInt32(Input);
            }

            return t;
        }

        /// <summary>
        /// The input is trimmed before matching, so " 1 " gives true and " 0 " gives false.
        /// Anything else, such as "yes", returns DefaultOnFail.
        /// </summary>
        public static bool StringToBool(string Input, bool DefaultOnFail)
        {
            bool t = DefaultOnFail;
            if (Input != "")
            {
                switch (Input.Trim())
                {
                    case "1": t = true; break;
                    case "0": t = false; break;
                    default: t = DefaultOnFail; break;
                }
            }

            return t;
        }

        /// <summary>
        /// Parses day-first dates under en-GB, so "05/03/2021" and "5/3/21" both read as 5 March.
        /// Empty or unmatched text returns DefaultOnFail.
        /// </summary>
        public static DateTime StringToDate(string Input, DateTime DefaultOnFail)
        {
            DateTime t;
            string datebuffer = Input;
            string[] formatStrings = { "dd/MM/yyyy", "dd/MM/yy", "d/M/yy" };
            if (!DateTime.TryParseExact(datebuffer, formatStrings, new System.Globalization.CultureInfo("en-GB"), DateTimeStyles.None, out t))
            {
                t = DefaultOnFail;
            }

            return t;
        }

        public static string ExtractValueForOptionLine(string FileContents, string OptionName)
        {
            // Only the first line that starts with OptionName= counts, and case is ignored. In
            // Multiline mode, $ stops before \n, so a CRLF file leaves \r in the value, which Trim
            // removes.
            Regex r = new Regex(@"^" + OptionName + "=(.*?)$", RegexOptions.Singleline | RegexOptions.Multiline | RegexOptions.IgnoreCase);
            Match m;
            string t = "";

            m = r.Match(FileContents);
            if (m.Success)
            {
                t = m.Groups[1].Value.Trim();
            }

            return t;
        }

        /// <summary>
        /// Uses an empty string as the default when the option is absent.
        /// </summary>
        public static string ReturnStringForOption(string Option, string Buffer)
        {
            return ReturnStringForOption(Option, Buffer, "");
        }

        public static string ReturnStringForOption(string Option, string Buffer, string Default)
        {
            string t = Default;

            // Takes the text between the first "Option=" and the next separator character,
            // untrimmed. Default is returned when no such pair exists.
            Regex r = new Regex(Option + "=(.*?)" + RldObject.SeperatorCharacter, RegexOptions.IgnoreCase);
            Match m;

            m = r.Match(Buffer);
            if (m.Success)
            {
                t = m.Groups[1].Value;
            }

            return t;
        }

        public static int ReturnIntForOption(string Option, string Buffer)
        {
            // Uses 0 as the default.
            return ReturnIntForOption(Option, Buffer, 0);           
        }

        public static int ReturnIntForOption(string Option, string Buffer, int Default)
        {
             string str;
             int intr=Default;

             // The lookup returns an empty string when the option is absent, which keeps Default.
             // Text that Convert.ToInt32 rejects, such as "abc", is caught and also gives Default,
             // while "12" gives 12.
             str = ReturnStringForOption(Option, Buffer);
             try
             {
                 if (str != "")
                 {
                     intr = Convert.ToInt32(str);
                 }
             }
             catch
             {
                 intr = Default;
             }

             return intr;
        }
        
        public static bool ReturnBoolForOption(string Option, string Buffer)
        {
            // Uses false as the default.
            return ReturnBoolForOption(Option, Buffer, false);
        }

        public static bool ReturnBoolForOption(string Option, string Buffer, bool Default)
        {
            int t;
            bool b = Default;

            // The Default passed in is given to the integer lookup as 1 or 0, so a missing option
            // keeps it. A stored 0 gives false and any other integer gives true.
            t = ReturnIntForOption(Option, Buffer, Default ? 1 : 0);

            b = (t != 0);

            return b;
        }
    }
}
