#region Using directives

using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.Diagnostics.Logging.Core;

#endregion

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Extensions methods to log feature-specific diagnostic on an instance.
    /// </summary>
    public static class FeatureLoggerExtensions
    {
        /// <summary>
        /// Logs debugging information.
        /// </summary>
        /// <param name="featureLogger">Extended logger configured for a feature (e.g. Log.Streaming.Perf)</param>
        /// <param name="instanceLogger">Logger Instance Name</param>
        /// <returns>Optional entry builder for the log</returns>
        public static EnabledLogger? ForDebug(this ILogger featureLogger, ILogger instanceLogger)
        {
            return ForInstance(featureLogger, instanceLogger, LogSeverity.Debug);
        }

        /// <summary>
        /// Logs a warning.
        /// </summary>
        /// <param name="featureLogger">Extended logger configured for a feature (e.g. Log.Streaming.Perf)</param>
        /// <param name="instanceLogger">Logger Instance Name</param>
        /// <returns>Optional entry builder for the log</returns>
        public static EnabledLogger? ForWarning(this ILogger featureLogger, ILogger instanceLogger)
        {
            return ForInstance(featureLogger, instanceLogger, LogSeverity.Warning);
        }

        /// <summary>
        /// Log an error.
        /// </summary>
        /// <param name="featureLogger">Extended logger configured for a feature (e.g. Log.Streaming.Perf)</param>
        /// <param name="instanceLogger">Logger Instance Name</param>
        /// <returns>Optional entry builder for the log</returns>
        public static EnabledLogger? ForError(this ILogger featureLogger, ILogger instanceLogger)
        {
            return ForInstance(featureLogger, instanceLogger, LogSeverity.Error);
        }

        /// <summary>
        /// Logs a fatal error.
        /// </summary>
        /// <param name="featureLogger">Extended logger configured for a feature (e.g. Log.Streaming.Perf)</param>
        /// <param name="instanceLogger">Logger Instance Name</param>
        /// <returns>Optional entry builder for the log</returns>
        public static EnabledLogger? ForFatal(this ILogger featureLogger, ILogger instanceLogger)
        {
            return ForInstance(featureLogger, instanceLogger, LogSeverity.Fatal);
        }

        /// <summary>
        /// Logs some information.
        /// </summary>
        /// <param name="featureLogger">Extended logger configured for a feature (e.g. Log.Streaming.Perf)</param>
        /// <param name="instanceLogger">Logger Instance Name</param>
        /// <returns>Optional entry builder for the log</returns>
        public static EnabledLogger? ForInfo(this ILogger featureLogger, ILogger instanceLogger)
        {
            return ForInstance(featureLogger, instanceLogger, LogSeverity.Info);
        }

        /// <summary>
        /// Logs perforance information.
        /// </summary>
        /// <param name="featureLogger">Extended logger configured for a feature (e.g. Log.Streaming.Perf)</param>
        /// <param name="instanceLogger">Logger Instance Name</param>
        /// <returns>Optional entry builder for the log</returns>
        public static EnabledLogger? ForPerf(this ILogger featureLogger, ILogger instanceLogger)
        {
            return ForInstance(featureLogger, instanceLogger, LogSeverity.Performance);
        }

        /// <summary>
        /// Logs a feature-specific diagnostics from a given instance logger.
        /// </summary>
        /// <param name="featureLogger">Feature-specific logger that will hold the diagnostics.</param>
        /// <param name="instanceLogger">The instance-specific logger that caused the diagnostics.</param>
        /// <param name="severity">The severity of the message.</param>
        /// <returns>An entry builder if the message is enabled for the instanceLogger or the featureLogger, otherwise, null.</returns>
        public static EnabledLogger? ForInstance(this ILogger featureLogger, ILogger instanceLogger,
            LogSeverity severity)
        {
            // The instance logger takes priority: if it enables this severity, its own entry
            // builder is returned and the feature logger is not used.
            EnabledLogger? el = instanceLogger?.FromLogSeverity(severity);
            if (el != null) return el;

            // Reached when the instance logger is null or has this severity disabled; the feature
            // logger then decides.
            if (!featureLogger.IsSeverityEnabled(severity))
            {
                return null;
            }

            // The entry goes to the feature logger, tagged with the instance's short name, or a
            // null name when no instance logger was given.
            return new EnabledLogger(featureLogger, severity, instanceLogger != null ? instanceLogger.ShortName() : default(string));
        }

        /// <summary>
        /// Converts a full logger name to a short name by returning only the part after the last '.'.
        /// E.g.: the short name of "Media.Common.Video.VideoDecodingContext" is "VideoDecodingContext".
        /// </summary>
        public static string ShortName(this ILogger logger)
        {
            var name = logger.FullName;
            // Anything after a '#' is kept in the result, because the search for the last dot
            // stops at the '#'.
            var sharpIndex = name.IndexOf('#');
            // Without a '#', the search starts at the last character, so the whole name is scanned
            // backwards.
            var endIndex = (sharpIndex == -1) ? name.Length - 1 : sharpIndex;
            // The start index is also used as the count, so the search covers positions 0 to
            // endIndex. For "A.B#1", endIndex is 3, the dot is at 1, and the result is "B#1".
            var lastIndexOfDot = name.LastIndexOf('.', endIndex, endIndex);
            // When there is no dot, the full name is returned.
            return name.Substring(lastIndexOfDot < 0 ? 0 : lastIndexOfDot + 1);
        }
    }
}
