/*
 * Base class for one line of a config file, which holds the raw text and returns it unchanged from
 * Get. Derived line types parse their own fields and override Get to rebuild the text, DoPrint to
 * draw a printed row and UpdateFunInf to follow a changed key. Change tracking runs through
 * HasChanged and PropertyChanged. A line can carry a key built from two bytes and a suffix of
 * fields kept unparsed.
 */
using System;
using System.Collections.Generic; 
using System.Windows.Controls;
using System.Windows;
using System.ComponentModel;

namespace Comms_Editor2
{
    public class LineBlankComment : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged = delegate { };
        protected void NotifyPropertyChanged(string info)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(info));
        }

        //------------------------
        //***** Over-ride these *
        //------------------------
        public virtual string Get()
        {
            // The raw text is the same field that Comment reads and writes, so on this base class
            // the comment is the whole line.
            return _Line;
        }
        
        private string _Line;

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { _Name = value;   }
        }
        
        /// <summary>
        /// Set by property setters when a value really changes; nothing in this class clears it.
        /// </summary>
        private bool _HasChanged = false;
        public bool HasChanged
        {
            get { return _HasChanged; }
            set { _HasChanged = value; }
        }

        /// <summary>
        /// Only MakeSuffix builds this; it has no setter.
        /// </summary>
        private string _Suffix = string.Empty;
        public string Suffix
        {
            get { return _Suffix; }
        }
 
        private bool _Enabled = true;
        public bool IsEnabled
        {
            get { return _Enabled; }
            set
            {
                if (_Enabled != value)
                {
                    _Enabled = value;
                    HasChanged = true;
                    NotifyPropertyChanged("IsEnabled");
                }
            }
        }

        public string Comment
        {
            get { return _Line; }
            set { _Line = value; }
        }

        /// <summary>
        /// Stays -1 until a SetKeyIec103 call succeeds.
        /// </summary>
        private int _iKeyIec103 = -1;
        public int KeyIec103
        {
            get { return _iKeyIec103; }
        }
        protected void SetKeyIec103(byte Fun, byte Inf)
        {
            // Packs Inf into bits 8 to 15 and Fun into bits 0 to 7. Example: Fun 26, Inf 170 gives
            // (170 << 8) | 26 = 43546.
            _iKeyIec103 = (Inf << 8) | Fun;
        }
        protected void SetKeyIec103(string Fun, byte Inf)
        {
            byte b;

            // When Fun does not parse as a byte, such as a token starting with "$", the key is
            // left as it was.
            if (byte.TryParse(Fun, out b))
            {
                SetKeyIec103(b, Inf);
            }
        }

        public virtual void UpdateFunInf(int iKey, byte FunNew, byte InfNew)
        {
            //Do nothing
        }

        public virtual void DoPrint(List<string> Titles, Grid grd)
        {
            // Over-ride this only for the lines that need a custom print.
        }

        public LineBlankComment()
        {
            _Line = "";
        }

        public LineBlankComment(string l)
        {
            _Line = l;
        }

        /// <summary>
        /// Appends ", " and each field from Index to the end, untrimmed. Example: fields a, b, c
        /// with Index 1 gives ", b, c"; an Index at or past the end adds nothing, and further calls
        /// add to the existing suffix.
        /// </summary>
        public void MakeSuffix(string[] Fields, int Index)
        {
            //Make Suffix
            for (; Index < Fields.Length; Index++)
            {
                _Suffix = _Suffix + ", " + Fields[Index];
            }
        }
    }
}
