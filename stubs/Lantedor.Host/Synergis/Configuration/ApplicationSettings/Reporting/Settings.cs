// Stand-in for the host's reporting application settings. No configuration file exists here: each setting keeps its
// default until a caller sets it.
namespace Lantedor.Synergis.Configuration.ApplicationSettings.Reporting
{
    public static class Settings
    {
        /// <summary>How many systems a report may cover before the user is warned.</summary>
        public static int MaxSystemsWarning { get; set; } = 100;
    }
}
