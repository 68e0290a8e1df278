/*
 * A setting that is forced hidden and holds zero in every group, whichever constructor builds it.
 * Both constructors call Initialise after the base constructor, so its values replace the hidden
 * flag, the display rule and any values the base set up. Its BNF output always writes an empty
 * display rule and adds the dependency and modifier sections only when they hold text.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Linq;

namespace Fenlelio.Settings.SettingTypes
{
    /// <summary>
    /// A setting that is always hidden from the user.
    /// </summary>
    public class CSettingHidden : CSettingBase
    {
        public override string SettingType
        {
            get
            {
                return "Hidden Setting";
            }
        }

        public CSettingHidden(XElement SettingNode, CSettingsList SetsList, int NumGroups)
            : base(SettingNode, SetsList, NumGroups)
        {
            Initialise();
        }

        public CSettingHidden(Byte[] bVal,
        int Offset,
        int Length,
        string sTitle,
        string sFlags,
        string sExBnf,
        string sTail,
        int NumGroups,
        CSettingsList SetsList)
            : base(bVal, Offset, Length, sTitle, sFlags, sTail, NumGroups, SetsList)
        {
            Initialise();
        }

        /// <summary>
        /// Values from an XML Values element are never read here, so a saved hidden setting always
        /// reloads as zero.
        /// </summary>
        private void Initialise()
        {
            this.IsHidden = true;
            this.m_DisplayRule = "[[]]";
            for (int i = 0; i != this.m_NumberOfGroups; i++)
            {
                this.Value[i] = 0;
            }
        }

        /// <summary>
        /// Omits the highlighting marker when the name equals its upper-case form. For example
        /// "RESERVED" gives "", while "Spare" gives "\a" followed by the units. A name with no
        /// letters also gives "".
        /// </summary>
        protected override string DisplayHighlightingRule
        {
            get
            {
                string tmp = "";
                if (this.Name == this.Name.ToUpper())
                {
                    tmp = "";
                }
                else
                {
                    tmp = "\a" + this.Unit;
                }
                return tmp;
                
            }
        }

        public override string GetSettingRsf4Type()
        {
            return "hidden";
        }

        public override string GetValueString(Int32 GroupNumber)
        {
            return Value[GroupNumber].ToString();
        }

        public override void WriteBnf(BinaryWriter wtr)
        {
            string line1_tmp = "";
            line1_tmp += "\x000C"; // add form feed.
            line1_tmp += this.Name;
            line1_tmp += " ";
            line1_tmp += this.DisplayHighlightingRule;
            // Writes a fixed empty display rule rather than DisplayRule, so this matches what
            // Initialise stored.
            line1_tmp += "[[]]";
            // Empty sections are left out, so with no dependency but with modifiers, the modifiers
            // bracket follows the display rule directly.
            if(!string.IsNullOrEmpty(this.Dependency))
            {
                line1_tmp += ("[" + this.Dependency + "]");

            }
            if (!string.IsNullOrEmpty(this.DisplayModifiers))
            {
                line1_tmp += ("[" + this.DisplayModifiers + "]");
            }
            wtr.Write(Encoding.ASCII.GetBytes(line1_tmp));
        }
    }
}
