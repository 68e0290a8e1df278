/*
 * Boolean setting whose stored value is the opposite of what users see: a stored true shows as
 * "Disabled", and entering "Enabled" stores false. The XML constructor negates the file's integers
 * after the base constructor has stored them as given. The byte-stream constructor keeps the raw
 * word unchanged. RSF4 output writes the stored value, not the shown one.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace Fenlelio.Settings.SettingTypes
{
    /// <summary>
    /// A boolean setting whose stored value is the inverse of its displayed state.
    /// </summary>
    public class CSettingInvertBool : CSettingBool
    {
        public override string SettingType
        {
            get
            {
                return "Inverted Bool";
            }
        }


        public CSettingInvertBool(XElement SettingNode, CSettingsList SetsList, int NumGroups)
            : base(SettingNode, SetsList, NumGroups)
        {

            // loop to set the default values for each group.
            foreach (XElement val in SettingNode.Descendants("Values").First().Descendants("Value"))
            {
                int Group = int.Parse(val.Attribute("group").Value);
                int Value = int.Parse(val.Value.Trim());
                // Overwrites what the base constructor stored, so a body of 1 becomes false, is
                // shown as "Enabled", and gives "0" from GetRSF4ValueString. The local named Value
                // hides the property, so the property is reached through this.Value.
                this.Value[Group] = !Convert.ToBoolean(Value);
            }
        }

        public CSettingInvertBool(Byte[] bVal,
        int Offset,
        int Length,
        string sTitle,
        string sFlags,
        string sExBnf,
        string sTail,
        int NumGroups,
        CSettingsList SetsList)
            : base(bVal, Offset, Length, sTitle, sFlags, sExBnf, sTail, NumGroups, SetsList)
        {
        }

        public override string GetRSF4ValueString(int GroupNumber)
        {

            // Uses the stored value, so a setting shown as "Disabled" gives "1".
            return Convert.ToInt32(this.m_Value[GroupNumber]).ToString();

        }

        /// <summary>
        /// Sets a bool to true (1) or false (0) or enabled or disabled
        /// </summary>
        /// <param name="value"></param>
        /// <param name="groupNumber"></param>
        /// <returns></returns>
        public override bool SetValue(String value, int groupNumber)
        {
            bool retVal = false;
            bool value1;
            if (groupNumber >= 0 && groupNumber < Value.Length && this.TrySetValue(value))
            {
                // "Disabled" in any case keeps the true set here.
                value1 = true;
                if (string.Compare(value, "Enabled", true) == 0)
                {
                    value1 = false;
                }
                Value[groupNumber] = value1;
                retVal = true;
            }
            return retVal;
        }

        public override string GetSettingDisplayValue(int GroupNumber)
        {
            // Invert the display on the normal bool
            string retVal = "Enabled";
            if (string.Compare(GetValueString(GroupNumber), "true", true) == 0)
            {
                retVal = "Disabled";
            }
            return retVal;
        }

        public override string GetSettingRsf4Type()
        {
            return "simple";
        }
    }
}
