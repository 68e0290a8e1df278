/*
 * Checks how ImportScdFile.ImportScd splits one SCD file into per-IED ICD documents. Each test
 * writes SCL text to a temporary file, imports it and inspects the returned ImportedIcd array,
 * which follows the order of the IED elements. The first test covers the per-IED values taken from
 * the Private element and the Communication section, and what each document loses, renames or
 * prunes. The Import helper wraps a body in the SCL root and Header for the shorter cases.
 */
using System.IO;
using System.Xml;
using Fenlelio.ImportScd;
using Xunit;

namespace Fenlelio.Tests
{
    public class ImportScdTests
    {
        [Fact]
        public void ScdIsSplitIntoIcds()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".scd");
            // IED1 has a template Private element and a DataSet used by a ReportControl, while
            // IED2 has neither. One LNodeType and one DOType in the templates are not used by any
            // LN.
            File.WriteAllText(path,
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                "<SCL xmlns=\"http://www.iec.ch/61850/2003/SCL\"><Header id=\"S\"/>" +
                "<Communication><SubNetwork name=\"LAN\">" +
                "<ConnectedAP iedName=\"IED1\" apName=\"S1\"><Address><P type=\"IP\">10.0.0.5</P><P type=\"IP-SUBNET\">255.255.255.0</P></Address></ConnectedAP>" +
                "<ConnectedAP iedName=\"IED2\" apName=\"S1\"><Address><P type=\"IP\">10.0.0.6</P></Address></ConnectedAP>" +
                "</SubNetwork></Communication>" +
                "<IED name=\"IED1\" type=\"7SR\"><Private type=\"FenlelioTemplateInformation\">RPC/T1@ICD</Private>" +
                "<AccessPoint name=\"S1\"><Server><LDevice inst=\"CTRL\"><LN0 lnClass=\"LLN0\" inst=\"\" lnType=\"RPC/LLN0\">" +
                "<DataSet name=\"DS1\"/><ReportControl name=\"RC1\" datSet=\"DS1\" rptID=\"RPC/RC1\"/></LN0></LDevice></Server></AccessPoint></IED>" +
                "<IED name=\"IED2\" type=\"X\"><AccessPoint name=\"S1\"><Server><LDevice inst=\"CTRL\"><LN0 lnClass=\"LLN0\" inst=\"\" lnType=\"RPC/LLN0\"/></LDevice></Server></AccessPoint></IED>" +
                "<DataTypeTemplates>" +
                "<LNodeType id=\"RPC/LLN0\" lnClass=\"LLN0\"><DO name=\"Mod\" type=\"ModDO\"/></LNodeType>" +
                "<LNodeType id=\"RPC/Unused\" lnClass=\"GGIO\"><DO name=\"Ind\" type=\"UnusedDO\"/></LNodeType>" +
                "<DOType id=\"ModDO\" cdc=\"INC\"><DA name=\"stVal\" bType=\"Enum\" type=\"Mod\" fc=\"ST\"/></DOType>" +
                "<DOType id=\"UnusedDO\" cdc=\"SPS\"><DA name=\"stVal\" bType=\"BOOLEAN\" fc=\"ST\"/></DOType>" +
                "<EnumType id=\"Mod\"><EnumVal ord=\"1\">on</EnumVal></EnumType>" +
                "</DataTypeTemplates></SCL>");

            ImportedIcd[] icds = ImportScdFile.ImportScd(path);

            Assert.Equal(2, icds.Length);
            ImportedIcd icd = icds[0];
            Assert.Equal("IED1", icd.IedName);
            Assert.Equal("RPC/T1@ICD", icd.TemplateName);
            // IED1, which carries the template Private element, is not flagged third party; IED2,
            // which lacks one, is.
            Assert.False(icd.IsThirdPartyIcd);
            Assert.True(icds[1].IsThirdPartyIcd);
            Assert.Equal("10.0.0.5", icd.IPAddress);
            // IPSubnet comes from the P element typed IP-SUBNET in the same ConnectedAP.
            Assert.Equal("255.255.255.0", icd.IPSubnet);
            Assert.Equal("10.0.0.6", icds[1].IPAddress);

            XmlNamespaceManager ns = new XmlNamespaceManager(icd.IcdXmlDocument.NameTable);
            ns.AddNamespace("s", "http://www.iec.ch/61850/2003/SCL");
            XmlDocument doc = icd.IcdXmlDocument;
            // Each ICD keeps only its own IED and ConnectedAP from the shared file.
            Assert.Single(doc.SelectNodes("//s:ConnectedAP", ns));
            Assert.Single(doc.SelectNodes("//s:IED[@name='IED1']", ns));
            Assert.Empty(doc.SelectNodes("//s:DataSet", ns));
            // The datSet attribute must be gone altogether, not just emptied, because its DataSet
            // was removed.
            Assert.Null(((XmlElement)doc.SelectSingleNode("//s:ReportControl", ns)).GetAttributeNode("datSet"));
            // The RPC/ prefix in rptID and lnType is replaced by the IED name, and the LNodeType
            // id changes with it so the reference still resolves.
            Assert.Equal("IED1/RC1", ((XmlElement)doc.SelectSingleNode("//s:ReportControl", ns)).GetAttribute("rptID"));
            Assert.Equal("IED1/LLN0", ((XmlElement)doc.SelectSingleNode("//s:LN0", ns)).GetAttribute("lnType"));
            Assert.NotNull(doc.SelectSingleNode("//s:LNodeType[@id='IED1/LLN0']", ns));
            // Types that no LN refers to are dropped, both the GGIO LNodeType and its DOType. The
            // enum reached through ModDO's stVal attribute stays.
            Assert.Null(doc.SelectSingleNode("//s:LNodeType[@id='RPC/Unused']", ns));
            Assert.Null(doc.SelectSingleNode("//s:DOType[@id='UnusedDO']", ns));
            Assert.NotNull(doc.SelectSingleNode("//s:EnumType[@id='Mod']", ns));
        }

        private static ImportedIcd[] Import(string body)
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".scd");
            // Every body gets the same declaration, SCL root and Header, so each test writes only
            // the parts under study.
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><SCL xmlns=\"http://www.iec.ch/61850/2003/SCL\"><Header id=\"S\"/>" + body + "</SCL>");
            return ImportScdFile.ImportScd(path);
        }

        [Fact]
        public void IedWithoutConnectedApIsImportedWithTheOthers()
        {
            ImportedIcd[] icds = Import(
                "<Communication><SubNetwork name=\"LAN\"><ConnectedAP iedName=\"IED1\" apName=\"S1\"/></SubNetwork></Communication>" +
                "<IED name=\"IED1\"><AccessPoint name=\"S1\"/></IED><IED name=\"IED2\"><AccessPoint name=\"S1\"/></IED>" +
                "<DataTypeTemplates/>");

            // IED2 has no ConnectedAP but still appears, second in file order. With no address,
            // its IPAddress is null.
            Assert.Equal(new[] { "IED1", "IED2" }, new[] { icds[0].IedName, icds[1].IedName });
            Assert.Null(icds[1].IPAddress);
        }

        [Fact]
        public void TypeRenamedOverATakenIdKeepsEachLnOnItsOwnType()
        {
            // LDevice 01 uses RPC/01/XCBR (desc A). Its renamed id, IED1/01/XCBR, is already taken
            // by the type that LDevice 02 uses (desc B).
            ImportedIcd[] icds = Import(
                "<IED name=\"IED1\"><AccessPoint name=\"S1\"><Server>" +
                "<LDevice inst=\"01\"><LN lnClass=\"XCBR\" inst=\"1\" lnType=\"RPC/01/XCBR\"/></LDevice>" +
                "<LDevice inst=\"02\"><LN lnClass=\"XCBR\" inst=\"1\" lnType=\"IED1/01/XCBR\"/></LDevice>" +
                "</Server></AccessPoint></IED>" +
                "<DataTypeTemplates>" +
                "<LNodeType id=\"IED1/01/XCBR\" lnClass=\"XCBR\" desc=\"B\"/><LNodeType id=\"RPC/01/XCBR\" lnClass=\"XCBR\" desc=\"A\"/>" +
                "</DataTypeTemplates>");

            XmlDocument doc = icds[0].IcdXmlDocument;
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("s", "http://www.iec.ch/61850/2003/SCL");
            foreach (XmlElement ln in doc.SelectNodes("//s:LN", ns))
            {
                // SelectSingleNode returns the first match, so if both types ended up with one id,
                // both LNs would get the same desc and one assertion would fail.
                XmlElement type = (XmlElement)doc.SelectSingleNode("//s:LNodeType[@id='" + ln.GetAttribute("lnType") + "']", ns);
                // Only the pairing of each LN with its desc is checked, not which id each type
                // ends up with.
                Assert.Equal(((XmlElement)ln.ParentNode).GetAttribute("inst") == "01" ? "A" : "B", type.GetAttribute("desc"));
            }
        }
    }
}
