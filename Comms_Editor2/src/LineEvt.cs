/*
 * Holds one event line: a name, INF and FUN bytes, an enable flag and a quoted text, all parsed
 * from comma fields and written back by Get. The FUN and INF setters mark the line changed and
 * raise a property notification only when the value differs, which lets bound views refresh.
 * DoPrint adds one grid row and one read-only cell per requested column title, in the titles'
 * order. Get rewrites the edited fields in place in Fields, so columns it does not touch keep
 * their original text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Fenlelio.Comms.Utils;

namespace Comms_Editor2
{
    public class LineEvt : LineFields
    {
        private string _CytenoText;
        private byte _Fun;
        private byte _Inf;

        /// <summary>
        /// Packs FUN into the high byte and INF into the low byte: FUN 7 and INF 180 give 0x07B4,
        /// which is 1972.
        /// </summary>
        public ushort FUN_INF
        {
            get
            {
                ushort t = this.FUN;

                t <<= 8;
                t |= this.INF;

                return t;
            }
        }

        public byte FUN
        {
            get
            {
                return this._Fun;
            }
            set
            {
                if (_Fun != value)
                {
                    this._Fun = value;
                    HasChanged = true;
                    NotifyPropertyChanged("FUN");
                }
            }
        }

        public byte INF
        {
            get
            {
                return this._Inf;
            }
            set
            {
                if (_Inf != value)
                {
                    this._Inf = value;
                    HasChanged = true;
                    NotifyPropertyChanged("INF");
                }
            }
        }

        /// <summary>
        /// Unlike FUN and INF, this setter marks the line changed even when the value is the same,
        /// and it raises no notification.
        /// </summary>
        public string CytenoText
        {
            get
            {
                return this._CytenoText;
            }
            set
            {
                this._CytenoText = value;
                HasChanged = true;
            }
        }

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
                else if (title == "FUN")
                {
                    el = new TextBlock();

                    ((TextBlock)el).Text = this.FUN.ToString();
                    ((TextBlock)el).FontSize = dPoint;
                    ((TextBlock)el).HorizontalAlignment = HorizontalAlignment.Right;
                    ((TextBlock)el).VerticalAlignment = VerticalAlignment.Center;
                    ((TextBlock)el).Margin = t;
                }
                else if (title == "INF")
                {
                    el = new TextBlock();
                    ((TextBlock)el).Text = this.INF.ToString();
                    ((TextBlock)el).FontSize = dPoint;
                    ((TextBlock)el).HorizontalAlignment = HorizontalAlignment.Right;
                    ((TextBlock)el).VerticalAlignment = VerticalAlignment.Center;
                    ((TextBlock)el).Margin = t;
                }
                else if (title == "Cyteno Text")
                {
                    el = new TextBlock();
                    ((TextBlock)el).Text = this.CytenoText;
                    ((TextBlock)el).FontSize = dPoint;
                    ((TextBlock)el).HorizontalAlignment = HorizontalAlignment.Left;
                    ((TextBlock)el).VerticalAlignment = VerticalAlignment.Center;
                    ((TextBlock)el).Margin = t;
                }
                else
                {
                    MessageBox.Show(title, "Evt");
                }

                grd.Children.Add(el);
                // Columns follow the order of Titles, and every cell of this call goes into the
                // row just added, which is the last row of the grid.
                Grid.SetColumn(el, col++);
                Grid.SetRow(el, grd.RowDefinitions.Count - 1);
            }
        }

        public LineEvt(string l, bool IsEnabled)
        {
            // Tap Changer Raise Event,Upper Tap changer Raise Event,00001,7,5,180,5,5,0,1,"5",


            string[] splitComment = l.Split(new char[] { ';' }, 2);
            // The split stops after the first ';', so any further ';' stay inside the comment.
            if (splitComment.Length == 2)
            {
                Comment = splitComment[1];
            }

            Fields = splitComment[0].Split(new char[]{','});

            // Eleven fields are needed because the quoted text is read from index 10.
            if (Fields.Length < 11)
                throw new Exception("Not Enough Fields\r\n\r\n" + l);

            Name = this.Fields[0];
            // These assignments go through the properties, so HasChanged can already be set when
            // construction finishes. CytenoText sets it on every assignment.
            INF = byte.Parse(this.Fields[1]);
            FUN = byte.Parse(this.Fields[3]);
            SetKeyIec103(FUN, INF);
            // The enable state comes from Fields[9], with any non-zero number counting as enabled;
            // the constructor's IsEnabled parameter is not used.
            this.IsEnabled = byte.Parse(Fields[9]) != 0;
            
            // The text is whatever lies between the first and the last double quote: for "ab" the
            // open index is 1 and the length is 3 - 1 = 2, giving ab.
            int nOpenQuote = Fields[10].IndexOf('"') + 1;
            string s = Fields[10].Substring(nOpenQuote, Fields[10].LastIndexOf('"') - nOpenQuote);
            CytenoText = s;
            
        }

        public override string Get()
        {

            // INF and FUN go back to their original columns 1 and 3, left-padded to the width they
            // were read with.
            Fields[1] = INF.ToString().PadLeft(Fields[1].Length);
            Fields[3] = FUN.ToString().PadLeft(Fields[3].Length);
            Fields[9] = (IsEnabled ? "1" : "0").PadLeft(Fields[9].Length);
            // The text is written back between quotes without padding, so this field can change
            // width when the text changes.
            Fields[10] = "\"" + CytenoText + "\"";
            

            if (Comment.Length > 0)
                return GetFields() + ";" + Comment;
            return GetFields();
        }
    }
}
