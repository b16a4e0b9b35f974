using System;
using Sentry;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Sends errors, warnings and breadcrumbs to Sentry. Nothing is sent until Init is given a DSN
    /// (the SENTRY_DSN setting); before that every call is a no-op of the Sentry SDK.
    /// </summary>
    public static class SentryReport
    {
        public static void Init()
        {
            string dsn = Environment.GetEnvironmentVariable("SENTRY_DSN");
            if (!string.IsNullOrEmpty(dsn))
                SentrySdk.Init(o => o.Dsn = dsn);
        }

        public static void Error(string message, Exception exception)
        {
            if (exception != null)
                SentrySdk.CaptureException(exception);
            else
                SentrySdk.CaptureMessage(message, SentryLevel.Error);
        }

        public static void Warn(string message, Exception exception) =>
            SentrySdk.CaptureMessage(exception == null ? message : $"{message}: {exception.Message}", SentryLevel.Warning);

        public static void Crumb(string message, string category = null, string level = "info") =>
            SentrySdk.AddBreadcrumb(message, category, level: ToBreadcrumbLevel(level));

        public static void Capture(Exception exception) => SentrySdk.CaptureException(exception);

        private static BreadcrumbLevel ToBreadcrumbLevel(string level)
        {
            switch ((level ?? "").ToLowerInvariant())
            {
                case "debug": return BreadcrumbLevel.Debug;
                case "warning": return BreadcrumbLevel.Warning;
                case "error": return BreadcrumbLevel.Error;
                default: return BreadcrumbLevel.Info;
            }
        }
    }
}
