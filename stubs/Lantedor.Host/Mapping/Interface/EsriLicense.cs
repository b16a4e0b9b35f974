// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the ArcGIS licence data given to an Esri engine.
namespace Lantedor.Mapping.Interface
{
    public class EsriLicense
    {
        public string License { get; set; }

        public string ClientId { get; set; }

        public string LicenseCode { get; set; }

        public string LicenseParameters { get; set; }
    }
}
