// Stand-in for the host platform's feature flag category EventToActionFlags. No flag service runs here: each flag reads as
// its declared default (off).
using Lantedor.FeatureManagement;

namespace Lantedor.Platform.Common.PlatformUIFeatureFlags
{
    public class EventToActionFlags : FeatureFlagCategory
    {
        [FeatureFlag("SendEmailExternalRecipientsFlag")]
        public bool SendEmailExternalRecipientsFlag => GetValue(nameof(SendEmailExternalRecipientsFlag));
    }
}
