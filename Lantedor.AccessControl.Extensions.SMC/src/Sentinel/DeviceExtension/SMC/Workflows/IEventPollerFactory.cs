namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    using System.Threading.Tasks;

    /// <summary>
    ///     A contract for creating a proxy to poll events from an SMC unit.
    ///     The created proxy will respond to poll events by downloading events from the SMC unit, and
    ///     pass the downloaded events to the provided bus, for subsequent routing to respective devices for
    ///     online processing.
    /// </summary>
    public interface IEventPollerFactory
    {
        /// <summary>
        ///     Creates a new polling proxy.
        /// </summary>
        Task<IEventPoller> CreateAsync();
    }
}
