/*
 * Holds a fixed-length text setting whose length and permitted characters come from a display rule
 * shaped like [$n{"chars"}]. Both constructors parse that rule first, because TrySetValue,
 * SetValue and the byte conversions all use DataLength and AllowedChars. Bytes are read and
 * written in Windows-1252, a single-byte encoding, so DataLength counts characters and bytes
 * alike. A length of exactly 16 selects the "string" output type and a narrower highlight; any
 * other length gives "sizedstring".
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingString : CSettingBase
    {
        #region properties
        private string m_AllowedChars;

        public string AllowedChars
        {
            get { return m_AllowedChars; }
        }

        public override string SettingType
        {
            get { return "String"; }
        }

        protected override string DisplayHighlightingRule
        {
            get
            {
				// Width is 16 only when DataLength is 16 and 20 otherwise; both branches overwrite
				// the initial value. The result is BEL, char 1, "BLANK" left-aligned in that
				// width, then BEL, so width 16 gives BLANK followed by 11 spaces.
				int _HighLightWidth = 20;
                if (GetSettingRsf4Type() != "string")
                {//'sizedstring' - the VT3 type does not handle the range prefix alone
                    _HighLightWidth = 20;
                }
                else
                {//'string' - allows up to three symbols to precede string
                    _HighLightWidth = 16;
                }

                return string.Format("\a" + (char)(0x01) + "{0,-" + _HighLightWidth.ToString() + "}\a", "BLANK");
            }
        }
        #endregion

        #region constructors

        public CSettingString(XElement SettingNode, CSettingsList SetsList, int NumGroups):base(SettingNode, SetsList, NumGroups)
        {
            // The rule must be parsed before the values, because TrySetValue checks against the
            // length and characters it sets.
            ParseDisplayRule(SettingNode.Descendants("DisplayRule").First().Value);

            foreach (XElement _Value in SettingNode.Descendants("Values").First().Descendants("Value"))
            {
                string _StringValue = _Value.Value; 
                
                // A value with a disallowed character or too many characters aborts the whole load
                // with an Exception.
                if (TrySetValue(_StringValue))
                {
                    SetValue(_StringValue, int.Parse(_Value.Attribute("group").Value));
                }
                else
                {
                    throw new Exception("String setting value is in invalid format");
                }
            }
        }

        public CSettingString(Byte[] bVal, int Offset, int Length,
                String sTitle, String sFlags, String sExBnf, String sTail,
                int NumGroups, CSettingsList SetsList)
            : base(bVal, Offset,
                    Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
            ParseDisplayRule(sExBnf);
        }

        #endregion

        public override int SetValueFromByteStream(byte[] BySrc, int Offset, int Index)
        {
            // Decodes exactly DataLength bytes from Offset and returns that count, so the caller
            // advances past this setting.
            Value[Index] = Encoding.GetEncoding("windows-1252").GetString(BySrc, Offset, DataLength);
            OriginalValue[Index] = Value[Index];
            return DataLength;
        }

        public override void WriteValue(BinaryWriter wtr, int Index)
        {
            string _Value = (string)Value[Index];
            // Truncating or padding with spaces makes the written byte count always equal
            // DataLength.
            if (_Value.Length > DataLength)
            {
                _Value = _Value.Substring(0, DataLength);
            }
            else if (_Value.Length < DataLength)
            {
                _Value = _Value.PadRight(DataLength, ' ');
            }

            byte[] _ValBytes = Encoding.GetEncoding("windows-1252").GetBytes(_Value);
            wtr.Write(_ValBytes, 0, _ValBytes.Length);
        }

        public override string GetValueString(int GroupNumber)
        {
            return Value[GroupNumber].ToString();
        }

        public override Boolean SetValue(string value, int groupNumber)
        {
            Boolean result = false;

            // A value is stored only when the index is in range and TrySetValue accepts it.
            if (groupNumber >= 0 && groupNumber < Value.Length && TrySetValue(value))
            {
                Value[groupNumber] = value;
                result = true;
            }

            return result;
        }

        public override Boolean TrySetValue(string settingValue)
        {
            Boolean result = false;

            // NOTE: Some chars need to be escaped (there may be more than this).
            string escapedAllowedChars = Regex.Escape(AllowedChars);
            // Extra escapes for characters that carry meaning inside a character class, such as
            // '-' forming a range and ']' closing the class.
            escapedAllowedChars = escapedAllowedChars.Replace("-", "\\-");
            escapedAllowedChars = escapedAllowedChars.Replace("]", "\\]");
            escapedAllowedChars = escapedAllowedChars.Replace("}", "\\}");
            escapedAllowedChars = escapedAllowedChars.Replace(")", "\\)");

            // The whole value must consist of allowed characters, and because of the * an empty
            // value passes. The length check counts characters, which matches bytes in this
            // encoding.
            string regEx = string.Format(@"^[{0}]*$", escapedAllowedChars);
            if (Regex.IsMatch(settingValue, regEx) ==true
                & settingValue.Length <= DataLength)
            {
                result = true;
            }

            return result;
        }

        public override string GetSettingRsf4Type()
        {
            if (DataLength == 16)
            {//allows up to three symbols to precede string
                return "string";
            }
			else
			{//The VT3 type does not handle the range prefix alone
                return "sizedstring";
            }
        }

        #region Private methods
        private void ParseDisplayRule(String DisplayRule)
        {
            // A rule like [$8{"ABC"}] gives DataLength 8 and AllowedChars ABC. The greedy .* takes
            // everything up to the last quote-brace-bracket.
            Regex regexp = new Regex(@"\[\$([0-9]+)\{{1}""{1}(.*)""{1}\}{1}\].*");
            Match _Match = regexp.Match(DisplayRule);

            // With no match, DataLength stays 0 and AllowedChars keeps its previous value.
            DataLength = 0;
            if (_Match.Success)
            {
                // Convert.ToUInt16 throws OverflowException for lengths above 65535.
                DataLength = Convert.ToUInt16(_Match.Groups[1].ToString());
                m_AllowedChars = _Match.Groups[2].ToString();
            }
        }
        #endregion


    }
}
