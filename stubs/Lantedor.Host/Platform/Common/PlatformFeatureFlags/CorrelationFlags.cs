// Stand-in for the host platform's feature flag category CorrelationFlags. No flag service runs here: each flag reads as
// its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common.PlatformFeatureFlags
{
    public class CorrelationFlags : FeatureFlagCategory
    {
        [FeatureFlag("AutomationRulesConfiguration")]
        public bool AutomationRulesConfiguration => GetValue(nameof(AutomationRulesConfiguration));

        [FeatureFlag("CoincidenceReport")]
        public bool CoincidenceReport => GetValue(nameof(CoincidenceReport));

        [FeatureFlag("CorrelationAggregationWidget")]
        public bool CorrelationAggregationWidget => GetValue(nameof(CorrelationAggregationWidget));

        [FeatureFlag("CorrelationDefaultTextSearch")]
        public bool CorrelationDefaultTextSearch => GetValue(nameof(CorrelationDefaultTextSearch));

        [FeatureFlag("CorrelationMapSearch")]
        public bool CorrelationMapSearch => GetValue(nameof(CorrelationMapSearch));

        [FeatureFlag("CorrelationMapTimeline")]
        public bool CorrelationMapTimeline => GetValue(nameof(CorrelationMapTimeline));

        [FeatureFlag("CorrelationQrCode")]
        public bool CorrelationQrCode => GetValue(nameof(CorrelationQrCode));

        [FeatureFlag("CorrelationReport")]
        public bool CorrelationReport => GetValue(nameof(CorrelationReport));

        [FeatureFlag("CorrelationVideoTimelineAugmentation")]
        public bool CorrelationVideoTimelineAugmentation => GetValue(nameof(CorrelationVideoTimelineAugmentation));

        [FeatureFlag("IngestEventCustomAction")]
        public bool IngestEventCustomAction => GetValue(nameof(IngestEventCustomAction));

        [FeatureFlag("IngestFileCustomAction")]
        public bool IngestFileCustomAction => GetValue(nameof(IngestFileCustomAction));

        [FeatureFlag("IngestRestCustomAction")]
        public bool IngestRestCustomAction => GetValue(nameof(IngestRestCustomAction));

        [FeatureFlag("IngestionAddData")]
        public bool IngestionAddData => GetValue(nameof(IngestionAddData));
    }
}
