/*
 * Declares an internal factory that builds an event processor from a health report service and two
 * repositories.
 */
namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using Lantedor.AccessControl.Extensions.Talrorix;

    internal interface IEventProcessorFactory
    {
        EventProcessor Create(IHealthReportService healthReportService, IDeviceRepository deviceRepository, IDeviceDescriptorRepository descriptorRepository);
    }
}
