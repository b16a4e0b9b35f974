/*
 * Builds workflow objects that establish a connection, each from the dependencies fixed at
 * construction plus the arguments of one Create call. The workflow gets communicators through the
 * nested CommunicatorFactory, which binds the shared error supervisor. It gets interface module
 * scanners through a lambda that looks up the unit guid only when invoked. All properties are
 * get-only and set once in the constructor, so every workflow made by one factory shares the same
 * proxy, logger, thread pool, supervisor and configuration.
 */
using System;
using System.Net;
using System.Threading;

using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;

using Lantedor.AccessControl.Tools;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using static Lantedor.Sentinel.DeviceExtension.SMC.Workflows.EstablishConnection;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication
{
    /// <summary>
    /// Factory implementation.
    /// </summary>
    class ConnectWorkflowFactoryImpl : IConnectWorkflowFactory
    {
        /// <summary>
        /// Used only inside the scanner lambda, where it is passed to the scanner, used to build
        /// the synchronization data source and used to fetch the unit entity.
        /// </summary>
        public IDatastoreProxy                                  Proxy                       { get; }
        public IAccessControlDataModel                          DataModel                   { get; }
        /// <summary>
        /// Passed as the first argument of every workflow this factory builds.
        /// </summary>
        public Guid                                             RoleGuid                    { get; }
        public IThreadPool                                      ThreadPool                  { get; }
        public ILogger                                          Logger                      { get; }
        /// <summary>
        /// A single supervisor instance that both the communicator factory and the workflow itself
        /// receive.
        /// </summary>
        public IErrorSupervisor                                 ErrorSupervisor             { get; }
        /// <summary>
        /// Called each time the scanner lambda runs, never in Create itself. A null result and
        /// Guid.Empty are treated the same way, as no unit.
        /// </summary>
        public Func<Guid?>                                      TryGetUnitGuid              { get; }
        /// <summary>
        /// Handed to the workflow unchanged, whereas the interface module scanner factory is built
        /// here.
        /// </summary>
        public Func<IDevicePropertiesScanner>                   DevicePropertiesScannerFactory     { get; }
        /// <summary>
        /// Passed as the final argument of every workflow.
        /// </summary>
        public TalrorixConfig                                       TalrorixConfiguration              { get; }

        /// <summary>
        /// Stores each argument as given, with no null checks, so a null argument only surfaces
        /// when the workflow or the scanner lambda uses it.
        /// </summary>
        public ConnectWorkflowFactoryImpl(IDatastoreProxy   Proxy, 
                                          IAccessControlDataModel dataModel, 
                                          Guid              RoleGuid, 
                                          IThreadPool       ThreadPool, 
                                          ILogger           Logger,
                                          IErrorSupervisor  ErrorSupervisor,
                                          Func<Guid?>       TryGetUnitGuid,
                                          Func<IDevicePropertiesScanner>                    DevicePropertiesScannerFactory,
                                          TalrorixConfig                                        talrorixConfiguration)
        {
            this.Proxy                      = Proxy;
            this.DataModel                  = dataModel;
            this.RoleGuid                   = RoleGuid;
            this.ThreadPool                 = ThreadPool;
            this.Logger                     = Logger;
            this.ErrorSupervisor            = ErrorSupervisor;
            this.TryGetUnitGuid             = TryGetUnitGuid;
            this.DevicePropertiesScannerFactory    = DevicePropertiesScannerFactory;
            this.TalrorixConfiguration             = talrorixConfiguration;
        }

        /// <summary>
        /// Binds the error supervisor, so that the workflow can create communicators from a
        /// configuration alone.
        /// </summary>
        private class CommunicatorFactory : ICommunicatorFactory
        {
            /// <summary>
            /// Captured once per CommunicatorFactory and passed into every communicator it
            /// initializes.
            /// </summary>
            private readonly IErrorSupervisor m_errorSupervisor;

            public CommunicatorFactory(IErrorSupervisor errorSupervisor)
            {
                m_errorSupervisor = errorSupervisor;
            }

            /// <summary>
            /// Each call returns a new communicator from Communicator.Initialize. Nothing is
            /// cached, so repeated calls with the same configuration give separate instances.
            /// </summary>
            public ICommunicator Create(CommunicationConfiguration configuration)
            {

                return Communicator.Initialize(configuration, m_errorSupervisor);
            }
        }

        /// <summary>
        /// Only constructs the workflow and does not start it. The cancellation token, progress
        /// report and the three flags are passed through unchanged for the workflow to use.
        /// </summary>
        public EstablishConnectionWorkflowImplementation Create(IPAddress                                     localBoundAddress, 
                                                                IDeviceExtensionDescriptor                    extensionDescriptor, 
                                                                ICreationProgressReport                       progressReport,
                                                                CancellationToken                             cancellationToken,
                                                                ExtensionConnectionParameters                 parameters,
                                                                Boolean                                       isManualEnrollment, 
                                                                Boolean                                       autoDiscoveryInitiated,
                                                                Boolean                                       allowTakeover)
        {
            // A new communicator factory is created for each workflow, all sharing this instance's
            // error supervisor.
            return new EstablishConnectionWorkflowImplementation(RoleGuid, new CommunicatorFactory(this.ErrorSupervisor), Logger, ThreadPool, 
                                                                 () => {
                                                                     // The unit guid is looked up only when the workflow
                                                                     // calls this factory, so a unit enrolled after
                                                                     // Create still gets a scanner.
                                                                     var unitGuid = TryGetUnitGuid() ?? Guid.Empty;
                                                                     // The ?? above folds a null guid into Guid.Empty, so
                                                                     // this single check covers both cases. For example,
                                                                     // when TryGetUnitGuid returns null, unitGuid becomes
                                                                     // Guid.Empty and the lambda returns null.
                                                                     if (unitGuid != Guid.Empty)
                                                                     {
                                                                         // Every call builds a new scanner and a new data
                                                                         // source, and fetches the unit entity from the
                                                                         // proxy's entity manager at that moment rather than
                                                                         // at Create time.
                                                                         return new InterfaceModuleScanner(Proxy,
                                                                                                           new Manager.Interfaces.SynchronizationDataSource(unitGuid, Proxy),
                                                                                                           Proxy.EntityManager.GetEntity<IBOAccessControlUnit>(unitGuid));
                                                                     }
                                                                     // Without a known unit there is nothing to scan, so
                                                                     // the workflow receives null and has to handle that.
                                                                     return null;
                                                                 },
                                                                 DevicePropertiesScannerFactory,
                                                                 this.ErrorSupervisor, 
                                                                 DataModel, 
                                                                 localBoundAddress, 
                                                                 extensionDescriptor, 
                                                                 progressReport, 
                                                                 cancellationToken,
                                                                 parameters, 
                                                                 isManualEnrollment, 
                                                                 autoDiscoveryInitiated, 
                                                                 allowTakeover,
                                                                 TalrorixConfiguration);
        }
    }
}
