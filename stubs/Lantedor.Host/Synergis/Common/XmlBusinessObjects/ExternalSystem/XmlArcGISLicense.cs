// Stand-in for the host's ArcGIS licence data of a map provider (Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem).
namespace Lantedor.Synergis.Common.XmlBusinessObjects.ExternalSystem
{
    public class XmlArcGISLicense
    {
        public string License { get; set; }

        public string ClientId { get; set; }

        public string LicenseCode { get; set; }

        public string LicenseParameters { get; set; }
    }
}
