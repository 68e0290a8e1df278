// Stand-in for IEC61850Conf.exe, the IEC 61850 station configurator that SolmeRen starts on a
// station file (the real program cannot be had). Written from its callers in SolmeRen (ClassKpf,
// the "System Configurator" application of SolmeRenConfig.xml):
//   IEC61850Conf.exe "<station.kpf>" [B] [/L:culture] [/AutoUpdate]
// builds the station's SCD (the kpf's IEC61850Station/Path; its Header closed by </Header>, which
// SolmeRen's station checksum starts from) from the IEDs the kpf lists: each
// IED of its ICD (Path) under the kpf's IED name, with a connected access point holding the
// kpf's IP addresses; then marks the IEDs updated and reimported and the session shut down
// gracefully. Exit code 0 on success, 1 when the station cannot be read or written.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

static class IEC61850Conf
{
    static readonly XNamespace Kpf = "Siemens.Digsi.Syskon";
    static readonly XNamespace Scl = "http://www.iec.ch/61850/2003/SCL";

    static int Main(string[] args)
    {
        try
        {
            string kpfFile = args[0];
            XDocument kpf = XDocument.Load(kpfFile);
            XElement subNetwork = new XElement(Scl + "SubNetwork", new XAttribute("name", "Subnet1"), new XAttribute("type", "8-MMS"));
            XElement scl = new XElement(Scl + "SCL", new XElement(Scl + "Header", new XAttribute("id", "Station"), new XElement(Scl + "History")), new XElement(Scl + "Communication", subNetwork));
            foreach (XElement ied in kpf.Root.Elements(Kpf + "IED"))
            {
                string name = (string)ied.Element(Kpf + "Name");
                XElement icdIed = XDocument.Load((string)ied.Element(Kpf + "Path")).Root.Element(Scl + "IED");
                icdIed.SetAttributeValue("name", name);
                scl.Add(icdIed);
                XElement ip = ied.Element(Kpf + "IPInfo");
                subNetwork.Add(new XElement(Scl + "ConnectedAP", new XAttribute("iedName", name), new XAttribute("apName", "S1"),
                    new XElement(Scl + "Address",
                        new XElement(Scl + "P", new XAttribute("type", "IP"), (string)ip.Element(Kpf + "IPAddress")),
                        new XElement(Scl + "P", new XAttribute("type", "IP-SUBNET"), (string)ip.Element(Kpf + "SubnetMask")),
                        new XElement(Scl + "P", new XAttribute("type", "IP-GATEWAY"), (string)ip.Element(Kpf + "StandardGateway")))));
                ied.SetElementValue(Kpf + "NeedUpdate", "false");
                ied.SetElementValue(Kpf + "NeedReimport", "false");
            }
            string scdFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(kpfFile)), (string)kpf.Root.Element(Kpf + "IEC61850Station").Element(Kpf + "Path"));
            new XDocument(scl).Save(scdFile);
            kpf.Root.SetElementValue(Kpf + "GracefullyShutdown", "true");
            kpf.Save(kpfFile);
            Console.WriteLine("Station updated: {0} IED(s) written to {1}", subNetwork.Elements().Count(), scdFile);
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine("IEC61850Conf: " + ex.Message);
            return 1;
        }
    }
}
