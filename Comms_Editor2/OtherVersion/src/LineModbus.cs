/*
 * Holds one Modbus map line. It is either an address with a FUN and optional INF, or an address
 * with an offset, instance name and format name, plus a comment after the first ';' that also
 * becomes the display name. The address range sets eType, and register types get a format list
 * from UsefulGlobals with InstIndex pointing into it. UpdateFunInf rewrites a numeric FUN and INF
 * when the key matches, DoPrint shows a WPF Grid row, and Get chooses its layout by eType.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Fenlelio.Comms.iec60870_5_103.Messages;
using System.Collections.ObjectModel;
namespace Comms_Editor2
{
    public class LineModbus : LineBlankComment
    {
        /// <summary>
        /// Set from the address range in the constructor. Get uses it to choose between the FUN/INF
        /// layout and the offset/instance/format layout.
        /// </summary>
        public EntryType eType;
        private ushort _Address;
        private int _InstIndex;
        private string InstName = "";
        /// <summary>
        /// Kept as text because it may be a number or a reference starting with '$' or '&amp;'.
        /// </summary>
        private string Fun;
        private string Offset;
        private byte Inf;
        private ObservableCollection<string> m_Options;
        private string FormatName = "";

        /// <summary>
        /// Only a plain numeric FUN takes part; null, empty, '$' and '&amp;' values return
        /// untouched. A FUN that is not a byte number throws from byte.Parse before the key is
        /// compared. On a match, both INF and FUN are replaced.
        /// </summary>
        public override void UpdateFunInf(int iKey, byte FunNew, byte InfNew)
        {
            if (this.Fun == null)
            {
                return;
            }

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
                byte t = byte.Parse(this.Fun);
                if (iKey == this.KeyIec103)
                {
                    this.Inf = InfNew;
                    this.Fun = FunNew.ToString();
                }
            }
        }
        
        public ushort Address
        {
            get { return _Address; }
            // Sets HasChanged on every assignment, even of the same value, and raises no change
            // notice.
            set 
            { 
                _Address = value; 
                HasChanged = true;
            }
        }

        public int InstIndex
        {
            get { return _InstIndex; }
            set
            {
                if (_InstIndex != value)
                {
                    _InstIndex = value;
                    HasChanged = true;
                    NotifyPropertyChanged("InstIndex");
                }
            }
        }

        public ObservableCollection<string> Options
        {
            get { return m_Options; }
            set
            {
                m_Options = value;
            }
        }

        /// <summary>
        /// Reads Options only when InstIndex is 0 or more.
        /// </summary>
        private string FormatText()
        {
            return InstIndex >= 0 ? Options[InstIndex] : FormatName;
        }

        /// <summary>
        /// Uses the same row layout as the other line types: one Auto row per call and one column
        /// per title. Only En, Name, Address and Format are known titles.
        /// </summary>
        public override void DoPrint(System.Collections.Generic.List<string> Titles, Grid grd)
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
                    el = new TextBlock() { Text = Name, FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center, Margin = margin};
                }
                else if (s == "Address")
                {
                    el = new TextBlock() { Text = Address.ToString(), FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else if (s == "Format")
                {
                    el = new TextBlock() { Text = FormatText(), FontSize = FontSize, HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center, Margin = margin };
                }
                else
                {
                    MessageBox.Show(s);
                }
                grd.Children.Add(el);
                Grid.SetColumn(el, i++);
                Grid.SetRow(el, grd.RowDefinitions.Count - 1);
            }
        }

        /// <summary>
        /// The parameter count picks the form. Two is address and FUN, three adds INF, and four is
        /// address, offset, instance name and format name; any other count throws. Inf stays 0 when
        /// it is not given.
        /// </summary>
        public LineModbus(string l, bool IsEnabled)
        {
            string InstNameFound = "";
            this.IsEnabled = IsEnabled;
            // Splitting into at most two parts keeps any further ';' inside the comment.
            string[] Component = l.Split(new char[] { ';' }, 2);
            if (Component.Length == 2)
            {                
                Comment = Component[1].Trim();
                Name = Comment;
            }
            string[] Params = Component[0].Split(',');
            
            Address = ushort.Parse(Params[0]);
            if (Params.Length == 3)
            {
                Fun = Params[1];
                Inf = byte.Parse(Params[2]);
            }
            else if (Params.Length == 2)
            {
                Fun = Params[1];
            }
            else if (Params.Length == 4)
            {
                Offset = Params[1];
                InstName = Params[2];
                InstNameFound = Params[3];
                FormatName = InstNameFound.Trim();
            }
            else
            {
                throw new Exception("Not Enough Fields\r\n\r\n" + l);
            }
            SetKeyIec103(Fun, Inf);
            MakeSuffix(Params, 4);

            // Each range excludes its lower bound. 40001 and above is a holding register, 30001 to
            // 40000 an input register, 10001 to 30000 an input, and 10000 or less a coil; for
            // example, 40000 gives ET_INPUT_REG.
            if (Address > 40000)
            {
                if (Params[3] == "TIME_METER")
                {
                    Name = "Time";
                }

                eType = EntryType.ET_HOLDING_REG;
                m_Options = UsefulGlobals.MODBUS_IR_FORMATS;
                // A format name not found in the list gives -1; DoPrint and Get then use the
                // name as read.
                InstIndex = Options.IndexOf(InstNameFound.Trim());
            }
            else if (Address > 30000)
            {
                if (Params[3] == "EVENTCOUNT")
                {
                    Name = "Event Counter";
                }
                else if (Params[3] == "EVENT")
                {
                    Name = "Event";
                }
                eType = EntryType.ET_INPUT_REG;
                m_Options = UsefulGlobals.MODBUS_IR_FORMATS;
                InstIndex = Options.IndexOf(InstNameFound.Trim());
            }
            else if (Address > 10000)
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
            // A disabled line is written behind ';//', and the address is zero-padded to five
            // digits, so 123 becomes 00123.
            string ToPrint = (IsEnabled ? "" : ";//") + Address.ToString("00000") + ",";
            try
            {
                if (EntryType.ET_INPUT == eType || EntryType.ET_COIL == eType)
                {
                    // A "$" reference is written as is, and an "&" reference as is followed by INF.
                    if (this.Fun.Trim().StartsWith("$"))
                    {
                        ToPrint += Fun;
                    }
                    else
                    {
                        // A numeric FUN is reparsed and right-aligned in four characters, so "5"
                        // becomes three spaces then 5, followed by INF in three characters.
                        ToPrint += (this.Fun.Trim().StartsWith("&") ? Fun : (byte.Parse(Fun)).ToString().PadLeft(4)) + ", "
                                 + Inf.ToString().PadLeft(3);
                    }
                }
                else
                {
                    ToPrint += Offset.ToString() + ","
                            + InstName + ","
                            + FormatText();
                }
            }
            catch (Exception e)
            {
                // After a failure is shown, the text built so far is still returned with suffix
                // and comment.
                MessageBox.Show(e.ToString(), "Modbus");
            }
            // The ';' is always written; a space and the comment follow only when the comment is
            // not empty.
            return  ToPrint + Suffix + ";" + (Comment.Length > 0 ? " " + Comment : "");
        }

        public enum EntryType
        {
            ET_Unknown = 0,
            ET_COIL = 1,
            ET_INPUT = 2,
            ET_INPUT_REG = 3,
            ET_HOLDING_REG = 4
        }
    }
}
