/*
 * Holds one Modbus point line: an address, then FUN and INF, or a format name with an optional
 * multiplier, depending on how many comma fields the line has. The address range decides the entry
 * type, and both register types take their format list from UsefulGlobals.MODBUS_IR_FORMATS, with
 * InstIndex pointing into it. The line's name comes from the comment after ';', or from a fixed
 * label for a few special formats. Get rewrites the address, multiplier, FUN, INF or format in
 * place and keeps every other field as read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Fenlelio.Comms.Utils;

namespace Comms_Editor2
{
    public class LineModbus : LineFields
    {
        private double m_Multiplier = 1.0;

        /// <summary>
        /// Get uses this to choose between writing FUN and INF, for coils and inputs, or the
        /// format, for registers.
        /// </summary>
        public EntryType eType;

        private ushort _Address;
        private int _InstIndex;
        string Fun;
        byte Inf;

        /// <summary>
        /// True only for a five-field line; Get writes field 4 back only then.
        /// </summary>
        bool m_HasMult = false;
        private ObservableCollection<String> m_Options;

        public override void UpdateFunInf(int iKey, byte FunNew, byte InfNew)
        {
            // Null, empty, '$' and '&' FUN values are not numeric and are skipped; a remaining FUN
            // that byte parsing rejects makes this method throw before INF or FUN change.
            if (Fun == null)
                return;
            if (Fun == string.Empty)
                return;

            if (Fun.Trim().StartsWith("$"))
                return;

            if (Fun.Trim().StartsWith("&"))
                return;

            // If we got this far it must be a number
            // Check to see if it is...
            Byte.Parse(Fun);

            if (iKey == KeyIec103)
            {
                Inf = InfNew;
                Fun = FunNew.ToString();
            }
        }

        /// <summary>
        /// This setter marks the line changed on every assignment and raises no notification.
        /// </summary>
        public ushort Address
        {
            get
            {
                return _Address;
            }
            set
            {
                _Address = value;
                HasChanged = true;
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

        public bool HasMult { get { return m_HasMult; } }

        public int InstIndex
        {
            get
            {
                return this._InstIndex;
            }
            set
            {
                if (this._InstIndex != value)
                {
                    this._InstIndex = value;
                    HasChanged = true;
                    NotifyPropertyChanged("InstIndex");
                }
            }
        }

        /// <summary>
        /// Assigned by the constructor only for the two register types; InstIndex indexes into it.
        /// </summary>
        public ObservableCollection<String> Options { get { return m_Options; } set { m_Options = value; } }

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
                    ((CheckBox)el).IsChecked = this.IsEnabled;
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
                else if (title == "Address")
                {
                    el = new TextBlock();
                    ((TextBlock)el).Text = this.Address.ToString();
                    ((TextBlock)el).FontSize = dPoint;
                    ((TextBlock)el).HorizontalAlignment = HorizontalAlignment.Right;
                    ((TextBlock)el).VerticalAlignment = VerticalAlignment.Center;
                    ((TextBlock)el).Margin = t;
                }
                else if (title == "Format")
                {
                    // Shows the chosen format, or field 3 as read when the format was not found
                    // and InstIndex is -1.
                    el = new TextBlock();
                    ((TextBlock)el).Text = InstIndex >= 0 ? this.Options[InstIndex] : Fields[3].Trim();
                    ((TextBlock)el).FontSize = dPoint;
                    ((TextBlock)el).HorizontalAlignment = HorizontalAlignment.Left;
                    ((TextBlock)el).VerticalAlignment = VerticalAlignment.Center;
                    ((TextBlock)el).Margin = t;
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
                else
                {
                    MessageBox.Show(title, "Unknown Type", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                // Cells go into the newly added last row, one column per title in order.
                grd.Children.Add(el);
                Grid.SetColumn(el, col++);
                Grid.SetRow(el, grd.RowDefinitions.Count - 1);
            }
        }

        public LineModbus(string l, bool IsEnabled)
        {
            string _Format = "";

            this.IsEnabled = IsEnabled;
            // The split stops after the first ';', so the comment keeps any further ';', and its
            // trimmed text becomes the name.
            string[] splitComment = l.Split(new char[] { ';' }, 2);
            if (splitComment.Length == 2)
            {
                Comment = splitComment[1];
                Name = Comment.Trim();
            }

            this.Fields = splitComment[0].Split(new char[] { ',' });

            // 00011,IEEE with Scaling,1,1,0
            this.Address = ushort.Parse(Fields[0]);

            // The field count chooses the layout: 2 gives FUN, 3 gives FUN and INF, 4 gives a
            // format in field 3, and 5 adds a multiplier in field 4; any other count sets none of
            // these.
            if (Fields.Length == 3)
            {
                this.Fun = this.Fields[1];
                this.Inf = byte.Parse(this.Fields[2]);
            }
            else if (Fields.Length == 2)
            {
                this.Fun = this.Fields[1];
            }
            else if (Fields.Length == 4)
            {
                _Format = Fields[3];
            }
            else if (Fields.Length == 5)
            {
                _Format = Fields[3];
                this.m_HasMult = true;

                Multiplier = FileUtils.GetDoubleFromString(this.Fields[4], Multiplier);
            }

            // For a format line, FUN is still null and INF 0 when the key is built.
            SetKeyIec103(Fun, Inf);

            // Ranges are tested from the top with strict comparisons: 40001 and above is a holding
            // register, 30001 to 40000 an input register, 10001 to 30000 an input, and anything up
            // to 10000 a coil; 40000 itself is therefore an input register.
            if (this.Address > 40000)
            {
                // Field 3 is read here, so a register line needs at least four fields.
                if (Fields[3] == "TIME_METER")
                {
                    this.Name = "Time";
                }
                eType = EntryType.ET_HOLDING_REG;
                m_Options = UsefulGlobals.MODBUS_IR_FORMATS;
                // IndexOf compares the trimmed format with the list entries exactly; a format not
                // in the list gives -1.
                InstIndex = this.Options.IndexOf(_Format.Trim());
            }
            else if (this.Address > 30000)
            {
                if (Fields[3] == "EVENTCOUNT")
                {
                    this.Name = "Event Counter";
                }
                else if (Fields[3] == "EVENT")
                {
                    this.Name = "Event";
                }

                eType = EntryType.ET_INPUT_REG;
                this.m_Options = UsefulGlobals.MODBUS_IR_FORMATS;
                InstIndex = this.Options.IndexOf(_Format.Trim());
            }
            else if (this.Address > 10000)
            {
                eType = EntryType.ET_INPUT;
            }
            else
            {
                eType = EntryType.ET_COIL;
            }
        }

        public override string Get()
        {
            // The "00000" format pads the address to five digits, e.g. 123 becomes "00123", before
            // the original-width padding.
            Fields[0] = this.Address.ToString("00000").PadLeft(Fields[0].Length);

            if (HasMult)
            {
                // Only lines read with five fields have a multiplier slot to write.
                Fields[4] = FileUtils.GetDoubleAsString(Multiplier, Fields[4], Fields[4].Length);
            }

            try
            {
                // Coils and inputs write FUN back, and INF as well unless FUN starts with '$'. For
                // registers the format is replaced only when it differs after trimming, so an
                // unchanged format keeps its spacing. A format not in the list leaves InstIndex at
                // -1, and the format is then kept as read.
                if ((EntryType.ET_INPUT == eType) || (EntryType.ET_COIL == eType))
                {
                    if (Fun.Trim().StartsWith("$"))
                    {
                        Fields[1] = Fun.PadLeft(Fields[1].Length);
                    }
                    else
                    {
                        Fields[1] = Fun.PadLeft(Fields[1].Length);
                        if (Fields.Length > 2)
                            Fields[2] = Inf.ToString().PadLeft(Fields[2].Length);
                    }
                }
                else if (InstIndex >= 0 && Fields[3].Trim() != Options[InstIndex].Trim())
                {
                    Fields[3] = this.Options[InstIndex];
                }
            }
            catch (System.Exception e)
            {
                // A failure while writing FUN, INF or the format is shown in a message box, and
                // the line is still returned with the fields updated so far.
                MessageBox.Show(e.ToString(), "Modbus");
            }

            // A disabled line is prefixed with ";//" and the comment follows a single ';'.
            if (Comment.Length > 0)
                return ((IsEnabled) ? "" : ";//") + GetFields() + ";" + Comment;
            return ((IsEnabled) ? "" : ";//") + GetFields();
        }

        /// <summary>
        /// The constructor picks ET_COIL, ET_INPUT, ET_INPUT_REG or ET_HOLDING_REG from the
        /// address; ET_Unknown is only the default value of an unset field.
        /// </summary>
        public enum EntryType
        {
            ET_Unknown,
            ET_COIL,
            ET_INPUT,
            ET_INPUT_REG,
            ET_HOLDING_REG,
        }
    }
}
