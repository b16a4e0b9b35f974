// Stand-in for the host platform's map engine library (Lantedor.Mapping.Interface): the server and credentials of a geocoder.
namespace Lantedor.Mapping.Interface
{
    public class GeocodingOptions
    {
        public string LicenseKey { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public bool UserAuthentication { get; set; }

        public string UrlAddress { get; set; }

        public EsriLicense EsriLicense { get; set; }
    }
}
