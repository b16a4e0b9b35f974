// Stand-in for the host platform's Lantedor.LicensePlateManagement.Common.FeatureFlags.FeatureVersions (the lowest role
// version that serves each report feature). The host's numbers are not in the tree: each is the lowest version (0.0).
using System;

namespace Lantedor.LicensePlateManagement.Common.FeatureFlags
{
    public static class FeatureVersions
    {
        public static readonly Version AdvancedTimestampReadsReportMinimumVersion = new Version(0, 0);

        public static readonly Version AdvancedTimestampHitsReportMinimumVersion = new Version(0, 0);

        public static readonly Version EnhancedReportSearchMinimumVersion = new Version(0, 0);

        public static readonly Version DuplicateReadsReportMinimumVersion = new Version(0, 0);
    }
}
