// Stand-in for the host's map-management system configuration (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapManagement): the configured map providers.
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class XmlMapManagement
    {
        public List<XmlMapProviderConfiguration> MapProviders { get; set; } = new List<XmlMapProviderConfiguration>();

        /// <summary>Reads the configuration from its XML; a blank text gives a configuration with no provider.</summary>
        public static XmlMapManagement Deserialize(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return new XmlMapManagement();
            }

            using (var reader = new StringReader(xml))
            {
                return (XmlMapManagement)new XmlSerializer(typeof(XmlMapManagement)).Deserialize(reader);
            }
        }

        /// <summary>The map (or area holding it) opened by default; empty when none is set.</summary>
        public System.Guid DefaultMapId { get; set; }

        /// <summary>The map opened by default for the users of a role; empty when none is set.</summary>
        public System.Guid DefaultRoleMapId { get; set; }
    }
}
