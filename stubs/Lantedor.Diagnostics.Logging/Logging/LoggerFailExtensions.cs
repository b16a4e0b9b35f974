// Stand-in for the host platform's logging helper that reports a failure that should never happen (logged as an error).
namespace Lantedor.Diagnostics.Logging
{
    public static class LoggerFailExtensions
    {
        public static void Fail(this ILogger logger, string message)
        {
            logger.TraceError("Failure: " + message);
        }
    }
}
