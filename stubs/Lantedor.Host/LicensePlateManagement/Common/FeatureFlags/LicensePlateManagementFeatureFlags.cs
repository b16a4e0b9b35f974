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

        public class EnhancedSearchReports : FeatureFlagCategory
        {
            public static EnhancedSearchReports Instance { get; } = new EnhancedSearchReports();

            [FeatureFlag("IsEnhancedSearchReportsEnabled")]
            public bool IsEnhancedSearchReportsEnabled => GetValue(nameof(IsEnhancedSearchReportsEnabled));
        }

        public class EnhancedSharpAnalyticsInReports : FeatureFlagCategory
        {
            public static EnhancedSharpAnalyticsInReports Instance { get; } = new EnhancedSharpAnalyticsInReports();

            [FeatureFlag("EnhancedSharpAnalyticsInReportsEnabled")]
            public static bool EnhancedSharpAnalyticsInReportsEnabled => Instance.GetValue(nameof(EnhancedSharpAnalyticsInReportsEnabled));
        }

        public class RecurrenceDatesFilterInHitsReports : FeatureFlagCategory
        {
            public static RecurrenceDatesFilterInHitsReports Instance { get; } = new RecurrenceDatesFilterInHitsReports();

            [FeatureFlag("RecurrenceDatesFilterInHitsReportsEnabled")]
            public bool RecurrenceDatesFilterInHitsReportsEnabled => GetValue(nameof(RecurrenceDatesFilterInHitsReportsEnabled));
        }

        public class RecurrenceDatesFilterInReports : FeatureFlagCategory
        {
            public static RecurrenceDatesFilterInReports Instance { get; } = new RecurrenceDatesFilterInReports();

            [FeatureFlag("RecurrenceDatesFilterInReportsEnabled")]
            public bool RecurrenceDatesFilterInReportsEnabled => GetValue(nameof(RecurrenceDatesFilterInReportsEnabled));
        }

        public class ReadsHitsPolygonSearch : FeatureFlagCategory
        {
            public static ReadsHitsPolygonSearch Instance { get; } = new ReadsHitsPolygonSearch();

            [FeatureFlag("IsPolygonSearchEnabled")]
            public bool IsPolygonSearchEnabled => GetValue(nameof(IsPolygonSearchEnabled));
        }

        public class IncludeMapAndExportPartialLprReport : FeatureFlagCategory
        {
            public static IncludeMapAndExportPartialLprReport Instance { get; } = new IncludeMapAndExportPartialLprReport();

            [FeatureFlag("IsIncludeMapAndExportPartialLprReportEnabled")]
            public bool IsIncludeMapAndExportPartialLprReportEnabled => GetValue(nameof(IsIncludeMapAndExportPartialLprReportEnabled));
        }

        public class LprUnitNotificationOfOfflineStatus : FeatureFlagCategory
        {
            public static LprUnitNotificationOfOfflineStatus Instance { get; } = new LprUnitNotificationOfOfflineStatus();

            [FeatureFlag("IsLprUnitNotificationOfOfflineStatusEnabled")]
            public bool IsLprUnitNotificationOfOfflineStatusEnabled => GetValue(nameof(IsLprUnitNotificationOfOfflineStatusEnabled));
        }
    }
}
