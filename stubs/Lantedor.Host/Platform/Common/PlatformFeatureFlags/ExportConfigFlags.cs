// Stand-in for the host platform's feature flag category ExportConfigFlags. No flag service runs here: each flag reads as
// its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common.PlatformFeatureFlags
{
    public class ExportConfigFlags : FeatureFlagCategory
    {
        [FeatureFlag("ExportConfig")]
        public bool ExportConfig => GetValue(nameof(ExportConfig));
    }
}
