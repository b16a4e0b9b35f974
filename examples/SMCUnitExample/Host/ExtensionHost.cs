// The access manager role's part for one SMC unit, as this example host plays it: it finds the plug-in by scanning the
// plug-in folder and loads it (its services registered in the host container), makes the unit's descriptor from the
// unit's configuration (address, account, pinned certificate), creates the extension through the container as the role
// does and connects it.
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo;

namespace SMCUnitExample.Host
{
    public sealed class ExtensionHost : RoleHost
    {
        public ExtensionHost(UnitConfiguration unit) : base(SmcExtensionType)
        {
            Descriptor = (SMCDescriptor)Activator.CreateInstance(Plugin.ExtensionDescriptorType);
            Descriptor.RequestBase = unit.RequestBase;
            Descriptor.Username = unit.Username ?? Descriptor.Username;
            Descriptor.Password = unit.Password ?? Descriptor.Password;
            Descriptor.CertificateID = unit.PinnedCertificate;

            Extension = (SMCExtension)CreateExtension(Plugin.GetTypeExtension(null), Descriptor, "eventsTarget", "SMCUnitExample");
        }

        /// <summary>The extension type of SMC units, as the role has it from the unit it enrols.</summary>
        public const byte SmcExtensionType = 8;

        public SMCDescriptor Descriptor { get; }
        public SMCExtension Extension { get; }

        /// <summary>Connects the extension to the unit its descriptor names, as an enrolment by the user.</summary>
        public Task<ExtensionConnectionResult> ConnectAsync(CancellationToken cancellationToken)
            => Extension.ConnectAsync(RoleGuid, IPAddress.Any, Progress, cancellationToken,
                new ExtensionConnectionParameters { Info = Extension.ConnectionInfo }, true, false, false);

        /// <summary>Enrols the connected unit in the host's directory (named after its serial number).</summary>
        public HostUnitEntity EnrolUnit()
        {
            var descriptor = (SMCDescriptor)Extension.DeviceExtensionDescriptor;
            var unit = new HostUnitEntity(descriptor.SerialNumber, Plugin.ExtensionType, descriptor.Username, descriptor.IPAddress);
            Datastore.Add(unit);
            return unit;
        }

        /// <summary>Runs an offline synchronisation of the unit, as the role does when the extension asks for one.</summary>
        public Task<SuccessfulOfflineSynchronizationResult> SynchronizeAsync(HostUnitEntity unit, OfflineSynchronizationOperationType type, CancellationToken cancellationToken)
            => Extension.OfflineSynchronizationAsync(Guid.NewGuid(), Datastore,
                new OfflineSynchronizationInfo(new OfflineSynchronizationInfoCollection { new SynchronizationRequest(type) }, unit.EntityGuid),
                keepAlive => { }, cancellationToken);

        public override void Dispose()
        {
            Extension.Dispose();
            base.Dispose();
        }
    }
}
