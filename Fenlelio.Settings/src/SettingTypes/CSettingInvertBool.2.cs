/*
 * Reuses CSettingBool's two-byte storage with the meaning flipped. A stored true displays as
 * Disabled and a stored false as Enabled, and SetValue stores the opposite of the entered word.
 */
using System;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingInvertBool : CSettingBool
    {
        public override string SettingType => "Inverted Bool";

        public CSettingInvertBool(byte[] bVal, int Offset, int Length, string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList) :
            base(bVal, Offset, Length, sTitle, sFlags, sExBnf, sTail, NumGroups, SetsList)
        {

        }

        public override bool SetValue(string value, int groupNumber)
        {
            bool bReturn = false;
            // Defaults to true, so any accepted text other than "Enabled" (in any case) stores
            // true, meaning shown as Disabled.
            bool val = true;

            if ((groupNumber >= 0) && (groupNumber < Value.Length) && TrySetValue(value))
            {
                // Enabled, in any case, stores false to match GetSettingDisplayValue, so a value
                // that is set reads back as the same word.
                if (String.Compare(value, "Enabled", true) == 0)
                {
                    val = false;
                }


                Value[groupNumber] = val;

                bReturn = true;
            }

            return bReturn;
        }

        /// <summary>
        /// Compares the bool's True or False text ignoring case.
        /// </summary>
        public override string GetSettingDisplayValue(int GroupNumber)
        {
            string sReturn = "Enabled";

            if (String.Compare(GetValueString(GroupNumber), "true", true) == 0)
            {
                sReturn = "Disabled";
            }

            return sReturn;
        }
    }
}
