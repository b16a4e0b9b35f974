/*
 * Connects to an SMC unit over its request interface, queries its identity, capabilities and
 * hardware state, and returns a live connection bundle for the caller to own.
 * EstablishConnectionWorkflowImplementation.RunAsync drives it: it first tries ConnectAsync with a
 * forced local network binding, then retries without a binding only when that binding is what
 * failed. ConnectAsync fills a cloned SMCDescriptor step by step, raising creation-progress
 * reports as it goes and collecting initial extension events from the unit's zone, tamper, AC and
 * battery state. Everything it creates is either returned in a ConnectionResult or disposed before
 * the exception is rethrown. MonitorResolvedSMCIp runs alongside the queries and supplies the
 * unit's IP address near the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.AccessControl.Common.Tools;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.AccessControl.Extensions.Talrorix;
using Lantedor.AccessControl.Extensions.Talrorix.Configuration;
using Lantedor.AccessControl.Extensions.Talrorix.Descriptors;
using Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization;
using Lantedor.AccessControl.Tools;
using Lantedor.AccessControl.Utils;
using Lantedor.Diagnostics.Logging;
using Lantedor.FSharp.Mappers;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Interfaces.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security;
using Lantedor.Sentinel.DeviceExtension.SMC.Documents.Security.ManagedAccounts;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Services;
using Lantedor.Sentinel.DeviceExtension.SMC.Workflows.Synchronization.Stages;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using static Lantedor.VoidDelegate;
using Microsoft.FSharp.Core;
using SMC.Protocol.HealthReport;
using HardwareModel = Lantedor.Sentinel.DeviceExtension.SMC.Protocol.SMCDevicesModel;
using InterfaceModel = Lantedor.Sentinel.DeviceExtension.SMC.Protocol.SMCInterface;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
    /// <summary>
    /// Holds the connection workflow, its result type and the helpers they share; the class has no
    /// state of its own.
    /// </summary>
    public static class EstablishConnection
    {
        #region Private methods
        /// <summary>
        /// Raises a ConnectingToRemoteUnit progress step that shows the given resource string,
        /// filled with the given parameters. ConnectAsync calls it after each milestone, such as
        /// the serial number, firmware version and discovery port.
        /// </summary>
        static void OnCreationUpdate(ILogger logger,
            ICreationProgressReport progressReport,
            int resourceId,
            params string[] parameters)
        {
            progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.ConnectingToRemoteUnit, 0, -1,
                resourceId,
                parameters);
        }

        /// <summary>
        /// Monitor SMC's IP address
        /// </summary>
        /// <param name="requestBaseUri"> Contain SMC's IP address or hostname </param>
        /// <param name="logger">Logging</param>
        static async Task<IPAddress> MonitorResolvedSMCIp(Uri requestBaseUri, ILogger logger)
        {
            // Gets the unit's IP address for a host name. It first tries a DNS lookup bounded to
            // five seconds and returns the first listed address. If the lookup fails, times out or
            // returns no addresses, it waits instead for the address that the HTTP stack picks
            // when it opens a connection to this URI's service point. In that case the returned
            // task completes only once such a connection is made, so the caller bounds it with its
            // own timeout.
            try
            {
                // Attempt to resolve host entry
                var entry = await Helpers.WithTimeout(Dns.GetHostEntryAsync(requestBaseUri.Host),5.Seconds(),
                    "Could not get DNS host entry");

                // An empty address list is not treated as an error; it drops through to the
                // service point fallback below.
                if (entry.AddressList.Any())
                {
                    // Only the first address is used, even when the host maps to several.
                    return entry.AddressList.First();
                }
            }
            catch (Exception ex)
            {
                // A lookup failure or timeout is only logged, so the method never throws from the
                // DNS step.
                logger.Info?.Trace(ex, "Error while resolving IP address with Dns");
            }

            // Fallback to tcp monitoring if no address has been found through Dns
            var taskCompletionSource = new TaskCompletionSource<IPAddress>();
            // The delegate replaces any earlier one on the shared service point for this URI, and
            // it stays installed after the address has been captured.
            ServicePointManager.FindServicePoint(requestBaseUri).BindIPEndPointDelegate =
                (sp, remoteEndPoint, retryCount) =>
                {
                    // The delegate can run for every connection attempt and retry, so this trace
                    // may repeat while the task result is set only once.
                    logger.Info?.Trace("Resolved remote end point to {0}", remoteEndPoint);

                    // We just need this particular IP, the timeout has been done in WithTimeout
                    if (!taskCompletionSource.Task.IsCompleted)
                    {
                        // SetResult would throw if the task were already completed, so the check
                        // above keeps later invocations from throwing.
                        taskCompletionSource.SetResult(remoteEndPoint.Address);
                    }

                    // Returning null means the delegate supplies no local endpoint of its own; its
                    // only job here is to record the remote address.
                    return null;
                };

            // With no timeout here, this await lasts until a connection is opened; ConnectAsync
            // wraps the task in a 30 second timeout.
            return await taskCompletionSource.Task;
        }
        #endregion

        #region Private classes
        /// <summary>
        /// Unit connection result wrapper
        /// </summary>
        internal sealed class ConnectionResult
        {
            /// <summary>
            /// Set to Connected on every path that returns; failures leave by exception, not
            /// through this value.
            /// </summary>
            public ExtensionConnectionResult Result { get; set; }
            /// <summary>
            /// The communicator whose login succeeded. Ownership passes to the caller, who must
            /// dispose it.
            /// </summary>
            public ICommunicator Communicator { get; set; }
            /// <summary>
            /// Created after login. The caller disposes it along with the Disposables bundle.
            /// </summary>
            public IEventPoller EventPoller { get; set; }

            /// <summary>
            /// Composite disposable that encapsulate all services which need to be disposed when the connection is closed
            /// </summary>
            public IDisposable Disposables { get; set; }
            /// <summary>
            /// The answer to HardwareInquiry, as returned by the unit.
            /// </summary>
            public HardwareModel HardwareModel { get; set; }
            /// <summary>
            /// One entry per interface reported by InterfaceInquiry; the initial tamper, AC and
            /// battery events are derived from these entries.
            /// </summary>
            public InterfaceModel[] InterfaceModel { get; set; }
            /// <summary>
            /// Empty rather than null when the health report query fails.
            /// </summary>
            public HealthReport[] HealthReports { get; set; }
            /// <summary>
            /// IPAddress.Any when the address could not be resolved within the timeout.
            /// </summary>
            public IPAddress RemoteIP { get; set; }
            /// <summary>
            /// Starts as an empty list, so readers get an empty sequence when no initial events are
            /// set.
            /// </summary>
            public IEnumerable<ExtensionEvent> Events { get; set; } = new List<ExtensionEvent>();
            /// <summary>
            /// A clone of the descriptor that ConnectAsync built up. It carries the serial number,
            /// firmware, subtype, custom fields, DHCP flag, certificate ID and IP address.
            /// </summary>
            public SMCDescriptor UpdatedDescriptor { get; set; }
        }

        /// <summary>
        /// RunAsync may make two connection attempts, so Create can be called twice for one run,
        /// once with a bound local address and once with IPAddress.Any.
        /// </summary>
        internal interface ICommunicatorFactory
        {
            ICommunicator Create(CommunicationConfiguration configuration);
        }

        /// <summary>
        /// A single call of RunAsync performs one connection run, with all inputs supplied at
        /// construction.
        /// </summary>
        internal interface IEstablishConnectionWorkflow
        {
            Task<ConnectionResult> RunAsync();
        }

        /// <summary>
        /// Keeps every input for one connection run in readonly fields. RunAsync chooses between a
        /// bound and an unbound attempt, and ConnectAsync does the protocol work. Only Descriptor
        /// changes after construction.
        /// </summary>
        internal class EstablishConnectionWorkflowImplementation : IEstablishConnectionWorkflow
        {
            // Input params
            readonly Guid roleGuid;
            /// <summary>
            /// Used by every step for traces, warnings and diagnostics.
            /// </summary>
            readonly ILogger logger;
            readonly IThreadPool threadPool;
            /// <summary>
            /// Invoked only for units that support PeripheralHardwareUI. A null result skips the
            /// interface module configuration.
            /// </summary>
            readonly Func<IInterfaceModuleScanner> interfaceModuleScannerFactory;
            /// <summary>
            /// Invoked only after an interface module scanner was obtained, to sync device custom
            /// properties.
            /// </summary>
            readonly Func<IDevicePropertiesScanner> DevicePropertiesScannerFactory;
            /// <summary>
            /// Handed to the event poller and receives repeated RTT polling failures.
            /// </summary>
            readonly IErrorSupervisor errorSupervisor;
            /// <summary>
            /// Checked for licenses that gate local event tracing and the Synergis IX account.
            /// </summary>
            readonly IAccessControlDataModel DataModel;
            /// <summary>
            /// Receives the RequestSenderFactory constructor argument.
            /// </summary>
            readonly ICommunicatorFactory CommunicatorFactory;
            // Params
            readonly IPAddress localBoundAddress;
            readonly IDeviceExtensionDescriptor extensionDescriptor;
            readonly ICreationProgressReport progressReport;
            /// <summary>
            /// Checked between steps in ConnectAsync and passed to every request.
            /// </summary>
            readonly CancellationToken cancellationToken;
            readonly ExtensionConnectionParameters parameters;
            readonly bool isManualEnrollment;
            /// <summary>
            /// Decides, together with isManualEnrollment, how a Forbidden answer during event
            /// poller creation is reported and whether it is rethrown as is.
            /// </summary>
            readonly bool autoDiscoveryInitiated;
            /// <summary>
            /// When set, the unit's accepted host list is replaced right after login.
            /// </summary>
            readonly bool allowTakeover;
            /// <summary>
            /// Supplies BaselineLatency to the communication configuration.
            /// </summary>
            readonly TalrorixConfig talrorixConfiguration;

            /// <summary>
            /// Reassigned at the start of each ConnectAsync call to a fresh clone of the descriptor
            /// passed in.
            /// </summary>
            SMCDescriptor Descriptor;

            /// <summary>
            /// Only stores its arguments; no connection work starts until RunAsync.
            /// </summary>
            public EstablishConnectionWorkflowImplementation(Guid roleGuid, ICommunicatorFactory RequestSenderFactory, ILogger logger, 
                IThreadPool threadPool, 
                Func<IInterfaceModuleScanner> interfaceModuleScannerFactory, 
                Func<IDevicePropertiesScanner> DevicePropertiesScannerFactory, 
                IErrorSupervisor errorSupervisor, 
                IAccessControlDataModel dataModel,
                IPAddress localBoundAddress, 
                IDeviceExtensionDescriptor extensionDescriptor, 
                ICreationProgressReport progressReport, 
                CancellationToken cancellationToken, 
                ExtensionConnectionParameters parameters, 
                bool isManualEnrollment, 
                bool autoDiscoveryInitiated, 
                bool allowTakeover,
                TalrorixConfig talrorixConfiguration)
            {
                // The RequestSenderFactory argument is stored as the communicator factory.
                this.CommunicatorFactory = RequestSenderFactory;
                this.DevicePropertiesScannerFactory = DevicePropertiesScannerFactory;
                this.roleGuid = roleGuid;
                this.logger = logger;
                this.threadPool = threadPool;
                this.interfaceModuleScannerFactory = interfaceModuleScannerFactory;
                this.errorSupervisor = errorSupervisor;
                this.DataModel = dataModel;
                this.localBoundAddress = localBoundAddress;
                this.extensionDescriptor = extensionDescriptor;
                this.progressReport = progressReport;
                this.cancellationToken = cancellationToken;
                this.parameters = parameters;
                this.isManualEnrollment = isManualEnrollment;
                this.autoDiscoveryInitiated = autoDiscoveryInitiated;
                this.allowTakeover = allowTakeover;
                this.talrorixConfiguration = talrorixConfiguration;
            }

            /// <summary>
            /// Runs at most two ConnectAsync attempts. The first binds to localBoundAddress. The
            /// second uses no binding and runs only when the first was skipped or failed with a
            /// binding error. Any other failure propagates from the first attempt without a retry.
            /// </summary>
            public async Task<ConnectionResult> RunAsync()
            {
                // Kept nonzero, so the bound attempt is gated only by the address check below.
                const int roundingOutThrowIsUsedInsteadInFuture = 1;
                // Stays null until an attempt succeeds; the checks below use null to tell whether
                // a retry is needed.
                ConnectionResult Result = null;
#pragma warning restore 162
                // The comparison is by reference, so only the IPAddress.Any instance itself skips
                // the bound attempt and goes straight to the unbound one.
                if ((roundingOutThrowIsUsedInsteadInFuture != 0) && (localBoundAddress != IPAddress.Any))
                {
                    try
                    {
                        // Passes enforceLocalBinding true, so the communicator is configured with
                        // localBoundAddress rather than IPAddress.Any.
                        Result = await ConnectAsync(localBoundAddress, extensionDescriptor, progressReport,
                                cancellationToken, parameters, isManualEnrollment, autoDiscoveryInitiated, true,
                                allowTakeover)
                            .ConfigureAwait(false);
                    }
                    catch (MissingHostInPeersListException)
                    {
                        // This exception comes from ConnectAsync when a discovery that was not
                        // started automatically is refused with Forbidden. It is logged here and
                        // rethrown so the caller can reconnect.
                        logger.Warning?.Trace(
                            "Unit {0} did not have this AccessManager in it's accepted host list, will reconnect with the updated list.",
                            parameters.Info.UniqueID);
                        // Rethrown without trying the unbound connection, because a different
                        // local binding would not change the unit's host list.
                        throw;
                    }
                    catch (Exception ex)
                    {
                        // Falls back only when the inner exception shows a binding problem: a
                        // LocalAddressBindingFailureException, or a SocketException with
                        // AddressNotAvailable. The check reads InnerException only, so a binding
                        // failure thrown directly is rethrown.
                        if (ex.InnerException is LocalAddressBindingFailureException
                            || (ex.InnerException as System.Net.Sockets.SocketException)?.SocketErrorCode ==
                            System.Net.Sockets.SocketError.AddressNotAvailable)
                        {
                            // The binding failure is downgraded to a warning, and Result stays
                            // null so the unbound attempt below runs.
                            logger.TraceWarning(ex.InnerException,
                                "Couldn't connect using network binding {0} to {1}: {2}, will connect with no binding",
                                localBoundAddress,
                                parameters.Info.UniqueID, ex.InnerException.Message);
                        }
                        else
                        {
                            // Any other failure, including login errors and cancellation, ends the
                            // run without a second attempt.
                            throw;
                        }
                    }
                }

                // Reached with null either when the bound attempt was skipped because the address
                // was IPAddress.Any, or when it failed on binding.
                if (Result == null)
                {
                    // Passes enforceLocalBinding false; the address argument is then ignored in
                    // favour of IPAddress.Any.
                    Result = await ConnectAsync(localBoundAddress, extensionDescriptor, progressReport, cancellationToken, parameters,
                            isManualEnrollment, autoDiscoveryInitiated, false, allowTakeover)
                        .ConfigureAwait(false);
                }

                // ConnectAsync either returns a result or throws, so this is only a guard.
                if (Result == null)
                {
                    // Flags the unexpected state for developers before throwing a generic
                    // exception.
                    Developer.RaiseAttention("attempts should crash, this is unusual");
                    throw new Exception("Unable to connect?");
                }

                return Result;
            }
#pragma warning restore 162

            /// <summary>
            /// Connect to the SMC, binding to the provided local address only when enforceLocalBinding is set
            /// </summary>
            async Task<ConnectionResult> ConnectAsync(IPAddress localBindAddress, IDeviceExtensionDescriptor descriptor,
            ICreationProgressReport progressReport, CancellationToken cancellationToken,
            ExtensionConnectionParameters parameters, bool isManualEnrollment, bool autoDiscoveryInitiated,
            bool enforceLocalBinding,
            bool allowTakeover)
            {
                // Both stay null until created, so the outer catch disposes only what exists when
                // a step fails.
                ICommunicator communicator = null;
                IEventPoller eventPoller = null;
                // The descriptor is cloned twice. Descriptor keeps the untouched copy, and
                // updatedDescriptor collects everything learnt from the unit.
                Descriptor = ((ICloneable)descriptor).Clone() as SMCDescriptor;
                var updatedDescriptor = ((ICloneable)descriptor).Clone() as SMCDescriptor;
                // Collects the clock syncer and RTT producer. It goes to the caller on success and
                // is disposed in the outer catch on failure.
                var disposables = new CompositeDisposable();

                // True only for localhost or 127.0.0.1. It allows local event tracing when
                // licensed.
                var isLocal = false;
                // Read before the connection info is copied in, so it reflects the descriptor that
                // was passed in.
                var syncClock = updatedDescriptor.SyncClock;
                try
                {
                    var initialEvents = new List<ExtensionEvent>();
                    var connectionInfo = parameters.Info;

                    // The connection parameters are taken to be SMC connection info; their URL,
                    // credentials and proxy flag override those in the cloned descriptor.
                    var connectionInfoBase = connectionInfo as SMCConnectionInfo;
                    SMCConnectionInfo connectionInfoFromDescriptor = connectionInfoBase;

                    updatedDescriptor.RequestBase = connectionInfoFromDescriptor.RequestBase;
                    updatedDescriptor.Username = connectionInfoFromDescriptor.Username;
                    updatedDescriptor.Password = connectionInfoFromDescriptor.Password;
                    updatedDescriptor.IgnoreProxy = connectionInfoFromDescriptor.IgnoreWebProxy;

                    // Built from RequestBase, so a malformed URL throws here, before any progress
                    // report, and reaches the outer catch.
                    Uri uri = new Uri(updatedDescriptor.RequestBase);
                    string host = uri.Host;

                    var hostIsIp = false;

                    Task<IPAddress> getIpAddressTask;
                    // The host is classified up front. Localhost and IP literals have a known
                    // address, while any other name starts MonitorResolvedSMCIp now and is awaited
                    // near the end of the method.
                    if (host.ToLowerInvariant() == "localhost")
                    {
                        // Localhost is mapped to the IPv4 loopback address without a DNS lookup.
                        getIpAddressTask = Task.FromResult(IPAddress.Parse("127.0.0.1"));
                        hostIsIp = true;
                        isLocal = true; // Take care of unit in the localhost
                    }
                    else if (IPAddress.TryParse(host, out var ip))
                    {
                        // An IP literal is used directly. Only the IPv4 loopback literal marks the
                        // unit as local.
                        getIpAddressTask = Task.FromResult(ip);
                        hostIsIp = true;
                        if (ip.Equals(IPAddress.Parse("127.0.0.1")))
                        {
                            isLocal = true; // Take care of unit in the localhost
                        }
                    }
                    else
                    {
                        // Not awaited here. It is awaited with a 30 second timeout after the unit
                        // has been queried, so the lookup overlaps the requests in between.
                        getIpAddressTask = MonitorResolvedSMCIp(uri, logger);
                    }

                    logger.TraceDebug("ConnectAsync invoked: on {0} (for {1})", connectionInfoBase,
                        updatedDescriptor.RequestBase);

                    // The Initializing and Authenticating progress steps are reported only for
                    // manual enrollment.
                    if (isManualEnrollment)
                    {
                        progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.Initializing, 0, -1, 0);
                    }

                    // An empty or null CertificateID means no certificate is pinned yet for this
                    // unit.
                    var certificateIsClientProvided = !string.IsNullOrEmpty(updatedDescriptor.CertificateID);
                    // The local binding is applied only when enforceLocalBinding is set. The
                    // certificate ID is passed only when one is already known, otherwise null.
                    var communicatorConfiguration = new CommunicationConfiguration(
                        enforceLocalBinding ? localBindAddress : IPAddress.Any, updatedDescriptor.RequestBase,
                        updatedDescriptor.Username, updatedDescriptor.Password, updatedDescriptor.IgnoreProxy,
                        isManualEnrollment,
                        certificateIsClientProvided ? updatedDescriptor.CertificateID : null,
                        talrorixConfiguration.BaselineLatency);

                    // One communicator per attempt. From here on the outer catch disposes it if a
                    // later step fails.
                    communicator = CommunicatorFactory.Create(communicatorConfiguration);

                    // Set by the upgrade handler. When true, a PinnedCertificateUpdated event is
                    // appended just before the result is built.
                    var upgradedCertificateDataFromPublicKeyStringToRawDataString = false;
                    // Capture client certificate public key
                    if (!certificateIsClientProvided)
                    {
                        // Assigned null first so the lambda can refer to itself and unsubscribe
                        // after its first call.
                        Action<string> capturePublicKey = null;
                        // On the first public key received, the key is stored in the descriptor
                        // and pinned on the communicator. The handler then removes itself, so
                        // later keys are ignored.
                        capturePublicKey = pubKey =>
                        {
                            updatedDescriptor.CertificateID = pubKey;
                            communicator.PinCertificate(pubKey);
                            communicator.OnClientCertificatePublicKeyReceived -= capturePublicKey;
                        };
                        // Subscribed before LoginAsync, so the key from the first handshake is
                        // captured.
                        communicator.OnClientCertificatePublicKeyReceived += capturePublicKey;
                        // On this path the event is queued right away, whether or not a key is
                        // ever captured.
                        initialEvents.Add(
                            new ExtensionEvent.PinnedCertificateUpdated(updatedDescriptor.SerialNumber));
                    }
                    else
                    {
                        // Handle raw data upgrade
                        Action<string> captureCert = null;
                        // Runs when the communicator reports an upgraded form of the stored
                        // certificate. It stores and pins the new value, unsubscribes itself, and
                        // sets the flag checked before returning.
                        captureCert = pubKey =>
                        {
                            updatedDescriptor.CertificateID = pubKey;
                            communicator.PinCertificate(pubKey);
                            communicator.OnClientCertificateUpgraded -= captureCert;
                            upgradedCertificateDataFromPublicKeyStringToRawDataString = true;
                        };
                        // Also subscribed before login, which is when the upgrade can be reported.
                        communicator.OnClientCertificateUpgraded += captureCert;
                    }

                    try
                    {
                        // Nothing is queried before login succeeds. Each failure below raises an
                        // UnableToConnect report with its own code and resource string, then
                        // rethrows.
                        await communicator.LoginAsync();
                    }
                    catch (UnitCannotBeReachedException)
                    {
                        // The specific exception types are caught first; the bare catch below
                        // handles every other login failure.
                        progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.UnableToConnect, 5, -1, 7321);
                        throw;
                    }
                    catch (WrongUsernameOrPasswordException)
                    {
                        progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.UnableToConnect, 5, -1, 7322);
                        throw;
                    }
                    catch (DefaultUsernameAndPasswordException)
                    {
                        progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.UnableToConnect, 9, -1, 15211);
                        throw;
                    }
                    catch (UriFormatException)
                    {
                        progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.UnableToConnect, 3, -1, 13241);
                        throw;
                    }
                    catch
                    {
                        // Covers any other login failure, including cancellation, with a generic
                        // report before rethrowing.
                        progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.UnableToConnect, 1, -1, 7327);
                        throw;
                    }

                    try
                    {
                        // Takeover runs only when the caller allows it, and always after a
                        // successful login.
                        if (allowTakeover)
                        {
                            logger.Info?.Trace("Add current AM IP as accepted host on {0} (for {1})", connectionInfoBase, updatedDescriptor.RequestBase);
                            // The host list is cleared first and then this host is added, so the
                            // unit ends up accepting only the current host. Swapping the two
                            // requests would remove the host just added.
                            await communicator.SendRequestAndWaitAsync(ClearHostPeers.Create(), cancellationToken);
                            await communicator.SendRequestAndWaitAsync(AddCurrentHostAsHostPeers.Create(), cancellationToken);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed takeover is only logged. The connection continues, and a
                        // refusal may then surface as Forbidden when the event poller is created.
                        logger.Info?.Trace(ex, "Unable to takeover unit {0} at {1}", connectionInfoBase, updatedDescriptor.RequestBase);
                    }

                    try
                    {
                        // Event tracing is requested only for units on this machine and only when
                        // the local tracing license is present.
                        var includeTrace = false;
                        if (isLocal && DataModel.IsLicensed(ExtensionLicenseItemType.TalrorixLocalSmcEventTracing, out var _))
                        {
                            includeTrace = true;
                        }

                        // The poller is created after login and takeover, so a Forbidden answer
                        // here reflects the unit's current accepted host list.
                        var factory = new EventPollerFactory(isManualEnrollment, communicator, threadPool, errorSupervisor, includeTrace);
                        eventPoller = await factory.CreateAsync();
                    }
                    catch (CommunicationException ex) when (ex.StatusCode == HttpStatusCode.Forbidden)
                    {
                        // A Forbidden response is classified by its body text. The threshold
                        // message gets its own report and is then rethrown as is by the throw at
                        // the end of this block.
                        if (ex.ErrorResponseBody.ToLowerInvariant().Contains("weibull offset threshold exceeded"))
                        {
                            // For the threshold case, only the report differs; the original
                            // exception is still rethrown.
                            progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.UnableToConnect, 7, -1, 7323);
                        }
                        else if (isManualEnrollment)
                        {
                            // The unit we are connecting to may not include this AccessManager as an accepted host in its /ConnectionConfig/Peers/Hosts list
                            // Because it is manual, we don't want to add it ourselves, because we might not have permission to do so, and it wouldn't make sense anyway.
                            // Because Peer takeover is an opt-in feature we want to absolutely minimize side effects of adding features that are not convenient to the user either.
                            progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.UnableToConnect, 8, -1, 13571);
                        }
                        else // Discovery
                        {
                            // For automatic discovery, the report is raised and the original
                            // CommunicationException is rethrown by the throw below. For discovery
                            // that was not started automatically, a
                            // MissingHostInPeersListException is thrown instead, and RunAsync
                            // rethrows it without a retry.
                            if (autoDiscoveryInitiated)
                            {
                                // When a connection attempt is initiated by the automatic discovery logic
                                // (as opposed to a manual discovery initiated by the user),
                                // we handle this case in a special way as it will happen fairly often.
                                // We let UnitManagerImpl deal with adding the client to the SMCs' accepted peers.
                                progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.UnableToConnect, 8, -1, 13572);
                            }
                            else
                            {
                                progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.UnableToConnect, 8, -1, 13572);
                                // Carries the host and the serial number from the descriptor,
                                // which has not yet been queried from the unit at this point.
                                throw new MissingHostInPeersListException(host, updatedDescriptor.SerialNumber);
                            }
                        }
                        // Rethrows the original Forbidden exception for every case above that did
                        // not already throw a new one. Other status codes and exception types are
                        // not caught here.
                        throw;
                    }

                    // A clock syncer is attached only when the source descriptor asks for clock
                    // sync. Its lifetime is tied to the composite disposable.
                    if (syncClock)
                    {
                        var syncer = new ClockSyncer(communicator);
                        disposables.Add(syncer);
                    }

                    // Round-trip samples are fed back into the communicator. Repeated sampling
                    // failures go to the error supervisor rather than failing the connection.
                    var rttSampleProducer = new RttSampleProducer(communicator);
                    disposables.Add(rttSampleProducer);

                    rttSampleProducer.OnSample += (sampleDuration, sampleScale) =>
                        communicator.ProcessRttSample(sampleDuration, sampleScale);

                    rttSampleProducer.OnRepeatingExceptions += ex =>
                        errorSupervisor.ProcessInabilityToPollRtt(ex);

                    if (isManualEnrollment)
                    {
                        progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.Authenticating, 0, -1, 0);
                    }

                    // Cancellation is checked between groups of requests, so a cancelled run stops
                    // at the next checkpoint and its resources are disposed by the outer catch.
                    cancellationToken.ThrowIfCancellationRequested();

                    try
                    {
                        // The platform string is mapped to an extension subtype. An unrecognised
                        // string keeps the subtype from the cloned descriptor, while a failed
                        // query falls back to SMC_v1.
                        var response = await communicator.SendRequestAndGetResponseAsync<string>(
                            GetHardwarePlatform.Create(),
                            cancellationToken);

                        Trace.Assert(response != null, "Did not get an answer to the platform");
                        // For example, "SV32" maps to SMC_v15, and any string not listed in
                        // TryMapHardwarePlatformToExtensionSubtype maps to null.
                        var extensionSubtype = TryMapHardwarePlatformToExtensionSubtype(response);
                        if (extensionSubtype != null)
                        {
                            updatedDescriptor.ExtensionSubType = extensionSubtype.Value;
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.TraceInformation(ex, "Unable to query hardware platform: {0}", ex.Message);
                        updatedDescriptor.ExtensionSubType = Common.Config.Define.ExtensionSubType_TXP.SMC_v1;
                    }

                    cancellationToken.ThrowIfCancellationRequested();
                    // Unlike the platform query, a failure here propagates and ends the attempt.
                    var serialNumber = await communicator.SendRequestAndGetResponseAsync<string>(
                        GetSerialNumber.Create(), cancellationToken);

                    updatedDescriptor.SerialNumber = serialNumber;

                    OnCreationUpdate(logger, progressReport, 13519, serialNumber);

                    var version = await communicator.SendRequestAndGetResponseAsync<string>(
                        GetVersion.Create(),
                        cancellationToken);

                    // Stored before the capability checks that follow, which run on this same
                    // descriptor.
                    updatedDescriptor.FirmwareVersion = version;

                    // On units that expose it, the security rollup version is stored as
                    // PlatformVersion. A failed query stores a localized fallback string instead.
                    if (updatedDescriptor.IsSupported(SMCCapabilities.ExposeSecurityRollupVersion))
                    {
                        try
                        {
                            var platformStringDescription = await communicator.SendRequestAndGetResponseAsync<string>(
                                Protocol.Requests.GetSecurityRollupVersion.Create(),
                                cancellationToken);

                            updatedDescriptor.PlatformVersion = platformStringDescription;
                        }
                        catch (Exception ex)
                        {
                            logger.TraceInformation(ex, "Unable to query hardware platform: {0}", ex.Message);
                            updatedDescriptor.PlatformVersion = TLanguage.GetString(5890);
                        }
                    }

                    var talrorixVersion = new SMCVersion(version);

                    OnCreationUpdate(logger, progressReport, 13520, version);

                    // A failed discovery port query also ends the attempt.
                    var discoveryPort = await communicator.SendRequestAndGetResponseAsync<int>(
                        GetDiscoveryPort.Create(),
                        cancellationToken);

                    updatedDescriptor.DiscoveryPort = discoveryPort;

                    OnCreationUpdate(logger, progressReport, 13521, discoveryPort.ToString());

                    // When the unit declares which custom fields to sync, that list is fetched; a
                    // failure is silently ignored and leaves it null.
                    var listFields = updatedDescriptor.IsSupported(SMCCapabilities.DeclareSupportedCustomFields);

                    IEnumerable<CustomFieldDefinition> customFieldsToSync = null;
                    if (listFields)
                    {
                        try
                        {
                            customFieldsToSync = await communicator.SendRequestAndGetResponseAsync<IEnumerable<CustomFieldDefinition>>(
                            GetCustomFieldsToSync.Create(), cancellationToken);
                        }
                        catch { }
                    }

                    // The protocol is chosen from the communicator's RequestBase: an "https"
                    // prefix gives Tls1_2, anything else SSLv3.
                    updatedDescriptor.SecurityProtocol = communicator.RequestBase.StartsWith("https") ? SecurityProtocol.Tls1_2 : SecurityProtocol.SSLv3;

                    var customFields = await communicator.SendRequestAndGetResponseAsync<IEnumerable<CustomFieldDefinition>>(
                        GetFeatureCustomFields.Create(), cancellationToken);

                    // Without a declared sync list, every feature custom field is synced. For
                    // example, a unit lacking the capability ends up with CustomFieldsToSync equal
                    // to CustomFields.
                    customFieldsToSync = customFieldsToSync ?? customFields;

                    // Both lists are materialized, so the descriptor does not hold the lazy
                    // sequences returned by the communicator.
                    updatedDescriptor.CustomFields = customFields.ToList();
                    updatedDescriptor.CustomFieldsToSync = customFieldsToSync.ToList();

                    cancellationToken.ThrowIfCancellationRequested();
                    var isDhcp = host == "127.0.0.1" || host == "localhost" ? false :
                        await communicator.SendRequestAndGetResponseAsync<bool>(
                        GetDHCP.Create(), cancellationToken);

                    OnCreationUpdate(logger, progressReport, 13523);

                    updatedDescriptor.IsDHCP = isDhcp;

                    // For manual enrollment of a DHCP unit, the unit must also answer a discovery
                    // for its serial number within ten seconds, or the attempt fails.
                    if (isManualEnrollment && isDhcp)
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        var discoverTask = new TaskCompletionSource<DiscoveryData>();

                        // TrySetResult tolerates several discovery callbacks; only the first
                        // answer completes the task.
                        SMCDiscovery.TryDiscover(updatedDescriptor.SerialNumber,
                            new VoidDelegate<DiscoveryData>(data => { discoverTask.TrySetResult(data); }));

                        DiscoveryData discoveryResult;
                        try
                        {
                            discoveryResult =
                                await Helpers.WithTimeout(discoverTask.Task, 10.Seconds(), "DHCP discovery test");
                        }
                        catch (Exception)
                        {
                            // A timeout or failure is reported as UnableToConnect and rethrown,
                            // ending this attempt.
                            progressReport.RaiseCreationProgress(ManualUnitEnrollmentState.UnableToConnect, 6, -1,
                                11518);
                            throw;
                        }

                        OnCreationUpdate(logger, progressReport, 13522, discoveryResult.EndPoint.ToString());
                    }

                    // Both inquiries are required; a failure in either propagates to the outer
                    // catch.
                    var hardwareModel = await communicator.SendRequestAndGetResponseAsync<HardwareModel>(
                        HardwareInquiry.Create(), cancellationToken);

                    var interfaceModel = await communicator.SendRequestAndGetResponseAsync<InterfaceModel[]>(
                        InterfaceInquiry.Create(), cancellationToken);


                    // Zone states are read only on units that report them. Hardware zones and IO
                    // zones are merged before being turned into initial events.
                    if (updatedDescriptor.IsSupported(SMCCapabilities.ReportZoneState))
                    {
                        try
                        {
                            var hardwarezoneModel = await communicator.SendRequestAndGetResponseAsync<IEnumerable<SMCZone>>(
                                ZoneInquiry.CreateZoneInquiry(), cancellationToken);

                            var iozonesModel = await communicator.SendRequestAndGetResponseAsync<IEnumerable<SMCZone>>(
                                ZoneInquiry.CreateIoZoneInquiry(), cancellationToken);

                            // The combined list holds the hardware zones first, followed by the IO
                            // zones.
                            var zoneModel = hardwarezoneModel.ToImmutableList().AddRange(iozonesModel);

                            // Only CommunicationException is swallowed below. An error while
                            // building events, such as an unexpected exception in
                            // GetInitialZoneEvents, still ends the attempt.
                            var zoneEvents = GetInitialZoneEvents(logger, zoneModel);
                            initialEvents.AddRange(zoneEvents);
                        }
                        catch (CommunicationException)
                        {
                            // Maybe the device does not have zones
                        }
                    }

                    // Each helper is called only when at least one interface is in that condition,
                    // so the initial events carry one Engaged event per affected interface.
                    if (interfaceModel.Any(x => x.IsTampered))
                    {
                        var tamperEvents = GetInitialTamperEvents(logger, interfaceModel);
                        initialEvents.AddRange(tamperEvents);
                    }

                    if (interfaceModel.Any(x => x.AcFailing))
                    {
                        var acFailEvents = GetInitialACFailEvents(logger, interfaceModel);
                        initialEvents.AddRange(acFailEvents);
                    }

                    if (interfaceModel.Any(x => x.BatteryFailing))
                    {
                        var batteryFailEvents = GetInitialBatteryFailEvents(logger, interfaceModel);
                        initialEvents.AddRange(batteryFailEvents);
                    }

                    OnCreationUpdate(logger, progressReport, 13524);
                    cancellationToken.ThrowIfCancellationRequested();

                    // Interface modules are configured only for units with PeripheralHardwareUI
                    // and only when the scanner factory returns an instance.
                    if (updatedDescriptor.IsSupported(SMCCapabilities.PeripheralHardwareUI))
                    {
                        // The pattern match also acts as a null check on what the factory returns.
                        if (interfaceModuleScannerFactory.Invoke() is IInterfaceModuleScanner interfaceModuleScanner)
                        {
                            await communicator.SendRequestAndWaitAsync(
                                ConfigureAllInterfaceModules.Create(interfaceModuleScanner.GetInterfaceModules()),
                                cancellationToken);

                            // The properties scanner is created only after the interface modules
                            // were configured on the unit.
                            var devicePropertySyncer = DevicePropertiesScannerFactory.Invoke();

                            // Runs the device property sync for all operation types with a context
                            // of -1, and ignores its progress callback.
                            await SyncDeviceCustomProperties.TryCreate(OfflineSynchronizationOperationType.All, logger, devicePropertySyncer)
                                .RunAsync(new SyncContext(-1),
                                communicator, cancellationToken, _ => { });
                        }
                    }

                    logger.TraceDebug("Sending hardware settings before the first load");

                    OnCreationUpdate(logger, progressReport, 13525);
                    cancellationToken.ThrowIfCancellationRequested();

                    bool supportsElevatorControl;
                    try
                    {
                        // A missing or failing elevator flag query means no elevator support, and
                        // never fails the connection.
                        supportsElevatorControl = await communicator.SendRequestAndGetResponseAsync<bool>(
                            GetElevatorFeatureFlag.Create(), cancellationToken);
                    }
                    catch
                    {
                        supportsElevatorControl = false;
                    }

                    updatedDescriptor.SupportsElevatorControl = supportsElevatorControl;

                    cancellationToken.ThrowIfCancellationRequested();
                    // The stores are taken over for this role's GUID. Unlike the optional queries
                    // around it, this request must succeed or the attempt fails.
                    var takeoverStores = TakeOverStores.Create(roleGuid);
                    await communicator.SendRequestAndWaitAsync(takeoverStores, cancellationToken);

                    HealthReport[] healthReports;
                    try
                    {
                        // A failed health report query yields an empty array, so the result never
                        // carries null here.
                        healthReports = await communicator.SendRequestAndGetResponseAsync<HealthReport[]>(
                            GetHealthReports.Create(), cancellationToken);
                    }
                    catch (Exception ex)
                    {
                        logger.TraceDebug(ex, "Health report query failed, defaulting to an empty one: {0}",
                            ex.Message);

                        healthReports = new HealthReport[] { };
                    }

                    // Keeps the IPAddress.Any instance if resolution fails. The reference check
                    // below then leaves the descriptor's existing IPAddress untouched.
                    var ipAddress = IPAddress.Any;
                    try
                    {
                        // Host name resolution is reported only for names; IP literals and
                        // localhost resolved immediately.
                        if (!hostIsIp)
                        {
                            OnCreationUpdate(logger, progressReport, 13526, uri.Host);
                        }

                        // Awaits the task started before login, but waits no more than 30 seconds.
                        // The DNS step inside it has its own five second limit.
                        ipAddress = await Helpers.WithTimeout(getIpAddressTask, TimeSpan.FromSeconds(30), "Could not resolve SMC's IP");

                        if (!hostIsIp)
                        {
                            OnCreationUpdate(logger, progressReport, 13527, ipAddress.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        // A resolution failure is only logged and reported; the connection still
                        // succeeds, with RemoteIP left at IPAddress.Any.
                        logger.Warning?.Trace(ex, "Could not resolve SMC's ip address from {0}",
                            updatedDescriptor.RequestBase);

                        OnCreationUpdate(logger, progressReport, 13528);
                    }

                    // Reference comparison with the initial value, so only a resolved address
                    // overwrites the descriptor's IPAddress.
                    if (ipAddress != IPAddress.Any)
                    {
                        updatedDescriptor.IPAddress = ipAddress;
                    }

                    try
                    {
                        // The managed account is pushed only when the unit supports Synergis IX
                        // and intrusion detection is licensed. Any failure is logged without
                        // failing the connection.
                        if (updatedDescriptor.IsSupported(SMCCapabilities.SupportSynergisIX) &&
                            DataModel.IsLicensed(ExtensionLicenseItemType.IntrusionDetection, out var _))
                        {
                            // Builds a patch holding one account, whose password is derived from
                            // the descriptor and the role GUID, with no certificates and logon
                            // enabled.
                            var managedAccounts = new AccountGroupPatch(
                                new[] { new ManagedAccount(updatedDescriptor.SynergisIXUsername,
                                    FSharpOption<string>.Some(updatedDescriptor.CreateSynergisIXPassword(roleGuid)), new CertificateId[0],
                                    isUpdatedPasswordReversible: false, isLogOnDisabled: false, description: "GIMP")},
                                    "AM.SIX.IntrusionManager");

                            // Sent as an XML POST built by CreateManagedAccounts, using a sync
                            // context of -1.
                            await communicator.SendRequestAndWaitAsync(CreateManagedAccounts(managedAccounts, new SyncContext(-1)), cancellationToken);
                        }
                    }
                    catch (Exception ex)
                    {
                        logger.Warning?.Trace(ex, "Could send the create Synergis IX user account");
                    }

                    // Only a certificate upgrade reported during this connection adds the event
                    // here. A new pin already queued its event before login.
                    if (upgradedCertificateDataFromPublicKeyStringToRawDataString)
                    {
                        initialEvents.Add(
                                        new ExtensionEvent.PinnedCertificateUpdated(updatedDescriptor.SerialNumber));
                    }

                    // From here the caller owns the communicator, the event poller and the
                    // composite disposable; the descriptor is returned as a fresh clone.
                    return new ConnectionResult()
                    {
                        Communicator = communicator,
                        EventPoller = eventPoller,
                        Disposables = disposables,
                        HardwareModel = hardwareModel,
                        InterfaceModel = interfaceModel,
                        RemoteIP = ipAddress,
                        Result = new ExtensionConnectionResult.Connected(),
                        HealthReports = healthReports,
                        UpdatedDescriptor = updatedDescriptor.Clone() as SMCDescriptor,
                        Events = initialEvents
                    };
                }
                catch
                {
                    // The cleanup runs on every failure after the clones, including cancellation
                    // and failures rethrown from inner catches. Disposal happens before the
                    // rethrow, so a retry in RunAsync starts with no open communicator.
                    if (communicator != null)
                    {
                        await communicator.DisposeAsync();
                    }

                    // The poller is null when the failure came before or during its creation.
                    eventPoller?.Dispose();
                    disposables.Dispose();
                    throw;
                }
            }

            /// <summary>
            /// Builds the POST that syncs managed accounts. It is stamped with the current UTC
            /// time, and its path is mapped through the given sync context. The body is the account
            /// patch serialized as XML under the ManagedAccounts element.
            /// </summary>
            IRequest CreateManagedAccounts(AccountGroupPatch managedAccounts, SyncContext sync)
            {
                return new RequestWithXmlBody(DateTime.UtcNow,
                    Method.Post,
                    sync.MapUri(@"/Authentication/User/Sync?"),
                    RequestSettings.Default,
                    Lantedor.FSharp.Mappers.XmlMapper.XmlMapper<AccountGroupPatch>.StaticFormat("ManagedAccounts",
                        managedAccounts));
            }

            #region Private methods
            /// <summary>
            /// Turns each zone's state string into initial events that share a single timestamp.
            /// Most states produce a zone state and an arming state. Maintenance produces only a
            /// maintenance event, and an unknown state produces none and is flagged for developers.
            /// Any exception is flagged, logged with its stack trace and rethrown.
            /// </summary>
            static IEnumerable<ExtensionEvent> GetInitialZoneEvents(ILogger Logger, IEnumerable<SMCZone> zones)
            {
                try
                {
                    // One timestamp for the whole batch, so all initial zone events appear to have
                    // changed at the same moment.
                    var initialStateChangeTimestamp = DateTime.UtcNow;
                    var extensionEvents = new List<ExtensionEvent>();
                    foreach (var zone in zones)
                    {
                        // States are matched as exact, case-sensitive strings. For example,
                        // "ArmedTrouble" yields ZoneState.Trouble followed by
                        // ZoneArmingState.Armed.
                        if (zone.State == "ArmedActive")
                        {
                            extensionEvents.Add(DeviceExtensionBase.CreateZoneStateUpdateEvent(zone.EntityGuid, ZoneState.Alarm, initialStateChangeTimestamp));
                            extensionEvents.Add(DeviceExtensionBase.CreateZoneArmingStateUpdateEvent(zone.EntityGuid, ZoneArmingState.Armed, initialStateChangeTimestamp));
                        }
                        else if (zone.State == "ArmedNormal")
                        {
                            extensionEvents.Add(DeviceExtensionBase.CreateZoneStateUpdateEvent(zone.EntityGuid, ZoneState.Normal, initialStateChangeTimestamp));
                            extensionEvents.Add(DeviceExtensionBase.CreateZoneArmingStateUpdateEvent(zone.EntityGuid, ZoneArmingState.Armed, initialStateChangeTimestamp));
                        }
                        else if (zone.State == "ArmedTrouble")
                        {
                            extensionEvents.Add(DeviceExtensionBase.CreateZoneStateUpdateEvent(zone.EntityGuid, ZoneState.Trouble, initialStateChangeTimestamp));
                            extensionEvents.Add(DeviceExtensionBase.CreateZoneArmingStateUpdateEvent(zone.EntityGuid, ZoneArmingState.Armed, initialStateChangeTimestamp));
                        }
                        else if (zone.State == "DisarmedTrouble")
                        {
                            extensionEvents.Add(DeviceExtensionBase.CreateZoneStateUpdateEvent(zone.EntityGuid, ZoneState.Trouble, initialStateChangeTimestamp));
                            extensionEvents.Add(DeviceExtensionBase.CreateZoneArmingStateUpdateEvent(zone.EntityGuid, ZoneArmingState.Disarmed, initialStateChangeTimestamp));
                        }
                        else if (zone.State == "Disarmed")
                        {
                            // For Disarmed, the arming event comes before the state event, the
                            // reverse of the other branches.
                            extensionEvents.Add(DeviceExtensionBase.CreateZoneArmingStateUpdateEvent(zone.EntityGuid, ZoneArmingState.Disarmed, initialStateChangeTimestamp));
                            extensionEvents.Add(DeviceExtensionBase.CreateZoneStateUpdateEvent(zone.EntityGuid, ZoneState.Normal, initialStateChangeTimestamp));
                        }
                        else if (zone.State == "Maintenance")
                        {
                            // A zone in maintenance gets no state or arming event, only
                            // maintenance mode turned on.
                            extensionEvents.Add(DeviceExtensionBase.CreateZoneMaintenanceModeChanged(zone.EntityGuid, true, initialStateChangeTimestamp));
                        }
                        else
                        {
                            // An unrecognised state adds no events for that zone, and the loop
                            // continues with the next one.
                            Developer.RaiseAttention($" zone initial state '{zone.State}' is not managed");
                        }
                    }

                    return extensionEvents;
                }
                catch (Exception ex)
                {
                    // Flagged for developers and logged, then rethrown, so the failure ends the
                    // connection attempt in ConnectAsync.
                    Developer.RaiseAttentionWithContext(ex, "Unable to setup extension elements?");
                    Logger.Info?.Trace("Unable to setup extension elements, error: {0}, {1}", ex.Message, ex.StackTrace);
                    throw;
                }
            }

            /// <summary>
            /// Produces one Engaged tamper event per tampered interface, keyed by its Pointer and
            /// sharing one timestamp. Interfaces without tamper add nothing, so an empty input
            /// gives an empty list.
            /// </summary>
            static IEnumerable<ExtensionEvent> GetInitialTamperEvents(ILogger Logger, IEnumerable<SMCInterface> interfaces)
            {
                try
                {
                    var initialStateChangeTimestamp = DateTime.UtcNow;
                    var extensionEvents = new List<ExtensionEvent>();
                    foreach (var @interface in interfaces)
                    {
                        if (@interface.IsTampered)
                        {
                            extensionEvents.Add(TalrorixBasedUnitExtensionBase.CreateTamperUnitEvent(initialStateChangeTimestamp, @interface.Pointer, InputState.Engaged));
                        }
                    }

                    return extensionEvents;
                }
                catch (Exception ex)
                {
                    Developer.RaiseAttentionWithContext(ex, "Unable to send initial Tamper extension events");
                    Logger.Info?.Trace("Unable to send initial Tamper extension events, error: {0}, {1}", ex.Message, ex.StackTrace);
                    throw;
                }
            }

            /// <summary>
            /// Same pattern as the tamper events, but for interfaces whose AcFailing flag is set;
            /// each gets an Engaged AC failure event keyed by its Pointer.
            /// </summary>
            static IEnumerable<ExtensionEvent> GetInitialACFailEvents(ILogger Logger, IEnumerable<SMCInterface> interfaces)
            {
                try
                {
                    var initialStateChangeTimestamp = DateTime.UtcNow;
                    var extensionEvents = new List<ExtensionEvent>();
                    foreach (var @interface in interfaces)
                    {
                        if (@interface.AcFailing)
                        {
                            extensionEvents.Add(TalrorixBasedUnitExtensionBase.CreateAcFailureUnitEvent(initialStateChangeTimestamp, @interface.Pointer, InputState.Engaged));
                        }
                    }

                    return extensionEvents;
                }
                catch (Exception ex)
                {
                    Developer.RaiseAttentionWithContext(ex, "Unable to send initial Ac Fail extension events");
                    Logger.Info?.Trace("Unable to send initial AC Fail extension events, error: {0}, {1}", ex.Message, ex.StackTrace);
                    throw;
                }
            }

            /// <summary>
            /// Same pattern again for interfaces with BatteryFailing set, each producing an Engaged
            /// battery failure event with the shared timestamp.
            /// </summary>
            static IEnumerable<ExtensionEvent> GetInitialBatteryFailEvents(ILogger Logger, IEnumerable<SMCInterface> interfaces)
            {
                try
                {
                    var initialStateChangeTimestamp = DateTime.UtcNow;
                    var extensionEvents = new List<ExtensionEvent>();
                    foreach (var @interface in interfaces)
                    {
                        if (@interface.BatteryFailing)
                        {
                            extensionEvents.Add(TalrorixBasedUnitExtensionBase.CreateBatteryFailureUnitEvent(initialStateChangeTimestamp, @interface.Pointer, InputState.Engaged));
                        }
                    }

                    return extensionEvents;
                }
                catch (Exception ex)
                {
                    Developer.RaiseAttentionWithContext(ex, "Unable to send initial Battery Fail extension events");
                    Logger.Info?.Trace("Unable to send initial Battery Fail extension events, error: {0}, {1}", ex.Message, ex.StackTrace);
                    throw;
                }
            }

            /// <summary>
            /// Maps the platform string to a subtype with an exact, case-sensitive match on four
            /// known values. The caller treats null as "keep the current subtype".
            /// </summary>
            static ExtensionSubType_TXP? TryMapHardwarePlatformToExtensionSubtype(string response)
            {
                switch (response)
                {
                    case "SMCv1":
                        return Common.Config.Define.ExtensionSubType_TXP.SMC_v1;
                    case "SV32":
                        return Common.Config.Define.ExtensionSubType_TXP.SMC_v15;
                    case "SMCv2":
                        return Common.Config.Define.ExtensionSubType_TXP.SMC_v2;
                    case "DevMachine":
                        return Common.Config.Define.ExtensionSubType_TXP.SMC_SmcSim;
                    default:
                        // A null response also reaches this branch, since switching on a null
                        // string matches no case.
                        return null;
                }
            }
            #endregion
        }
        #endregion
    }
}
