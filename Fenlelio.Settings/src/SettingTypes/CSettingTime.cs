/*
 * Represents a time setting that is always hidden. Storage and value handling come from
 * CSettingHidden; this class adds empty units, no highlighting and the "time" output type.
 */
using System;
using System.Xml.Linq;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingTime : CSettingHidden
    {
        #region properties

        public override string SettingType
        {
            get { return "Time"; }
        }
        protected override string DisplayHighlightingRule
        {
            get { return ""; }
        }
        #endregion

        #region constructors

        public CSettingTime(XElement SettingNode, CSettingsList SetsList, int NumGroups) : base(SettingNode, SetsList, NumGroups)
        {
            Initialise();
        }

        public CSettingTime(Byte[] bVal, int Offset, int Length,
                String sTitle, String sFlags, String sExBnf, String sTail,
                int NumGroups, CSettingsList SetsList)
            : base(bVal, Offset,
                    Length, sTitle, sFlags, sExBnf, sTail, NumGroups, SetsList)
        {
            Initialise();
        }

        /// <summary>
        /// Runs after the base constructor in both construction paths, so IsHidden ends true
        /// whatever the base set.
        /// </summary>
        private void Initialise()
        {
            IsHidden = true;
        }
        #endregion

        /// <summary>
        /// No unit text is given for any group.
        /// </summary>
        public override string GetUnits(int groupNumber)
        { return string.Empty; }

        public override string GetSettingRsf4Type()
        {
            return "time";
        }
        
    }
}
