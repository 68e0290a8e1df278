/*
 * Holds one comma-separated point line: the constructor splits it into fields, Get writes them
 * back in fixed-width columns, and DoPrint shows the same values as one row of read-only controls
 * in a Grid. The measurand and command are kept as indexes into option lists built from the
 * "|"-separated masks in fields 11 and 12. Get and DoPrint look those indexes up again and write
 * empty text when an index is out of range. The value setters mark HasChanged; all but IOA do so
 * only on a real change and also raise NotifyPropertyChanged. UpdateFunInf can renumber FUN and
 * INF after parsing, matched against the key set by SetKeyIec103.
 */
using Fenlelio.Comms.iec60870_5_103.Messages;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
namespace Comms_Editor2
{
    public class LineI01 : LineBlankComment
    {
        /// <summary>
        /// Kept as text, so it can hold a "$" or "&amp;" reference as well as a plain number.
        /// </summary>
        private string Fun;
        /// <summary>
        /// Both masks are kept exactly as read, and Get writes them back, so the option lists
        /// rebuild the same on the next read.
        /// </summary>
        private string MeasurandMask;
        private string CommandMask;
        /// <summary>
        /// A byte, so INF is limited to 0..255 and a larger value in the file fails to parse.
        /// </summary>
        private byte Inf;
        private int _IOA;
        private List<string> m_OptMeasurand = new List<string>();
        private List<string> m_OptCommand = new List<string>();
        private double m_Multiplier = 1;
        private double m_Deadband = 1;
        /// <summary>
        /// -1 means no selection; it stays -1 when the matching mask is blank or the stored value
        /// is not one of its options.
        /// </summary>
        private int m_MeasIndex = -1;
        private int m_CmdIndex = -1;
        /// <summary>
        /// Allowed group bits for this line. It is passed to CBitwise, and through GroupMask
        /// DoSetGroup101 ANDs any chosen group set with it.
        /// </summary>
        private int m_GroupsAllowed = 809500671;

        public override void UpdateFunInf(int iKey, byte FunNew, byte InfNew)
        {
            // Empty, "$" and "&" forms of Fun are never renumbered; only a plain numeric Fun whose
            // key matches takes the new FUN and INF.
            if (this.Fun == string.Empty)
            {
                return;
            }
            if (!this.Fun.Trim().StartsWith("$"))
            {
                if (this.Fun.Trim().StartsWith("&"))
                {
                    return;
                }
                // KeyIec103 is not recomputed here, so it still comes from the FUN and INF read by
                // the constructor.
                if (iKey == this.KeyIec103)
                {
                    this.Inf = InfNew;
                    // Stored as decimal text, for example 7 becomes "7", so the byte.Parse in Get
                    // accepts it.
                    this.Fun = FunNew.ToString();
                }
            }
        }
        public CBitwise Groups
        {
            get;
            protected set;
        }
        /// <summary>
        /// Read-only; the group mask cannot be changed after construction.
        /// </summary>
        public int GroupMask
        {
            get { return m_GroupsAllowed; }
        }
        public int IOA
        {
            get { return _IOA; }
            set
            {
                _IOA = value;
                HasChanged = true;
            }
        }

        public int MeasIndex
        {
            get { return m_MeasIndex; }
            set
            {
                if (m_MeasIndex != value)
                {
                    m_MeasIndex = value;
                    HasChanged = true;
                    NotifyPropertyChanged("MeasIndex");
                }
            }
        }
        public int CmdIndex
        {
            get { return m_CmdIndex; }
            set
            {
                if (m_CmdIndex != value)
                {
                    m_CmdIndex = value;
                    HasChanged = true;
                    NotifyPropertyChanged("CmdIndex");
                }
            }
        }

        public double Multiplier
        {
            get { return m_Multiplier; }
            set
            {
                if (m_Multiplier != value)
                {
                    m_Multiplier = value;
                    HasChanged = true;
                    NotifyPropertyChanged("Multiplier");
                }
            }
        }

        public double Deadband
        {
            get { return m_Deadband; }
            set
            {
                if (m_Deadband != value)
                {
                    m_Deadband = value;
                    HasChanged = true;
                    NotifyPropertyChanged("Deadband");
                }
            }
        }

        public bool SelectReq
        {
            get { return m_SelectReq; }
            set
            {
                if (m_SelectReq != value)
                {
                    m_SelectReq = value;
                    HasChanged = true;
                    NotifyPropertyChanged("SelectReq");
                }
            }
        }

        public bool Indexed
        {
            get { return m_Indexed; }
            set
            {
                if (m_Indexed != value)
                {
                    m_Indexed = value;
                    HasChanged = true;
                    NotifyPropertyChanged("Indexed");
                }
            }
        }

        public bool IsPercent
        {
            get { return m_IsPercent; }
            set
            {
                if (m_IsPercent != value)
                {
                    m_IsPercent = value;
                    HasChanged = true;
                    NotifyPropertyChanged("IsPercent");
                }
            }
        }
       /// <summary>
       /// Replacing the list neither sets HasChanged nor adjusts MeasIndex, so the index is then
       /// read against the new list.
       /// </summary>
       public List<string> OptMeasurand
        {
            get { return m_OptMeasurand; }
            set
            {
                m_OptMeasurand = value;
            }
        }
       public List<string> OptCommand
        {
            get { return m_OptCommand; }
            set
            {
                m_OptCommand = value;
            }
        }

       bool m_SelectReq; 
       bool m_Indexed;
       bool m_IsPercent;

        /// <summary>
        /// Attached to each group option by the constructor, so ticking or clearing a group marks
        /// the line as changed.
        /// </summary>
        public void OnBitwiseChanged(object Sender, EventArgs e)
        {
            HasChanged = true;
        }

        /// <summary>
        /// Adds one auto-height row, then places one control per title in that row. Columns follow
        /// the order of Titles.
        /// </summary>
        public override void DoPrint(List<string> Titles, Grid grd)
        {
            RowDefinition rdn = new RowDefinition();
            rdn.Height = GridLength.Auto;
            grd.RowDefinitions.Add(rdn);
            UIElement el = null;
            int i = 0;

            int FontSize = 10;

            Thickness margin = new Thickness(2, 1, 2, 1);
            foreach (string s in Titles)
            {              
                if (s == "En")
                {
                    // The check boxes are disabled, so the printed row only shows values and
                    // cannot be edited.
                    el = new CheckBox() { IsEnabled = false, IsChecked = IsEnabled, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else if (s == "Name")
                {
                    el = new TextBlock() { Text = Name, FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else if (s == "IOA")
                {
                    el = new TextBlock() { Text = IOA.ToString(), FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else if (s == "Measurand")
                {
                    // For example, with three options and MeasIndex 3, the bound check fails and
                    // the cell is left blank.
                    string measText = (MeasIndex >= 0 && MeasIndex < OptMeasurand.Count) ? OptMeasurand[MeasIndex] : string.Empty;
                    el = new TextBlock() { Text = measText, FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else if (s == "Command")
                {
                    TextBlock tb = new TextBlock()
                    {
                        FontSize = FontSize,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Center,
                        Margin = margin
                    };
                    // Only a negative index is guarded here, unlike the Measurand branch, which
                    // also checks the upper bound.
                    if (OptCommand.Count > 0 && CmdIndex >=0)
                    {
                        tb.Text = OptCommand[CmdIndex];
                    }
                    else
                    {
                        tb.Text = string.Empty;
                    }
                    el = tb;
                }
                else if (s == "Group")
                {
                    el = new TextBlock() { Text = Groups.ToString(), FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center, Margin = margin };

                }
                else if (s == "Select Req.")
                {
                    el = new CheckBox() { IsEnabled = false, IsChecked = SelectReq, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else if (s == "Indexed")
                {
                    el = new CheckBox() { IsEnabled = false, IsChecked = Indexed, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Margin = margin };

                }
                else if (s == "Multiplier")
                {
                    // Formatted with the thread culture, which WindowMain sets to en-GB, while Get
                    // formats through FileUtils.
                    el = new TextBlock() { Text = Multiplier.ToString(), FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else if (s == "Deadband")
                {
                    el = new TextBlock() { Text = Deadband.ToString(), FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else if (s == "%")
                {
                    el = new CheckBox() { IsEnabled = false, IsChecked = IsPercent, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else
                {
                    MessageBox.Show(s);
                }
                grd.Children.Add(el);
                Grid.SetColumn(el, i++);
                // The last row is the one added at the start of this call.
                Grid.SetRow(el, grd.RowDefinitions.Count - 1);
            }
        }

        public LineI01(string l, bool IsEnabled)
        {
            // The enabled flag comes from the caller; Get writes ";//" in front of a disabled line
            // so it reads back as commented out.
            this.IsEnabled = IsEnabled;
            // A line with more than one ';' gives more than two parts, so no comment is kept for
            // it.
            string[] rems = l.Split(';');
            if (rems.Length == 2)
            {                
                Comment = rems[1].Trim();
            }
            string[] p = rems[0].Split(',');
            // Fields 0 to 13 are fixed. Any fields after them are handed to MakeSuffix.
            if (p.Length < 14)
            {
                throw new Exception("Not Enough Fields\r\n\r\n" + l);
            }
            // Going through the setters means a freshly parsed line already has HasChanged set,
            // because IOA sets it without a comparison.
            IOA = int.Parse(p[0]);
            // Fun stays a string because it may be a "$" or "&" reference rather than a number;
            // Get and UpdateFunInf treat those forms differently.
            this.Fun = p[1];
            this.Inf = byte.Parse(p[2]);
            // The key is built from the FUN text and INF as read. UpdateFunInf later compares
            // against it.
            SetKeyIec103(this.Fun, this.Inf);

            // Any non-zero value counts as true, for example "2". Get writes it back as 1.
            this.SelectReq = 0 != byte.Parse(p[5]);
            // The group field is hexadecimal with no "0x" prefix; for example "1F" gives 31.
            this.Groups = new CBitwise(int.Parse(p[6].Trim(), NumberStyles.AllowHexSpecifier), UsefulGlobals.I101_GROUP_MASK, "None", "", "+", this.GroupMask);
            // Every group option reports its changes through OnBitwiseChanged so toggling a group
            // marks the line as changed.
            foreach (CCheckedItem ccc in Groups.Options)
            {
                ccc.CiChanged += new CCheckedItem.CheckedItemChangedEventHandler(OnBitwiseChanged); 
            }
            this.Indexed = 0 != byte.Parse(p[7]);
            // The invariant culture makes "1.5" parse the same whatever the thread culture.
            this.Multiplier = double.Parse(p[8], CultureInfo.InvariantCulture);
            this.Deadband = double.Parse(p[9], CultureInfo.InvariantCulture);
            this.IsPercent = 0 != byte.Parse(p[10]);
            this.MeasurandMask = p[11];
            this.CommandMask = p[12];
            this.Name = p[13];

            // An empty or blank mask leaves the option list empty and the index at -1.
            string tmp = this.MeasurandMask.Trim();
            if (tmp.Length > 0)
            {
                // Entries are not trimmed, while the stored value in p[3] is. For example, the
                // mask "A|B|C" gives three options, and a stored "B" gives index 1.
                this.OptMeasurand.AddRange(tmp.Split('|'));
                // IndexOf returns -1 when the stored value is not in the option list; Get then
                // writes an empty field for it.
                this.MeasIndex = this.OptMeasurand.IndexOf(p[3].Trim());
            }

            tmp = this.CommandMask.Trim();
            if (tmp.Length > 0)
            {
                this.OptCommand.AddRange(tmp.Split('|'));
                // The command index works the same way, using field 4 and the command mask.
                this.CmdIndex = this.OptCommand.IndexOf(p[4].Trim());
            }
            
            // 14 is the first index past the fixed fields, so only the extra fields are used.
            MakeSuffix(p, 14);
        }
        
       public override string Get()
        {
            // A disabled line is written behind ";//" so the file keeps it but treats it as a
            // comment.
            string padding = IsEnabled ? "" : ";//";
            // IOA is right-aligned in four characters; for example 12 is written as "  12,".
            string res = padding + ((IOA.ToString()).PadLeft(4) + ",");
            try
            {
                // Reference forms are padded to 28 characters with INF to width 2; numeric Fun is
                // re-parsed to normalise it, for example " 07" becomes "  7".
                if (this.Fun.Trim().StartsWith("$") || this.Fun.Trim().StartsWith("&"))
                {
                    res += (this.Fun + ",").PadRight(28)
                            + this.Inf.ToString().PadLeft(2);
                }
                else
                {
                    res += (byte.Parse(this.Fun)).ToString().PadLeft(3)
                        + "," + this.Inf.ToString().PadLeft(3);
                }
            }
            catch (Exception e)
            {
                // A bad Fun shows the error and the line is still returned with that field as stored.
                MessageBox.Show(e.ToString(), "i101");
                res += this.Fun + "," + this.Inf.ToString().PadLeft(3);
            }

            // This comma closes the INF field in every branch, including the catch.
            res += ",";
            

            string rem;
            // The same bound check as DoPrint, so an index of -1 or past the end writes an empty
            // field.
            if (this.MeasIndex >= 0 && this.MeasIndex < this.OptMeasurand.Count)
            {
                rem = this.OptMeasurand[this.MeasIndex] + ",";
            }
            else
            {
                rem = "" + ",";
            }

            if (this.CmdIndex >= 0 && this.CmdIndex < this.OptCommand.Count)
            {
                rem += this.OptCommand[this.CmdIndex] + ",";
            }
            else
            {
                rem += "" + ",";
            }

            // The measurand and command fields together are padded to 10 characters, commas
            // included.
            res += rem.PadRight(10);

            // Groups are written in upper-case hex padded to two characters, for example 31 as
            // "1F" and 5 as " 5". This matches the hex parse in the constructor, so the value
            // reads back the same.
            res += (this.SelectReq ? " 1," : " 0,")
                + (this.Groups.BitMask.ToString("X")).ToString().PadLeft(2) + ",";


            // The Indexed flag is padded with two spaces, while SelectReq and IsPercent use one.
            res += (this.Indexed ? "  1," : "  0,")
                + FileUtils.GetDoubleAsString(this.Multiplier, 8) + ","
                + FileUtils.GetDoubleAsString(this.Deadband, 8) + ","
                + (this.IsPercent ? " 1," : " 0,");
            res += this.MeasurandMask + ",";
            res += this.CommandMask + ",";

            // Any suffix fields follow Name directly, and the comment comes after "; ".
            res += this.Name + Suffix + "; " + Comment;
            
            return res;
        }

    }
}
