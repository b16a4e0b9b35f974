// Stand-in for the host platform's logging library: helpers for the "logger.Info?.Trace" style
// (imported with "using static"; no member of it is called in this tree).
namespace Lantedor.Diagnostics.Logging
{
    public static class EnabledLoggerExtensions
    {
    }
}
