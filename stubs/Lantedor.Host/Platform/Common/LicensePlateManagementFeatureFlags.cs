// Stand-in for the host platform's licence plate management feature flags. No flag service runs here: each flag
// reads as its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common
{
    public static class LicensePlateManagementFeatureFlags
    {
        public class MatcherRole : FeatureFlagCategory
        {
            public static MatcherRole Instance { get; } = new MatcherRole();

            [FeatureFlag("IsMatcherRoleEnabled")]
            public bool IsMatcherRoleEnabled => GetValue(nameof(IsMatcherRoleEnabled));
        }

        public class SharpBatchUpdater : FeatureFlagCategory
        {
            public static SharpBatchUpdater Instance { get; } = new SharpBatchUpdater();

            [FeatureFlag("IsSharpBatchUpdaterEnabled")]
            public bool IsSharpBatchUpdaterEnabled => GetValue(nameof(IsSharpBatchUpdaterEnabled));
        }

        public class IncludeMapAndExportPartialLprReport : FeatureFlagCategory
        {
            public static IncludeMapAndExportPartialLprReport Instance { get; } = new IncludeMapAndExportPartialLprReport();

            [FeatureFlag("IsIncludeMapAndExportPartialLprReportEnabled")]
            public bool IsIncludeMapAndExportPartialLprReportEnabled => GetValue(nameof(IsIncludeMapAndExportPartialLprReportEnabled));
        }
    }
}
