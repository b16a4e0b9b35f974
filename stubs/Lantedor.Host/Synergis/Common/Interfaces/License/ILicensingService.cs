// Stand-in for the host platform's workspace service that reads, stores and fetches the system's licence. Only the contract: no implementation here, so a caller that asks the workspace for it gets none and nothing is licensed (Lantedor.Synergis.Common.Interfaces.License.ILicensingService).
using System;

namespace Lantedor.Synergis.Common.Interfaces.License
{
    public interface ILicensingService
    {
        /// <summary>The key the technical support validates an access code against.</summary>
        string GetTechnicalSupportValidationKey();
    
        IAsyncResult BeginGetLicenseFromLantedor(string systemId, string password, AsyncCallback callback, object state);
    
        /// <summary>The licence file received, or null.</summary>
        string EndGetLicenseFromLantedor(IAsyncResult result);
    
        /// <summary>Whether the licence file was stored.</summary>
        bool SetLicenseToDisk(string fileBinary);

        /// <summary>Reads a technical support validation key.</summary>
        void DecryptTechnicalSupportValidationKey(string key, out string systemId, out DateTime expiration, out bool isValid);

        /// <summary>Whether a licence was read from the disk (false when none is there).</summary>
        bool GetLicenseFromDisk(out Lantedor.Sentinel.Common.Interfaces.License.ITLicenseInfo licenseInfo);

        /// <summary>Starts asking the licence server for the system's maintenance agreement of that licence.</summary>
        IAsyncResult BeginGetSystemSma(Lantedor.Sentinel.Common.Interfaces.License.ITLicenseInfo licenseInfo, AsyncCallback callback, object state);

        /// <summary>The maintenance agreement received, or null.</summary>
        ISma EndGetSystemSma(IAsyncResult result);
    }
}
