// Stand-in for the host platform's UI feature flag category MapFlags. No flag service runs here: each flag reads as
// its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common.PlatformUIFeatureFlags
{
    public class MapFlags : FeatureFlagCategory
    {
        [FeatureFlag("AlarmInstancesMapObjectProvider")]
        public bool AlarmInstancesMapObjectProvider => GetValue(nameof(AlarmInstancesMapObjectProvider));

        [FeatureFlag("ActionsMapObject")]
        public bool ActionsMapObject => GetValue(nameof(ActionsMapObject));

        [FeatureFlag("MapDesignerSearch")]
        public bool MapDesignerSearch => GetValue(nameof(MapDesignerSearch));

        [FeatureFlag("ScaleIndicator")]
        public bool ScaleIndicator => GetValue(nameof(ScaleIndicator));
    }
}
