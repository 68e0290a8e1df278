/*
 * Holds a two-state setting for each group and shows it to users as "Enabled" or "Disabled".
 * Values come from an XML settings node or from a byte stream. The binary form is a 16-bit word of
 * 1 or 0, and the RSF4 text form is "1" or "0". SetValue and TrySetValue accept only the two
 * display words.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingBool : CSettingBase
    {
        /// <summary>
        /// User Friendly Setting Type
        /// </summary>
        public override string SettingType
        {
            get { return "Boolean"; }
        }
        #region Constructors
        public CSettingBool(XElement SettingNode, CSettingsList SetsList, Int32 NumGroups)
            : base(SettingNode, SetsList, NumGroups)
        {
            // First() throws when the node has no Values element. Each Value child needs a numeric
            // group attribute and an integer body, or Int32.Parse throws.
            XElement TVals = SettingNode.Descendants("Values").First();
            IEnumerable<XElement> Vals = TVals.Descendants("Value");

            foreach (XElement SettingValue in Vals)
            {
                Int32 GroupNum = Int32.Parse(SettingValue.Attribute("group").Value);
                Int32 Val = Int32.Parse(SettingValue.Value.Trim());
                // Convert.ToBoolean treats any nonzero integer as true, so a body of 2 stores true
                // just as 1 does.
                Value[GroupNum] = Convert.ToBoolean(Val);
            }
        }
        public CSettingBool(byte[] bVal, int Offset, int Length,
            string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList)
            : base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
        }
        #endregion

        #region Virtual Method overrides
        public override string GetRSF4ValueString(int GroupNumber)
        {
            return Convert.ToInt32(m_Value[GroupNumber]).ToString();

        }

        public override int SetValueFromByteStream(byte[] BySrc, int Offset, int Index)
        {
            // Any nonzero word reads as true. On a little-endian machine the bytes 02 00 load as
            // true, and WriteValue later writes them back as 01 00.
            Boolean b = (BitConverter.ToUInt16(BySrc, Offset) == 0 ? false : true);
            Value[Index] = b;
            // Setting OriginalValue together with Value makes the value just read the unchanged
            // baseline.
            OriginalValue[Index] = b;
            // The return value is the number of bytes consumed, so the caller moves its offset on
            // by 2.
            return 2;
        }

        public override void WriteValue(BinaryWriter wtr, int Index)
        {
            UInt16 val = (UInt16)(((Boolean)Value[Index]) ? 1 : 0);
            wtr.Write(BitConverter.GetBytes(val), 0, 2);
        }
        #endregion

        public override string GetValueString(int GroupNumber)
        {
            return Value[GroupNumber].ToString();
        }

        public override string GetSettingDisplayValue(int GroupNumber)
        {
            string displayValue = "Disabled";
            // GetValueString gives bool text such as "True", which is why the compare ignores
            // case.
            if (string.Compare(GetValueString(GroupNumber), "true", true) == 0)
            {
                displayValue = "Enabled";
            }

            return displayValue;
        }

        public override bool SetValue(string value, int groupNumber)
        {
            bool returnValue = false;
            Boolean Val = false;
            if (groupNumber >= 0 && groupNumber < Value.Length)
            {
                // If the text is neither "Enabled" nor "Disabled" (in any case), or the group is
                // outside the Value array, the stored value is left as it was and the method
                // returns false.
                if (TrySetValue(value))
                {
                    if (string.Compare(value, "Enabled", true) == 0)
                    {
                        Val = true;
                    }
                    Value[groupNumber] = Val;
                    returnValue = true;
                }
            }

            return returnValue;
        }

        public override bool TrySetValue(string settingValue)
        {
            bool returnValue = false;

            if (string.Compare(settingValue, "Enabled", true) == 0
                || string.Compare(settingValue, "Disabled", true) == 0)
            {
                returnValue = true;
            }

            return returnValue;
        }

        public override string GetSettingRsf4Type()
        {
            return "simple";
        }

    }
}
