/*
 * Models the lines of an edited file and the checkbox lists used to edit bit-field options.
 * CBitwise turns an integer mask into one CCheckedItem per title and keeps a CDisplayText summary
 * in step: each item's CiChanged event calls back into CBitwise, which rebuilds the text from the
 * checked names. LineBlankComment keeps a line's raw text together with padding, an enabled flag,
 * a suffix of trailing fields and a key packed from two bytes. LineStored and LineFields derive
 * from it, the latter holding split fields and rejoining them with commas.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace Comms_Editor2
{
    #region BITWISE_OPTIONS_DEFINITIONS
    /// <summary>
    /// One checkbox entry: a name, a checked flag that raises CiChanged and PropertyChanged only on
    /// a real change, and an enabled flag fixed at construction because IsEnabled has no setter.
    /// </summary>
    public class CCheckedItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        
        private bool m_IsChecked;
        public bool IsChecked
        {
            get
            {
                return m_IsChecked;
            }
            set
            {
                if (m_IsChecked != value)
                {
                    m_IsChecked = value;
                    // CiChanged fires before PropertyChanged, so a listening CBitwise has already
                    // rebuilt its display text by the time bound views see the new check state.
                    OnCiChanged(new System.EventArgs());
                    NotifyPropertyChanged("IsChecked");
                }
            }
        }

        private bool m_IsEnabled;
        public bool IsEnabled
        {
            get
            {
                return m_IsEnabled;
            }
        }

        private string m_Name;
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }

        public delegate void CheckedItemChangedEventHandler(object Sender, EventArgs e);
        public event CheckedItemChangedEventHandler CiChanged;

        public CCheckedItem(string n, bool b, bool e)
        {
            Name = n;
            // This runs the IsChecked setter, but nothing can be subscribed yet, so construction
            // raises no useful event; false does not even pass the change test, since the field
            // starts false.
            IsChecked = b;
            m_IsEnabled = e;
        }

        protected virtual void OnCiChanged(EventArgs e)
        {
            if (CiChanged != null)
            {
                CiChanged(this, e);
            }
        }
    }

    #endregion

    #region CDisplayText
    /// <summary>
    /// A mutable string wrapper that can be shared and bound; a real change raises PropertyChanged
    /// with an empty name, which WPF treats as all properties changed.
    /// </summary>
    public class CDisplayText : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string m_Value;
        public string Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                if (value != m_Value)
                {
                    m_Value = value;
                    NotifyPropertyChanged(String.Empty);
                }
            }
        }

        public CDisplayText(string Init)
        {
            // The field is written directly, so the initial value raises no notification.
            m_Value = Init;
        }

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
    #endregion

    #region COMMON_LINES
    /// <summary>
    /// Keeps named options both as checkboxes and as an integer mask, where the option at index n
    /// stands for bit 1 &lt;&lt; n.
    /// </summary>
    public class CBitwise : IComparable
    {
        public CDisplayText DisplayText
        {
            get
            {
                return m_DisplayText;
            }
            set
            {
                m_DisplayText = value;
            }
        }

        public ObservableCollection<CCheckedItem> Options
        {
            get
            {
                return m_Options;
            }
            protected set
            {
                m_Options = value;
            }
        }

        /// <summary>
        /// The setter walks the options from bit 0 upward; e.g. mask 5 with options A, B, C checks
        /// A and C and clears B. Mask bits past the last option are ignored.
        /// </summary>
        public int BitMask
        {
            set
            {
                int BitMask = value;
                int Bit = 1;
                foreach (CCheckedItem i in Options)
                {
                    i.IsChecked = (0 == (Bit & BitMask)) ? false : true;
                    Bit = Bit << 1;
                }
                DisplayText.Value = ToString();
            }
            get
            {
                // The mask is rebuilt from the current checks each time, so it always matches the
                // checkboxes rather than a stored number.
                int BitMask = 0;
                int Bit = 1;
                foreach (CCheckedItem i in Options)
                {
                    if (i.IsChecked)
                    {
                        BitMask = BitMask | Bit;
                    }
                    Bit = Bit << 1;
                }
                return BitMask;
            }
        }


        private ObservableCollection<CCheckedItem> m_Options = new ObservableCollection<CCheckedItem>();
        private CDisplayText m_DisplayText = new CDisplayText("");

        private string m_DefaultText = "";
        private string m_Separator = "";
        private string m_Prefix = "";

        public CBitwise(int BitMask, ObservableCollection<string> Titles, string DefText, string Prefix, string Separator, int EnabledMask)
        {
            int Bit = 1;
            m_DefaultText = DefText;
            m_Prefix = Prefix;
            m_Separator = Separator;

            foreach (String i in Titles)
            {
                // Each title takes its check state from BitMask and its enabled state from
                // EnabledMask at the same bit. The handler is attached after the item is built, so
                // building it raises nothing here.
                CCheckedItem Item = new CCheckedItem(i, ((0 == (Bit & BitMask)) ? false : true), ((0 == (Bit & EnabledMask)) ? false : true));
                Item.CiChanged += new CCheckedItem.CheckedItemChangedEventHandler(OnCheckedItemChanged);
                Options.Add(Item);
                Bit = Bit << 1;
            }
            // The summary is built once after the loop rather than once per item.
            DisplayText.Value = ToString();
        }

        public void OnCheckedItemChanged(object Sender, System.EventArgs e)
        {
            DisplayText.Value = ToString();
        }

        /// <summary>
        /// Joins the checked names in order after the prefix; e.g. prefix "P:", separator "+" and
        /// A, C checked give "P:A+C". With nothing checked the default text is returned alone,
        /// without the prefix.
        /// </summary>
        public override string ToString()
        {
            String s = m_Prefix;
            String sep = "";
            bool DefAllUnchecked = true;
            foreach (CCheckedItem i in Options)
            {
                if (i.IsChecked)
                {
                    s += (sep + i.Name);
                    sep = m_Separator;
                    DefAllUnchecked = false;
                }
            }
            if (DefAllUnchecked)
            {
                s = m_DefaultText;
            }
            return s;
        }

        #region OPERATORS
        public int CompareTo(object obj)
        {
            if (obj is CBitwise)
            {
                // Ordering is by mask value only; any other argument type throws
                // ArgumentException.
                return this.BitMask - ((CBitwise)obj).BitMask;
            }
            else
            {
                throw new ArgumentException("A CBitwise object is required for comparison.");
            }
        }

        public override bool Equals(object obj)
        {
            // Equal means both are CBitwise with the same mask; titles, prefix and texts are not
            // compared.
            return ((obj is CBitwise) && ((CompareTo(obj)) == 0)) ? true : false;
        }
        /// <summary>
        /// this is bogus, but gets rid of the warning
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            char[] c = m_DefaultText.ToCharArray();
            return (c.Length > 0) ? c[0] : 0;
        }

        public static bool operator ==(CBitwise r1, CBitwise r2)
        {
            // A null left operand equals only another null; otherwise Equals decides, and it
            // returns false for a null right operand.
            if (ReferenceEquals(r1, null))
            {
                return ReferenceEquals(r2, null);
            }
            return r1.Equals(r2);
        }
        public static bool operator !=(CBitwise r1, CBitwise r2)
        {
            return !(r1 == r2);
        }

        /// <summary>
        /// These call CompareTo on r1 directly, so a null left operand throws
        /// NullReferenceException and a null right one throws ArgumentException.
        /// </summary>
        public static bool operator <(CBitwise r1, CBitwise r2)
        {
            return (r1.CompareTo(r2) < 0);
        }

        public static bool operator >(CBitwise r1, CBitwise r2)
        {
            return (r1.CompareTo(r2) > 0);
        }
        #endregion
    }


    /// <summary>
    /// Comment and Blank lines
    /// </summary>
    public class LineBlankComment : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #region PROPERTIES
        private string _Line;
        private string _Name;
        private bool _HasChanged;
        private int _Padding;
        private bool _Enabled = true;
        private string _Suffix = string.Empty;
        /// <summary>
        /// -1 marks a key never set; a packed key always lies in 0 to 65535.
        /// </summary>
        private int _iKeyIec103 = -1;
        #endregion

        #region INTERFACE
        public bool HasChanged
        {
            get { return _HasChanged; }
            // Only the IsEnabled setter sets this flag here, and nothing here clears it.
            set { _HasChanged = value; }
        }
        public int Padding
        {
            get { return _Padding; }
            set { _Padding = value; }
        }

        /// <summary>
        /// Returns Padding spaces, e.g. 4 gives four spaces; zero or a negative value gives an
        /// empty string.
        /// </summary>
        public string GetPadding()
        {
            string s = string.Empty;
            if (_Padding > 0)
            {
                s = " ".PadLeft(_Padding);
            }
            return s;
        }

        public LineBlankComment()
        {
            _Line = "";
        }

        public LineBlankComment(string l)
        {
            _Line = l;
        }

        public LineBlankComment(string l, int Padding)
            : this(l)
        {
            _Padding = Padding;
        }

        protected void SetKeyIec103(byte Fun, byte Inf)
        {
            // Inf goes in the high byte and Fun in the low byte; e.g. Fun 3, Inf 10 gives 10 * 256
            // + 3 = 2563.
            _iKeyIec103 = (Inf << 8) | (Fun);
        }

        protected void SetKeyIec103(string Fun, byte Inf)
        {
            byte b;
            // Fun must parse as a byte, 0 to 255; otherwise the key keeps its previous value.
            if (byte.TryParse(Fun, out b))
            {
                SetKeyIec103(b, Inf);
            }
        }

        public int KeyIec103
        {
            get { return _iKeyIec103; }
        }

        public bool IsEnabled
        {
            set
            {
                if (_Enabled != value)
                {
                    _Enabled = value;
                    HasChanged = true;
                    NotifyPropertyChanged("IsEnabled");
                }
            }
            get
            {
                return _Enabled;
            }
        }

        public string Comment
        {
            get { return _Line; }
            set { _Line = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Suffix
        {
            get { return _Suffix; }
        }

        /// <summary>
        /// Keeps every field from Index on, each after ", ", so fields not parsed are written back
        /// as read.
        /// </summary>
        public void MakeSuffix(string[] Fields, int Index)
        {
            // Appends to any existing suffix, so a second call adds the fields again; e.g. fields
            // a, b, c from index 1 add ", b, c", and an index at or past the end adds nothing.
            for (; Index < Fields.Length; Index++)
            {
                _Suffix = _Suffix + ", " + Fields[Index];
            }
        }

        public virtual string Get()
        {
            return _Line;
        }

        /// <summary>
        /// Only certain lines use this fn
        /// </summary>
        public virtual void UpdateFunInf(int iKey, byte FunNew, byte InfNew)
        {
            //do nothing
        }

        public virtual void DoPrint(List<String> Titles, Grid grd)
        {
        }
        #endregion
    }

    public class LineStored : LineBlankComment
    {
        public LineStored(string l)
            : base(l)
        {
        }
    }

    /// <summary>
    /// Fields lines
    /// </summary>
    public class LineFields : LineBlankComment
    {
        public LineFields()
        {
        }

        #region PROPERTIES
        private string[] _Fields;
        #endregion

        #region INTERFACE
        public string[] Fields
        {
            get { return _Fields; }
            set { _Fields = value; }
        }

        public string GetFields()
        {
            // Fields must be non-null with at least one entry, since the first is read unchecked;
            // e.g. a, b, c rejoin as "a,b,c", without the space that MakeSuffix uses.
            string s = Fields[0];
            for (int i = 1; i < Fields.Length; i++)
            {
                s = s + "," + Fields[i];
            }
            return s;
        }
        #endregion
    }
    #endregion

}
