/*
 * Represents an enumerated setting whose options come from the BNF repository, with each group's
 * Value storing an option's index. GetValueString reports that index, GetSettingDisplayValue maps
 * it back to option text, and SetValue performs the reverse lookup by exact text.
 */
using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingList : CSettingBase
    {
        private List<String> m_Options;

        #region Properties

        public List<String> options { get { return m_Options; } }

        /// <summary>
        /// User Friendly Setting Type
        /// </summary>
        public override string SettingType
        {
            get { return "Setting List"; }
        }
        #endregion
        #region Constructors
        public CSettingList(XElement SettingNode, CSettingsList SetsList, CBnfRepository BnfRepo, Int32 NumGroups)
            : base(SettingNode, SetsList, NumGroups)
        {

            // Setting Values Paths
            m_Options = BnfRepo.Add(SettingNode.Descendants("DisplayRule").First().Value);

            // set Units here as we have displayrule
            NoUnits = SettingNode.Attribute("unit").Value == "" ? true : false;

            XElement TVals = SettingNode.Descendants("Values").First();
            IEnumerable<XElement> Vals = TVals.Descendants("Value");

            foreach (XElement SettingValue in Vals)
            {
                String Sval = SettingValue.Value.Trim();
                Int32 GroupNum = Int32.Parse(SettingValue.Attribute("group").Value);
                // XML values are stored as option indexes, not option text.
                Value[GroupNum] = Int32.Parse(Sval);
            }
        }

        public CSettingList(byte[] bVal, int Offset, int Length,
            string sTitle, string sFlags, string sExBnf, string sTail, CBnfRepository BnfRepo, int NumGroups, CSettingsList SetsList)
            : base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {

            // Setting Values Paths
            m_Options = BnfRepo.Add(sExBnf);

            // In the byte-stream form, a '-' as the second character of the rule marks no units;
            // the rule must be at least two characters long.
            NoUnits = (sExBnf[1] == '-');
        }

        #endregion
        #region Methods
        public override string GetValueString(int GroupNumber)
        {
            return Value[GroupNumber].ToString();
        }

        /// <summary>
        /// Throws if the stored index falls outside the option list.
        /// </summary>
        public override string GetSettingDisplayValue(int GroupNumber)
        {
            int index = (Int32)Value[GroupNumber];
            string displayValue = m_Options[index];

            return displayValue;
        }

        public override bool TrySetValue(string settingValue)
        {   
            return m_Options.Contains(settingValue);
        }

        /// <summary>
        /// Stores the index of the first option equal to the text; with options "Off" and "On", the
        /// value "On" stores 1. An unknown text or a group outside the range returns false and
        /// leaves the value unchanged.
        /// </summary>
        public override bool SetValue(string value, int groupNumber)
        {
            bool returnValue = false;
            Int32 index = -1;

            if (groupNumber >= 0 && groupNumber < Value.Length)
            {
                foreach (string s in m_Options)
                {
                    index++;
                    if (s == value)
                    {
                        Value[groupNumber] = index;
                        returnValue = true;
                        break;
                    }
                }
            }
            return returnValue;
        }

        #endregion

        public override string GetSettingRsf4Type()
        {
            return "simple";
        }
    }
}
