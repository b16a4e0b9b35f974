// Stand-in for the host platform's feature flag category UnifiedRulesFlags. No flag service runs here: each flag reads as
// its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common.PlatformUIFeatureFlags
{
    public class UnifiedRulesFlags : FeatureFlagCategory
    {
        [FeatureFlag("UnifiedRules")]
        public bool UnifiedRules => GetValue(nameof(UnifiedRules));
    }
}
