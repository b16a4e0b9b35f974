/*
 * Asks the device to upgrade the downstream controllers already attached and reports the outcome
 * as a FirmwareUpgradeResult. The request goes through the injected IRequestSender. Whatever
 * happens, DescriptorSource afterwards receives a copy of its current SMCDescriptor with
 * InterfaceUpdateRequired cleared.
 */
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Common.Define;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using System;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    class DownstreamFirmwareUpgradeWorfklow : IFirmwareUpgradeWorkflow
    {
        private ILogger Logger { get; }

        private IRequestSender RequestSender { get; }

        private DescriptorSource DescriptorSource { get; }

        public DownstreamFirmwareUpgradeWorfklow(ILogger logger, IRequestSender requestSender, DescriptorSource descriptorSource)
        {
            Logger = logger;
            RequestSender = requestSender;
            DescriptorSource = descriptorSource;
        }

        public async Task<FirmwareUpgradeResult> RunAsync()
        {
            Logger.Info?.Trace("Upgrading present downstream controllers.");

            try
            {
                // The response is discarded, so only an exception thrown by the send turns the run
                // into a failure.
                await RequestSender.SendRequestAndGetResponseAsync(Upgrade.CreateDownstreamControllersUpgrade());

                Logger.Info?.Trace("Finished upgrading present downstream controllers.");
            }
            catch (Exception)
            {
                // Any exception type is caught here and only a fixed message is logged; the caller
                // gets Success false with UpgradeErrorDetails.Undefined.
                Logger.Error?.Trace("Failed to perform downstream Controllers upgrade.");

                return new FirmwareUpgradeResult
                {
                    Success = false,
                    ErrorMessage = UpgradeErrorDetails.Undefined
                };
            }
            finally
            {
                // This runs on both the success and the failure path, so the flag set by
                // UnitFirmwareUpgradeWorkflow is reset even when the downstream request throws.
                // The descriptor is cloned and handed over together with the instance it was read
                // from, not edited in place.
                var descriptor = DescriptorSource.SMCDescriptor;
                var clone = descriptor.Clone() as SMCDescriptor;
                clone.InterfaceUpdateRequired = false;
                DescriptorSource.CompareExchange(descriptor, clone);
            }

            return new FirmwareUpgradeResult
            {
                Success = true,
                ErrorMessage = UpgradeErrorDetails.Undefined
            };
        }
    }
}
