/*
 * A menu entry whose MenuLevel is one more than the last brace-enclosed number in its tail, or 1
 * when the tail has none.
 */
using System;
using System.Text.RegularExpressions;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingMenu : CSettingBase
    {
        public override string SettingType => "Menu";

        public CSettingMenu(byte[] bVal, int Offset, int Length, string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList) :
            base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
            // The greedy .* makes the capture the last {digits} in the tail, so a tail ending in
            // {2} gives MenuLevel 3.
            Regex oRegex = new Regex(@"^.*\{([0-9]+)\}*.*");
            Match oMatch = oRegex.Match(sTail);

            if (oMatch.Success)
            {
                MenuLevel = System.Convert.ToInt16(oMatch.Groups[1].ToString());
                MenuLevel += 1;
            }
            else
            {
                MenuLevel = 1;
            }
        }

        public override string GetValueString(int GroupNumber)
        {
            string sReturn = Value[GroupNumber].ToString();
            return sReturn;
        }
    }
}
