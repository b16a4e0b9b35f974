// Stand-in for the generated WCF client of the maker's licence web service: calls the service at the given endpoint.
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Lantedor.Synergis.Windows.Controls.LantedorLicense
{
    public class SecurityCenterLicenseServiceClient : ClientBase<ISecurityCenterLicenseService>, ISecurityCenterLicenseService
    {
        public SecurityCenterLicenseServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public string GetLicense(string activationKey, string systemId, string password, string version)
            => Channel.GetLicense(activationKey, systemId, password, version);
    }
}
