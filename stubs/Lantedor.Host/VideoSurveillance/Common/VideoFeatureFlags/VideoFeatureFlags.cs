// Stand-in for the host platform's video feature flags. No flag service runs here: each flag reads as its declared
// default.
using Lantedor.FeatureManagement;

namespace Lantedor.VideoSurveillance.Common.VideoFeatureFlags
{
    public static class VideoFeatureFlags
    {
        public class ArchiverFlags : FeatureFlagCategory
        {
            public static ArchiverFlags Instance { get; } = new ArchiverFlags();

            [FeatureFlag("Warn when files are deleted before their retention time", DefaultValue = false)]
            public bool WarnWhenFilesDeletedBeforeRetentionTime => GetValue(nameof(WarnWhenFilesDeletedBeforeRetentionTime));
        }
    }
}
