// The access manager role as the example hosts play it for one plug-in: the plug-in found by scanning the plug-in folder
// and loaded (its services registered in the host container with the role's worker pools and Guid), and the role's
// in-memory directory (the role on one server), data model, event port and enrolment progress.
using System;
using Lantedor.AccessControl.Tools;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Unity;
using Unity.Resolution;

namespace SMCUnitExample.Host
{
    public abstract class RoleHost : IDisposable
    {
        protected RoleHost(byte extensionType)
        {
            Plugin = PluginScan.Find(extensionType);
            Plugin.HostlifetimeNotifications.OnHostLoad(Container);
            var pool = new HostThreadPool();
            Container.RegisterInstance<IThreadPool>(pool);
            Container.RegisterInstance<IThreadPool>("ProxyInteractionThreadPool", pool);
            Container.RegisterInstance("RoleGuid", RoleGuid);
            Datastore = new HostDatastore(RoleGuid);
            DataModel = new HostDataModel(Datastore);
            Datastore.Add(new HostRoleEntity(RoleGuid, "Access manager", Guid.NewGuid()));
        }

        public IDeviceExtensionPluginDescriptor Plugin { get; }
        public IUnityContainer Container { get; } = new UnityContainer();
        public Guid RoleGuid { get; } = Guid.NewGuid();
        public HostDatastore Datastore { get; }
        public HostDataModel DataModel { get; }
        public HostEventPort Events { get; } = new HostEventPort();
        public HostProgressReport Progress { get; } = new HostProgressReport();

        /// <summary>Creates an extension of the plug-in through the container, as the role does (its constructor's parameter names).</summary>
        protected object CreateExtension(Type extensionType, object descriptor, string eventsParameter, string creationSource)
            => Container.Resolve(extensionType,
                new ParameterOverride("proxy", Datastore),
                new ParameterOverride("dataModel", DataModel),
                new ParameterOverride("oDescriptor", descriptor),
                new ParameterOverride(eventsParameter, Events),
                new ParameterOverride("creationSource", creationSource));

        public virtual void Dispose()
        {
            Container.Dispose();
        }
    }
}
