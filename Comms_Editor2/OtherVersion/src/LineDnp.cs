/*
 * Parses one DNP3 point line of type BININP, BINOUT or ANAINP: comma fields before a single ';'
 * and a comment after it. The constructor fills change-tracked properties; the class mask and, for
 * BINOUT, the CROB mask become CBitwise objects, with each of their items hooked to
 * OnBitwiseChanged so that ticking one sets HasChanged. Variations are stored as indexes into
 * per-type option lists, and Get turns those indexes back into numbers when it rebuilds the line
 * text. DoPrint draws the same values as one read-only grid row.
 */
using System;              
using System.Collections.Generic; 
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;

namespace Comms_Editor2
{
    public class LineDnp : LineBlankComment
    {
        public enum EntryType
        {
            ET_Unknown = 0,
            ET_ANAINP  = 1,
            ET_BININP  = 2,
            ET_BINOUT  = 3,
        };

        /// <summary>
        /// Chosen by the constructor from the first field; Get writes nothing but the disable
        /// prefix while it stays ET_Unknown.
        /// </summary>
        public EntryType eType = EntryType.ET_Unknown;

        private string InstName = "";
        /// <summary>
        /// Kept as text because it can hold either a number or a token starting with "$".
        /// </summary>
        private string IecFun   = "";

        //----------------
        // ANALOG INPUT
        //----------------
        private short  m_PointNum;
        /// <summary>
        /// Read and written only for ANAINP lines.
        /// </summary>
        private short  Offset;
        private double m_Multiplier = 1d;     // don't want Divide by Zero errors.
        private double m_Deadband   = 1d;     // don't want Divide by Zero errors.

        //-----------
        // BININP_*
        // BINOUT_*
        //-----------  
        private int m_DefVar;
        /// <summary>
        /// Like the default variation, this is an index into EventDefVarOption after construction.
        /// </summary>
        private int m_EventDefVar;

        private int IecInf;
        /// <summary>
        /// Mask of enabled CROB options as read from the file; it is not changed when CROB items
        /// are ticked.
        /// </summary>
        private int CrobAllowed;

        private bool m_IsInvert;
        private bool m_IsPercent;

        /// <summary>
        /// Built for every line type; only BINOUT lines get m_CROB as well.
        /// </summary>
        private CBitwise m_Class;
        private CBitwise m_CROB;

        /// <summary>
        /// These refer to the shared lists in UsefulGlobals; the constructor points them at wider
        /// lists for some types before converting variations.
        /// </summary>
        private ObservableCollection<string> m_DefVarOption      = UsefulGlobals.DNP3_VAR_1_2;
        private ObservableCollection<string> m_EventDefVarOption = UsefulGlobals.DNP3_VAR_1_2;

        public override void DoPrint(List<string> Titles, Grid grd)
        {
            // Adds one auto-height row and then fills it left to right, one element per title, so
            // the column is the title's position.
            RowDefinition rd = new RowDefinition();
            rd.Height = GridLength.Auto;
            grd.RowDefinitions.Add(rd);

            UIElement uie = null;
            int iCol = 0;
        
            int txtSize = 10;
            Thickness margin = new Thickness(2.0, 1.0, 2.0, 1.0);
            
            foreach (string t in Titles)
            {
                if (t == "En")
                {
                    // The check boxes are disabled so the printed row cannot be edited.
                    uie = new CheckBox();
                    ((CheckBox)uie).IsEnabled  = false;
                    ((CheckBox)uie).IsChecked = IsEnabled;
                    ((CheckBox)uie).HorizontalAlignment   = HorizontalAlignment.Center;
                    ((CheckBox)uie).VerticalAlignment     = VerticalAlignment.Center;
                    ((CheckBox)uie).Margin                = margin;
                }
                else if (t == "Name")
                {
                    uie = new TextBlock();
                    ((TextBlock)uie).Text                 = Name;
                    ((TextBlock)uie).FontSize             = (double)txtSize;
                    ((TextBlock)uie).HorizontalAlignment  = HorizontalAlignment.Left;
                    ((TextBlock)uie).VerticalAlignment    = VerticalAlignment.Center;
                    ((TextBlock)uie).Margin               = margin;
                }
                else if (t == "DNP3 #")
                {
                    uie = new TextBlock();
                    ((TextBlock)uie).Text                 = PointNum.ToString();
                    ((TextBlock)uie).FontSize             = (double)txtSize;
                    ((TextBlock)uie).HorizontalAlignment  = HorizontalAlignment.Right;
                    ((TextBlock)uie).VerticalAlignment    = VerticalAlignment.Center;
                    ((TextBlock)uie).Margin               = margin;
                }
                else if (t == "Class")
                {
                    // Shows the CBitwise summary text, not the numeric mask.
                    uie = new TextBlock();
                    ((TextBlock)uie).Text                 = Class.ToString();
                    ((TextBlock)uie).FontSize             = (double)txtSize;
                    ((TextBlock)uie).HorizontalAlignment  = HorizontalAlignment.Left;
                    ((TextBlock)uie).VerticalAlignment    = VerticalAlignment.Center;
                    ((TextBlock)uie).Margin               = margin;
                }
                else if ((t== "Obj10.VAR") || (t == "Obj1.VAR") || (t=="Obj30.VAR"))
                {
                    // DefVar holds an index into DefVarOption, not the variation number itself.
                    uie = new TextBlock();
                    ((TextBlock)uie).Text                 = DefVarOption[DefVar];
                    ((TextBlock)uie).FontSize             = (double)txtSize;
                    ((TextBlock)uie).HorizontalAlignment  = HorizontalAlignment.Right;
                    ((TextBlock)uie).VerticalAlignment    = VerticalAlignment.Center;
                    ((TextBlock)uie).Margin               = margin;
                }
                else if ((t == "Obj11.VAR") || (t == "Obj2.VAR") || (t == "Obj32.VAR"))
                {
                    // The stored index is mapped back to the variation text, as for the default
                    // variation.
                    uie = new TextBlock();
                    ((TextBlock)uie).Text                 = EventDefVarOption[EventDefVar];
                    ((TextBlock)uie).FontSize             = (double)txtSize;
                    ((TextBlock)uie).HorizontalAlignment  = HorizontalAlignment.Right;
                    ((TextBlock)uie).VerticalAlignment    = VerticalAlignment.Center;
                    ((TextBlock)uie).Margin               = margin;
                }
                else if (t == "CROB Mask")
                {
                    // Summary of the checked CROB options, or its default text when none is
                    // checked.
                    uie = new TextBlock();
                    ((TextBlock)uie).Text                 = CROB.ToString();
                    ((TextBlock)uie).FontSize             = (double)txtSize;
                    ((TextBlock)uie).HorizontalAlignment  = HorizontalAlignment.Left;
                    ((TextBlock)uie).VerticalAlignment    = VerticalAlignment.Center;
                    ((TextBlock)uie).Margin               = margin;
                }
                else if (t == "Multiplier")
                {
                    uie = new TextBlock();
                    ((TextBlock)uie).Text                 = Multiplier.ToString();
                    ((TextBlock)uie).FontSize             = (double)txtSize;
                    ((TextBlock)uie).HorizontalAlignment  = HorizontalAlignment.Left;
                    ((TextBlock)uie).VerticalAlignment    = VerticalAlignment.Center;
                    ((TextBlock)uie).Margin               = margin;
                }
                else if (t == "Deadband")
                {
                    uie = new TextBlock();
                    ((TextBlock)uie).Text                 = Deadband.ToString();
                    ((TextBlock)uie).FontSize             = (double)txtSize;
                    ((TextBlock)uie).HorizontalAlignment  = HorizontalAlignment.Left;
                    ((TextBlock)uie).VerticalAlignment    = VerticalAlignment.Center;
                    ((TextBlock)uie).Margin               = margin;
                }
                else if (t == "%")
                {
                    uie = new CheckBox();
                    ((CheckBox)uie).IsEnabled = false;
                    ((CheckBox)uie).IsChecked = IsPercent;
                    ((CheckBox)uie).HorizontalAlignment   = HorizontalAlignment.Center;
                    ((CheckBox)uie).VerticalAlignment     = VerticalAlignment.Center;
                    ((CheckBox)uie).Margin                = margin;
                }
                else if (t == "Iv")
                {
                    uie = new CheckBox();
                    ((CheckBox)uie).IsEnabled = false;
                    ((CheckBox)uie).IsChecked = IsInvert;
                    ((CheckBox)uie).HorizontalAlignment   = HorizontalAlignment.Center;
                    ((CheckBox)uie).VerticalAlignment     = VerticalAlignment.Center;
                    ((CheckBox)uie).Margin                = margin;
                }
                else
                {
                    // A title this class does not know is shown in a message box.
                    System.Windows.MessageBox.Show(t);
                }
                // Placed in the last row, the one added at the top of this method.
                grd.Children.Add(uie);
                Grid.SetColumn(uie, iCol++);
                Grid.SetRow(uie, grd.RowDefinitions.Count-1);
            }
        }

        public LineDnp(string l, bool IsEnabled)
        {
            this.IsEnabled = IsEnabled;
            
            // Splitting on every ';' means exactly one ';' is allowed; none or more than one
            // reaches the throw below.
            string[] parts = l.Split(new char[] { ';' });

            if(parts.Length==2)
            {
                // The trimmed comment also serves as the line's display name.
                Comment = parts[1].Trim();
                Name = Comment;
            }
            else
            {
                throw(new Exception("> 2 ;"));
            }

            string[] subparts = parts[0].Split(new char[] { ',' });

            // Five fields are common to all types: type, point number, class mask, default
            // variation and event variation.
            if (subparts.Length < 5)
            {
                throw (new Exception("Not Enough Fields" + "\r\n\r\n" + l));
            }

            //Analog or Binary
            PointNum = Convert.ToInt16(subparts[1]);

            // Three class items with an enabled mask of 255, so all of them are enabled; the same
            // "Class 0" text is both the prefix and the text for no checked class.
            Class = new CBitwise(int.Parse(subparts[2]), UsefulGlobals.DNP3_Classes,"Class 0","Class 0","",255);

            //Add method to add hook foreach item in Classes
            foreach(CCheckedItem item in Class.Options)
            {
                // CBitwise has already attached its own handler, so a toggle updates both the
                // summary text and HasChanged.
                item.CiChanged += new CCheckedItem.CheckedItemChangedEventHandler(this.OnBitwiseChanged);
            }

            // The raw variation numbers are stored first; each branch below then turns them into
            // list indexes, after picking its option lists, because IndexOf must search the lists
            // that this type uses.
            DefVar                      = Convert.ToByte(subparts[3]);
            EventDefVar                 = Convert.ToByte(subparts[4]);

            // BININP field layout: field 5 is Fun or a "$" token; with a token, field 6 is the
            // invert flag; otherwise field 6 is Inf and field 7 the invert flag.
            if (subparts[0].StartsWith("BININP"))
            {
                //BININP, var_number, bitmask, DefVar, EventDefVar, iec103 fun, iec103 inf, invert,comment
                eType = EntryType.ET_BININP;
                m_EventDefVarOption = UsefulGlobals.DNP3_VAR_1_2_3;
                // IndexOf gives -1 for a variation not in the list, which the check after the
                // types turns into an error.
                DefVar = DefVarOption.IndexOf(DefVar.ToString());
                EventDefVar = EventDefVarOption.IndexOf(EventDefVar.ToString());

                if (subparts[5].Trim().StartsWith("$"))
                {
                    IecFun = subparts[5].Trim();
                    IsInvert = (((byte.Parse(subparts[6])) == 0) ? false : true);
                }
                else
                {
                    IecFun = subparts[5].Trim();
                    IecInf = byte.Parse(subparts[6]);
                    IsInvert = (((byte.Parse(subparts[7])) == 0) ? false : true);
                }
         
                // Fields from index 8 on are kept unparsed and written back after the known
                // fields.
                MakeSuffix(subparts, 8);
                
            }
            else if (subparts[0].StartsWith("BINOUT") == true)
            {
                //BINOUT, 41, 1024, 1, 1, 26, 170, 0, 63, 0, Dnp3 Reset Point
                eType      = EntryType.ET_BINOUT;
                // BINOUT keeps the default 1 and 2 option lists for both variations.
                DefVar      = DefVarOption.IndexOf(DefVar.ToString());
                EventDefVar = EventDefVarOption.IndexOf(EventDefVar.ToString());

                int          iTemp;
                // With a "$" token the fields are invert, CROB mask and allowed mask at 6 to 8;
                // otherwise Inf, invert, CROB mask and allowed mask at 6 to 9.
                if (subparts[5].Trim().StartsWith("$"))
                {
                    IecFun      = subparts[5].Trim();
                    IsInvert    = ((byte.Parse(subparts[6]) == 0) ? false : true);
                    iTemp       = int.Parse(subparts[7]);
                    CrobAllowed = byte.Parse(subparts[8]);
                }
                else
                {
                    IecFun      = subparts[5].Trim();
                    IecInf      = byte.Parse(subparts[6]);
                    IsInvert    = ((byte.Parse(subparts[7]) == 0) ? false : true);
                    iTemp       = int.Parse(subparts[8]);
                    CrobAllowed = byte.Parse(subparts[9]);
                }

                // Six CROB options; the file's allowed mask sets which are enabled. Example:
                // allowed mask 3 enables only "Pulse On" and "Pulse Off". "Not Set" is shown when
                // none is checked.
                CROB = new CBitwise(iTemp, UsefulGlobals.DNP3_CROBs, "Not Set", "", "+", CrobAllowed);
                foreach (CCheckedItem item in CROB.Options)
                {
                    item.CiChanged += new CCheckedItem.CheckedItemChangedEventHandler(this.OnBitwiseChanged);
                }

                // Fields from index 10 on form the suffix.
                MakeSuffix(subparts, 10);
            }
            else if (subparts[0].StartsWith("ANAINP") == true)
            {
                eType = EntryType.ET_ANAINP;
                // Example: an event variation of 7 becomes index 5 in the 1, 2, 3, 4, 5, 7 list.
                m_DefVarOption = UsefulGlobals.DNP3_VAR_1_2_3_4_5;
                m_EventDefVarOption = UsefulGlobals.DNP3_VAR_1_2_3_4_5_7;
                DefVar = DefVarOption.IndexOf(DefVar.ToString());
                EventDefVar = EventDefVarOption.IndexOf(EventDefVar.ToString());

                // Fields 5 to 9 are offset, instance name (kept untrimmed), multiplier, deadband
                // and percent flag; the doubles are read with invariant culture so '.' is the
                // decimal point.
                Offset      = short.Parse(subparts[5]);
                InstName    = subparts[6];
                Multiplier  = double.Parse(subparts[7], System.Globalization.CultureInfo.InvariantCulture);
                Deadband    = double.Parse(subparts[8], System.Globalization.CultureInfo.InvariantCulture);
                IsPercent   = ((byte.Parse(subparts[9]) == 0) ? false : true);

                // Defaults for the short ten-field form, which has no Fun and Inf.
                IecFun      = "0";
                IecInf      = 0;

                //Allow for simple Def/Event format. omit Fun/Inf as not required.
                if(subparts.Length>10)
                { 
                    // Read only when more than ten fields are present.
                    IecFun = subparts[10].Trim();
                    IecInf = Convert.ToByte(subparts[11]);
                }
                // Fields from index 12 on form the suffix.
                MakeSuffix(subparts, 12);
            }
            else
            {
                throw (new Exception("Unknown Type" + "\r\n\r\n" + l));
            }

            // An index of -1 means the file's variation was not in the option list for this type.
            if ((DefVar < 0) || (EventDefVar < 0))
            {
                throw (new Exception("Unknown Variation" + "\r\n\r\n" + l));
            }

            // A "$" token does not parse as a byte, so such a line keeps KeyIec103 at -1.
            SetKeyIec103(IecFun, (byte)IecInf);
        }

        /// <summary>
        /// Only a numeric Fun is updated, and only when this line's key equals iKey; empty Fun and
        /// "$" tokens are left alone.
        /// </summary>
        public override void UpdateFunInf(int iKey, byte FunNew, byte InfNew)
        {
            if(IecFun == string.Empty)
            {
                return;
            }

            if (IecFun.StartsWith("$"))
            {
                return;
            }

            if (iKey == KeyIec103)
            {
                IecInf = InfNew;
                IecFun = FunNew.ToString();
            }
        }

        /// <summary>
        /// Returns the allowed mask read from the file, not the checked CROB bits.
        /// </summary>
        public int CrobMask
        {
            get { return CrobAllowed; }
        }

        /// <summary>
        /// This setter and the ones below act only on a real change, then set HasChanged and raise
        /// PropertyChanged with their own name.
        /// </summary>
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

        public bool IsInvert
        {
            get { return m_IsInvert; }
            set 
            { 
                if (m_IsInvert != value) 
                {
                    m_IsInvert = value;
                    HasChanged = true;
                    NotifyPropertyChanged("IsInvert");
                }
            }
        }

        public bool IsPercent
        {
            get { return m_IsPercent; }
            set 
            { 
                if(m_IsPercent != value)
                {
                    m_IsPercent = value;
                    HasChanged = true;
                    NotifyPropertyChanged("IsPercent");
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this one marks the line changed on every set, even to the same
        /// value, and raises no notification.
        /// </summary>
        public short PointNum
        {
            get { return m_PointNum; }
            set 
            { 
                m_PointNum = value;
                HasChanged = true;
            }
        }

        public int DefVar
        {
            get { return m_DefVar; }
            set
            {
                if (m_DefVar != value)
                {
                    m_DefVar = value;
                    HasChanged = true;
                    NotifyPropertyChanged("DefVar");
                }
            }
        }

        public int EventDefVar
        {
            get { return m_EventDefVar; }
            set
            {
                if (m_EventDefVar != value)
                {
                    m_EventDefVar = value;
                    HasChanged = true;
                    NotifyPropertyChanged("EventDefVar");
                }
            }
        }

        public ObservableCollection<string> DefVarOption
        {
            get { return m_DefVarOption; }
        }

        public ObservableCollection<string> EventDefVarOption
        {
            get { return m_EventDefVarOption; }
        }

        public CBitwise Class
        {
            get { return m_Class; }
            protected set { m_Class = value; }
        }

        public CBitwise CROB
        {
            get { return m_CROB; }
            protected set { m_CROB = value; }
        }

        //Generic catch-all event. called when any property changes.
        public void OnBitwiseChanged(object Sender, EventArgs e)
        {
            // Only marks the line; the CBitwise objects update their own text.
            HasChanged = true;
        }

        private string GetCommonBlock()
        {
            string str;
            // Point number padded to width 3, then the class mask as a number, then both
            // variations mapped from index back to text. Example: point 7 becomes "  7".
            str = PointNum.ToString().PadLeft(3) + ", " +
                  Class.BitMask.ToString() + ", " +
                  DefVarOption[DefVar] + ", " +
                  EventDefVarOption[EventDefVar] + ", ";
            return str;
        }

        private string GetBinaryBlock()
        {
            string str;
            str = GetCommonBlock();

            // A "$" token is copied as is and no Inf is written, matching the layout the
            // constructor reads for tokens.
            if (IecFun.StartsWith("$"))
            {
                //Fun is represented by $ token (course low level ref)
                str = str + IecFun + ", ";
            }
            else
            {
                // Re-parsing the numeric Fun drops any padding it was read with, and then it is
                // padded to width 3.
                str = str + int.Parse(IecFun).ToString().PadLeft(3) + ", " +
                    IecInf.ToString().PadLeft(3) + ", ";
            }
            str = str + (IsInvert ? "1" : "0");

            return str;
        }

        private string GetAnalogueBlock()
        {
            string str;
            str = GetCommonBlock();

            // Multiplier and deadband go through FileUtils so they are culture-independent and
            // padded to width 11.
            str = str + Offset.ToString() + "," +
                  InstName + "," +
                  FileUtils.GetDoubleAsString(Multiplier, 11) + "," +
                  FileUtils.GetDoubleAsString(Deadband, 11) + ", " +
                  (IsPercent ? "1" : "0") + ", ";
            
            // Fun and Inf are always written, so a line read in the short ten-field form is saved
            // in the longer form.
            str = str + IecFun + ", ";

            str = str + IecInf.ToString();

            return str;
        }

        public override string Get()
        {
            string str = string.Empty;
            // A disabled line is written behind ";//".
            str = IsEnabled ? "" : ";//";

            if (eType == EntryType.ET_BININP)
            {
                str = str + "BININP, " + GetBinaryBlock() + Suffix + "; " + Comment;
            }
            else if (eType == EntryType.ET_BINOUT)
            {
                // BINOUT adds the checked CROB mask and the allowed mask, each padded to width 2,
                // after the binary block.
                str = str + "BINOUT, " + GetBinaryBlock() + "," +
                            CROB.BitMask.ToString().PadLeft(2) + "," +
                            CrobAllowed.ToString().PadLeft(2) + Suffix + "; " + Comment;
            }
            else if (eType == EntryType.ET_ANAINP)
            {
                str = str + "ANAINP," + GetAnalogueBlock() + Suffix + "; " + Comment;
            }

            return str;
        }

    }
}
