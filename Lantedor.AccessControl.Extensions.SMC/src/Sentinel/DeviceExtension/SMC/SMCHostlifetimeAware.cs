/*
 * Registers the extension's services in the Unity container when the host loads, and does nothing
 * at shutdown. A single static dispatcher queue, with a fresh Guid in its name, is registered both
 * as itself and as the CCR scheduler interface, so both resolve to the same queue.
 */
using CcrWorkflow.Ccr;
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Stores;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Unity;
using Unity.Lifetime;
using Unity.Injection;
using SMC.Protocol;
using System;
using System.Reactive.Disposables;
using Lantedor.AccessControl.Extensions.Talrorix;

namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    internal class SMCHostlifetimeAware : IHostlifetimeAware
    {

        public static IHostlifetimeAware Instance = new SMCHostlifetimeAware();

        private static readonly DispatcherQueue s_dispatcherQueue = new DispatcherQueue($"Talrorix stores queue {Guid.NewGuid()}");
        public void OnHostLoad(IUnityContainer container)
        {
            // ContainerControlledLifetimeManager makes each of these registrations one shared
            // instance per container.
            container.RegisterType<IStoresProviderFactory, StoresProviderFactory>(new ContainerControlledLifetimeManager());
            // ExternallyControlledLifetimeManager leaves the queue's lifetime to the static field,
            // so the container does not dispose it.
            container.RegisterInstance(s_dispatcherQueue, new ExternallyControlledLifetimeManager());
            container.RegisterInstance<IScheduler<FSharpFunc<CcrParams<Microsoft.FSharp.Core.Unit>, Microsoft.FSharp.Core.Unit>>>(s_dispatcherQueue, new ExternallyControlledLifetimeManager());
            container.RegisterType<ITalrorixConfigurationProvider, TalrorixConfigurationProvider>(new ContainerControlledLifetimeManager());

            container.RegisterType<ICustomFieldStrategyFactory, LazyCachingCustomFieldToSynchronizeStrategyFactoryFacade>(new ContainerControlledLifetimeManager());
            container.RegisterType<IStoresReplicaFactory, StoresSQLReplicaFactory>(new ContainerControlledLifetimeManager());
        }

        public void OnHostShutdown()
        {
        }
    }
}
