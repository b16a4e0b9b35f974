// Stand-in for the host's reporting application settings. No configuration file exists here: each setting keeps its
// default until a caller sets it.
namespace Lantedor.Synergis.Configuration.ApplicationSettings.Reporting
{
    public static class Settings
    {
        /// <summary>How many systems a report may cover before the user is warned.</summary>
        public static int MaxSystemsWarning { get; set; } = 100;

        /// <summary>Whether a criteria summary names each entity; unset, it does.</summary>
        public static bool? ExpandEntitiesInSummary { get; set; }

        /// <summary>How long a criteria summary may grow before it is trimmed; unset or not positive, it is not.</summary>
        public static int? SummaryLengthCutOff { get; set; }

        /// <summary>How many rows are converted at a time for printing or export (0: all at once).</summary>
        public static int ConversionBuffer { get; set; }

        /// <summary>Whether reports show full-size images instead of thumbnails; unset, they do not.</summary>
        public static bool FullSizeReportImages { get; set; }
    }
}
