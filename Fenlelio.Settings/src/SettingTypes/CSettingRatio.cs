/*
 * Holds a ratio setting for each group as two indexes, a major and a minor, into text lists that
 * the display rule registers with the BNF repository. Both constructors parse the display rule
 * first, since the minor part's bit width and both lists come from it, and later reads, writes and
 * lookups depend on them. In the binary form the two indexes share one 16-bit word: the minor sits
 * in the low SizeMinor bits and the major above it. Text from callers is matched against the list
 * entries and stored as indexes, and GetSettingDisplayValue turns indexes back into list text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingRatio : CSettingBase
    {
        #region declarations
        /// <summary>
        /// SizeMinor sets the shift and mask that split and join the 16-bit word; both sizes stay 0
        /// unless the display rule has exactly two parts.
        /// </summary>
        private int SizeMinor;
        private int SizeMajor;
        /// <summary>
        /// Text entries for the major part. A stored major value is an index into this list, and
        /// the list stays unset if the display rule does not yield two parts.
        /// </summary>
        private List<string> m_Major;

        public List<string> Major
        {
            get { return m_Major; }
        }
        private List<string> m_Minor;

        public List<string> Minor
        {
            get { return m_Minor; }
        }
        private string m_Separator;

        public string Separator
        {
            get { return m_Separator; }
        }
        /// <summary>
        /// Minor index for each group, kept in step with Value, which holds the major index for the
        /// same group.
        /// </summary>
        private CValue m_ValueMinor;

        public CValue ValueMinor
        {
            get { return m_ValueMinor; }
            set { m_ValueMinor = value; }
        }
        /// <summary>
        /// Minor index as last loaded from bytes; HasChanged and RestoreOriginalValue compare
        /// against it and copy from it.
        /// </summary>
        private CValue m_OriginalValueMinor;

        public CValue OriginalValueMinor
        {
            get { return m_OriginalValueMinor; }
            set { m_OriginalValueMinor = value; }
        }

        /// <summary>
        /// The getter reads only the major part's lock, so the setter must keep both parts in step.
        /// </summary>
        public bool IsLocked
        {
            get { return Value.Locked; }
            set
            {
                Value.Locked = value;
                ValueMinor.Locked = value;
            }
        }
        #endregion

        #region properties

        public override string SettingType
        {
            get { return "Ratio"; }
        }
        protected override string DisplayHighlightingRule
        {
            get { return ""; }
        }
        #endregion


        #region constructors

        public CSettingRatio(XElement SettingNode, CSettingsList SetsList, CBnfRepository BnfRepo, int NumGroups):base(SettingNode, SetsList, NumGroups)
        {
            ValueMinor = new CValue(NumGroups);
            OriginalValueMinor = new CValue(NumGroups);
            // The minor values are created after the base constructor has run, so the base lock
            // state is applied again through the setter to reach them too.
            IsLocked = base.IsLocked;
            // The rule is parsed before the values are loaded, because display lookups need the
            // lists it creates.
            ProcessDisplayRule(SettingNode.Descendants("DisplayRule").First().Value, BnfRepo);
            // each value as GetValueString writes it: "major : minor", the indexes into the lists
            foreach (XElement val in SettingNode.Descendants("Values").First().Descendants("Value"))
            {
                // int.Parse accepts the spaces the separator puts around the colon, so "3 : 5"
                // gives 3 and 5.
                string[] parts = val.Value.Split(':');
                int group = int.Parse(val.Attribute("group").Value);
                Value[group] = int.Parse(parts[0]);
                ValueMinor[group] = int.Parse(parts[1]);
            }
        }

        public CSettingRatio(Byte[] bVal, int Offset, int Length,
                string sTitle, String sFlags, String sExBnf, String sTail,
                CBnfRepository BnfRepo, int NumGroups, CSettingsList SetsList)
            : base(bVal, Offset,
                    Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
            ValueMinor = new CValue(NumGroups);
            OriginalValueMinor = new CValue(NumGroups);
            IsLocked = base.IsLocked;
            ProcessDisplayRule(sExBnf, BnfRepo);

        }
        private void ProcessDisplayRule(String DisplayRule, CBnfRepository BnfRepo)
        {
            // Picks out each part shaped as [[digits]...]. The first match is taken as the major
            // part and the second as the minor part, and only a rule with exactly two matches
            // fills them.
            Regex regexp = new Regex(@"(\[\[[0-9]+\][^\]]+\])");
            MatchCollection _Matches = regexp.Matches(DisplayRule);

            // Resets to defaults so that a rule without two parts leaves both sizes at 0 and the
            // separator still set.
            SizeMajor = SizeMinor = 0;
            m_Separator = " : ";

            if (_Matches.Count == 2)
            {
                ProcessPartRatio(_Matches[0].Value, true, BnfRepo);
                ProcessPartRatio(_Matches[1].Value, false, BnfRepo);
            }
        }
        #endregion


        public override int HasChanged()
        {
            int _Result = 0;
            int Mask = 1;

            for (int i = 0; i < Value.Length; i++)
            {
                // Both parts are compared as text. With three groups where only 0 and 2 differ,
                // the result is 0b101 = 5.
                if ((Value[i].ToString() != OriginalValue[i].ToString()) ||
                    (ValueMinor[i].ToString() != OriginalValueMinor[i].ToString()))
                    _Result |= Mask;

                Mask = Mask << 1;
            }
            return _Result;
        }

        public override int SetValueFromByteStream(byte[] BySrc, int Offset, int Index)
        {
            // Reads two bytes in the machine's byte order. With SizeMinor 4, a raw 53 gives major
            // 53 >> 4 = 3 and minor 53 & 15 = 5.
            int _Value = BitConverter.ToUInt16(BySrc, Offset);

            Value[Index] = _Value >> SizeMinor;
            // Originals are refreshed here, so HasChanged and RestoreOriginalValue measure from
            // the last load.
            OriginalValue[Index] = Value[Index];
            ValueMinor[Index] = _Value & ((1 << SizeMinor) - 1);
            OriginalValueMinor[Index] = ValueMinor[Index];

            return 2;  //Always takes up 2 bytes
        }

        public override Boolean RestoreOriginalValue(int groupNumber)
        {
            Boolean result = false;

            // An index out of range in either part returns false and leaves everything unchanged.
            if ((groupNumber < Value.Length) && (groupNumber < ValueMinor.Length))
            {
                Value[groupNumber] = OriginalValue[groupNumber];
                ValueMinor[groupNumber] = OriginalValueMinor[groupNumber];
                result = true;
            }
            return result;
        }

        public override void WriteValue(BinaryWriter wtr, int Index)
        {
            //Combine the Major & Minor into a 16 bit value - this is not the way its done
            //on other structures, as the division between higher & lower bytes is along
            //a different bit boundry - it is divided by the size of the Minor part

            int _Value = ((int)Value[Index]) << SizeMinor;
            // The reverse of SetValueFromByteStream: major 3 and minor 5 with SizeMinor 4 give 48
            // | 5 = 53. Convert.ToUInt16 throws OverflowException if the combined value exceeds
            // 65535.
            _Value |= (int)ValueMinor[Index];

            wtr.Write(BitConverter.GetBytes(Convert.ToUInt16(_Value)), 0, 2);
        }

        public override string GetValueString(int GroupNumber)
        {
            string _Value = string.Empty;

            if ((GroupNumber < Value.Length) && (GroupNumber < ValueMinor.Length))
            {
                // Writes the raw indexes, not the list text, for example "3 : 5"; the XML
                // constructor reads this form back.
                _Value = string.Format("{0}{1}{2}", Value[GroupNumber], Separator, ValueMinor[GroupNumber]);
            }
            
            return _Value;
        }

        public override string GetSettingDisplayValue(int GroupNumber)
        {
            string _Result = string.Empty;

            if ((GroupNumber < Value.Length) && (GroupNumber < ValueMinor.Length))
            {//Value major and minor are ordinities - get the actual value from the bnf text lists
                // Each stored index is parsed from its text and used to look up the list entry; an
                // index past the end of a list makes List throw ArgumentOutOfRangeException.
                string _MajorValue = Major[int.Parse(Value[GroupNumber].ToString())].ToString();
                string _MinorValue = Minor[int.Parse(ValueMinor[GroupNumber].ToString())].ToString();
                _Result = string.Format("{0}{1}{2}", _MajorValue, Separator, _MinorValue);
            }
            return _Result;
        }
        public override bool SetValue(CSettingBase setting, int GroupNumber)
        {
            Boolean result = false;

            if (setting is CSettingRatio)
            {
                CSettingRatio _RatioSetting = (CSettingRatio)setting;

                if ((GroupNumber < Value.Length) &&
                    (GroupNumber < ValueMinor.Length) &&
                    (GroupNumber < _RatioSetting.Value.Length) &&
                    (GroupNumber < _RatioSetting.ValueMinor.Length))
                {
                    // Goes through the IsLocked setter, so both parts of this object take the
                    // source's lock.
                    IsLocked = setting.IsLocked;

                    //These flags are applied to the whole object - same object is passed to all 
                    //structures, so they need to be the same.
                    IsGroup = setting.IsGroup;
                    IsHidden = setting.IsHidden;
                    IsVisible = setting.IsVisible;
                    IsReadOnly = setting.IsReadOnly;


                    // Only the selected group is copied; other groups keep their values.
                    Value[GroupNumber] = _RatioSetting.Value[GroupNumber];
                    ValueMinor[GroupNumber] = _RatioSetting.ValueMinor[GroupNumber];
                    result = true;
                }
            }

            return result;
        }

        public override Boolean SetValue(string value, int groupNumber)
        {
            Boolean result = false;

            if ((groupNumber >= 0) && (groupNumber < Value.Length))
            {
                // The pattern is not anchored: it captures the number-like text on either side of
                // the first colon, with optional spaces. A successful match always has four
                // groups. For example, "2.5 : 1" captures "2.5" and "1", which are then looked up
                // as list text.
                Regex regex = new Regex(@"(\d*\.?\d*)(\s*:\s*)(\d*\.?\d*)");
                Match _Match = regex.Match(value);

                if (_Match.Success && _Match.Groups.Count == 4)
                {
					//The value stored was the ordinality within the setting - get back the ordinality from the provided setting
					int _IndexMajor = m_Major.IndexOf(_Match.Groups[1].Value);
					int _IndexMinor = m_Minor.IndexOf(_Match.Groups[3].Value);
                    // Both texts must be exact list entries. IndexOf gives -1 otherwise, and then
                    // nothing is stored.
                    if (_IndexMajor >= 0 && _IndexMinor >= 0)
                    {
                        Value[groupNumber] = _IndexMajor;
                        ValueMinor[groupNumber] = _IndexMinor;
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Only validates, using the same pattern and list membership as SetValue; no value is
        /// stored.
        /// </summary>
        public override Boolean TrySetValue(string settingValue)
        {
            Boolean _Result = false;
            Regex regex = new Regex(@"(\d*\.?\d*)(\s*:\s*)(\d*\.?\d*)");
            Match _Match = regex.Match(settingValue);

            if ((_Match.Success) && (_Match.Groups.Count == 4)
                && (m_Major.Contains(_Match.Groups[1].Value))
                && (m_Minor.Contains(_Match.Groups[3].Value)))
            {
                _Result = true;
            }

            return _Result;
        }

        public override string GetSettingRsf4Type()
        {
            return "ratio";
        }


        #region Private Methods
        private void ProcessPartRatio(string RatioPart, Boolean IsMajor, CBnfRepository BnfRepo)
        {
            int _LocalSize = 0;
            List<string> _localBnfList = null;

            // Group 1 is the bit width and group 2 the rest of the part from the digits onward.
            // For a part like [[4]8{...}], the size is 4 and the repository receives "[8{...}]",
            // with the consumed opening bracket put back.
            Regex _Regex = new Regex(@"\[{1}\[([0-9]+)\]+[-]?([0-9]+\{.+\}\])");
            Match _Match = _Regex.Match(RatioPart);

            // With no match, the size stays 0 and a null list is stored for that part.
            if (_Match.Success)
            {
                _LocalSize = Convert.ToInt32(_Match.Groups[1].Value);
                _localBnfList = BnfRepo.Add("[" + _Match.Groups[2].Value);
            }

            if (IsMajor)
            {
                SizeMajor = _LocalSize;
                m_Major = _localBnfList;
            }
            else
            {
                SizeMinor = _LocalSize;
                m_Minor = _localBnfList;
            }
        }

        #endregion
    }
}
