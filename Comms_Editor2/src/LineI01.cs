/*
 * Models one point line of at least fourteen comma fields: address, FUN and INF, measurand and
 * command choices, select, group, index, multiplier, deadband and percent settings, and a name.
 * The constructor parses the fields into properties whose setters mark the line changed and notify
 * bindings. Measurand and command values become indexes into option lists split from '|' masks,
 * and the group word becomes a CBitwise whose option changes also mark the line changed. DoPrint
 * shows the values as one read-only grid row. Get writes them back into the same Fields slots at
 * their read widths, leaving the masks and name fields as read.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Fenlelio.Comms.Utils;
using System.Globalization;

namespace Comms_Editor2
{
    public class LineI01 : LineFields
    {
        /// <summary>
        /// Options split from the measurand mask in field 11; MeasIndex points into this list.
        /// </summary>
        private List<string> m_OptMeasurand = new List<string>();
        private List<string> m_OptCommand = new List<string>();

        /// <summary>
        /// Kept as text because the FUN field may hold a value beginning with '$' or '&amp;'
        /// instead of a number.
        /// </summary>
        string Fun;

        string MeasurandMask;
        string CommandMask;

        private double m_Multiplier = 1.0;
        private double m_Deadband = 1.0;
        byte Inf;

        bool m_SelectReq;
        bool m_Indexed;
        bool m_IsPercent;
        private int m_MeasIndex = -1;
        private int m_CmdIndex = -1;

        /// <summary>
        /// Passed to CBitwise as GroupMask when the groups are built.
        /// </summary>
        private int m_GroupsAllowed = 809500671;
        private int _IOA;
        private CBitwise m_Groups;

        public override void UpdateFunInf(int iKey, byte FunNew, byte InfNew)
        {
            // An empty FUN or one beginning with '$' or '&' is left alone; otherwise, when the key
            // matches, INF and FUN are replaced, with FUN stored as its decimal text, e.g. 12
            // becomes "12".
            if (Fun == string.Empty)
                return;

            if (Fun.Trim().StartsWith("$"))
                return;

            if (Fun.Trim().StartsWith("&"))
                return;

            if (iKey == KeyIec103)
            {
                Inf = InfNew;
                Fun = FunNew.ToString();
            }
        }

        /// <summary>
        /// Built in the constructor from field 6; Get reads its BitMask to rewrite that field.
        /// </summary>
        public CBitwise Groups { get { return m_Groups; } protected set { m_Groups = value; } }
        public int GroupMask { get { return m_GroupsAllowed; } }

        /// <summary>
        /// Unlike the other setters, this one marks the line changed on every assignment, even of
        /// the same value, and raises no notification.
        /// </summary>
        public int IOA
        {
            get
            {
                return _IOA;
            }
            set
            {
                _IOA = value;
                HasChanged = true;
            }
        }

        /// <summary>
        /// -1 means no measurand is chosen; DoPrint then shows an empty cell and Get writes field 3
        /// as blanks.
        /// </summary>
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

        /// <summary>
        /// -1 means no command is chosen; Get then writes field 4 as blanks of its original width.
        /// </summary>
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
            get
            {
                return m_Multiplier;
            }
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
            get
            {
                return m_Deadband;
            }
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
            get
            {
                return m_SelectReq;
            }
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
            get
            {
                return m_Indexed;
            }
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
            get
            {
                return m_IsPercent;
            }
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
        /// Setting a new list neither marks the line changed nor moves MeasIndex, which then points
        /// into the new list.
        /// </summary>
        public List<string> OptMeasurand
        {
            get
            {
                return this.m_OptMeasurand;
            }
            set
            {
                this.m_OptMeasurand = value;
            }
        }

        public List<string> OptCommand
        {
            get
            {
                return this.m_OptCommand;
            }
            set
            {
                this.m_OptCommand = value;
            }
        }

        /// <summary>
        /// Subscribed to every group option's CiChanged in the constructor, so ticking a group
        /// marks the whole line changed.
        /// </summary>
        public void OnBitwiseChanged(object Sender, System.EventArgs e)
        {
            HasChanged = true;
        }

        /// <summary>
        /// Builds one read-only row: check boxes for the flags, right-aligned text for IOA and
        /// left-aligned text for the other values, with all text cells at font size 10 and the same
        /// margin.
        /// </summary>
        public override void DoPrint(List<string> Titles, Grid grd)
        {
            RowDefinition newRow = new RowDefinition();
            newRow.Height = GridLength.Auto;

            grd.RowDefinitions.Add(newRow);
            UIElement el = null;

            int col = 0;
            int dPoint = 10;

            Thickness t = new Thickness(2.0, 1.0, 2.0, 1.0);
            
            foreach (string title in Titles)
            {
                if (title == "En")
                {
                    el = new CheckBox();
                    ((CheckBox)el).IsEnabled = false;
                    ((CheckBox)el).IsChecked = IsEnabled;
                    ((CheckBox)el).HorizontalAlignment = HorizontalAlignment.Center;
                    ((CheckBox)el).VerticalAlignment = VerticalAlignment.Center;
                    ((CheckBox)el).Margin = t;
                }
                else if (title == "Name")
                {
                    el = new TextBlock();
                    ((TextBlock)el).Text = this.Name;
                    ((TextBlock)el).FontSize = dPoint;
                    ((TextBlock)el).HorizontalAlignment = HorizontalAlignment.Left;
                    ((TextBlock)el).VerticalAlignment = VerticalAlignment.Center;
                    ((TextBlock)el).Margin = t;
                }
                else if (title == "IOA")
                {
                    el = new TextBlock();
                    ((TextBlock)el).Text = this.IOA.ToString();
                    ((TextBlock)el).FontSize = dPoint;
                    ((TextBlock)el).HorizontalAlignment = HorizontalAlignment.Right;
                    ((TextBlock)el).VerticalAlignment = VerticalAlignment.Center;
                    ((TextBlock)el).Margin = t;
                }
                else if (title == "Measurand")
                {
                    el = new TextBlock();
                    // The index is checked against both ends of the list, so -1 or an index past
                    // the end leaves the cell empty.
                    if ((MeasIndex >= 0) && (MeasIndex < OptMeasurand.Count))
                    {
                        ((TextBlock)el).Text = this.OptMeasurand[MeasIndex];
                    }
                    else
                    {
                        ((TextBlock)el).Text = string.Empty;
                    }
                    ((TextBlock)el).FontSize = dPoint;
                    ((TextBlock)el).HorizontalAlignment = HorizontalAlignment.Left;
                    ((TextBlock)el).VerticalAlignment = VerticalAlignment.Center;
                    ((TextBlock)el).Margin = t;
                }
                else if (title == "Command")
                {
                    el = new TextBlock();

                    if ((OptCommand.Count > 0) && (CmdIndex >= 0))
                    {
                        ((TextBlock)el).Text = OptCommand[CmdIndex];
                    }
                    else
                    {
                        ((TextBlock)el).Text = string.Empty;
                    }
                    ((TextBlock)el).FontSize = dPoint;
                    ((TextBlock)el).HorizontalAlignment = HorizontalAlignment.Left;
                    ((TextBlock)el).VerticalAlignment = VerticalAlignment.Center;
                    ((TextBlock)el).Margin = t;
                }
                else if (title == "Group")
                {
                    el = new TextBlock();
                    ((TextBlock)el).Text = Groups.ToString();
                    ((TextBlock)el).FontSize = dPoint;
                    ((TextBlock)el).HorizontalAlignment = HorizontalAlignment.Left;
                    ((TextBlock)el).VerticalAlignment = VerticalAlignment.Center;
                    ((TextBlock)el).Margin = t;
                }
                else if (title == "Select Req.")
                {
                    el = new CheckBox();
                    ((CheckBox)el).IsEnabled = false;
                    ((CheckBox)el).IsChecked = SelectReq;
                    ((CheckBox)el).HorizontalAlignment = HorizontalAlignment.Center;
                    ((CheckBox)el).VerticalAlignment = VerticalAlignment.Center;
                    ((CheckBox)el).Margin = t;
                }
                else if (title == "Indexed")
                {
                    el = new CheckBox();
                    ((CheckBox)el).IsEnabled = false;
                    ((CheckBox)el).IsChecked = Indexed;
                    ((CheckBox)el).HorizontalAlignment = HorizontalAlignment.Center;
                    ((CheckBox)el).VerticalAlignment = VerticalAlignment.Center;
                    ((CheckBox)el).Margin = t;
                }
                else if (title == "Multiplier")
                {
                    el = new TextBlock();
                    ((TextBlock)el).Text = this.Multiplier.ToString();
                    ((TextBlock)el).FontSize = dPoint;
                    ((TextBlock)el).HorizontalAlignment = HorizontalAlignment.Left;
                    ((TextBlock)el).VerticalAlignment = VerticalAlignment.Center;
                    ((TextBlock)el).Margin = t;
                }
                else if (title == "Deadband")
                {
                    el = new TextBlock();
                    ((TextBlock)el).Text = this.Deadband.ToString();
                    ((TextBlock)el).FontSize = dPoint;
                    ((TextBlock)el).HorizontalAlignment = HorizontalAlignment.Left;
                    ((TextBlock)el).VerticalAlignment = VerticalAlignment.Center;
                    ((TextBlock)el).Margin = t;
                }
                else if (title == "%")
                {
                    el = new CheckBox();
                    ((CheckBox)el).IsEnabled = false;
                    ((CheckBox)el).IsChecked = IsPercent;
                    ((CheckBox)el).HorizontalAlignment = HorizontalAlignment.Center;
                    ((CheckBox)el).VerticalAlignment = VerticalAlignment.Center;
                    ((CheckBox)el).Margin = t;
                }
                else
                {
                    MessageBox.Show(title);
                }

                // Each title adds one cell to the new last row, at the next column.
                grd.Children.Add(el);
                Grid.SetColumn(el, col++);
                Grid.SetRow(el, grd.RowDefinitions.Count - 1);
            }
        }

        public LineI01(string l, bool IsEnabled)
        {
            this.IsEnabled = IsEnabled;
            // The split stops after the first ';', so any further ';' stay inside the comment.
            string[] splitComment = l.Split(new char[] { ';' }, 2);
            if (splitComment.Length == 2)
            {
                Comment = splitComment[1];
            }

            this.Fields = splitComment[0].Split(new char[] { ',' });

            // Fourteen fields are needed because the name is read from index 13.
            if (Fields.Length < 14)
                throw new System.Exception("Not Enough Fields\r\n\r\n" + l);

            // address
            this.IOA = int.Parse(this.Fields[0]);
            // fun
            this.Fun = this.Fields[1];
            // INF must parse as a number from 0 to 255, or byte.Parse throws; FUN is kept as raw
            // text.
            this.Inf = byte.Parse(this.Fields[2]);
            SetKeyIec103(Fun, Inf);

            // Any non-zero number sets the flag, so "2" reads as true and Get writes it back as
            // "1".
            SelectReq = byte.Parse(this.Fields[5]) != 0 ? true : false;

            // The group field is hexadecimal without a prefix: "1F" parses to 31, and Get writes
            // it back with the "X" format as "1F".
            this.Groups = new CBitwise(int.Parse(this.Fields[6].Trim(), NumberStyles.AllowHexSpecifier),
                UsefulGlobals.I101_GROUP_MASK, "None", string.Empty, "+", GroupMask);

            // The handlers are attached after the groups are built, so only later option changes
            // call OnBitwiseChanged.
            foreach (CCheckedItem el in this.Groups.Options)
            {
                el.CiChanged += new CCheckedItem.CheckedItemChangedEventHandler(OnBitwiseChanged);
            }

            // Like IOA, these go through the property setters; the comparing setters leave
            // HasChanged alone when the parsed value equals the initial value, such as a
            // multiplier of 1.0.
            Indexed = byte.Parse(this.Fields[7]) != 0 ? true : false;
            Multiplier = FileUtils.GetDoubleFromString(this.Fields[8], Multiplier);
            Deadband = FileUtils.GetDoubleFromString(this.Fields[9], Deadband);
            IsPercent = byte.Parse(this.Fields[10]) != 0 ? true : false;
            MeasurandMask = this.Fields[11];
            CommandMask = this.Fields[12];
            Name = this.Fields[13];

            // If this is a measurand, split the measurand mask at the delimiter and find the index of the index field
            //
            if (MeasurandMask.Trim().Length > 0)
            {
                // Only the whole mask is trimmed, so entries are matched exactly: with mask
                // "A|B|C" and field 3 " B", the trimmed "B" gives index 1, but with mask "A| B" it
                // gives -1.
                OptMeasurand.AddRange(MeasurandMask.Trim().Split('|'));
                MeasIndex = OptMeasurand.IndexOf(this.Fields[3].Trim());
            }
            if (CommandMask.Trim().Length > 0)
            {
                OptCommand.AddRange(CommandMask.Trim().Split('|'));
                // The command mask is matched against field 4 the same way; no match sets CmdIndex
                // to -1.
                CmdIndex = OptCommand.IndexOf(this.Fields[4].Trim());
            }
        }

        public override string Get()
        {
            // The address is written as plain decimal, left-padded to field 0's width.
            Fields[0] = IOA.ToString().PadLeft(Fields[0].Length);
            try
            {
                // A FUN beginning with '$' or '&' keeps fields 1 and 2 as read; otherwise FUN is
                // reparsed, so " 007" in a four-wide field is written back as "   7".
                if (!Fun.Trim().StartsWith("$"))
                {
                    if (!Fun.Trim().StartsWith("&"))
                    {
                        Fields[1] = byte.Parse(Fun).ToString().PadLeft(Fields[1].Length);
                        Fields[2] = Inf.ToString().PadLeft(Fields[2].Length);
                    }
                }
            }
            catch (System.Exception e)
            {
                // A FUN that is not a byte number ends up here; the message is shown and the
                // remaining fields are still written.
                MessageBox.Show(e.ToString(), "i101");
            }
            // This uses the same range check as DoPrint; an out-of-range index blanks the field at
            // its old width rather than dropping it.
            if ((MeasIndex >= 0) && (MeasIndex < OptMeasurand.Count))
            {
                Fields[3] = OptMeasurand[MeasIndex].PadLeft(Fields[3].Length);
            }
            else
            {
                Fields[3] = string.Empty.PadLeft(Fields[3].Length);
            }
            if ((CmdIndex >= 0) && (CmdIndex < OptCommand.Count))
            {
                Fields[4] = OptCommand[CmdIndex].PadLeft(Fields[4].Length);
            }
            else
            {
                Fields[4] = string.Empty.PadLeft(Fields[4].Length);
            }
            // Flags are written as 1 or 0, left-padded to their read width.
            Fields[5] = (SelectReq ? "1" : "0").PadLeft(Fields[5].Length);

            Fields[6] = Groups.BitMask.ToString("X").PadLeft(Fields[6].Length);

            this.Fields[7] = (Indexed ? "1" : "0").PadLeft(Fields[7].Length);
            // Multiplier and deadband are formatted by FileUtils, which is given the old text and
            // its width.
            Fields[8] = FileUtils.GetDoubleAsString(Multiplier, Fields[8], Fields[8].Length);
            Fields[9] = FileUtils.GetDoubleAsString(Deadband, Fields[9], Fields[9].Length);
            Fields[10] = (IsPercent ? "1" : "0").PadLeft(Fields[10].Length);


            // A disabled line is prefixed with ";//", and the comment follows a single ';' with no
            // added space.
            if (Comment.Length > 0)
                return ((IsEnabled) ? "" : ";//") + GetFields() + ";" + Comment;
            return ((IsEnabled) ? "" : ";//") + GetFields();
        }
    }
}
