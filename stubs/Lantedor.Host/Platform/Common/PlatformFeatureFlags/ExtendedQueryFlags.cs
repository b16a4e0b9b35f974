// Stand-in for the host platform's feature flag category ExtendedQueryFlags. No flag service runs here: each flag reads as
// its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common.PlatformFeatureFlags
{
    public class ExtendedQueryFlags : FeatureFlagCategory
    {
        [FeatureFlag("HardwareInventoryExtendedQueryEnabled")]
        public bool HardwareInventoryExtendedQueryEnabled => GetValue(nameof(HardwareInventoryExtendedQueryEnabled));
    }
}
