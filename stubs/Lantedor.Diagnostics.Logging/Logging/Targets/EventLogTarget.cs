// Stand-in for the host platform's event-log target: its logger writes like every other logger of the stand-in.
namespace Lantedor.Diagnostics.Logging.Targets
{
    public static class EventLogTarget
    {
        public static ILogger Logger { get; } = GlobalLogManager.GetClassLogger(typeof(EventLogTarget));
    }
}
