using System.Xml;

namespace Fenlelio.ImportScd
{
    /// <summary>
    /// Imported IED definition from a System IED Configuration file 
    /// </summary>
    public class ImportedIcd
    {
        /// <summary>
        /// Every field is set only by the constructor or SetIpAddrress; there are no setters, so an
        /// instance is read-only once it has been built.
        /// </summary>
        private string _iedName;
        private string _templateName;
        private XmlDocument _icdXmlDocument;
        private bool _isThirdPartyIcd;
        private string _ipAddress;
        private string _ipGateway;
        private string _ipSubnet;

        /// <summary>
        /// The IED Name from the SCD File
        /// </summary>
        public string IedName
        {
            get
            {
                return _iedName;
            }
        }

        /// <summary>
        /// The IED template name
        /// </summary>
        public string TemplateName
        {
            get
            {
                return _templateName;
            }
        }

        /// <summary>
        /// True if the SCD was created in a third party tool
        /// </summary>
        public bool IsThirdPartyIcd
        {
            get
            {
                return _isThirdPartyIcd;
            }
        }

        /// <summary>
        /// XmlDocument of the Icd
        /// </summary>
        public XmlDocument IcdXmlDocument
        {
            get
            {
                return _icdXmlDocument;
            }
        }

        /// <summary>
        /// IP address for the device as defined in the System Configuration File
        /// </summary>
        public string IPAddress
        {
            get
            {
                return _ipAddress;
            }
        }

        /// <summary>
        /// IP Gateway for the device as defined in the System Configuration File
        /// </summary>
        public string IPGateway
        {
            get
            {
                return _ipGateway;
            }
        }

        /// <summary>
        /// IP Subnet for the device as defined in the System Configuration File
        /// </summary>
        public string IPSubnet
        {
            get
            {
                return _ipSubnet;
            }
        }

        /// <summary>
        /// Create an instance of an imported IED
        /// </summary>
        /// <param name="iedName">name of the IED</param>
        /// <param name="templateName">name of the template that was used to create the IED. Empty if none</param>
        /// <param name="isThirdParty">true if the template that the IED was based on was created in a third party tool</param>
        /// <param name="icdXmlDoc">The ICD file for the IED</param>
        public ImportedIcd(string iedName, string templateName, bool isThirdParty, XmlDocument icdXmlDoc)
        {
            // The values are stored exactly as given, with no null or format checks. A
            // templateName of string.Empty is how the importer marks an IED with no template.
            _iedName = iedName;
            _templateName = templateName;
            _isThirdPartyIcd = isThirdParty;
            // The document is stored by reference, so any later change to icdXmlDoc shows through
            // IcdXmlDocument.
            _icdXmlDocument = icdXmlDoc;
        }

        /// <summary>
        /// Set the IP address of the device
        /// </summary>
        /// <param name="ipAddress">Ip Address</param>
        /// <param name="subnet">IP subnet</param>
        /// <param name="gateway">IP gateway</param>
        public void SetIpAddrress(string ipAddress, string subnet, string gateway)
        {
            if (!string.IsNullOrEmpty(ipAddress))
            {
                _ipAddress = ipAddress;
            }

            // Subnet and gateway follow the same rule on their own, so one call can set any mix of
            // the three values.
            if (!string.IsNullOrEmpty(subnet))
            {
                _ipSubnet = subnet;
            }

            if (!string.IsNullOrEmpty(gateway))
            {
                _ipGateway = gateway;
            }
        }
    }
}
