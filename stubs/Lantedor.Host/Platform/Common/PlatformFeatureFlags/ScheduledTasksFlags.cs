// Stand-in for the host platform's feature flag category ScheduledTasksFlags. No flag service runs here: each flag reads as
// its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common.PlatformFeatureFlags
{
    public class ScheduledTasksFlags : FeatureFlagCategory
    {
        public static ScheduledTasksFlags Instance { get; } = new ScheduledTasksFlags();

        [FeatureFlag("MonthlyAndYearlyScheduledTasks")]
        public bool MonthlyAndYearlyScheduledTasks => GetValue(nameof(MonthlyAndYearlyScheduledTasks));
    }
}
