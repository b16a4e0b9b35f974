// Stand-in for the host platform's UI feature flag category ReportFlags. No flag service runs here: each flag reads as
// its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common.PlatformUIFeatureFlags
{
    public class ReportFlags : FeatureFlagCategory
    {
        [FeatureFlag("SupervisedExports")]
        public bool SupervisedExports => GetValue(nameof(SupervisedExports));
    }
}
