// Stand-in for the host platform's feature switches of the GeneralSettings file. No configuration file exists here:
// each switch reads as its default (off).
namespace Lantedor.Synergis.Configuration.Settings.Sections
{
    public class KrakenFeatureFlagsSection
    {
        public bool EnableDynamicUIForDynamicLicenses { get; set; }
    }
}
