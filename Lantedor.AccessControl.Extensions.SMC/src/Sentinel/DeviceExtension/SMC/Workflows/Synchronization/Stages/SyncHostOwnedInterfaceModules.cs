/*
 * Configures host-owned interface modules on the unit as one synchronization stage. TryCreate
 * requires two things at once: the unit descriptor must support the PeripheralHardwareUI
 * capability, and the synchronization type must include host-owned interface-module configuration.
 * If either fails, a no-op Skip is returned instead. RunAsync reads the modules from the scanner
 * at run time and sends them all in one ConfigureAllInterfaceModules request.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.Descriptors;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC.Utils;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages
{
    public class SyncHostOwnedInterfaceModules : IStage
    {
        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Avoid breaking change")]
        ILogger logger { get; }

        [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Avoid breaking change")]
        IInterfaceModuleScanner interfaceModuleScanner { get; }

        public static IStage TryCreate(
            SMCDescriptor unitDescriptor,
            IOfflineSynchronizationInfo oInfo,
            ILogger logger,
            IInterfaceModuleScanner interfaceModuleScanner)
        {           
            return Skip.WrapIfNot(unitDescriptor.IsSupported(SMCCapabilities.PeripheralHardwareUI) && oInfo.SynchronizationType.HasAtLeastOneFlag(Lantedor.Synergis.Common.Enumerations.OfflineSynchronizationOperationType.ConfigureHostOwnedInterfaceModules), new SyncHostOwnedInterfaceModules(logger, interfaceModuleScanner));
        }

        SyncHostOwnedInterfaceModules(ILogger logger, IInterfaceModuleScanner interfaceModuleScanner)
        {
            this.interfaceModuleScanner = interfaceModuleScanner;
            this.logger = logger;
        }

        public SynchronizationStage Id => SynchronizationStage.HostOwnedInterfaceModules;

        public async Task RunAsync(SyncContext sync, IRequestSender requestSender, CancellationToken cancel, Action<TimeSpan> keepalive)
        {
            // The modules are read when the stage runs, not when it is created.
            var interfaceModules = interfaceModuleScanner.GetInterfaceModules();

            logger.Debug?.Trace("Abto synchronize {0} interface modules", interfaceModules.Count);

            // No emptiness check comes before this, so the request carries whatever the scanner
            // returned, including an empty collection. The success trace is written only after the
            // unit's reply has been awaited.
            await requestSender.SendRequestAndWaitAsync(ConfigureAllInterfaceModules.Create(interfaceModules), cancel);

            logger.Debug?.Trace("Interface modules synchronization has succeeded");
        }
    }
}
