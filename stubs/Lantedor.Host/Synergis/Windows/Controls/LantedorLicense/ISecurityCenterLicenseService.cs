// Stand-in for the service contract of the maker's licence web service (the generated service reference).
using System.ServiceModel;

namespace Lantedor.Synergis.Windows.Controls.LantedorLicense
{
    [ServiceContract]
    public interface ISecurityCenterLicenseService
    {
        /// <summary>The licence of a system, from its activation key, system id, password and version (each encrypted by the caller).</summary>
        [OperationContract]
        string GetLicense(string activationKey, string systemId, string password, string version);
    }
}
