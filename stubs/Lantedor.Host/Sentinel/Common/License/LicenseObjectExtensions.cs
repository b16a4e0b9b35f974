// Stand-in for the host platform's bridge from a licence object to the older licence information interface.
using System;
using Lantedor.Sentinel.Common.Interfaces.License;

namespace Lantedor.Sentinel.Common.License
{
    public static class LicenseObjectExtensions
    {
        /// <summary>The licence as the older licence information: the object itself when it offers that view.</summary>
        public static ITLicenseInfo AsLegacyLicense(this ILicenseObject license)
        {
            if (license == null)
                throw new ArgumentNullException(nameof(license));
            return license as ITLicenseInfo ?? throw new NotSupportedException("This licence object has no legacy licence information.");
        }
    }
}
