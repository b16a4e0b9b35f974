using System;

namespace TelroTo.Business.Model
{
    /// <summary>
    /// Asks the online update service for a refreshed Security Center licence of the same version.
    /// </summary>
    public class RefreshScLicenseRequest
    {
        public string SystemId { get; set; }
        public string ValidationKey { get; set; }
        public Version InstalledVersion { get; set; }
    }
}
