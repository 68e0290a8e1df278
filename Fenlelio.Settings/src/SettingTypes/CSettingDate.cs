/*
 * Describes a date setting built on the hidden-setting type: it is always marked hidden, reports
 * no units or highlighting rule, and identifies itself as "date" for RSF4 output.
 */
using System;
using System.Xml.Linq;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingDate : CSettingHidden
    {

        /// <summary>
        /// User Friendly Setting Type
        /// </summary>
        public override string SettingType
        {
            get { return "Date"; }
        }

        protected override string DisplayHighlightingRule { get { return ""; } }

        #region Constructors
        public CSettingDate(XElement SettingNode, CSettingsList SetsList, Int32 NumGroups)
            : base(SettingNode, SetsList, NumGroups)
        {
            Initialise();
        }

        public CSettingDate(byte[] bVal, int Offset, int Length,
            string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList)
            : base(bVal, Offset, Length, sTitle, sFlags, sExBnf, sTail, NumGroups, SetsList)
        {
            Initialise();
        }

        /// <summary>
        /// Both constructors call this, so every date setting ends up hidden whatever the source
        /// data says.
        /// </summary>
        private void Initialise()
        {
            IsHidden = true;
        }

        #endregion

        public override string GetUnits(int groupNumber)
        {
            return "";
        }

        public override string GetSettingRsf4Type()
        {
            return "date";
        }
    }
}
