/*
 * A fixed-width ASCII text setting. The constructor reads the width N and the allowed characters
 * from a BNF of the form [$N{"chars"}]. Reading trims the field, writing cuts or pads it back to N
 * bytes, and SetValue accepts only text made of the allowed characters and no longer than N.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingString : CSettingBase
    {
        private string m_AllowedChars;
        public string AllowedChars
        {
            get { return m_AllowedChars; }
        }

        public override string SettingType => "String";

        public CSettingString(byte[] bVal, int Offset, int Length, string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList) :
            base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
            Regex oRegex = new Regex(@"\[\$([0-9]+)\{{1}""{1}(.*)""{1}\}{1}\].*");
            Match oMatch = oRegex.Match(sExBnf);

            // With no match, the width stays 0 and AllowedChars is not set.
            DataLength = 0;
            if (oMatch.Success)
            {
                DataLength = System.Convert.ToUInt16(oMatch.Groups[1].ToString());
                m_AllowedChars = oMatch.Groups[2].ToString();
            }
        }

        public override int SetValueFromByteStream(byte[] BySrc, int Offset, int Index)
        {
            // Trim removes leading and trailing whitespace, including the padding that WriteValue
            // adds, so "ABC     " reads back as ABC. The return value is the number of bytes
            // consumed.
            Value[Index] = Encoding.ASCII.GetString(BySrc, Offset, DataLength).Trim();
            OriginalValue[Index] = Value[Index];
            return DataLength;
        }

        public override void WriteValue(BinaryWriter wtr, int Index)
        {
            string str = (string)Value[Index];

            // Keeps each record exactly DataLength bytes. With N of 8, ABCDEFGHIJ becomes
            // ABCDEFGH, and ABC gets five trailing spaces.
            if (str.Length > DataLength)
            {
                str = str.Substring(0, DataLength);
            }
            else if (str.Length < DataLength)
            {
                str = str.PadRight(DataLength, ' ');
            }

            byte[] bytes = Encoding.ASCII.GetBytes(str);
            wtr.Write(bytes, 0, bytes.Length);
        }

        public override string GetValueString(int GroupNumber)
        {
            string sReturn = Value[GroupNumber].ToString();
            return sReturn;
        }

        /// <summary>
        /// Validates with TrySetValue before storing; if validation fails or the group is outside
        /// Value, the old text is kept.
        /// </summary>
        public override bool SetValue(string value, int groupNumber)
        {
            bool bReturn = false;

            if ((groupNumber >= 0) && (groupNumber < Value.Length) && TrySetValue(value))
            {
                Value[groupNumber] = value;
                bReturn = true;
            }

            return bReturn;
        }


        public override bool TrySetValue(string settingValue)
        {
            bool bReturn = false;

            // Matching is case-sensitive and an empty string passes; the length limit is checked
            // separately below.
            string regexEscapedChars = Regex.Escape(this.AllowedChars);
            // handle additional areas where characters need to be escaped for regex to work
            // https://stackoverflow.com/questions/14693425/how-to-get-regex-escape-to-include-regular-hyphen
            regexEscapedChars = regexEscapedChars.Replace("-", "\\-");
            regexEscapedChars = regexEscapedChars.Replace("]", "\\]");
            regexEscapedChars = regexEscapedChars.Replace("}", "\\}");
            regexEscapedChars = regexEscapedChars.Replace(")", "\\)");
            string sRegexString = string.Format("^[{0}]*$", regexEscapedChars);

            bReturn = Regex.IsMatch(settingValue, sRegexString);
            bReturn &= (settingValue.Length <= DataLength);

            return bReturn;
        }
    }
}
