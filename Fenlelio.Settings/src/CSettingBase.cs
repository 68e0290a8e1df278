using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using Fenlelio.Settings.SettingTypes;
using System.Collections.ObjectModel;

namespace Fenlelio.Settings
{
    /// <summary>
    /// This class must be overriden for each different setting type.
    /// It implements the folling:
    ///     Reading settings from the SettingStore.
    ///     Writing the settings to the SettingStore.
    /// </summary>
    public abstract class CSettingBase
    {
        /// <summary>
        /// This will indicate what type of setting this is.
        /// This must be overriden by any new implementations.
        /// </summary>
        public abstract string SettingType { get; }

        public abstract string GetValueString(int GroupNumber);

        public abstract string GetSettingRsf4Type();

        /// <summary>
        /// A value indicating the value of the setting
        /// </summary>
        ///
        protected CValue m_Value;
        /// <summary>
        /// A value indicated the value of the setting set from a file
        /// </summary>
        protected CValue m_OriginalValue;

        protected CSettingsList m_SettingList;

        public CValue Value
        {
            get { return this.m_Value; }
            protected set { this.m_Value = value; }
        }
        public CSettingsList SettingList { get { return this.m_SettingList; } }
        protected List<int> m_DependStack = new List<int>();
        public CValue OriginalValue
        {
            get { return this.m_OriginalValue; }
            protected set { this.m_OriginalValue = value; }
        }
        /// <summary>
        /// Indicates if this setting is the visible pointed at by another setting.
        /// </summary>
        protected CValue m_IsDependencyVisible;

        public CValue IsDependencyVisible
        {
            get { return this.m_IsDependencyVisible; }
            protected set { this.m_IsDependencyVisible = value; }
        }

        /// <summary>
        /// Indicates the Number of sub menus we are currently within -0 just on the root menu, 1 our within sub 1, 2 within sub 1, sub 2.
        /// etc
        /// </summary>
        protected short m_MenuLevel;
        public short MenuLevel
        {
            get { return this.m_MenuLevel; }
            set { this.m_MenuLevel = value; }
        }
        /// <summary>
        /// The Menu who's children need jumpin through if the user is at this setting.
        /// </summary>
        protected CSettingMenu m_ParentMenu;
        public CSettingMenu ParentMenu
        {
            get { return this.m_ParentMenu; }
            set { this.m_ParentMenu = value; }
        }
        /// <summary>
        ///  The length, in bytes, of the setting within a four type
        /// </summary>
        protected int m_DataLength;
        public int DataLength
        {
            get { return this.m_DataLength; }
            set { this.m_DataLength = value; }
        }

        /// <summary>
        /// A title to identify this setting with.
        /// </summary>
        protected string m_Name;
        protected string m_ID;
        
        public string Name
        {
            get { return this.m_Name; }
        }
        /// <summary>
        /// The units of the value of the setting
        /// </summary>
        protected string m_Units;
        public string Unit
        {
            get { return this.m_Units; }
        }
        public string Identifier
        {
            get => m_ID ;
            set => m_ID = value;
        }
        /// <summary>
        /// A value indicating the title and units of the setting
        /// </summary>
        protected string m_Title;
        public string Title
        {
            get { return this.m_Title; }
        }
        /// <summary>
        /// A value indicating what the dependencies are for this setting.
        /// Deprecated for RSF3, used for type conversions to RSF4
        /// </summary>
        protected string m_DependencyRule;
        public string Dependency
        {
            get { return this.m_DependencyRule; }
        }

        protected Dependencies m_Dependencies;
        public Dependencies Dependencies
        {
            get { return this.m_Dependencies; }
        }

        /// <summary>
        /// indicates if this setting will be hidden from the user.
        /// </summary>
        protected bool m_IsHidden;
        public bool IsHidden
        {
            get { return this.m_IsHidden; }
            set { this.m_IsHidden = value; }
        }

        protected int m_Index = -1;

        public int Index
        {
            get => m_Index;
            set => m_Index = value;
        }

        /// <summary>
        /// indicates if this setting will be visible from the user.
        /// </summary>
        protected bool m_IsVisible;
        public bool IsVisible
        {
            get { return this.m_IsVisible; }
            set { this.m_IsVisible = value; }
        }
        /// <summary>
        /// indicates if this settings will be read only.
        /// </summary>
        protected bool m_IsReadOnly;
        public bool IsReadOnly
        {
            get { return this.m_IsReadOnly; }
            set { this.m_IsReadOnly = value; }
        }
        /// <summary>
        /// indicates if this setting will NOT show units, in cnp.exe, if the setting are all zero.
        /// </summary>
        protected bool m_NoUnits;
        public bool NoUnits
        {
            get { return this.m_NoUnits; }
            set { this.m_NoUnits = value; }
        }
        /// <summary>
        /// indicates if this setting is a Group Setting - i.e. only 1 value will be stored for all 24
        /// groups.
        /// </summary>
        protected bool m_IsGroup;
        public bool IsGroup
        {
            get { return this.m_IsGroup; }
            set { this.m_IsGroup = value; }
        }
        /// <summary>
        /// indicates if this setting has any dependant settings for us saying when we
        /// are hidden or visible
        /// </summary>
        protected bool m_AreAnyDependantOnMe;
        public bool AreAnyDependantOnMe
        {
            get { return this.m_AreAnyDependantOnMe; }
            set { this.m_AreAnyDependantOnMe = value; }
        }
        /// <summary>
        /// indicates if this setting will be locked to prevent any changes to the value.
        /// </summary>
        public bool IsLocked
        {
            get { return this.Value.Locked || IsReadOnly; }
            set { this.Value.Locked = value; }
        }
        protected bool m_UseDependencies = true;
        public bool UseDependencies 
        { 
            get =>  m_UseDependencies;
            set => m_UseDependencies = value;
        }
        /// <summary>
        /// Indicates the number of sub setting groups this setting has
        /// </summary>
        protected int m_NumberOfGroups;
        public int NumberOfGroups
        {
            get { return this.m_NumberOfGroups; }
        }

        /// <summary>
        /// The bnf for the RSF4 documents.
        /// </summary>
        [Obsolete("Use DisplayRule instead")]
        protected byte[] m_RawBnf;
        [Obsolete("Use either DisplayRule, DependencyRule, or DisplayModifiers instead")]
        public byte[] RawBnf
        {
            get { return this.m_RawBnf; }
        }
        /// <summary>
        /// The display rule of the setting
        /// </summary>
        protected string m_DisplayRule;
        public string DisplayRule
        {
            get { return this.m_DisplayRule; }
        }

        /// <summary>
        /// The display modifiers for this setting.
        /// </summary>
        protected string m_DisplayModifiers;
        public string DisplayModifiers
        {
            get { return m_DisplayModifiers; }
        }

        private List<CSettingBase> m_Children = new List<CSettingBase>();
        private CSettingBase m_Owner = null;
        public CSettingBase Owner
        {
            get { return m_Owner; }
            private set { m_Owner = value; }
        }

        public ReadOnlyCollection<CSettingBase> Children
        {
            get
            {
                return m_Children.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the rule used for highlighting the value of a setting.
        /// </summary>
        protected virtual string DisplayHighlightingRule
        {
            get { return "\a" + this.Unit; }
        }

        public CSettingBase(XElement SettingNode, CSettingsList SettingList, int NumGroups)
        {

            // set the number of groups this setting handles
            m_NumberOfGroups = NumGroups;
            // create new Value
            this.Value = new CValue(m_NumberOfGroups);
            this.OriginalValue = new CValue(m_NumberOfGroups);
            this.IsDependencyVisible = new CValue(m_NumberOfGroups);

            for (int i = 0; i < IsDependencyVisible.Length; ++i)
            {
                this.IsDependencyVisible[i] = true;
            }
            // set the member setting List
            m_SettingList = SettingList;

            {
                var match = Regex.Match(SettingNode.Descendants("DisplayRule").First().Value.Trim(), @"(?<DisplayRule>\[\[.*?\]\])\[.*?\]\[(?<DisplayModifiers>.*?)?\]");
                m_DisplayRule = match.Groups["DisplayRule"].Value ?? "";
                m_DisplayModifiers = match.Groups["DisplayModifiers"].Value ?? "";
            }

            m_DependencyRule = SettingNode.Descendants("DependencyRule").First().Value.Trim();
            m_Dependencies = new Dependencies(m_DependencyRule, this.m_SettingList);

            this.IsGroup = (SettingNode.Descendants("Values").First().Descendants("Value").Count() != 1);

            m_Name = (this.IsGroup ? "Gn " : "") + SettingNode.Descendants("Name").First().Value.Trim();
            m_ID = SettingNode.Descendants("Id").First().Value.Trim();

            m_Units = SettingNode.Attribute("unit").Value.Trim();

            this.m_NoUnits = string.IsNullOrEmpty(this.m_Units);
            this.IsLocked = !this.IsGroup;
            
            m_Title = string.Format("{0}{1}", m_Name, m_NoUnits ? "" : string.Format(" ({0})", m_Units));

            this.IsVisible = (SettingNode.Attribute("isHidden").Value == "0");
            this.IsHidden = (SettingNode.Attribute("isHidden").Value == "1");
            this.m_IsReadOnly = (SettingNode.Attribute("isReadOnly").Value == "1");
            this.IsLocked = (SettingNode.Attribute("isLocked").Value == "1");
            

            // Try to find if we are a child of any other settings
            if (SettingNode.Parent.Name == "Setting")
            {
                string parentMenuSettingID = SettingNode.Parent.Descendants("Id").First().Value.Trim();
                CSettingBase owner = SettingList.GetSetting(parentMenuSettingID);
                if (owner != null && owner is CSettingMenu)
                {
                    this.m_ParentMenu = (CSettingMenu)owner;
                    // this setting is a child of the owner;
                    owner.AddChild(this);
                }
                else
                {
                    throw new CExceptionSettings("Unable to find Setting's Parent");
                }
            }

            this.m_Index = int.Parse(SettingNode.Attribute("index").Value);
            // indicate that no menus in are initialised.
            MenuLevel = 0;
            DataLength = 2;
        }



        public CSettingBase(byte[] BySrc, int Offset, int SrcLength, string sTitle, string sFlags, string sTail, int NumGroups, CSettingsList SetsList)
        {
            m_NumberOfGroups = NumGroups;
            this.Value = new CValue(NumGroups);
            this.OriginalValue = new CValue(NumGroups);
            this.m_ID = string.Empty;

            this.IsDependencyVisible = new CValue(NumGroups);

            for (int i = 0; i < IsDependencyVisible.Length; ++i)
            {
                this.IsDependencyVisible[i] = true;
            }

            m_SettingList = SetsList;

            //allocate buffer space
            byte[] RawByteBnf = new byte[SrcLength];
            // copy the raw BNF from the src buffer into our local buffer;
            Array.Copy(BySrc, Offset, RawByteBnf, 0, SrcLength);
            // speed things up by pre-processing the BNF and storing it - as it is accessed quite frequently.;
            ParseRawBnf(RawByteBnf);
            CreateTitle(sTitle);
            // indicate that no menus in are initialised.
            MenuLevel = 0;
            DataLength = 2;

            IsHidden = sFlags.Contains("&");
            IsVisible = true;
            IsReadOnly = sFlags.Contains("@");
            NoUnits = false;

            IsGroup = Title.StartsWith("Gn");
            m_Index = (SetsList.Count);
            IsLocked = !IsGroup;
            m_Dependencies = new Dependencies(m_DependencyRule, this.m_SettingList);
        }


        private int FindAfterBnf(string s)
        {
            int Loc = 1;
            int popCount = 1;
            while (popCount > 0)
            {
                if (s[Loc] == '[')
                {
                    ++popCount;
                }
                else
                {
                    if (s[Loc] == ']')
                    {
                        --popCount;
                    }
                }

                Loc++;

            }
            return Loc;
        }

        public virtual XElement ToXml()
        {
            XElement ret = new XElement("Setting");
            ret.Add(new XAttribute("type", this.GetSettingRsf4Type()));
            ret.Add(new XAttribute("isHidden", Convert.ToInt32(IsHidden).ToString()));
            ret.Add(new XAttribute("unit", this.Unit));
            ret.Add(new XAttribute("isCommon", Convert.ToInt32(!IsGroup).ToString()));
            ret.Add(new XAttribute("isReadOnly", Convert.ToInt32(IsReadOnly).ToString()));
            ret.Add(new XAttribute("isLocked", Convert.ToInt32(IsLocked).ToString()));
            ret.Add(new XAttribute("index", m_Index.ToString()));
            ret.Add(new XElement("Id", this.Identifier));
            ret.Add(IsGroup ? new XElement("Name", this.Name.Substring(3)) : new XElement("Name", this.Name));

            ret.Add(new XElement("DisplayRule", string.Format("{0}[][{1}]", DisplayRule, DisplayModifiers)));
            ret.Add(new XElement("DependencyRule", Dependencies.DependencyRuleRSF4));
            XElement values = new XElement("Values");

            for (int i = 0; (i != this.NumberOfGroups) && (IsGroup ? true : (i < 1)); i++)
            {
                XElement val = new XElement("Value");

                val.Add(new XAttribute("group", i));
                // we want to remove any trailing characters from the RSF3 files,
                // making the RSF3 files more understandable
                string tmp = GetRSF4ValueString(i);
                if (tmp.IndexOf('\0') != -1)
                {
                    tmp = tmp.Substring(0, tmp.IndexOf('\0'));
                }
                val.Value = tmp.Trim(new char[] { '\0', ' ' });
                values.Add(val);
            }

            ret.Add(values);

            foreach (var child in this.m_Children)
            {
                ret.Add(child.ToXml());
            }

            return ret;
        }

        public virtual string GetRSF4ValueString(int GroupNumber)
        {
            // by default the values are stored according to their values
            return GetValueString(GroupNumber);
        }


        public void AddChild(CSettingBase Setting)
        {

            if (Setting.Owner != null)
            {
                Setting.Owner.RemoveChild(Setting);
            }

            Setting.Owner = this;
            m_Children.Add(Setting);
        }

        public void RemoveChild(CSettingBase Setting)
        {
            if (Setting.Owner == this)
            {
                m_Children.Remove(Setting);
                Setting.Owner = null;
            }
        }

        public virtual SettingMatchType IsMatch(CSettingBase setting)
        {
            var type = SettingMatchType.None;
            if (this.SettingType == setting.SettingType)
                type |= SettingMatchType.Type;
            if (this.Name == setting.Name)
                type |= SettingMatchType.Name;
            if (this.Title == setting.Title)
                type |= SettingMatchType.Title;
            if (this.DataLength == setting.DataLength)
                type |= SettingMatchType.DataLength;
            if (this.DisplayRule == setting.DisplayRule)
                type |= SettingMatchType.DisplayRule;

            if (this.ParentMenu == null)
            {
                if (setting.ParentMenu == null)
                    type |= SettingMatchType.ParentMenu;
            }
            else if (setting.ParentMenu != null && this.ParentMenu.Name == setting.ParentMenu.Name)
                type |= SettingMatchType.ParentMenu;

            return type;
        }
        private void Push(object v)
        {
            m_DependStack.Add(Convert.ToInt32(v));
        }
        private int Pop()
        {
            int tmp = m_DependStack[m_DependStack.Count - 1];
            m_DependStack.RemoveAt(m_DependStack.Count - 1);
            return tmp;
        }

        private bool CalcDependencyEnabled(int GroupIndex)
        {
            bool ret = true;
            if (this.UseDependencies)
                ret = this.m_Dependencies.ProcessDependancies(GroupIndex);
            IsDependencyVisible[GroupIndex] = ret;
            return ret;
        }

        public virtual bool AnyDependenciesEnabled()
        {
            bool ret = false;
            for (int index = 0; index < this.Value.Length; ++index)
            {
                if (CalcDependencyEnabled(index))
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Sets the value of the setting. Do NOT overwrite the setting type
        /// </summary>
        /// <param name="NewVal"></param>
        /// <param name="GroupNumber"></param>
        public virtual bool SetValue(CSettingBase setting, int GroupNumber)
        {
            bool retVal = false;
            if (GroupNumber < this.Value.Length && GroupNumber < setting.Value.Length)
            {
                this.IsLocked = setting.IsLocked;
                this.IsGroup = setting.IsGroup;
                this.IsHidden = setting.IsHidden;
                this.IsVisible = setting.IsVisible;
                this.IsReadOnly = setting.IsReadOnly;

                this.Value[GroupNumber] = setting.Value[GroupNumber];
                retVal = true;
            }
            return retVal;
        }

        public virtual bool TrySetValue(String settingValue)
        {
            throw new NotSupportedException();
        }

        public virtual bool SetValue(String value, int groupNumber)
        {
            throw new NotSupportedException();
        }

        public virtual void WriteBnf(BinaryWriter wtr)
        {
            StringBuilder str = new StringBuilder();
            str.Append("\x000C"); // add form feed.

            str.Append(this.Name);
            str.Append(" ");
            str.Append(DisplayHighlightingRule);
            str.Append(DisplayRule);
            str.Append("[" + this.Dependencies.DependencyRuleRSF3 + "]");
            str.Append("[" + DisplayModifiers + "]");

            wtr.Write(Encoding.GetEncoding("windows-1252").GetBytes(str.ToString()));
        }

        public virtual string GetSettingDisplayValue(int GroupNumber)
        {
            return this.GetValueString(GroupNumber);
        }

        public virtual bool RestoreOriginalValue(int groupNumber)
        {
            bool retVal = false;

            if (groupNumber < this.Value.Length)
            {
                this.Value[groupNumber] = this.OriginalValue[groupNumber];
                retVal = true;
            }
            return retVal;
        }

        public virtual void UpdateLock()
        {
            string OrigStr = GetSettingDisplayValue(0);
            for (int i = 1; i < NumberOfGroups; ++i)
            {
                if (GetSettingDisplayValue(i) != OrigStr)
                {
                    IsLocked = false;
                    return;
                }
            }
            IsLocked = true;
        }


        public virtual string GetUnits(int groupNumber)
        {
            string sBytes = this.m_Units;
            if (this.NoUnits)
            {
                if ((this.Value[groupNumber] == null) || (this.Value[groupNumber].ToString() == (0.ToString())))
                {
                    sBytes = string.Empty;
                }
            }
            return sBytes;
        }

        /// <summary>
        /// Parses the dependancy rule string and creates the llist of dependants for the setting.
        /// </summary>
        /// <returns></returns>
        [Obsolete("Use Dependencies")]
        public virtual List<int> GetDependentsList()
        {
            List<int> Ret = new List<int>();
            if (this.Dependency != null && 0 < this.Dependency.Length)
            {
                foreach (string value in this.Dependency.Split(' '))
                {
                    if (value.StartsWith("S"))
                    {
                        Ret.Add(int.Parse(value.Substring(1)));
                    }
                }
            }
            return Ret;
        }

        public virtual void WriteValue(BinaryWriter wtr, int Index)
        {
            ushort tmp = (ushort)(int)(Value[Index] ?? 0);
            wtr.Write(BitConverter.GetBytes(tmp), 0, 2);
        }

        public virtual int HasChanged()
        {
            int hasChanged = 0;
            int masker = 1;

            for (int i = 0; i < this.Value.Length; ++i)
            {
                if (this.Value[i].ToString() != this.OriginalValue[i].ToString())
                {
                    hasChanged = hasChanged | masker;
                }
                masker <<= 1;
            }

            return hasChanged;
        }

        [Obsolete("Use ParseRawBnf instead")]
        private string GetDisplayRule(byte[] m_RawBnf)
        {
            string retVal = Encoding.ASCII.GetString(m_RawBnf);
            const string pattern = @"(\[)([\[@,&#\d+]?)(.*?)(]])";
            Match match = Regex.Match(retVal, pattern);
            if (match.Success)
            {
                retVal = match.Groups[1].Value + match.Groups[2].Value + match.Groups[3].Value + match.Groups[4].Value;
            }

            return retVal;
        }
        private void ParseRawBnf(byte[] RawBnf)
        {
            var match = Regex.Match(Encoding.GetEncoding("windows-1252").GetString(RawBnf), @"(?<DisplayRule>\[@?\[.*?\]\])(?:\[(?<DependencyRule>.*?)\])?(?:\[(?<DisplayModifiers>.*?)?\])?");
            if (match.Groups.Count >= 1)
            {
                m_DisplayRule = match.Groups["DisplayRule"].Value ?? "";
                m_DisplayModifiers = match.Groups["DisplayModifiers"].Value ?? "";
                m_DependencyRule = match.Groups["DependencyRule"].Value ?? "";
            }
            else
            {
                throw new CExceptionSettings("Unable to parse BNF");
            }

        }

        public virtual int SetValueFromByteStream(byte[] BySrc, int Offset, int Index)
        {
            int retVal = BitConverter.ToUInt16(BySrc, Offset);
            this.Value[Index] = retVal;
            this.OriginalValue[Index] = retVal;
            return 2;
        }
        public virtual int SetValueFromByteStream(byte[] BySrc, int Offset)
        {
            int read = 0;
            for (int i = 0; i < Value.Length; ++i)
            {
                read = this.SetValueFromByteStream(BySrc, Offset, i);
            }
            return read;
        }
        private void CreateTitle(string src)
        {
            string[] Names = src.Split((char)0x07);
            string sUnits = "";

            if (Names.Length > 1)
            {
                sUnits = Names[Names.Length - 1].Trim();
                this.m_Units = string.Empty;
                if (sUnits.Length > 0)
                {
                    this.m_Units = sUnits;
                }
            }
            this.m_Name = Names[0].TrimEnd(null);
            this.m_Units = sUnits;
            this.m_Title = this.m_Name;
            if (sUnits.Length > 0)
            {
                m_Title = m_Title + " (" + sUnits + ")";
            }
        }
        public override string ToString()
        {
            if (string.IsNullOrEmpty(Name))
            {
                return base.ToString();
            }
            else
            {
                return string.Format("{0} - {1}", Name, base.ToString());
            }
        }

        internal bool ByteArraysEqual(byte[] array1, byte[] array2)
        {
            if (array1.Length != array2.Length)
            {
                return false;
            }
            for (int i = 0; i < array1.Length; ++i)
            {
                if (array1[i] != array2[i])
                {
                    return false;
                }
            }
            return true;
        }

    }

}
