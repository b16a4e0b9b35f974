// Stand-in for the host platform's feature flag category ManagedDevicesFlags. No flag service runs here: each flag reads as
// its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common.PlatformFeatureFlags
{
    public class ManagedDevicesFlags : FeatureFlagCategory
    {
        [FeatureFlag("ManagedDevices")]
        public bool ManagedDevices => GetValue(nameof(ManagedDevices));
    }
}
