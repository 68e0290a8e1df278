/*
 * Adds a logic equation rule to a string setting. It is taken from the first bracketed "<LOGIC>,"
 * segment of the XML display rule or of the header tail, written as an extra bracketed field when
 * BNF is exported, and appended to the XML DisplayRule so the XML constructor can read it back.
 */
using Fenlelio.Settings;
using System.Text;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System;
using System.Linq;

namespace Fenlelio.Settings.SettingTypes
{
    class CSettingEquationString : CSettingString
    {
        private string m_EquationRule;
        public string EquationRule
        { get { return m_EquationRule; } }
        public CSettingEquationString(XElement SettingNode, CSettingsList SetsList, Int32 NumGroups)
            : base(SettingNode, SetsList, NumGroups)
        {
            string sEBNF = SettingNode.Descendants("DisplayRule").First().Value.Trim();
            m_EquationRule = GetEquationRule(sEBNF);
        }

        public CSettingEquationString(byte[] bVal, int Offset, int Length,
            string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList)
            : base(bVal, Offset, Length, sTitle, sFlags, sExBnf, sTail, NumGroups, SetsList)
        {
            m_EquationRule = GetEquationRule(sTail);
        }

        /// <summary>
        /// The lazy match stops at the first "]", so a rule cannot itself contain "]"; without a
        /// match the value is empty.
        /// </summary>
        private string GetEquationRule(string s)
        {

            Regex r = new Regex(@"\[(?<EquationRule>\<LOGIC\>,.*?)\]");
            Match m = r.Match(s);
            return m.Groups["EquationRule"].Value ?? "";
        }

        /// <summary>
        /// Fields are always emitted in this order even when empty, so an absent rule still writes
        /// "[]" as the last field.
        /// </summary>
        public override void WriteBnf(BinaryWriter wtr)
        {
            string SettingAsBnf = "";
            SettingAsBnf += "\x0c"; // Form Feed

            SettingAsBnf += Name;
            SettingAsBnf += " "; // Ensure whitespace precedes displayRule
            SettingAsBnf += DisplayHighlightingRule;
            SettingAsBnf += DisplayRule;

            SettingAsBnf += "[" + Dependency + "]";

            // Should always have Display Highlighting rule to preceed display rule
            SettingAsBnf += "[" + DisplayModifiers + "]";
            SettingAsBnf += "[" + EquationRule + "]";

            wtr.Write(Encoding.ASCII.GetBytes(SettingAsBnf));
        }

        /// <summary>
        /// Appends the equation field after the base's display rule text, which is where
        /// GetEquationRule looks when reloading from XML.
        /// </summary>
        public override XElement ToXml()
        {
            XElement s = base.ToXml();

            string sEBNF = s.Descendants("DisplayRule").First().Value.Trim();

            sEBNF += "[" + EquationRule + "]";

            s.Descendants("DisplayRule").First().SetValue(sEBNF);
            return s;

        }

        public override string GetSettingRsf4Type()
        {
            return "equationstring";
        }

    }
}
