/*
 * A fixed four-byte password setting limited to capital letters, digits, minus, plus, space and
 * slash. WriteValue scrambles the ASCII bytes by moving them between positions and XORing each
 * with a fixed constant. DecryptPassword applies the reverse moves with the same constants when
 * reading, so the two methods must stay in step.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingPassword : CSettingBase
    {
        private string m_AllowedChars;
        public string AllowedChars
        {
            get { return m_AllowedChars; }
        }

        public override string SettingType => "Password";

        public CSettingPassword(byte[] bVal, int Offset, int Length, string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList) :
            base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
            // Replaces whatever length the base constructor set; reading, writing and the length
            // check all use this 4.
            DataLength = 4;
            this.m_AllowedChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789-+ /";
        }

        public override void WriteValue(BinaryWriter wtr, int Index)
        {
            string s = (string)this.Value[Index];
            // Text longer than four characters is written as NONE, and shorter text is padded with
            // spaces, so exactly four bytes are written.
            if (s.Length > this.DataLength)
            {
                s = "NONE";
            }
            else if (s.Length < this.DataLength)
            {
                s = s.PadRight(this.DataLength, ' ');
            }
            byte[] bytes = Encoding.ASCII.GetBytes(s);
            // b1 keeps the original first byte because bytes[0] is overwritten first. Original
            // bytes 0, 1 and 2 end up at positions 1, 2 and 0, and byte 3 stays in place.
            byte b1 = bytes[0];
            bytes[0] = (byte)((int)bytes[2] ^ 170);
            bytes[2] = (byte)((int)bytes[1] ^ 15);
            bytes[1] = (byte)((int)b1 ^ 240);
            bytes[3] = (byte)((int)bytes[3] ^ 85);
            wtr.Write(bytes, 0, this.DataLength);
        }

        public override int SetValueFromByteStream(byte[] BySrc, int Offset, int Index)
        {
            this.Value[Index] = (object)this.DecryptPassword(BySrc, Offset);
            this.OriginalValue[Index] = this.Value[Index];
            return this.DataLength;
        }

        public override string GetValueString(int GroupNumber)
        {
            string sReturn = Value[GroupNumber].ToString();
            return sReturn;
        }


        public override bool TrySetValue(string settingValue)
        {
            bool bReturn = false;

            // The character class is built from AllowedChars. Matching is case-sensitive, so
            // letters must be capitals, and an empty string passes.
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

        private string DecryptPassword(byte[] BySrc, int Offset)
        {
            byte[] bytes = new byte[8];
            // Copies four bytes from Offset, so BySrc needs at least Offset+4 bytes. Padding
            // spaces are kept in the decoded value.
            Array.Copy((Array)BySrc, Offset, (Array)bytes, 0, this.DataLength);
            byte num = bytes[0];
            bytes[0] = (byte)((int)bytes[1] ^ 240);
            bytes[1] = (byte)((int)bytes[2] ^ 15);
            bytes[2] = (byte)((int)num ^ 170);
            bytes[3] = (byte)((int)bytes[3] ^ 85);
            return Encoding.ASCII.GetString(bytes, 0, this.DataLength);
        }
    }
}
