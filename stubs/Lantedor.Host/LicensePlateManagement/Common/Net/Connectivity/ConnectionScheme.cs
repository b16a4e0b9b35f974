// Stand-in for the host platform's ways of reaching a licence plate reader unit (Lantedor.LicensePlateManagement.Common.Net.Connectivity.ConnectionScheme).
namespace Lantedor.LicensePlateManagement.Common.Net.Connectivity
{
    public enum ConnectionScheme
    {
        IP,
        Serial,
        Plaintext,
        Tls,
        Starttls,
        Ssh,
    }
}
