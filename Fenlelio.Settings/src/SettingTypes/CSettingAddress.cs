/*
 * Models a setting whose value in each group is a whole number, accepted from text only if it fits
 * an unsigned 16-bit range. The XML constructor lets the base class read the common fields, then
 * fills Value from each Value element's group attribute. The byte-stream constructor checks the
 * display rule passed to it instead. Text input goes through SetValue, which stores a number, or
 * TrySetValue, which only checks one.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingAddress : CSettingBase
    {
        public override string SettingType
        {
            get
            {
                return "Address";
            }
        }

        public CSettingAddress(XElement SettingNode, CSettingsList SetsList, int NumGroups)
            : base(SettingNode, SetsList, NumGroups)
        {
            Initilise(this.DisplayRule);
            // set default values
            foreach (XElement val in SettingNode.Descendants("Values").First().Descendants("Value"))
            {
                // The group attribute indexes Value directly, so a group at or beyond NumGroups
                // throws rather than being skipped.
                int Group = int.Parse(val.Attribute("group").Value.Trim());

                this.Value[Group] = int.Parse(val.Value);

            }
        }


        public CSettingAddress(Byte[] bVal, int Offset, int Length, string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList)
            : base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
            Initilise(sExBnf);
        }


        private void Initilise(string DisplayRule)
        {
            // The greedy prefix makes the match use the last '[' directly followed by digits, so
            // "[[5{a}]]" captures "5".
            Regex pattern = new Regex(@"^.*\[([0-9]+)\{*.*");
            Match match = pattern.Match(DisplayRule);
            if (match.Success)
            {
                // The parsed number is discarded, but a captured number above 65535 still throws
                // an OverflowException from the constructor.
                UInt16.Parse(match.Groups[1].ToString());
            }
        }


        public override string GetValueString(int GroupNumber)
        {
            return Value[GroupNumber].ToString();
        }

        public override bool SetValue(string value, int groupNumber)
        {
            bool retVal = false;
            if (groupNumber >= 0 && groupNumber < Value.Length)
            {
                ushort val;
                // Negative, non-numeric or over-65535 text fails the parse and leaves the stored
                // value unchanged.
                retVal = UInt16.TryParse(value, out val);
                if (retVal)
                {
                    this.Value[groupNumber] = val;
                }
            }
            return retVal;
        }

        public override bool TrySetValue(String settingValue)
        {
            ushort val;
            // Only checks the text; nothing is stored.
            return ushort.TryParse(settingValue, out val);
        }

        public override string GetSettingRsf4Type()
        {
            return "simple";
        }
    }
}
