// Stand-in for the host platform's reader of a system's cloud configuration: the SecurityCenterSaas element of the
// system configuration, read as XML; an empty configuration when there is none.
using System.IO;
using System.Xml.Serialization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem;

namespace Lantedor.Directory.Proxy.Helpers
{
    public static class SecurityCenterSaasConfigHelper
    {
        public static SecurityCenterSaasConfiguration GetSecurityCenterSaasConfig(IBOSystemConfiguration systemConfiguration)
        {
            string xml = systemConfiguration?.GetSystemConfigElement(SystemConfigurationType.SecurityCenterSaas);
            if (string.IsNullOrEmpty(xml))
                return new SecurityCenterSaasConfiguration();

            using (var reader = new StringReader(xml))
            {
                return (SecurityCenterSaasConfiguration)new XmlSerializer(typeof(SecurityCenterSaasConfiguration)).Deserialize(reader);
            }
        }
    }
}
