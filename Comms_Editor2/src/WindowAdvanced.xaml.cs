/*
 * Edits a settings text file through a list view. ReadFile sorts each trimmed line: lines starting
 * with ';##' set a pending header and ';$FN' a pending display name. Blank lines and other ';'
 * lines become plain comments. key=value lines, disabled when prefixed with ';//', become a typed
 * setting chosen by the pending header's kind. Only range, boolean and enum settings are shown,
 * each with its own data template. On OK every entry is validated, a save-time comment is placed
 * first, and all entries are written back in the order read.
 */
using SettingEditor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Serialization;

namespace Comms_Editor2
{
    public partial class WindowAdvanced : Window
    {
        private string _FileName;
        /// <summary>
        /// Every parsed line in file order, settings and comments alike. GetDisplayList filters it
        /// and WriteFile writes it out.
        /// </summary>
        List<CSettingComment> setts = new List<CSettingComment>();
        string _HelpFile = "";

        /// <summary>
        /// The file is read before the list is bound, so an exception from ReadFile, such as a
        /// missing file, leaves the constructor.
        /// </summary>
        public WindowAdvanced(string FileName, string SubTitle, double x, double y, string HelpFile)
        {
            InitializeComponent();
            _HelpFile = HelpFile;
            Left = x - this.Width / 2;
            Top = y - this.Height / 2;
            ReadFile(FileName);
            _FileName = FileName;
            this.Title += SubTitle;
            advListView.ItemsSource = GetDisplayList();
        }

        /// <summary>
        /// Builds a new list, but its entries are the same objects as in setts, so edits made in
        /// the view reach WriteFile.
        /// </summary>
        private List<CSettingComment> GetDisplayList()
        {
            List<CSettingComment> list = new List<CSettingComment>();
            foreach(CSettingComment s in setts)
            {
                if((s is CSettingRange) || (s is CSettingBoolean) || (s is CSettingEnum) )
                {
                    list.Add(s);
                }
            }
            return list;
        }

        /// <summary>
        /// Splitting on '=' must give exactly two parts, so a value containing '=' or a line
        /// without one is reported and never added to setts. Such a line is therefore absent when
        /// the file is rewritten. The same happens when no recognised header precedes the setting.
        /// For example, header ';##Range min=0 max=10' with line 'Timeout=5' gives a CSettingRange
        /// keyed Timeout that holds 5.
        /// </summary>
        private void HandleSetting(string Header, string Setting, bool Enabled, string FriendlyName)
        {
            string[] kv = Setting.Split('=');
            if (kv.Length != 2)
            {
                MessageBox.Show(Setting, "Error in");
                return;
            }
            if (Header.StartsWith(";##Range"))
            {
                setts.Add(new CSettingRange(Header, kv[0], kv[1], Enabled, FriendlyName));
                return;
            }
            if (Header.StartsWith(";##Enum"))
            {
                setts.Add(new CSettingEnum(Header, kv[0], kv[1], Enabled, FriendlyName));
                return;
            }
            if (Header.StartsWith(";##Boolean"))
            {
                setts.Add(new CSettingBoolean(Header, kv[0], kv[1], Enabled, FriendlyName));
                return;
            }
            MessageBox.Show(Header + "\r\n" + Setting, "Error in Header");
            return;
        }
        private void HandleComment(string l)
        {
            setts.Add(new CSettingComment(l));
        }
        /// <summary>
        /// All entries are validated before the file is opened, so one bad value aborts the save
        /// without touching the file. If the first entry is already a timestamp comment it is
        /// replaced; otherwise one is inserted at the front of setts. A second save then finds it
        /// and replaces it rather than adding another.
        /// </summary>
        private bool WriteFile(string FileName)
        {
            bool Ok = false;
            try
            {
                foreach(CSettingComment s in this.setts)
                {
                    if (!s.TestValue()) throw new Exception("Error in value " + s.GetName());
   
                }
                using (var filestream = new FileStream(FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                using (var file = new StreamWriter(filestream))
                {
                    if(this.setts.Count > 0 && FileUtils.IsTimeStamp(this.setts[0].Comment))
                    {
                        this.setts[0].Comment = FileUtils.GetLastSavedTime();
                    }
                    else
                    {
                        this.setts.Insert(0, new CSettingComment(FileUtils.GetLastSavedTime()));
                    }
                    foreach (CSettingComment c in this.setts)
                    {
                        c.Write(file);
                    }
                    file.Close();
                    filestream.Close();
                    Ok = true;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString(), "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            return Ok;
        }

        /// <summary>
        /// Header and FriendlyName carry across blank and comment lines until the next setting line
        /// uses and clears them, and a second ';##' line before a setting replaces the first. The
        /// ';##', ';$FN' and ';//' tests must come before the general ';' branch, or those lines
        /// would be taken as plain comments.
        /// </summary>
        private void ReadFile(string FileName)
        {
            string[] lines = File.ReadAllLines(FileName);
            string Header = string.Empty;
            string FriendlyName = string.Empty;
            foreach(string l in lines)
            {
                string s = l.Trim();
                if(s.Length == 0)
                {
                    this.HandleComment(string.Empty);
                }
                else if (s.StartsWith(";##"))
                {
                    Header = s;
                 }
                else if (s.StartsWith(";$FN"))
                {
                    FriendlyName = s.Substring(4).Trim();
                }
                else if (s.StartsWith(";//"))
                {
                    // A ';//' prefix marks a disabled setting. It is kept with Enabled false, and
                    // CSettingBase.Write puts the prefix back.
                    this.HandleSetting(Header, s.Substring(3), false, FriendlyName);
                    Header = string.Empty;
                    FriendlyName = string.Empty;
                }
                else if(s.StartsWith(";"))
                {
                    this.HandleComment(s);
                }
                else
                {
                    this.HandleSetting(Header, s, true, FriendlyName);
                    Header = string.Empty;
                    FriendlyName = string.Empty;
                }
            }
        }
        #region Event Handlers
        private void labMouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// The Help button and the help command both open the same topic in the help file passed to
        /// the constructor.
        /// </summary>
        private void DoHelp()
        {
            HelpHelper.ShowHelp(_HelpFile, "::/advancedsettings.htm");
        }
        private void Click_Help(object sender, RoutedEventArgs e)
        {
            DoHelp();
        }

        private void WinHelp(object sender, ExecutedRoutedEventArgs e)
        {
            DoHelp();
        }
        private void Click_Cancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }
        /// <summary>
        /// DialogResult is set only after a successful write; if the write fails, the window stays
        /// open with the user's edits intact.
        /// </summary>
        private void Click_OK(object sender, RoutedEventArgs e)
        {
            if (WriteFile(_FileName))
            {
                this.DialogResult = true;
                Close();
            }
        }
        /// <summary>
        /// Typed and pasted text both go to CheckEditor with the same unsigned-integer character
        /// set and the ErrorMsg element.
        /// </summary>
        private void PreviewUnsignedIntegerInputHandler(object sender, TextCompositionEventArgs e)
        {
            CheckEditor.PreviewTextInputHandler(sender, e, UsefulGlobals.AllowedCharsUnsignedInteger, false, ErrorMsg);
        }

        private void PastingUnsignedIntegerInputHandler(object sender, DataObjectPastingEventArgs e)
        {
            CheckEditor.PastingTextInputHandler(sender, e, UsefulGlobals.AllowedCharsUnsignedInteger, false, ErrorMsg);
        }
        #endregion
    }
    #region Setting Classes
    /// <summary>
    /// The base of every entry: a raw line written back unchanged. TestValue always passes and
    /// GetName is empty, so validation never fails on comments. Blank lines and the save timestamp
    /// use this type too.
    /// </summary>
    public class CSettingComment
    {
        private string _Comment = string.Empty;
        public CSettingComment()
        {
        }

        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }

        public CSettingComment(string c)
        {
            _Comment = c;
        }
        public virtual bool TestValue()
        {
            return true;
        }

        public virtual string GetName()
        {
            return string.Empty;
        }

        public virtual void Write(StreamWriter wtr)
        {
            wtr.WriteLine(_Comment);
        }
    }
    /// <summary>
    /// Keeps a key=value setting together with the header and display name that came before it, so
    /// Write can restore the ';##' line, the optional ';$FN' line and the ';//' prefix.
    /// </summary>
    public class CSettingBase : CSettingComment
    {
        private string _Header;
        private string _Name;
        private string _FriendlyName;
        private string _Key;
        private bool _IsEnabled;
        private object _Value;

        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set { _IsEnabled = value; }
        }
 
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string FriendlyName
        {
            get { return _FriendlyName; }
        }

        public override string GetName()
        {
            return Name;
        }

        public object Value
        {
            get { return _Value; }
            set { _Value = value; }
        }



        public CSettingBase(string H, string K, bool Enabled, string FN)
        {
            _Header = H;
            _Key = K;
            _IsEnabled = Enabled;
            // The display name falls back to the key, so an empty FN with key Baud gives the name
            // Baud.
            _Name = FN.Length > 0 ? FN : K;
            _FriendlyName = FN;
        }

        public virtual string GetValue()
        {
            return Value.ToString();
        }
        /// <summary>
        /// The ';$FN' line is written only when a display name was read, so files without one keep
        /// their shape.
        /// </summary>
        public override void Write(StreamWriter wtr)
        {
            wtr.WriteLine(_Header);
            if (FriendlyName != null && (string.Empty != FriendlyName))
            {
                wtr.WriteLine(";$FN " + FriendlyName); 
            }
            if (!IsEnabled)
            {
                wtr.Write(";//");
            }
            wtr.WriteLine(_Key + "=" + GetValue());
        }
    }

    public class CSettingEnum : CSettingBase
    {
        public List<string> options
        {
            get { return _options; }
            set { _options = value; }
        }
        private List<string> _options = new List<string>();
        public CSettingEnum(string H, string N, string V, bool En, string FN)
            : base(H, N, En, FN)
        {
            // Options come from the text between the first '<' and the last '>' of the header,
            // split on commas; for example ';##Enum <Off,On,Auto>' gives three options. The value
            // is kept as an int, and text that does not parse gives 0.
            Match match = Regex.Match(H, @"<(.+)>");

            if (match.Groups.Count == 2)
            {
                options.AddRange(match.Groups[1].Value.Split(','));
            }
            int v;
            if (!Int32.TryParse(V, out v))
            {
                v = 0;
            }
            this.Value = v;
        }

    }
    /// <summary>
    /// Any non-zero integer reads as true and anything that does not parse reads as false. The
    /// value is written back as 1 or 0, so a file value of 5 becomes 1 after a save.
    /// </summary>
    public class CSettingBoolean : CSettingBase
    {
        public override string GetValue()
        {
            return ((bool)Value ? "1" : "0");
        }
        public CSettingBoolean(string H, string N, string V, bool En, string FN)
            : base(H, N, En, FN)
        {
            int v;
            bool b = false;
            if (Int32.TryParse(V, out v))
            {
                b = (v != 0 ? true : false);
            }
            Value = b;
        }
    }

    /// <summary>
    /// Holds the file value divided by Scale and writes it back multiplied. For example, scale=1000
    /// with 3000 stores 3 and writes 3000; integer division drops any remainder.
    /// </summary>
    public class CSettingRange : CSettingBase
    {
        int Min = Int32.MinValue;
        int Max = Int32.MaxValue;
        int Scale = 1;

        /// <summary>
        /// Min and Max are compared with the stored, scaled-down value, so with scale=10 and
        /// max=100 a stored 100 passes and is written as 1000.
        /// </summary>
        public override bool TestValue()
        {
            bool Ok = false;
            Int32 v32 = (Int32)Value;
            if (Min <= v32 && v32 <= Max)
            {
                Ok = true;
            }
            return Ok;
        }
        public override string GetValue()
        {
            int v32 = (int)Value;
            v32 *= Scale;
            return v32.ToString();
        }
        public CSettingRange(string H, string N, string V, bool En, string FN)
            : base(H, N, En, FN)
        {
            // The header is split on single spaces and each word is matched without regard to
            // case. A bad number falls back to its default, and scale=0 becomes 1 so the division
            // below cannot divide by zero.
            string [] HP = H.Split(' ');
            foreach(string p in HP)
            {
                if(p.ToLower().StartsWith("min="))
                {
                    if(!Int32.TryParse(p.Substring(4), out Min))
                    {
                        Min = Int32.MinValue;
                    }
                }
                else if (p.ToLower().StartsWith("max="))
                {
                    if (!Int32.TryParse(p.Substring(4), out Max))
                    {
                        Max = Int32.MaxValue;
                    }
                }
                else if (p.ToLower().StartsWith("scale="))
                {
                    if (!Int32.TryParse(p.Substring(6), out Scale))
                    {
                        Scale = 1;
                    }
                    if (Scale == 0) Scale = 1;
                }
            }
            Int32 v32;
            if(!Int32.TryParse(V, out v32))
            {
                v32 = 0;
            }
            v32 /= Scale;
            Value = v32;
        }
    }
    #endregion
    #region Data Template Selector
    /// <summary>
    /// Picks a template key by entry type. Anything else, including null from a failed cast, gets
    /// AdvLabelBoxTemplate. Each key must be a resource reachable from the presenter, because
    /// FindResource throws when a key is missing.
    /// </summary>
    public class AdvancedSettingsTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            CSettingBase setting = item as CSettingBase;
            ContentPresenter presenter = (ContentPresenter)container;
            string TN = "AdvLabelBoxTemplate";

            if (setting is CSettingEnum)
            {
                TN = "AdvSettingEnumTemplate";
            }
            else if(setting is CSettingBoolean)
            {
                TN = "AdvSettingBooleanTemplate";
            }
            else if (setting is CSettingRange)
            {
                TN = "AdvSettingRangeTemplate";
            }
            return presenter.FindResource(TN) as DataTemplate;
        }
    }
    #endregion
    #region Converters
    /// <summary>
    /// Turns the stored int into text for the edit box and back again. ConvertBack throws on text
    /// that is not a 32-bit integer, so no value is returned to the setting in that case.
    /// </summary>
    public class RangeConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int v;
            if (!Int32.TryParse(value.ToString(), out v))
            {
                v = 0;
                throw new InvalidOperationException("Error in value" + value.ToString());
            }
            return v;
        }
    }
    #endregion
}
