// Stand-in for the host platform's cloud configuration of a system (its name and web application address).
using System.Xml.Serialization;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    [XmlRoot("SecurityCenterSaasConfiguration")]
    public class SecurityCenterSaasConfiguration
    {
        public string SystemName { get; set; }

        public string SaasWebAppUrl { get; set; }
    }
}
