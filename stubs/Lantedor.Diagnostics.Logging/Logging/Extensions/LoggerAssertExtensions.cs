// Stand-in for the host platform's logging helpers: an assertion that logs an error when it fails.
namespace Lantedor.Diagnostics.Logging.Extensions
{
    public static class LoggerAssertExtensions
    {
        /// <summary>Logs <paramref name="message"/> as an error when <paramref name="condition"/> is false.</summary>
        public static void Assert(this ILogger logger, bool condition, string message)
        {
            if (!condition)
                logger.TraceError("Assertion failed: " + message);
        }
    }
}
