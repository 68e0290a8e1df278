/*
 * Stores a setting as an unsigned 16-bit number. Text is accepted only if UInt16.TryParse
 * succeeds, giving a range of 0 to 65535, and SetValue also needs a group index within Value.
 */
using System;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingAddress : CSettingBase
    {
        public override string SettingType => "Address";

        public CSettingAddress(byte[] bVal, int Offset, int Length, string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList) :
            base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
            System.Text.RegularExpressions.Regex oRegex = new System.Text.RegularExpressions.Regex(@"^.*\[([0-9]+)\{*.*");
            System.Text.RegularExpressions.Match oMatch = oRegex.Match(sExBnf);

            if (oMatch.Success)
            {
                UInt16 iDataLength = System.Convert.ToUInt16(oMatch.Groups[1].ToString());
            }
        }


        public override string GetValueString(int GroupNumber)
        {
            string sReturn = Value[GroupNumber].ToString();
            return sReturn;
        }

        /// <summary>
        /// Returns false and leaves the value unchanged for a group outside Value, or for text such
        /// as 70000 or -1 that does not parse.
        /// </summary>
        public override bool SetValue(string value, int groupNumber)
        {
            bool bReturn = false;
            if ((groupNumber >= 0) && (groupNumber < Value.Length))
            {
                UInt16 tempval;
                bReturn = UInt16.TryParse(value, out tempval);
                if (bReturn)
                {
                    Value[groupNumber] = tempval;
                }
            }

            return bReturn;
        }


        /// <summary>
        /// Checks only that the text parses; no group is involved and nothing is stored.
        /// </summary>
        public override bool TrySetValue(string settingValue)
        {
            UInt16 tempval;
            bool bReturn = UInt16.TryParse(settingValue, out tempval);
            return bReturn;
        }
    }
}
