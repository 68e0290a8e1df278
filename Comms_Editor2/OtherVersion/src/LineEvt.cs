/*
 * Holds one comma-separated event line. The constructor splits it into fields and an optional
 * comment, and hands FUN and INF to SetKeyIec103. DoPrint shows selected values as one row of a
 * WPF Grid. Get rebuilds the line in padded columns, writing the stored text fields back
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Comms_Editor2
{
    public class LineEvt : LineBlankComment
    {
        /// <summary>
        /// Setting an equal value does nothing. Only a real change sets HasChanged and raises the
        /// change notice.
        /// </summary>
        public byte FUN
        {
            get { return _Fun; }
            set
            {
                if (_Fun != value)
                {                    
                    _Fun = value;
                    HasChanged = true;
                    NotifyPropertyChanged("FUN");
                }
            }
        }
        public byte INF
        {
            get { return _Inf; }
            set
            {
                if (_Inf != value)
                {
                    _Inf = value;
                    HasChanged = true;
                    NotifyPropertyChanged("INF");
                }
            }
        }
        private string Type;
        private string Direction;
        private string PubPrivate;
        private string Cot;
        private string GI;
        private string StartRelative;
        private string _CytenoText;

        /// <summary>
        /// Unlike FUN and INF, the setter sets HasChanged on every assignment, even of the same
        /// text, and raises no change notice.
        /// </summary>
        public string CytenoText
        {
            get { return _CytenoText; }
            set 
            {
                _CytenoText = value;
                HasChanged = true;
            }
        }
        private byte _Fun;
        private byte _Inf;

        /// <summary>
        /// Adds one Auto-height row to grd and places one element per title in column order. The
        /// row index is the row count minus one, so elements always land in the row just added. A
        /// title outside the five known ones raises a message box.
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
                    el = new CheckBox() { IsEnabled = false, IsChecked = IsEnabled, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else if (s == "Name")
                {
                    el = new TextBlock() { Text = Name, FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else if (s == "FUN")
                {
                    el = new TextBlock() { Text = FUN.ToString(), FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else if (s == "INF")
                {
                    el = new TextBlock() { Text = INF.ToString(), FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else if (s == "Cyteno Text")
                {
                    el = new TextBlock() { Text = CytenoText, FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else
                {
                    MessageBox.Show(s, "Evt");
                }
                grd.Children.Add(el);
                Grid.SetColumn(el, i++);
                Grid.SetRow(el, grd.RowDefinitions.Count - 1);
            }
        }

        /// <summary>
        /// Field order is name, INF, a text field, FUN, five text fields, an enable byte in field
        /// 9, and quoted text in field 10. Fields from 11 on go to MakeSuffix, and fewer than 11
        /// fields throws.
        /// </summary>
        public LineEvt(string l, bool IsEnabled)
        {
            string[] rems = l.Split(';');
            // Comment is set only when the line holds exactly one ';'.
            if (rems.Length == 2)
            {                
                Comment = rems[1].Trim();
            }
            string[] p = rems[0].Split(',');
            if (p.Length < 11)
            {
                throw new Exception("Not Enough Fields\r\n\r\n" + l);
            }
            Name = p[0];
            INF = byte.Parse(p[1]);
            PubPrivate = p[2];
            FUN = byte.Parse(p[3]);
            SetKeyIec103(FUN, INF);
            Cot = p[4];
            Type = p[5];
            Direction = p[6];
            GI = p[7];
            StartRelative = p[8];
            // Any nonzero value means enabled, and a value outside 0-255 throws from byte.Parse.
            this.IsEnabled = 0 != byte.Parse(p[9]);
            // Takes the text between the first and last double quote. For a space followed by
            // "Trip", offset is 2 and the last quote is at 6, so the 4 characters Trip are taken.
            // A field without quotes gives a length of -1, which throws.
            int offset = p[10].IndexOf('"') + 1;
            this.CytenoText = p[10].Substring(offset, p[10].LastIndexOf('"') - offset);
            MakeSuffix(p, 11);
        }

        /// <summary>
        /// Name and its comma are padded to 37 characters so INF starts at a fixed column. INF, FUN
        /// and Cot are right-aligned in three characters, so INF 5 becomes two spaces then 5. '; '
        /// is always appended, even with an empty comment.
        /// </summary>
        public override string Get()
        {
            return ((Name + ",").PadRight(37))
                      + INF.ToString().PadLeft(3)
                + "," + PubPrivate
                + "," + FUN.ToString().PadLeft(3)
                + "," + Cot.PadLeft(3)
                + "," + Type
                + "," + Direction
                + "," + GI
                + "," + StartRelative
                + ", " + (IsEnabled ? "1" : "0")
                + ",\"" + CytenoText + "\"" + Suffix + "; " + Comment
                ;
        }
    }
}
