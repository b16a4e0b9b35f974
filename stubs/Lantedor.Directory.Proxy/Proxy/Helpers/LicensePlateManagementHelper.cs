// Stand-in for the host platform's reader of a system's licence plate management settings: the LicensePlateManagement
// element of the system configuration, read as XML; default settings when there is none.
using System.IO;
using System.Xml.Serialization;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.XmlBusinessObject;

namespace Lantedor.Directory.Proxy.Helpers
{
    public static class LicensePlateManagementHelper
    {
        public static SystemConfigurationXml GetLicensePlateManagementSettings(this IBOSystemConfiguration systemConfiguration)
        {
            string xml = systemConfiguration?.GetSystemConfigElement(SystemConfigurationType.LicensePlateManagement);
            if (string.IsNullOrEmpty(xml))
                return new SystemConfigurationXml();

            using (var reader = new StringReader(xml))
            {
                return (SystemConfigurationXml)new XmlSerializer(typeof(SystemConfigurationXml)).Deserialize(reader);
            }
        }
    }
}
