// The access manager role's part for one SMC unit, as this example host plays it: it finds the plug-in by scanning the
// plug-in folder and loads it (its services registered in the host container), makes the unit's descriptor from the
// unit's configuration (address, account, pinned certificate), creates the extension through the container as the role
// does and connects it.
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Tools;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo;
using Unity;
using Unity.Resolution;

namespace SMCUnitExample.Host
{
    public sealed class ExtensionHost : IDisposable
    {
        public ExtensionHost(UnitConfiguration unit)
        {
            Plugin = PluginScan.Find(SmcExtensionType);
            Plugin.HostlifetimeNotifications.OnHostLoad(Container);
            var pool = new HostThreadPool();
            Container.RegisterInstance<IThreadPool>(pool);
            Container.RegisterInstance<IThreadPool>("ProxyInteractionThreadPool", pool);
            Container.RegisterInstance("RoleGuid", RoleGuid);
            Datastore = new HostDatastore(RoleGuid);
            DataModel = new HostDataModel(Datastore);
            Datastore.Add(new HostRoleEntity(RoleGuid, "Access manager", Guid.NewGuid()));

            Descriptor = (SMCDescriptor)Activator.CreateInstance(Plugin.ExtensionDescriptorType);
            Descriptor.RequestBase = unit.RequestBase;
            Descriptor.Username = unit.Username ?? Descriptor.Username;
            Descriptor.Password = unit.Password ?? Descriptor.Password;
            Descriptor.CertificateID = unit.PinnedCertificate;

            Extension = (SMCExtension)Container.Resolve(Plugin.GetTypeExtension(null),
                new ParameterOverride("proxy", Datastore),
                new ParameterOverride("dataModel", DataModel),
                new ParameterOverride("oDescriptor", Descriptor),
                new ParameterOverride("eventsTarget", Events),
                new ParameterOverride("creationSource", "SMCUnitExample"));
        }

        /// <summary>The extension type of SMC units, as the role has it from the unit it enrols.</summary>
        public const byte SmcExtensionType = 8;

        public IDeviceExtensionPluginDescriptor Plugin { get; }
        public IUnityContainer Container { get; } = new UnityContainer();
        public Guid RoleGuid { get; } = Guid.NewGuid();
        public HostDatastore Datastore { get; }
        public HostDataModel DataModel { get; }
        public HostEventPort Events { get; } = new HostEventPort();
        public HostProgressReport Progress { get; } = new HostProgressReport();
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

        public void Dispose()
        {
            Extension.Dispose();
            Container.Dispose();
        }
    }
}
