/*
 * Diagram settings are held in four parts (page layout, editor flags, file summary and revision
 * history), and each part renders itself as a text block opened and closed by bracketed tags, with
 * CRLF line ends and no line break after its closing tag. RldProperties owns one instance of each
 * part, forwards flat properties to them, and joins the blocks into one document through a format
 * template. New instances take their starting values from RldDefaultProperties, whose 1970-01-01
 * dates mark "not set" and are compared by equality when saving. Timestamp refreshing happens only
 * in the produced string, so the stored dates are not changed. The code only writes this text;
 * nothing here reads it back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Fenlelio.RLD
{
    /// <summary>
    /// Fallback values for a new diagram. The 1970-01-01 dates are sentinels for "not set" and are
    /// written out as empty fields.
    /// </summary>
    public static class RldDefaultProperties
    {
        /// <summary>
        /// Starting page width, used as the initial field value in RldPageProperties. It is in
        /// whatever units the rest of the program uses for PageWidth.
        /// </summary>
        public static int PageWidth
        {
            get { return 793; }
        }
        /// <summary>
        /// Starting page height, used the same way as PageWidth.
        /// </summary>
        public static int PageHeight
        {
            get { return 1122; }
        }
        /// <summary>
        /// One page across and one page down are the lowest values that the 1..20 clamp in
        /// RldPageProperties allows.
        /// </summary>
        public static int PagesAcross
        {
            get { return 1; }
        }
        public static int PagesDown
        {
            get { return 1; }
        }
        public static int TotalWidth
        {
            // For example, with one page of 793 across, the total width is 793.
            get { return PageWidth * PagesAcross; }
        }
        /// <summary>
        /// With the defaults this is 1122 × 1 = 1122. RldProperties computes its totals from the
        /// live values and does not use these two members.
        /// </summary>
        public static int TotalHeight
        {
            get { return PageHeight * PagesDown; }
        }
        /// <summary>
        /// All four editor flags default to true, so a new diagram writes SG=1, SM=1, SN=1 and
        /// DI=1.
        /// </summary>
        public static bool ShowGrid
        {
            get { return true; }
        }
        public static bool ShowMargins
        {
            get { return true; }
        }
        public static bool SnapToGrid
        {
            get { return true; }
        }
        public static bool StoreDiagramInOutput
        {
            get { return true; }
        }
        /// <summary>
        /// Empty text defaults give fields such as DT= and AN= with nothing after the equals sign.
        /// </summary>
        public static string Title
        {
            get { return ""; }
        }
        public static string Description
        {
            get { return ""; }
        }
        public static string ArticleNumber
        {
            get { return ""; }
        }
        public static string Author
        {
            get { return ""; }
        }
        public static string Company
        {
            get { return ""; }
        }
        public static string Filename
        {
            get { return ""; }
        }
        /// <summary>
        /// RldSummary.CreateSaveString compares dates for exact equality with this value. Any date
        /// equal to midnight on that day is treated as unset and printed empty.
        /// </summary>
        public static DateTime Created
        {
            get { return new DateTime(1970, 1, 1); }
        }
        public static DateTime Modified
        {
            get { return new DateTime(1970, 1, 1); }
        }
        /// <summary>
        /// A separate sentinel used only for revision entries and checked by
        /// RldRevisionEntry.SaveString.
        /// </summary>
        public static DateTime RevisionDate
        {
            get { return new DateTime(1970, 1, 1); }
        }
    }


    /// <summary>
    /// The page grid, meaning how many pages across and down and the size of each page, written as
    /// the [PLS]...[PLE] block.
    /// </summary>
    public class RldPageProperties
    {
        //# Variables
        private int m_PagesAcross = RldDefaultProperties.PagesAcross;
        /// <summary>
        /// Field initialisers do not go through the clamping setters. The defaults 1, 1, 793 and
        /// 1122 already lie inside the setters' ranges, so the rules hold from construction.
        /// </summary>
        private int m_PagesDown = RldDefaultProperties.PagesDown;
        private int m_PageWidth = RldDefaultProperties.PageWidth;
        private int m_PageHeight = RldDefaultProperties.PageHeight;


        //# Properties
        #region Properties
        public int PagesAcross
        {
            get
            {
                return m_PagesAcross;
            }
            set
            {
                // Clamped to 1..20, for example 0 becomes 1 and 25 becomes 20.
                int Result = Math.Max(1, value);
                Result = Math.Min(20, Result);
                m_PagesAcross = Result;
            }
        }
        public int PagesDown
        {
            get
            {
                return m_PagesDown;
            }
            // Uses the same 1..20 clamp as PagesAcross, so -3 becomes 1 and 21 becomes 20.
            set
            {
                int Result = Math.Max(1, value);
                Result = Math.Min(20, Result);
                m_PagesDown = Result;
            }
        }
        public int PageWidth
        {
            get
            {
                return m_PageWidth;
            }
            set
            {
                // Kept at least 1 so that the total sizes can never be zero or negative.
                m_PageWidth = Math.Max(1, value);
            }
        }
        public int PageHeight
        {
            get
            {
                return m_PageHeight;
            }
            // Unlike the page counts, there is no upper bound. Only 0 and negative values change,
            // and they become 1.
            set
            {
                m_PageHeight = Math.Max(1, value);
            }
        }

        /// <summary>
        /// The block is rebuilt on every read, in the order width, height, down, across, then two
        /// fixed fields. With the defaults it reads [PLS], PW=793, PH=1122, PD=1, PA=1, SC=0, LC=0,
        /// [PLE], one per line. There is no line break after [PLE], so the caller adds its own
        /// separators.
        /// </summary>
        public string SaveString
        {
            get
            {
                string Result = "";

                Result += "[PLS]\r\n";
                Result += string.Format("PW={0}\r\n", PageWidth);
                Result += string.Format("PH={0}\r\n", PageHeight);
                Result += string.Format("PD={0}\r\n", PagesDown);
                Result += string.Format("PA={0}\r\n", PagesAcross);
                // Written as fixed values and never read from the object.
                Result += string.Format("SC={0}\r\n", 0);     //Always 0
                Result += string.Format("LC={0}\r\n", 0);     //Always 0
                Result += "[PLE]";
                return Result;
            }
        }
        #endregion


        #region Constructors
        public RldPageProperties()
        {
        }
        /// <summary>
        /// Assigns through the properties, so arguments are clamped exactly as later assignments
        /// would be. For example, (0, 30, -5, 500) is stored as 1 across, 20 down, width 1 and
        /// height 500.
        /// </summary>
        public RldPageProperties(int NewPagesAcross, int NewPagesDown, int NewPageWidth, int NewPageHeight)
        {
            PagesAcross = NewPagesAcross;
            PagesDown = NewPagesDown;
            PageWidth = NewPageWidth;
            PageHeight = NewPageHeight;
        }
        #endregion
    }


    /// <summary>
    /// View flags for the editor, written as the [EOS]...[EOE] block with each flag as 1 or 0.
    /// </summary>
    public class RldEditorProperties
    {
        //# Variables
        private bool m_ShowGrid = RldDefaultProperties.ShowGrid;
        private bool m_ShowMargins = RldDefaultProperties.ShowMargins;
        private bool m_SnapToGrid = RldDefaultProperties.SnapToGrid;
        private bool m_StoreDiagramOutput = RldDefaultProperties.StoreDiagramInOutput;

        //# Properties
        #region Properties
        public bool ShowGrid
        {
            get
            {
                return m_ShowGrid;
            }
            set
            {
                m_ShowGrid = value;
            }
        }
        public bool ShowMargins
        {
            get
            {
                return m_ShowMargins;
            }
            set
            {
                m_ShowMargins = value;
            }
        }
        public bool SnapToGrid
        {
            get
            {
                return m_SnapToGrid;
            }
            set
            {
                m_SnapToGrid = value;
            }
        }
        public bool StoreDiagramOutput
        {
            get
            {
                return m_StoreDiagramOutput;
            }
            set
            {
                m_StoreDiagramOutput = value;
            }
        }
        public string SaveString
        {
            get
            {
                string Result = "";

                Result += "[EOS]\r\n";
                // Booleans are written as the digits 1 and 0 rather than True and False, so the
                // output does not depend on bool's text form.
                Result += string.Format("SG={0}\r\n", (ShowGrid ? "1" : "0"));
                Result += string.Format("SM={0}\r\n", (ShowMargins ? "1" : "0"));
                Result += string.Format("SN={0}\r\n", (SnapToGrid ? "1" : "0"));
                // Fixed value, with no matching property.
                Result += string.Format("SS={0}\r\n", 1);  //Always 1
                Result += string.Format("DI={0}\r\n", (StoreDiagramOutput ? "1" : "0"));
                Result += "[EOE]";
                return Result;

            }
        }
        #endregion


        #region Constructors
        public RldEditorProperties()
        {
        }
        /// <summary>
        /// The parameters share their names with the properties, so the fields are set directly. No
        /// checks are needed because any bool is valid.
        /// </summary>
        public RldEditorProperties(bool ShowGrid, bool ShowMargins, bool SnapToGrid, bool StoreDiagramOutput)
        {
            m_ShowGrid = ShowGrid;
            m_ShowMargins = ShowMargins;
            m_SnapToGrid = SnapToGrid;
            m_StoreDiagramOutput = StoreDiagramOutput;
        }
        #endregion
    }

    
    /// <summary>
    /// Descriptive file metadata, written as the [FS]...[FE] block. Values are stored exactly as
    /// assigned, and only the output string may carry refreshed timestamps.
    /// </summary>
    public class RldSummary
    {
        //# Variables
        private string m_Title = RldDefaultProperties.Title;
        private string m_Description = RldDefaultProperties.Description;
        private string m_ArticleNumber = RldDefaultProperties.ArticleNumber;
        private string m_Author = RldDefaultProperties.Author;
        private string m_Company = RldDefaultProperties.Company;
        private string m_Filename = RldDefaultProperties.Filename;
        /// <summary>
        /// Both dates start at the sentinel, so a new summary writes empty OD= and LR= fields until
        /// real dates are set or a timestamped save is taken.
        /// </summary>
        private DateTime m_Created = RldDefaultProperties.Created;
        private DateTime m_Modified = RldDefaultProperties.Modified;



        //# Properties
        #region Properties
        public string Title
        {
            get
            {
                return m_Title;
            }
            set
            {
                // Stored without checks. A null title prints as an empty DT= field, because
                // string.Format writes null arguments as empty text.
                m_Title = value;
            }
        }
        public string Description
        {
            get
            {
                return m_Description;
            }
            // Not checked for null. CreateSaveString calls Trim on the description, so it must be
            // non-null when any save string is read.
            set
            {
                m_Description = value;
            }
        }
        public string ArticleNumber
        {
            get
            {
                return m_ArticleNumber;
            }
            set
            {
                m_ArticleNumber = value;
            }
        }
        public string Author
        {
            get
            {
                return m_Author;
            }
            set
            {
                m_Author = value;
            }
        }
        public string Company
        {
            get
            {
                return m_Company;
            }
            set
            {
                m_Company = value;
            }
        }
        public string Filename
        {
            get
            {
                return m_Filename;
            }
            set
            {
                m_Filename = value;
            }
        }
        public DateTime Created
        {
            get
            {
                return m_Created;
            }
            set
            {
                m_Created = value;
            }
        }
        public DateTime Modified
        {
            get
            {
                return m_Modified;
            }
            set
            {
                m_Modified = value;
            }
        }
        /// <summary>
        /// Writes Created and Modified exactly as stored.
        /// </summary>
        public string SaveString
        {
            get
            {
                return CreateSaveString(false);
            }
        }
        /// <summary>
        /// Each read calls DateTime.Now again, so two reads can differ. Neither read changes the
        /// stored Created or Modified values.
        /// </summary>
        public string SaveStringUpdatedTimestamps
        {
            get
            {
                return CreateSaveString(true);
            }
        }
        #endregion


        #region Constructors
        public RldSummary()
        {
        }
        /// <summary>
        /// Assigns through the properties, which store every value unchanged.
        /// </summary>
        public RldSummary(string Title, string Description, string ArticleNumber, string Author, string Company, string Filename, DateTime Created, DateTime Modified)
        {
            this.Title = Title;
            this.Description = Description;
            this.ArticleNumber = ArticleNumber;
            this.Author = Author;
            this.Company = Company;
            this.Filename = Filename;
            this.Created = Created;
            this.Modified = Modified;
        }
        #endregion


        #region Save String
        /// <summary>
        /// Builds the summary block from local copies of the dates, so the optional refresh affects
        /// only the returned text.
        /// </summary>
        private string CreateSaveString(bool UpdateTimestamps)
        {
            string Result = "";
            string Desc;
            DateTime CreationDate, ModificationDate;

            // An empty or blank description writes nothing between [DCS] and [DCE]; otherwise the
            // text is followed by its own line break.
            Desc = (Description.Trim() == "" ? "" : Description + "\r\n");

            // DateTime is a value type, so these copies are independent of the fields and the
            // changes below stay local.
            CreationDate = Created;
            ModificationDate = Modified;
            if (UpdateTimestamps)
            {
                // A creation date is stamped only when none was set, so an existing creation date
                // survives the re-save. The modification date is always set to now.
                if (CreationDate == RldDefaultProperties.Created)
                {
                    CreationDate = DateTime.Now;
                }
                ModificationDate = DateTime.Now;
            }

            // For example, with Title "Pump" and everything else at its default, the lines are
            // [FS], DT=Pump, [DCS], [DCE], AN=, OA=, CN=, FN=, OD=, LR=, [FE].
            Result += "[FS]\r\n";
            // Text values are inserted with no escaping, so a line break or a bracketed tag inside
            // a value is copied into the block as it is.
            Result += string.Format("DT={0}\r\n", Title);
            Result += string.Format("[DCS]\r\n{0}[DCE]\r\n", Desc);
            Result += string.Format("AN={0}\r\n", ArticleNumber);
            Result += string.Format("OA={0}\r\n", Author);
            Result += string.Format("CN={0}\r\n", Company);
            Result += string.Format("FN={0}\r\n", Filename);
            // A sentinel date is written as an empty field. Dates use day/month/year with
            // four-digit years here, unlike the revision date format.
            Result += string.Format("OD={0}\r\n", (CreationDate == RldDefaultProperties.Created ? "" : CreationDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)));
            // The time of day is dropped and the day and month are padded to two digits. The
            // invariant culture keeps the slash as the separator whatever the machine's regional
            // settings are.
            Result += string.Format("LR={0}\r\n", (ModificationDate == RldDefaultProperties.Modified ? "" : ModificationDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture)));
            Result += "[FE]";
            return Result;
        }
        #endregion
    }


    /// <summary>
    /// One revision record, with a free-text number, an author, a date and a comment, written as
    /// the [RS]...[RE] block.
    /// </summary>
    public class RldRevisionEntry
    {
        //# Variables
        private string m_Number = "";
        private string m_Author = "";
        /// <summary>
        /// Starts at the revision sentinel, so an entry with no date writes an empty D= field.
        /// </summary>
        private DateTime m_Date = RldDefaultProperties.RevisionDate;
        private string m_Comment = "";


        //# Properties
        #region Properties
        public string Number
        {
            get 
            {
                return m_Number; 
            }
            set
            {
                m_Number = value; 
            }
        }
        public string Author
        {
            get
            {
                return m_Author;
            }
            set
            {
                m_Author = value;
            }
        }
        public DateTime Date
        {
            get
            {
                return m_Date;
            }
            set
            {
                m_Date = value;
            }
        }
        public string Comment
        {
            get
            {
                return m_Comment;
            }
            set
            {
                m_Comment = value;
            }
        }
        /// <summary>
        /// For example, Number "2", an empty author, no date and Comment "Added valve" give [RS],
        /// N=2, A=, D=, [CS], Added valve, [CE], [RE] on separate lines.
        /// </summary>
        public string SaveString
        {
            get
            {
                string Result = "";

                Result += "[RS]\r\n";
                Result += string.Format("N={0}\r\n", Number);
                Result += string.Format("A={0}\r\n", Author);
                // Revision dates use a short day/month/year form, for example 5/3/09, which
                // differs from the summary's dd/MM/yyyy.
                Result += string.Format("D={0}\r\n", (Date == RldDefaultProperties.RevisionDate ? "" : Date.ToString("d/M/yy", CultureInfo.InvariantCulture)));
                // The comment is always followed by a line break, even when it is empty.
                Result += string.Format("[CS]\r\n{0}\r\n[CE]\r\n", Comment);
                Result += "[RE]";
                return Result;
            }
        }
        #endregion


        #region Constructors
        public RldRevisionEntry()
        {
        }
        /// <summary>
        /// Assigns through the properties, which store the values without checks.
        /// </summary>
        public RldRevisionEntry(string Number, string Author, DateTime Date, string Comment)
        {
            this.Number = Number;
            this.Author = Author;
            this.Date = Date;
            this.Comment = Comment;
        }
        #endregion
    }


    /// <summary>
    /// An ordered list of revision entries, written in list order inside the [RHS]...[RHE] block.
    /// </summary>
    public class RldRevisionHistory
    {
        //# Variables
        private List<RldRevisionEntry> m_Revisions = new List<RldRevisionEntry>();


        //# Properties
        #region Properties
        public List<RldRevisionEntry> Revisions
        {
            // Returns the live list, so callers may add or remove revisions directly.
            get
            {
                return m_Revisions;
            }
        }
        public string SaveString
        {
            get
            {
                string Result = "";

                Result += "[RHS]\r\n";
                // Each entry is followed by CRLF, so [RHE] always starts on its own line. An empty
                // list writes [RHS] and [RHE] on consecutive lines, and a null entry in the list
                // makes this read throw.
                foreach (RldRevisionEntry CurEntry in m_Revisions)
                {
                    Result += CurEntry.SaveString + "\r\n";
                }
                Result += "[RHE]";
                return Result;
            }
        }
        #endregion


        #region Constructors
        public RldRevisionHistory()
        {
        }
        /// <summary>
        /// A null argument is stored as it is, and SaveString then throws when the foreach runs.
        /// </summary>
        public RldRevisionHistory(List<RldRevisionEntry> Revisions)
        {
            // Keeps the caller's list, not a copy, so later changes to it show up in the saved
            // output.
            m_Revisions = Revisions;
        }
        #endregion
    }

    /// <summary>
    /// Facade over the page, editor, summary and revision objects. The properties below forward to
    /// them, so the clamping rules of RldPageProperties still apply.
    /// </summary>
    public class RldProperties
    {
        //All diagram properties merged together

        //# Variables
        private RldPageProperties m_PageProperties;
        /// <summary>
        /// The four parts are set only in the constructors. The revision history is exposed as an
        /// object, while the other three are reached only through the forwarding properties below.
        /// </summary>
        private RldEditorProperties m_EditorProperties;
        private RldSummary m_FileSummary;
        private RldRevisionHistory m_RevisionHistory;


        //# Properties
        #region Properties
        public int PagesAcross
        {
            get
            {
                return m_PageProperties.PagesAcross;
            }
            set
            {
                // Goes through the clamping setter, so assigning 0 and then reading the value back
                // gives 1.
                m_PageProperties.PagesAcross = value;
            }
        }
        public int PagesDown
        {
            get
            {
                return m_PageProperties.PagesDown;
            }
            set
            {
                m_PageProperties.PagesDown = value;
            }
        }
        public int PageWidth
        {
            get
            {
                return m_PageProperties.PageWidth;
            }
            set
            {
                m_PageProperties.PageWidth = value;
            }
        }
        public int PageHeight
        {
            get
            {
                return m_PageProperties.PageHeight;
            }
            set
            {
                m_PageProperties.PageHeight = value;
            }
        }
        /// <summary>
        /// Computed from the current, already clamped values. For example, 3 pages across at width
        /// 793 gives 2379.
        /// </summary>
        public int TotalWidth
        {
            get
            {
                return (PagesAcross * PageWidth);
            }
        }
        /// <summary>
        /// For example, 2 pages down at height 1122 gives 2244.
        /// </summary>
        public int TotalHeight
        {
            get
            {
                return (PagesDown * PageHeight);
            }
        }

        public bool ShowGrid
        {
            get
            {
                return m_EditorProperties.ShowGrid;
            }
            set
            {
                m_EditorProperties.ShowGrid = value;
            }
        }
        public bool ShowMargins
        {
            get
            {
                return m_EditorProperties.ShowMargins;
            }
            set
            {
                m_EditorProperties.ShowMargins = value;
            }
        }
        public bool SnapToGrid
        {
            get
            {
                return m_EditorProperties.SnapToGrid;
            }
            set
            {
                m_EditorProperties.SnapToGrid = value;
            }
        }
        /// <summary>
        /// The name here differs from the part's StoreDiagramOutput property, which is the value
        /// written as the DI= field.
        /// </summary>
        public bool StoreDiagramInOutput
        {
            get
            {
                return m_EditorProperties.StoreDiagramOutput;
            }
            set
            {
                m_EditorProperties.StoreDiagramOutput = value;
            }
        }

        
        /// <summary>
        /// The summary fields forward one to one. The revision history has no forwarding properties
        /// and is reached through RevisionHistory.
        /// </summary>
        public string Title
        {
            get
            {
                return m_FileSummary.Title;
            }
            set
            {
                m_FileSummary.Title = value;
            }
        }
        public string Description
        {
            get
            {
                return m_FileSummary.Description;
            }
            set
            {
                m_FileSummary.Description = value;
            }
        }
        public string ArticleNumber
        {
            get
            {
                return m_FileSummary.ArticleNumber;
            }
            set
            {
                m_FileSummary.ArticleNumber = value;
            }
        }
        public string Author
        {
            get
            {
                return m_FileSummary.Author;
            }
            set
            {
                m_FileSummary.Author = value;
            }
        }
        public string Company
        {
            get
            {
                return m_FileSummary.Company;
            }
            set
            {
                m_FileSummary.Company = value;
            }
        }
        public string Filename
        {
            get
            {
                return m_FileSummary.Filename;
            }
            set
            {
                m_FileSummary.Filename = value;
            }
        }
        /// <summary>
        /// Setting this back to the sentinel marks it as unset, so the next timestamped save writes
        /// the current time as the creation date.
        /// </summary>
        public DateTime Created
        {
            get
            {
                return m_FileSummary.Created;
            }
            set
            {
                m_FileSummary.Created = value;
            }
        }
        public DateTime Modified
        {
            get
            {
                return m_FileSummary.Modified;
            }
            set
            {
                m_FileSummary.Modified = value;
            }
        }


        /// <summary>
        /// The whole document, with the stored dates written unchanged.
        /// </summary>
        public string SaveString
        {
            get
            {
                return CreateSaveString(false);
            }
        }
        /// <summary>
        /// The summary block carries fresh times on every read, while the stored Created and
        /// Modified stay as they were.
        /// </summary>
        public string SaveStringUpdatedTimestamps
        {
            get 
            {
                return CreateSaveString(true);
            }
        }
        /// <summary>
        /// There is no setter, but the returned object and its live list can still be changed, and
        /// the changes appear in later saves.
        /// </summary>
        public RldRevisionHistory RevisionHistory
        {
            get
            {
                return m_RevisionHistory;
            }
        }
        #endregion


        #region Constructors
        /// <summary>
        /// The parts are stored as given; passing null makes the forwarding properties and
        /// SaveString fail.
        /// </summary>
        public RldProperties(RldPageProperties PageProperties, RldEditorProperties EditorProperties, RldSummary FileSummary, RldRevisionHistory RevisionHistory)
        {
            m_PageProperties = PageProperties;
            m_EditorProperties = EditorProperties;
            m_FileSummary = FileSummary;
            m_RevisionHistory = RevisionHistory;
        }

        /// <summary>
        /// Each part starts from the defaults in RldDefaultProperties, with an empty revision
        /// history.
        /// </summary>
        public RldProperties()
        {
            m_PageProperties = new RldPageProperties();
            m_EditorProperties = new RldEditorProperties();
            m_FileSummary = new RldSummary();
            m_RevisionHistory = new RldRevisionHistory();
        }
        #endregion


        //# Functions
        #region Functions
        #region Save To String
        private string CreateSaveString(bool UpdateTimestamps)
        {
            // Blocks are in the order summary, page, editor, and then the revision history after
            // [DSE]. Only the summary block is affected by timestamp updating.
            string Result = "[DSS]\r\n{0}\r\n\r\n{1}\r\n\r\n{2}\r\n\r\n[DSE]\r\n{3}";
            // The result is [DSS], then the summary, page and editor blocks each followed by a
            // blank line, then [DSE] and the history block on the next line. Nothing comes after
            // [RHE]. Each part's SaveString is read once per call.
            return string.Format(Result, (UpdateTimestamps ? m_FileSummary.SaveStringUpdatedTimestamps : m_FileSummary.SaveString), m_PageProperties.SaveString, m_EditorProperties.SaveString, m_RevisionHistory.SaveString);
        }
        #endregion
        #endregion
    }
}
