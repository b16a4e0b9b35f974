// Stand-in for the host platform's feature flag category LicenseFlags. No flag service runs here: each flag reads as
// its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common.PlatformFeatureFlags
{
    public class LicenseFlags : FeatureFlagCategory
    {
        public static LicenseFlags Instance { get; } = new LicenseFlags();

        [FeatureFlag("GracePeriod")]
        public bool GracePeriod => GetValue(nameof(GracePeriod));
    }
}
