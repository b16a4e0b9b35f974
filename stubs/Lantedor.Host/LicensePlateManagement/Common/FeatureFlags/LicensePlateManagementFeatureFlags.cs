// Stand-in for the host platform's licence plate management feature flags (Lantedor.LicensePlateManagement.Common.FeatureFlags).
// No flag service runs here: each flag reads as its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.LicensePlateManagement.Common.FeatureFlags
{
    public static class LicensePlateManagementFeatureFlags
    {
        public class RecommendedFirmwareUpgrade : FeatureFlagCategory
        {
            public static RecommendedFirmwareUpgrade Instance { get; } = new RecommendedFirmwareUpgrade();

            [FeatureFlag("IsRecommendedFirmwareUpgradeEnabled")]
            public bool IsRecommendedFirmwareUpgradeEnabled => GetValue(nameof(IsRecommendedFirmwareUpgradeEnabled));
        }
    }
}
