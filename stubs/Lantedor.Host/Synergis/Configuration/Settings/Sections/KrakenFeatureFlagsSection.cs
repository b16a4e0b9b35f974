// Stand-in for the host configuration's feature-flag section (GeneralSettings): no configuration file exists here, so every flag is off.
namespace Lantedor.Synergis.Configuration.Settings.Sections
{
    public class KrakenFeatureFlagsSection
    {
        public bool EnableFutureDateReportFilter { get; set; }
        public bool EnableDynamicUIForDynamicLicenses { get; set; }
    }
}
