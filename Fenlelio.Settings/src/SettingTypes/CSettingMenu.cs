/*
 * Represents a menu entry in the settings tree, tracking its nesting depth as MenuLevel. It takes
 * the depth from its parent in XML, or from a {n} marker in the header tail, and writes it back
 * the same way in WriteBnf. Its value is always "1" and it has no units.
 */
using System;
using System.Xml.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;

namespace Fenlelio.Settings.SettingTypes
{
    public class CSettingMenu : CSettingBase
    {
        /// <summary>
        /// User Friendly Setting Type
        /// </summary>
        public override string SettingType
        {
            get { return "Menu"; }
        }

        protected override string DisplayHighlightingRule { get { return ""; } }
        #region Constructors

        public CSettingMenu(XElement SettingNode , CSettingsList SetsList, Int32 NumGroups)
            : base(SettingNode, SetsList, NumGroups)
        {

            if (ParentMenu != null)
            {
                // A menu without a parent is top level, level 1.
                MenuLevel = (Int16)(ParentMenu.MenuLevel + 1);
            }
            else
            {
                MenuLevel = 1;
            }
        }

        public CSettingMenu(byte[] bVal, int Offset, int Length,
            string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList)
            : base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {

            // The greedy prefix makes this pick up the last brace followed by digits; "{2}" gives
            // level 3, and a tail with no marker gives level 1.
            Regex r = new Regex(@"^.*\{([0-9]+)\}*.*");
            Match m = r.Match(sTail);
            if (m.Success)
            {
                MenuLevel = Convert.ToInt16(m.Groups[1].ToString());
                MenuLevel++;
            }
            else
                MenuLevel = 1;
        }
        #endregion
        #region Methods
        public override void WriteBnf(BinaryWriter wtr)
        {
            string SettingAsBnf = "";
            // Always ensure its the menu level 1 that is exported
            SettingAsBnf += "\x0c"; // Form Feed

            SettingAsBnf += Name;
            SettingAsBnf += " "; // Ensure whitespace precedes displayRule
            SettingAsBnf += DisplayRule;

            // Level-1 menus keep empty "[]" placeholders for a missing dependency or modifiers,
            // while nested menus leave them out.
            if (!String.IsNullOrEmpty(Dependency))
                SettingAsBnf += "[" + Dependency + "]";
            else
                if (MenuLevel == 1)
                    SettingAsBnf += "[]";

            if (!String.IsNullOrEmpty(DisplayModifiers))
                SettingAsBnf += "[" + DisplayModifiers + "]";
            else
                if (MenuLevel == 1)
                    SettingAsBnf += "[]";

            // Writes level minus one, the inverse of the constructor: level 3 is written as "{2}".
            if (MenuLevel > 1)
                SettingAsBnf += string.Format("{{{0}}}", (MenuLevel - 1));

            wtr.Write(Encoding.ASCII.GetBytes(SettingAsBnf));
        }

        public override string GetValueString(int GroupNumber)
        {
            return "1";
        }

        public override string GetUnits(int groupNumber)
        {
            return string.Empty;
        }
        #endregion

        public override string GetSettingRsf4Type()
        {
            return "menu";
        }

    }
}
