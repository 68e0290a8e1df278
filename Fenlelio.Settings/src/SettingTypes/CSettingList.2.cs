/*
 * A setting whose value is an index into a list of option texts expanded from its BNF. The list
 * comes from a shared CBnfRepository, so settings with identical BNF strings hold the same list
 * object.
 */
using System;
using System.Collections.Generic;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingList : CSettingBase
    {
        private List<string> m_Options;
        public List<string> options
        {
            get { return m_Options; }
        }

        public override string SettingType => "Setting List";

        public CSettingList(byte[] bVal, int Offset, int Length, string sTitle, string sFlags, string sExBnf, string sTail, CBnfRepository BnfRepo, int NumGroups, CSettingsList SetsList) :
            base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
            m_Options = BnfRepo.Add(sExBnf);
            // A minus as the second character of the BNF, as in [-5{...}], sets NoUnits. The BNF
            // must therefore have at least two characters.
            NoUnits = (sExBnf[1] == '-');
        }

        public override string GetValueString(int GroupNumber)
        {
            string sReturn = Value[GroupNumber].ToString();
            return sReturn;
        }

        public override string GetSettingDisplayValue(int GroupNumber)
        {
            int iIndex = (int)Value[GroupNumber];

            string sReturn = m_Options[iIndex];

            return sReturn;
        }

        public override bool TrySetValue(string settingValue)
        {
            bool bReturn = false;
            bReturn = m_Options.Contains(settingValue);
            return bReturn;
        }

        /// <summary>
        /// Stores the index of the first option that equals the text, compared case-sensitively;
        /// with duplicate options the earlier index wins. No match, or a group outside Value,
        /// returns false and keeps the old index.
        /// </summary>
        public override bool SetValue(string value, int groupNumber)
        {
            bool bReturn = false;

            int index = -1;
            if ((groupNumber >= 0) && (groupNumber < Value.Length))
            {
                foreach (string s in m_Options)
                {
                    index++;
                    if (s == value)
                    {
                        Value[groupNumber] = (object)index;
                        bReturn = true;
                        break;
                    }
                }
            }

            return bReturn;
        }
    }
}
