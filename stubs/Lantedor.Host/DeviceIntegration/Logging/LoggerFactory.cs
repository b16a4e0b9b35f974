// Stand-in for the host platform's device-integration logger factory: gives each object a logger named after its
// type, writing through the platform's logging (Lantedor.Diagnostics.Logging).
namespace Lantedor.DeviceIntegration.Logging
{
    public static class LoggerFactory
    {
        public static ILogger CreateInstanceLogger(object owner) => new InstanceLogger(owner);

        private sealed class InstanceLogger : ILogger
        {
            public InstanceLogger(object owner)
            {
                Logger = Lantedor.Diagnostics.Logging.GlobalLogManager.GetClassLogger(owner.GetType());
            }

            public Lantedor.Diagnostics.Logging.ILogger Logger { get; }

            public void Dispose()
            {
            }
        }
    }
}
