/*
 * Upgrades the unit's own firmware from an uploaded package and maps the device's answer to a
 * FirmwareUpgradeResult. The filename is checked first against the current SMCDescriptor. When no
 * package stream is given, the work is handed instead to a downstream-controllers workflow built
 * by the injected factory. After a successful unit upgrade, DescriptorSource receives a copy of
 * the descriptor whose InterfaceUpdateRequired equals the upgradeDownstreamDevices argument, a
 * flag DownstreamFirmwareUpgradeWorfklow sets back to false.
 */
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Platform.Common.Define;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    class UnitFirmwareUpgradeWorkflow : IFirmwareUpgradeWorkflow
    {
        private ILogger Logger { get; }

        private Stream Package { get; }

        private string OriginalFilename { get; }

        /// <summary>
        /// Copied into InterfaceUpdateRequired after a successful unit upgrade; this class does not
        /// start a downstream upgrade because of it.
        /// </summary>
        private bool UpgradeDownstreamDevices { get; }

        private IFirmwareFilenameValidator FilenameValidator { get; }

        private IRequestSender RequestSender { get; }

        private DescriptorSource DescriptorSource { get; }

        private IDownstreamControllersFirmwareUpgradeWorkflowFactory DownstreamUpgradeWorkflowFactory { get; }

        public async Task<FirmwareUpgradeResult> RunAsync()
        {
            // Read once, before the awaited request. The same instance is later passed to
            // CompareExchange as the expected descriptor, together with its modified clone.
            SMCDescriptor descriptor = DescriptorSource.SMCDescriptor;

            bool isValid = FilenameValidator.IsValid(descriptor, OriginalFilename, out UpgradeErrorDetails errorMessage);

            if (!isValid)
            {
                return new FirmwareUpgradeResult
                {
                    Success = isValid,
                    ErrorMessage = errorMessage
                };
            }

            // A null package means only the downstream controllers are upgraded. This check comes
            // after validation, so the filename must still pass, and the delegated workflow's
            // result is returned unchanged.
            if (Package is null)
            {
                IFirmwareUpgradeWorkflow downstreamUpgradeWorkflow = DownstreamUpgradeWorkflowFactory.Create();

                return await downstreamUpgradeWorkflow.RunAsync();
            }

            Upgrade.FirmwareUpgradeResponse response = await RequestSender.SendRequestAndGetResponseAsync(Upgrade.Create(Package));

            if (response.IsSuccess)
            {
                SMCDescriptor expectedDescriptor = descriptor;
                SMCDescriptor upgradedDescriptor = expectedDescriptor.Clone() as SMCDescriptor;
                upgradedDescriptor.InterfaceUpdateRequired = UpgradeDownstreamDevices;
                DescriptorSource.CompareExchange(expectedDescriptor, upgradedDescriptor);

                return new FirmwareUpgradeResult
                {
                    Success = response.IsSuccess,
                    ErrorMessage = UpgradeErrorDetails.Undefined
                };
            }
            else
            {
                // The Result string is read only when the response's runtime type has a public
                // property named Result. Four known codes map to specific error details; any other
                // value, including null, falls through to ExtensionError.
                if (response.GetType().GetProperty(nameof(Upgrade.FirmwareUpgradeResponse.Result)) != null)
                {
                    switch (response.Result)
                    {
                        case "WindowsUpdateAlreadyInstalled":
                            return new FirmwareUpgradeResult
                            {
                                Success = response.IsSuccess,
                                ErrorMessage = UpgradeErrorDetails.AlreadyInstalled
                            };

                        case "OutOfDiskSpace":
                            return new FirmwareUpgradeResult
                            {
                                Success = response.IsSuccess,
                                ErrorMessage = UpgradeErrorDetails.NotEnoughDiskSpace
                            };

                        case "CannotDowngrade":
                            return new FirmwareUpgradeResult
                            {
                                Success = response.IsSuccess,
                                ErrorMessage = UpgradeErrorDetails.DowngradeNotSupported
                            };

                        case "InvalidFile":
                            return new FirmwareUpgradeResult
                            {
                                Success = response.IsSuccess,
                                ErrorMessage = UpgradeErrorDetails.InvalidPackage
                            };
                    }
                }

                return new FirmwareUpgradeResult
                {
                    Success = response.IsSuccess,
                    ErrorMessage = UpgradeErrorDetails.ExtensionError
                };
            }
        }

        /// <summary>
        /// A null package selects the downstream-only path in RunAsync. The descriptorProvider
        /// argument is stored as DescriptorSource, which is both read and updated by RunAsync.
        /// </summary>
        public UnitFirmwareUpgradeWorkflow(ILogger Logger, Stream package, string originalFilename, bool upgradeDownstreamDevices, IFirmwareFilenameValidator filenameValidator, IRequestSender RequestSender, DescriptorSource descriptorProvider, IDownstreamControllersFirmwareUpgradeWorkflowFactory DownstreamUpgradeWorkflowFactory)
        {
            this.Logger = Logger;
            this.Package = package;
            this.OriginalFilename = originalFilename;
            this.UpgradeDownstreamDevices = upgradeDownstreamDevices;
            this.FilenameValidator = filenameValidator;
            this.RequestSender = RequestSender;
            this.DescriptorSource = descriptorProvider;
            this.DownstreamUpgradeWorkflowFactory = DownstreamUpgradeWorkflowFactory;
        }
    }
}
