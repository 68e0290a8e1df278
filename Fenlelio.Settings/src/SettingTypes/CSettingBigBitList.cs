/*
 * A bit-list setting that reuses CSettingBitList construction unchanged and differs only in how it
 * writes its BNF text and names its RSF4 type.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Linq;

namespace Fenlelio.Settings.SettingTypes
{
    /// <summary>
    /// A bigger type of bitlist - the user sets a single bit, but the underlying value is bitshifted.
    /// </summary>
    class CSettingBigBitList : CSettingBitList
    {
        public CSettingBigBitList(XElement SettingNode, CSettingsList SetsList, int NumGroups)
            : base(SettingNode, SetsList, NumGroups)
        {
        }

        public CSettingBigBitList(Byte[] bVal, int Offset, int Length, string sTitle, string sFlags, string sExBnf, string sTail, int NumGroups, CSettingsList SetsList)
            : base(bVal, Offset, Length, sTitle, sFlags, sExBnf, sTail, NumGroups, SetsList)
        {
        }

        /// <summary>
        /// Unlike the base writer, this writes the raw Dependency string rather than
        /// DependencyRuleRSF3 and ends the modifiers section with "]]".
        /// </summary>
        public override void WriteBnf(BinaryWriter wtr)
        {
            string line1_tmp = "";
            line1_tmp += "\x000C"; // add form feed.
            line1_tmp += this.Name;
            line1_tmp += " ";
            line1_tmp += this.DisplayHighlightingRule;
            line1_tmp += this.DisplayRule;
            line1_tmp += ("[" + this.Dependency + "]");
            line1_tmp += "[" + this.DisplayModifiers + "]]";
            // ASCII encoding turns any character above 127 into '?', whereas the base writer uses
            // windows-1252.
            wtr.Write(Encoding.ASCII.GetBytes(line1_tmp));
        }

        public override string GetSettingRsf4Type()
        {
            // ToXml writes this into the setting's type attribute.
            return "bigbitfield";
        }

    }
}
