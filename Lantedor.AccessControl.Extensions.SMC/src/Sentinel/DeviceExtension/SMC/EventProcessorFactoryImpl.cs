/*
 * Holds the dependencies that stay the same from one processor to the next and builds an
 * EventProcessor by adding the health report service, device repository and descriptor repository
 * passed to each Create call. Every processor it creates receives the same InflightBatches
 * instance. An acknowledgement delivered through any of them therefore completes a listener
 * registered by another.
 */
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    internal class EventProcessorFactoryImpl : IEventProcessorFactory
    {
        private ILogger Logger { get; }

        private IOutPortOfExtensionEvents EventTarget { get; }

        private IDisconnector Disconnector { get; }

        private DescriptorSource DescriptorSource { get; }

        private ITalrorixConfigurationProvider TalrorixConfigurationProvider { get; }

        private IHwModelReloadControl HwModelReloadControl { get; }

        /// <summary>
        /// This one instance is handed to every created processor, so the map of batch listeners
        /// outlives any single processor.
        /// </summary>
        private EventProcessor.InflightBatches InFlightBatches { get; }

        public EventProcessorFactoryImpl(ILogger Logger, IOutPortOfExtensionEvents EventTarget, IDisconnector Disconnector, DescriptorSource DescriptorSource, ITalrorixConfigurationProvider TalrorixConfigurationProvider, IHwModelReloadControl HwModelReloadControl, EventProcessor.InflightBatches inflightBatches)
        {
            this.Logger = Logger;
            this.EventTarget = EventTarget;
            this.Disconnector = Disconnector;
            this.DescriptorSource = DescriptorSource;
            this.TalrorixConfigurationProvider = TalrorixConfigurationProvider;
            this.HwModelReloadControl = HwModelReloadControl;
            InFlightBatches = inflightBatches;
        }

        /// <inheritdoc />
        public EventProcessor Create(
            IHealthReportService healthReportService,
            IDeviceRepository deviceRepository,
            IDeviceDescriptorRepository descriptorRepository)
        {
            // Each call builds a new processor. Its firmware version is parsed again from
            // DescriptorSource, so a later descriptor change is seen only by processors created
            // afterwards.
            return new EventProcessor(EventTarget,
                                      Logger,
                                      Disconnector,
                                      DescriptorSource,
                                      descriptorRepository,
                                      deviceRepository,
                                      healthReportService,
                                      HwModelReloadControl,
                                      TalrorixConfigurationProvider,
                                      InFlightBatches);
        }
    }
}
