/*
 * Holds one parsed setting. The constructor copies the setting's raw definition bytes, derives a
 * display rule, a name and a title, reads the hidden and read-only flags, and extracts an optional
 * dependency expression from the tail text. Each setting keeps a current and an original value per
 * group. Loading from a byte stream fills both, and HasChanged, RestoreOriginalValue and
 * WriteValue later compare, reset or serialize them. The dependency is a space-separated postfix
 * expression evaluated on a scratch integer stack against other settings in the shared
 * CSettingsList, and each group's result is cached in IsDependencyVisible. Subclasses supply the
 * type name and value text and may replace the 16-bit load, save and change logic.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Fenlelio.Settings.SettingTypes;

namespace Fenlelio.Settings
{
    public abstract  class CSettingBase
    {
        public abstract string SettingType { get; }
        public abstract string GetValueString(int GroupNumber);

        public CValue Value                 { get { return m_Value; } protected set { m_Value = value; } }

        public  CSettingsList SettingList { get { return m_SettingList; } }

        public CValue OriginalValue        {get {return m_OriginalValue;  } protected set { m_OriginalValue = value;} }

        /// <summary>
        /// Holds one flag per group with the last result of CalcDependencyEnabled; the constructor
        /// starts every group at true, so settings count as visible before any evaluation.
        /// </summary>
        public CValue IsDependencyVisible   { get { return m_IsDependencyVisible; } protected set { m_IsDependencyVisible = value; } }

        public  short MenuLevel             { get { return m_MenuLevel; } set { m_MenuLevel  = value; } }

        public   CSettingMenu ParentMenu     { get { return m_ParentMenu; } set { m_ParentMenu = value; } }

        public  int DataLength              { get { return m_DataLength; } set { m_DataLength = value; } }

        public  string Name                 { get { return m_Name; } }

        public  string Title                { get { return m_Title;  } }

        public  string Dependency           { get { return m_Dependency; } }

        public  bool IsHidden               { get { return m_IsHidden; } set { m_IsHidden = value; } }

        public  bool IsVisible              {get { return m_IsVisible; } set { m_IsVisible = value; } }

        public  bool IsReadOnly             { get { return m_IsReadOnly; } set { m_IsReadOnly = value; } }

        public  bool NoUnits                { get { return m_NoUnits;  } set {m_NoUnits = value; } }

        public  bool IsGroup                { get { return m_IsGroup; } set { m_IsGroup = value; } }

        public  bool AreAnyDependantOnMe    {get { return m_AreAnyDependantOnMe; } set {m_AreAnyDependantOnMe = value; } }

        public bool UseDependencies { get { return m_UseDependencies; } set { m_UseDependencies = value; } }

        public byte[] RawBnf { get { return m_RawBnf; } }

        public string DisplayRule { get { return m_DisplayRule; } }

        /// <summary>
        /// Reads as locked when either the value's lock flag is set or the setting is read-only,
        /// but writing changes only the value's lock flag, so assigning false on a read-only
        /// setting still reads back true.
        /// </summary>
        public  bool IsLocked               { get { return Value.Locked || IsReadOnly; } set {Value.Locked = value; } }

        public  int Index { get { return m_Index; } set { m_Index = value; } }

        public int NumberOfGroups { get { return m_NumberOfGroups; } }

        /// <summary>
        /// Scratch operand stack for CalcDependencyEnabled; it is cleared before each evaluation,
        /// and booleans pushed onto it are stored as 1 or 0.
        /// </summary>
        List<int>       m_DependStack        = new List<int>();

        bool m_UseDependencies = true;

        /// <summary>
        /// Starts at -1 until a caller assigns a position.
        /// </summary>
        int m_Index = -1;

        //****************************************************************************************************
        public CSettingBase(byte[] BySrc, int Offset, int SrcLength, string sTitle, string sFlags,
                           string sTail, int NumGroups, CSettingsList SetsList)
        {
            // Value, OriginalValue and IsDependencyVisible are each sized to the group count, so
            // every group index used later must be below NumGroups.
            m_NumberOfGroups = NumGroups;
            
            Value         = new CValue(NumGroups);
            OriginalValue = new CValue(NumGroups);
            IsDependencyVisible = new CValue(NumGroups);
            
            for (int i = 0; i < IsDependencyVisible.Length; i++)
            {
                IsDependencyVisible[i] = true;
            }

            m_SettingList  = SetsList;
            m_RawBnf       = new byte[SrcLength];

            // Only the SrcLength bytes starting at Offset belong to this setting; WriteBnf writes
            // this private copy back unchanged.
            Array.Copy(BySrc, Offset, m_RawBnf, 0, SrcLength);

            m_DisplayRule = GetDisplayRule(m_RawBnf);

            CreateTitle(sTitle);

            MenuLevel     = 0;
            DataLength    = 2;

            IsHidden      = sFlags.Contains("&");
            IsVisible     = true;
            IsReadOnly    = sFlags.Contains("@");
            NoUnits       = false;
            // A title beginning with "Gn" marks a group setting; non-group settings start locked
            // and group settings start unlocked.
            IsGroup       = Title.StartsWith("Gn");
            IsLocked      = IsGroup == false ? true : false;

            //
            // Check for a depenedancey
            //
            Regex       r1   = new Regex(@"^.*\[(.[0-9,S,V,=,|,!,&,<,>,\x20]+)\].*");
            Match       m1   = r1.Match(sTail);

            if (m1.Success == true)
            {
                m_Dependency = m1.Groups[1].Value.Trim();
                m_DisplayRule = m_DisplayRule.Replace(m_Dependency, "");
            }
            else
            {
                // Without a dependency, an empty tail and a tail starting with { (a menu) are
                // accepted, a tail starting with [] is an empty dependency, and any other tail
                // throws.
                if (sTail.Length == 0)
                {
                    return;
                }

                if (sTail.StartsWith("{") == true)
                {
                    //
                    // This is a menu,we will process when we come up one level
                    //
                    return;
                }
                else if(sTail.StartsWith("[]")==false)
                {
                    throw new Exception("Error: Dependency Not Processed '" + sTail + "'");
                }
            }

        }

        /// <summary>
        /// Decodes the bytes as ASCII and, if a [ is later followed by ]], keeps only the span from
        /// the earliest such [ to the nearest ]] (the four groups are contiguous, so joining them
        /// gives the whole match); otherwise the full text becomes the display rule.
        /// </summary>
        private string GetDisplayRule(byte[] m_RawBnf)
        {
            var result = System.Text.Encoding.ASCII.GetString(m_RawBnf);

            var pattern             = @"(\[)([\[@,&#\d+]?)(.*?)(]])";
            System.Text.RegularExpressions.Match match      = System.Text.RegularExpressions.Regex.Match(result, pattern);

            if (match.Success)
            {
                result              = match.Groups[1].Value + match.Groups[2].Value + match.Groups[3].Value + match.Groups[4].Value;
            }

            return result;
        }

        //**************************************************************************
        //
        //**************************************************************************
        public   virtual int  SetValueFromByteStream(byte[] BySrc, int Offset, int Index)
        {
            int _Value = BitConverter.ToUInt16( BySrc, Offset);

            Value[Index]              = _Value;
            OriginalValue[Index]      = _Value;

            return 2;
        }

        /// <summary>
        /// Fills every group from the same Offset, so all groups receive the same bytes. The return
        /// value is the count from the last group's read, or 0 when there are no groups. Because
        /// the per-group overload is virtual, a subclass's reader is used here.
        /// </summary>
        public virtual int SetValueFromByteStream(byte[] BySrc, int Offset)
        {
            int Retval = 0;

            for (int i = 0; i < Value.Length; i++)
            {
                Retval = SetValueFromByteStream(BySrc, Offset, i);
            }

            return Retval;
        }
        //****************************************************************************************************
        private  void CreateTitle(string src)
        {
            string[] Strs    = src.Split('\a');
            string Extra     = "";

            if (Strs.Length > 1)
            {
                Extra         = Strs[Strs.Length - 1].Trim();

                if (Extra.Length > 0)
                {
                    Extra = " (" + Extra + ")";
                }
                else
                {
                    Extra = "";
                }
            }

            m_Name  = Strs[0].TrimEnd();
            m_Title = m_Name + Extra;
            
        }

        //***************************************************************************************************
        private int FindAfterBnf(string s)
        {
            int Index = 1;
            int Count = 1;

            while (Count > 0)
            {
                if (s[Index] == '[')
                {
                    Count++;
                }
                else if (s[Index] == ']')
                {
                    Count--;
                }

                Index++;
            }

            return Index;
        }

        //***************************************************************************************
        private void Push(object v)
        {
            m_DependStack.Add(Convert.ToInt32(v));
        }

        //***************************************************************************************
        private int Pop()
        {
            int Retval = m_DependStack[m_DependStack.Count - 1];

            m_DependStack.RemoveAt(m_DependStack.Count - 1);

            return Retval;
        }

        /// <summary>
        /// Copies one group's value and the display flags from another setting when GroupNumber is
        /// in range for both, and returns false otherwise. IsLocked is taken from the source's
        /// getter, which includes its read-only state, so a read-only source also marks this
        /// setting's value as locked.
        /// </summary>
        public virtual bool SetValue(CSettingBase setting, int GroupNumber)
        {
            bool Retval = false;

            if (GroupNumber<Value.Length && GroupNumber<setting.Value.Length)
            {
                IsLocked        = setting.IsLocked;

                IsGroup         = setting.IsGroup;

                IsHidden        = setting.IsHidden;

                IsVisible       = setting.IsVisible;

                IsReadOnly      = setting.IsReadOnly;
                Value[GroupNumber]        = setting.Value[GroupNumber];
                Retval = true;
            }

            return Retval;
        }

        //***************************************************************************************
        public virtual bool TrySetValue(string settingValue)
        {
           
            return false;
        }

        public virtual bool SetValue(string value, int groupNumber)
        {
            

            return false;
        }


        //***********************************************************************************
        private bool CalcDependencyEnabled(int GroupIndex)
        {
            bool Retval = true;

            if (m_Dependency != null)
            {
                if (UseDependencies)
                {
                    string[] Deps = m_Dependency.Split(' ');

                    m_DependStack.Clear();

                    // Tokens matching none of the prefixes, such as the empty strings produced by
                    // doubled spaces, are skipped.
                    foreach (string dep in Deps)
                    {
                        if (dep.StartsWith("S") == true)
                        {
                            Push((SettingList[int.Parse(dep.Substring(1))].Value[GroupIndex]));
                        }
                        else if (dep.StartsWith("V") == true)
                        {
                            Push((int.Parse(dep.Substring(1))));
                        }
                        else if (dep.StartsWith("==") == true)
                        {
                            Push(Pop() == Pop());
                        }
                        else if (dep.StartsWith("!=") == true)
                        {
                            Push(!(Pop() == Pop()));
                        }
                        else if (dep.StartsWith(">=") == true)
                        {
                            int ArgTwo = Pop(); Push(Pop() >= ArgTwo);
                        }
                        else if (dep.StartsWith("<=") == true)
                        {
                            int AtgTwo = Pop(); Push(Pop() <= AtgTwo);
                        }
                        else if (dep.StartsWith(">") == true)
                        {
                            int ArgTwo = Pop(); Push(Pop() > ArgTwo);
                        }
                        else if (dep.StartsWith("<") == true)
                        {
                            int ArgTwo = Pop(); Push(Pop() < ArgTwo);
                        }
                        else if (dep.StartsWith("&&") == true)
                        {
                            int ArgTwo = Pop(); int ArgOne = Pop(); Push((ArgTwo != 0) && (0 != ArgOne));
                        }
                        else if (dep.StartsWith("||") == true)
                        {
                            int ArgTwo = Pop(); int ArgOne = Pop(); Push((ArgTwo != 0) || (0 != ArgOne));
                        }
                        else if (dep.StartsWith("&") == true)
                        {
                            Push(Pop() & Pop());
                        }
                        else if (dep.StartsWith("|") == true)
                        {
                            Push(Pop() | Pop());
                        }
                    }

                    // Only the top entry is the result; any entries left below it are discarded by
                    // the next evaluation's Clear.
                    Retval = (Pop() == 0 ? false : true);
                }
            }

            IsDependencyVisible[GroupIndex] = Retval;

            return Retval;
        }

        //**************************************************************************
        public virtual bool AnyDependenciesEnabled()
        {
            bool Retval = false;

            for (int i = 0; i < Value.Length; i++)
            {
                if (CalcDependencyEnabled(i) == true)
                {
                    Retval = true;
                }
            }

            return Retval;
        }

        //**********************************************************************
        public void WriteBnf(BinaryWriter wtr)
        {
            wtr.Write(m_RawBnf);
        }

        //************************************************************************
        public virtual string GetSettingDisplayValue(int GroupNumber)
        {
            return GetValueString(GroupNumber);
        }

        //*************************************************************************
        //
        //*************************************************************************
        public virtual bool RestoreOriginalValue(int groupNumber)
        {
            bool Retval = false;

            if (groupNumber < Value.Length)
            {
                Value[groupNumber] = OriginalValue[groupNumber];
                Retval = true;
            }

            return Retval;
        }

        //****************************************************************************
        public virtual List<int> GetDependentsList()
        {
            List<int> Retval = new List<int>();

            if (Dependency != null && 0 < Dependency.Length)
            {
                string[] Deps = Dependency.Split(' ');

                foreach (string dep in Deps)
                {
                    if (dep.StartsWith("S") == true)
                    {
                        Retval.Add(int.Parse(dep.Substring(1)));
                    }
                }
            }

            return Retval;
        }

        //****************************************************************************
        public virtual void WriteValue(BinaryWriter wtr, int Index)
        {
            ushort Val = (ushort)((int)Value[Index]);

            wtr.Write(BitConverter.GetBytes(Val), 0, 2);
        }

        //***************************************************************************
        public virtual int HasChanged()
        {
            int uRetVal = 0x0000;
            int uChanged = 0x0001;

            for (int i = 0; i < Value.Length; i++)
            {
                if (Value[i].ToString() != OriginalValue[i].ToString())
                {
                    uRetVal |= uChanged;
                }

                uChanged <<= 1;
            }

            return uRetVal;
        }
        //***************************************************************************
        //
        //***************************************************************************
        internal bool ByteArraysEqual(byte [] array1, byte[] array2)
        {
            Boolean equal = false;

            if(array1.Length == array2.Length)
            {
                for (int i = 0; i < array1.Length; i++)
                {
                    if(array1[i] != array2[i])
                    {
                        return false;
                    }
                }
                equal = true;
            }
            
            return equal;
        }

        /// <summary>
        /// Returns one flag for each property that agrees with the other setting, so callers can
        /// test for a full or partial match; parent menus agree when both are null or both have the
        /// same Name.
        /// </summary>
        public virtual SettingMatchType IsMatch(CSettingBase setting)
        {
            SettingMatchType result = SettingMatchType.None;

            if (this.SettingType == setting.SettingType)
            {
                result |= SettingMatchType.Type;
            }

            if (this.Name == setting.Name)
            {
                result |= SettingMatchType.Name;
            }

            if (this.Title == setting.Title)
            {
                result |= SettingMatchType.Title;
            }

            if (this.DataLength == setting.DataLength)
            {
                result |= SettingMatchType.DataLength;
            }

            if (DisplayRule == setting.DisplayRule)
            {
                result |= SettingMatchType.DisplayRule;
            }

            if (this.ParentMenu == null)
            {
                if (setting.ParentMenu == null)
                {
                    result |= SettingMatchType.ParentMenu;
                }
            }
            else if (setting.ParentMenu != null)
            {   
                if (this.ParentMenu.Name == setting.ParentMenu.Name)
                {
                    result |= SettingMatchType.ParentMenu;
                }
            }

            if (DisplayRule == setting.DisplayRule)
            {
                result |= SettingMatchType.DisplayRule;
            }

            return result;
        }

        CValue                              m_Value;

        CValue                              m_OriginalValue;

        CValue                              m_IsDependencyVisible;

        short                               m_MenuLevel;

        CSettingMenu                         m_ParentMenu;

        /// <summary>
        /// This setting's own slice of the definition bytes, set once in the constructor.
        /// </summary>
        byte[]                              m_RawBnf;

        int                                 m_DataLength;

        string                              m_Name;

        string                              m_Title;

        /// <summary>
        /// Null when the tail had no bracketed dependency, which CalcDependencyEnabled and
        /// GetDependentsList both treat as having no dependency.
        /// </summary>
        string                              m_Dependency;

        string                              m_DisplayRule;

        bool                                m_IsHidden;

        bool                                m_IsVisible;

        bool                                m_IsReadOnly;

        bool                                m_NoUnits;

        bool                                m_IsGroup;

        bool                                m_AreAnyDependantOnMe;

        int                                 m_NumberOfGroups;

        /// <summary>
        /// The shared list that S&lt;n&gt; dependency tokens index into.
        /// </summary>
        CSettingsList                       m_SettingList;
    }
}
