// Stand-in for the host platform's licence manager of the datastore proxy (the state of a licence on the server).
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.License;
using Lantedor.Synergis.Common.Interfaces.License;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface ILicenseManager
    {
        /// <summary>The server's status of that licence.</summary>
        Task<LicenseStatus> GetLicenseStatus(ITLicenseInfo licenseInfo);
    }
}
