// Stand-in for the host platform's feature flag category AccessRightsFlags. No flag service runs here: each flag reads as
// its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common.PlatformFeatureFlags
{
    public class AccessRightsFlags : FeatureFlagCategory
    {
        public static AccessRightsFlags Instance { get; } = new AccessRightsFlags();

        [FeatureFlag("WorkstationBasedAccessRightsEnabled")]
        public bool WorkstationBasedAccessRightsEnabled => GetValue(nameof(WorkstationBasedAccessRightsEnabled));
    }
}
