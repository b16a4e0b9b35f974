/*
 * Declares an internal factory that builds the workflow for establishing a connection to a unit,
 * configured by a local bound address, an extension descriptor, a progress reporter and connection
 * parameters.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Net;
    using System.Threading;

    using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
    using static Lantedor.Sentinel.DeviceExtension.SMC.Workflows.EstablishConnection;

    /// <summary>
    ///     Creates <see cref="EstablishConnectionWorkflowImplementation"/> instances.
    /// </summary>
    interface IConnectWorkflowFactory
    {
        /// <summary>
        /// Creation is synchronous, and the token is passed in at creation. The three trailing
        /// flags select manual enrollment, a start from auto-discovery, and whether takeover is
        /// allowed.
        /// </summary>
        EstablishConnectionWorkflowImplementation Create(
            IPAddress localBoundAddress,
            IDeviceExtensionDescriptor extensionDescriptor,
            ICreationProgressReport progressReport, 
            CancellationToken cancellationToken,
            ExtensionConnectionParameters parameters,
            bool isManualEnrollment,
            bool autoDiscoveryInitiated,
            bool allowTakeover);
    }
}
