// Stand-in for the host's configuration of one map provider (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem.XmlMapProviderConfiguration).
using System;
using Lantedor.Platform.Windows.Controls.Maps;

namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class XmlMapProviderConfiguration
    {
        public Guid ProviderId { get; set; }

        public MappingType MappingType { get; set; }

        public string Name { get; set; }

        public string LicenseKey { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool UseAuthentication { get; set; }

        public bool IsDefault { get; set; }

        public string GeocodingUri { get; set; }

        public XmlArcGISLicense ArcGISLicense { get; set; }

        /// <summary>The map servers of the provider (Esri).</summary>
        public System.Collections.Generic.List<XmlMapServer> MapServers { get; set; } = new System.Collections.Generic.List<XmlMapServer>();
    }
}
