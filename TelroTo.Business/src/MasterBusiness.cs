/*
 * Runs the main update-service node's logic. It saves master settings through _masterGusParameters
 * and _updaterServiceParameters. It checks the server admin, license and REST credentials through
 * _scRestManager and records the outcomes as diagnostics. It tracks slaves and their recruitment
 * state, and it fetches machine certificates before sending recruitment requests. Many setters
 * first confirm that this node is the main one (GusType.Main or IsMaster) and otherwise add an
 * error to a caller-supplied Dictionary<int, string> or return quietly. Public validation methods
 * wrap private checks that fill a DirectoryValidation and set diagnostics as a side effect, so
 * RefreshDiagnostics and the Is...Valid tasks share that code.
 */
using TelroTo.Common.Scc.InstalledFeatures;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using TelroTo.Business.Events;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Factories;
using TelroTo.Business.Helpers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Installation;
using TelroTo.Business.Model.Authentication.UpdateService;
using TelroTo.Business.Model.Callbacks;
using TelroTo.Business.Model.Exceptions;
using TelroTo.Business.Model.Helpers;
using TelroTo.Business.Model.Recruitment;
using TelroTo.Business.Model.SecurityCenterRest;
using TelroTo.Business.Model.ServiceOptions;
using TelroTo.Business.Repositories;
using TelroTo.Business.SignalR.Wrappers;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Models;
using TelroTo.Common.Resources;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Security;

namespace TelroTo.Business
{
    /// <summary>
    /// Many Try/OrDefault members catch every exception, log it through _logger and return a
    /// fallback value, so callers should treat false, null or an empty list as "unknown or failed",
    /// not only as "no".
    /// </summary>
    public class MasterBusiness : IMasterBusiness
    {
        /// <summary>
        /// Created in the constructor from logHelperFactory under the name "MasterBusiness"; every
        /// trace from this class goes through it.
        /// </summary>
        readonly ILoggerHelper _logger;

        private readonly IScRestManager _scRestManager;
        private readonly IInstalledSoftwareManager _installedSoftwareManager;
        private readonly IGusServiceFactory _gusServiceFactory;
        /// <summary>
        /// Also the source of slave change events, which the constructor subscribes to and this
        /// class re-raises as SlaveChanged.
        /// </summary>
        private readonly ISlaveManager _slaveManager;
        private readonly IGusTypeManager _gusTypeManager;
        private readonly ILantedorServerConfigManager _lantedorServerConfigManager;
        private readonly IDiagnosticManager _diagnosticManager;
        private readonly IServerManager _serverManager;
        private readonly IMasterHubWrapper _masterHubWrapper;
        private readonly ICallbackManager _callbackManager;
        private readonly ISlaveBackupManager _slaveBackupManager;
        private readonly IUriHelper _uriHelper;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly ISlaveServiceFactory _slaveServiceFactory;
        private readonly ICertificateValidatorFactory _certificateValidatorFactory;
        private readonly IRecruitMachineCertificateManager _recruitMachineCertificateManager;
        private readonly IProductRepository _productRepository;
        private readonly INetworkHelper _networkHelper;
        private readonly IMasterGusParameters _masterGusParameters;
        private readonly IRegistryManager _registryManager;
        /// <summary>
        /// Also the source of system verification events, re-raised as
        /// SystemVerificationResultChanged; VerifySystemId and GetSystemVerificationResult delegate
        /// to it.
        /// </summary>
        private readonly IUpdateWebServiceFactory _updateWebServiceFactory;


        /// <summary>
        /// Raised from OnSystemVerificationResultChanged with this class as sender, so listeners
        /// need no reference to _updateWebServiceFactory.
        /// </summary>
        public event EventHandler SystemVerificationResultChanged;

        public MasterBusiness(IScRestManager scRestManager, IUpdaterServiceParameters parameters,
            IMasterGusParameters masterGusParameters,
            IInstalledSoftwareManager installedSoftwareManager, IGusServiceFactory gusServiceFactory, ISlaveManager slaveManager,
            ILogHelperFactory logHelperFactory, IGusTypeManager gusTypeManager, ILantedorServerConfigManager lantedorServerConfigManager,
            IDiagnosticManager diagnosticManager, IServerManager serverManager, IMasterHubWrapper masterHubWrapper,
            ICallbackManager callbackManager, ISlaveBackupManager slaveBackupManager, IUriHelper uriHelper, IUpdaterServiceParameters updaterServiceParameters,
            ISlaveServiceFactory slaveServiceFactory, ICertificateValidatorFactory certificateValidatorFactory,
            IRecruitMachineCertificateManager recruitMachineCertificateManager, IProductRepository productRepository,
            INetworkHelper networkHelper, IRegistryManager registryManager, IUpdateWebServiceFactory updateWebServiceFactory)
        {
            _scRestManager = scRestManager;
            _updaterServiceParameters = parameters;
            _masterGusParameters = masterGusParameters;
            _installedSoftwareManager = installedSoftwareManager;
            _gusServiceFactory = gusServiceFactory;
            _slaveManager = slaveManager;
            _gusTypeManager = gusTypeManager;
            _lantedorServerConfigManager = lantedorServerConfigManager;
            _diagnosticManager = diagnosticManager;
            _serverManager = serverManager;
            _masterHubWrapper = masterHubWrapper;
            _callbackManager = callbackManager;
            _slaveBackupManager = slaveBackupManager;
            _uriHelper = uriHelper;
            _updaterServiceParameters = updaterServiceParameters;
            _slaveServiceFactory = slaveServiceFactory;
            _certificateValidatorFactory = certificateValidatorFactory;
            _recruitMachineCertificateManager = recruitMachineCertificateManager;
            _productRepository = productRepository;
            _networkHelper = networkHelper;
            _updateWebServiceFactory = updateWebServiceFactory;
            // The logger is created here, after the other fields are stored and before the event
            // subscriptions below.
            _logger = logHelperFactory.CreateLoggerHelper("MasterBusiness");
            // Subscribing in the constructor means any change reported by _slaveManager after
            // construction reaches SlaveChanged subscribers.
            _slaveManager.EntityChanged += OnSlaveChanged;
            _updateWebServiceFactory.SystemVerificationResultChanged += OnSystemVerificationResultChanged;
            _registryManager = registryManager;
        }

        /// <summary>
        /// Carries the same EntityChangedEventArgs&lt;Slave&gt; that _slaveManager reported; only
        /// the sender is swapped for this instance.
        /// </summary>
        public event EventHandler<EntityChangedEventArgs<Slave>> SlaveChanged;

        void OnSlaveChanged(object sender, EntityChangedEventArgs<Slave> entityChangedEventArgs)
        {
            // The null-conditional invoke makes a change with no subscribers a no-op instead of a
            // NullReferenceException.
            SlaveChanged?.Invoke(this, entityChangedEventArgs);
        }

        void OnSystemVerificationResultChanged(object sender, EventArgs eventArgs)
        {
            // Forwards the original EventArgs unchanged; only the sender is replaced.
            SystemVerificationResultChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Returns true even when the REST call yields no servers: in that case the stored list is
        /// left as it was rather than being emptied.
        /// </summary>
        public bool TrySetServerList()
        {
            try
            {
                IEnumerable<Server> servers = _scRestManager.GetServers();

                // An empty result is skipped so that a temporary empty answer does not wipe the
                // servers already held by _serverManager.
                if (servers.Any())
                {
                    _serverManager.ReplaceAll(servers);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any failure, whether in GetServers or ReplaceAll, is logged and turned into a
                // false result.
                _logger.TraceError(ex, "Failed to set Server list");
            }

            return false;
        }

        /// <summary>
        /// The validations are only wanted for their diagnostic side effects: each
        /// DirectoryValidation is discarded, and the license diagnostic is refreshed only when the
        /// server admin check passes.
        /// </summary>
        public void RefreshDiagnostics()
        {
            // With a DirectoryValidation argument this binds to the private bool overload, not the
            // public Task-returning one, so the check runs synchronously on the caller's thread.
            if (IsServerAdminValid(new DirectoryValidation()))
            {
                DirectoryValidation folderValidation = new DirectoryValidation();
                IsLicenseValid(folderValidation);
            }
        }

        /// <summary>
        /// Checks in this order: the node must be master, then the new password must validate
        /// against the server admin. Only then is it saved, the web token is cleared and the
        /// diagnostics are recomputed.
        /// </summary>
        public void SetServerAdminPassword(string newPassword, Dictionary<int, string> errors)
        {
            // This guard reads the IsMaster flag, whereas several sibling setters ask
            // _gusTypeManager for GusType.Main.
            if (_masterGusParameters.IsMaster == false)
            {
                // errors uses Dictionary.Add, which throws if SERVER_ADMIN_CREDENTIALS is already
                // present, so callers should pass a dictionary without that key.
                errors.Add(ErrorTypes.SERVER_ADMIN_CREDENTIALS, CommonResources.STE_CHANGE_SERVER_ADMIN_PASSWORD_ERROR_MASTER);
                return;
            }

            if (!_scRestManager.ValidateServerAdminCredentials(newPassword))
            {
                errors.Add(ErrorTypes.SERVER_ADMIN_CREDENTIALS, CommonResources.STE_CHANGE_SERVER_ADMIN_PASSWORD_ERROR);
                return;
            }

            _scRestManager.SaveServerAdminPassword(newPassword);
            // Clearing the stored web token after saving a password means later calls use the new
            // password rather than a token tied to older credentials.
            _scRestManager.SaveServerAdminWebToken(null);

            // Updates the RestPassword and ScLicense diagnostics right away, so the new password
            // is reflected without waiting for another refresh.
            RefreshDiagnostics();
        }

        /// <summary>
        /// The nullable overloads forward only when a value is supplied; null means "leave the
        /// setting unchanged", not "set to false".
        /// </summary>
        public void SetIsScGusIntegrationDisabled(bool? isScGusIntegrationDisabled)
        {
            if (isScGusIntegrationDisabled.HasValue) SetIsScGusIntegrationDisabled(isScGusIntegrationDisabled.Value);
        }

        public void SetUseMainAsProxy(bool? useMainAsProxy)
        {
            if (useMainAsProxy.HasValue) SetUseMainAsProxy(useMainAsProxy.Value);
        }

        /// <summary>
        /// A null port leaves the endpoint untouched and adds no error.
        /// </summary>
        public void ChangeServerAdminPort(int? port, bool directoryModified, Dictionary<int, string> errors)
        {
            if (port.HasValue) ChangeServerAdminPort(port.Value, directoryModified, errors);
        }

        public void SetIsScGusIntegrationDisabled(bool isScGusIntegrationDisabled)
        {
            // On a non-main node the request is silently ignored; unlike ChangeServerAdminPort, no
            // error is reported.
            if (_gusTypeManager.GetGusType() != GusType.Main) return;

            _masterGusParameters.SaveIsScGusIntegrationDisabled(isScGusIntegrationDisabled);
        }

        public void SetUseMainAsProxy(bool useMainAsProxy)
        {
            if (_gusTypeManager.GetGusType() != GusType.Main) return;

            _masterGusParameters.SaveUseMainAsProxy(useMainAsProxy);
        }

        /// <summary>
        /// Builds the address list in a fixed order (host name, then local IPs, then custom
        /// addresses) and replaces the saved list with it. Passing null keeps the custom addresses
        /// already saved.
        /// </summary>
        public void SetServerAddresses(IEnumerable<ServerAddress> customServerAddresses = null)
        {
            List<ServerAddress> addresses = new List<ServerAddress>();

            try
            {
                string hostName = _networkHelper.GetHostName();

                if (!string.IsNullOrWhiteSpace(hostName))
                {
                    addresses.Add(new ServerAddress
                    {
                        Address = hostName,
                        Type = ServerAddressTypes.HostName
                    });
                }
            }
            catch (Exception e)
            {
                const string message = "Unable to retrieve hostname";

                _logger.TraceError(e, message);

                // When the live lookup throws, the previously saved host-name entries are reused
                // so the saved list does not lose them.
                addresses.AddRange(_masterGusParameters.ServerAddresses.Where(x => x.Type == ServerAddressTypes.HostName));
            }

            try
            {
                // If enumeration throws partway through, the addresses already added are kept and
                // the saved LocalIPAddress entries are appended after them by the catch block.
                IEnumerable<IPAddress> ipAddresses = _networkHelper.GetConcreteIPAddresses();

                foreach (IPAddress ipAddress in ipAddresses)
                {
                    addresses.Add(new ServerAddress
                    {
                        Address = ipAddress.GetFormattedAddress(),
                        Type = ServerAddressTypes.LocalIPAddress
                    });
                }
            }
            catch (Exception e)
            {
                const string message = "Unable to retrieve local ip addresses";

                _logger.TraceError(e, message);

                addresses.AddRange(_masterGusParameters.ServerAddresses.Where(x => x.Type == ServerAddressTypes.LocalIPAddress));
            }

            // The saved custom entries are copied into a list before SaveServerAddresses replaces
            // ServerAddresses below.
            IEnumerable<ServerAddress> customAddresses = customServerAddresses ??
                                                         _masterGusParameters.ServerAddresses.Where(x => x.Type == ServerAddressTypes.Custom)
                                                             .ToList();

            foreach (var customAddress in customAddresses)
            {
                // Comparison is case-insensitive and covers every entry added so far, including
                // earlier custom ones. For example, host name "HOST1" and custom "host1" keep only
                // the host-name entry, and two equal custom addresses keep only the first.
                if (!addresses.Any(x => x.Address.Equals(customAddress.Address, StringComparison.InvariantCultureIgnoreCase)))
                {
                    addresses.Add(customAddress);
                }
            }

            _masterGusParameters.SaveServerAddresses(addresses);
        }

        /// <summary>
        /// Returns true only when the directory was actually handed to _scRestManager. A false
        /// result with no new error means the value already matched the current directory.
        /// </summary>
        public bool ChangeSecurityCenterDirectory(string directory, Dictionary<int, string> errors)
        {
            if (_gusTypeManager.GetGusType() != GusType.Main)
            {
                errors.Add(ErrorTypes.DIRECTORY, CommonResources.STE_CHANGE_SECURITY_CENTER_DIRECTORY_MASTER_ERROR);
                return false;
            }

            if (string.IsNullOrWhiteSpace(directory))
            {
                errors.Add(ErrorTypes.DIRECTORY, CommonResources.STE_CHANGE_SECURITY_CENTER_DIRECTORY_EMPTY_ERROR);
                return false;
            }

            // An unchanged directory (compared case-insensitively) returns false without adding an
            // error, so callers cannot use an empty errors dictionary alone to tell "unchanged"
            // from "changed".
            if (string.Equals(directory, _masterGusParameters.SecurityCenterDirectory, StringComparison.InvariantCultureIgnoreCase)) return false;

            // CanDirectoryBeSet accepts the local machine on a main node, or a remote machine
            // whose service reports itself standalone.
            if (!CanDirectoryBeSet(directory))
            {
                errors.Add(ErrorTypes.DIRECTORY, CommonResources.STE_CHANGE_SECURITY_CENTER_DIRECTORY_MAIN_OR_OFFLINE_ERROR);
                return false;
            }

            _scRestManager.SetSecurityCenterDirectory(directory);
            return true;
        }

        /// <summary>
        /// Returns true only when the inventory lists a non-null version for
        /// InstalledSoftwareType.SecurityCenter and the install location found in the registry maps
        /// to the StandaloneDirectory server type.
        /// </summary>
        public bool IsSecurityCenterDirectoryInstalled()
        {
            bool result = false;
            Dictionary<InstalledSoftwareType, Version> installedSoftware = _installedSoftwareManager.GetLantedorUpdatableSoftwareVersions();

            // Both checks are needed: the key may be present with a null version, and indexing
            // without ContainsKey would throw KeyNotFoundException.
            if (installedSoftware.ContainsKey(InstalledSoftwareType.SecurityCenter) &&
                installedSoftware[InstalledSoftwareType.SecurityCenter] != null)
            {
                // The matching product is found by name pattern in the registry. GetServerType
                // returns a string, so it is compared with the enum's name through ToString.
                result = ScInstalledFeaturesHelper.GetServerType(
                    _registryManager.GetProductInstalledLocationByProductNameRegex(
                        "^(\\s)*Lantedor\\S*\\sSecurity\\sCenter\\s\\d+\\.\\d+(\\s)*(\\s+LTS)?(\\s)*$")) ==
                    SecurityCenterInstallationType.StandaloneDirectory.ToString();
            }

            return result;
        }

        /// <summary>
        /// The flag and the default credentials and machine name are set first, and Save runs last
        /// so that it persists all of them together.
        /// </summary>
        public void SetGusAsMaster()
        {
            _masterGusParameters.IsMaster = true;
            _scRestManager.SetDefaultCredentials();
            _scRestManager.SetDefaultDirectoryMachineName();
            _masterGusParameters.Save();
        }

        /// <summary>
        /// Runs the three validations one after another and blocks on each through .Result. Each
        /// result's errors are stored under its own error type, so the errors dictionary must not
        /// already contain DIRECTORY, SERVER_ADMIN_CREDENTIALS or SECURITY_CENTER_CREDENTIALS.
        /// </summary>
        public void ValidateAllCredentials(Dictionary<int, string> errors)
        {
            // IsScDirectoryValid already runs the server admin and REST checks, so those checks
            // (and their diagnostics) run twice during this method.
            DirectoryValidation directoryValidation = IsScDirectoryValid().Result;
            SetCredentialError(directoryValidation, errors, ErrorTypes.DIRECTORY);

            DirectoryValidation scAdminValidation = IsServerAdminValid().Result;
            SetCredentialError(scAdminValidation, errors, ErrorTypes.SERVER_ADMIN_CREDENTIALS);

            DirectoryValidation scRestValidation = IsSecurityCenterRestValid().Result;
            SetCredentialError(scRestValidation, errors, ErrorTypes.SECURITY_CENTER_CREDENTIALS);
        }

        /// <summary>
        /// Runs on the thread pool. On a non-main node it returns an empty DirectoryValidation,
        /// which callers see as "no errors".
        /// </summary>
        public Task<DirectoryValidation> IsServerAdminValid()
        {
            return Task.Factory.StartNew(
                () =>
                {
                    if (_gusTypeManager.GetGusType() != GusType.Main) return new DirectoryValidation();

                    DirectoryValidation validation = new DirectoryValidation();
                    IsServerAdminValid(validation);
                    return validation;
                });
        }

        /// <summary>
        /// Same pattern as IsServerAdminValid: an empty validation on non-main nodes, otherwise the
        /// private REST check fills it.
        /// </summary>
        public Task<DirectoryValidation> IsSecurityCenterRestValid()
        {
            return Task.Factory.StartNew(
                () =>
                {
                    DirectoryValidation validation = new DirectoryValidation();
                    if (_gusTypeManager.GetGusType() != GusType.Main) return validation;
                    IsSecurityCenterRestValid(validation);
                    return validation;
                });
        }

        /// <summary>
        /// Stops at the first failing step, and each private step adds at most one error before
        /// returning false. The resulting validation therefore holds at most one error, which
        /// SetCredentialError depends on to avoid duplicate keys.
        /// </summary>
        public Task<DirectoryValidation> IsScDirectoryValid()
        {
            return Task.Factory.StartNew(
                () =>
                {
                    DirectoryValidation validation = new DirectoryValidation();
                    if (_gusTypeManager.GetGusType() != GusType.Main) return validation;

                    //first check the SAPassword
                    if (!IsServerAdminValid(validation)) return validation;

                    // The license check runs only after the server admin check passes, because it
                    // queries the same server admin REST endpoint.
                    if (!IsLicenseValid(validation)) return validation;

                    //Finally check the SCSAPassword
                    IsSecurityCenterRestValid(validation);
                    return validation;
                });
        }

        /// <summary>
        /// Any exception, from building the service or from the IsLocal call itself, is reported as
        /// "not local" instead of being thrown.
        /// </summary>
        public bool IsLocal(Uri baseAddress)
        {
            try
            {
                GusServiceOptions options = new GusServiceOptions
                {
                    BaseAddress = baseAddress
                };

                return _gusServiceFactory.GetGusService(options).IsLocal();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Compares the locally installed product version with the slave's version. For example,
        /// local 2.1 and slave 2.0 gives SlaveOutdated, while local 2.0 and slave 2.1 gives
        /// MasterOutdated.
        /// </summary>
        public GusVersionComparison GetGusVersionComparison(Version slaveVersion)
        {
            Version gusVersion = _productRepository.GetProduct(ProductIds.LorleTro)?.Version;

            // With no local version there is nothing to compare against; the method logs and
            // defaults to SlaveOutdated rather than throwing.
            if (gusVersion == null)
            {
                _logger.TraceError(
                    "*************** Lantedor Update Service is not installed on this machine. ***************");
                return GusVersionComparison.SlaveOutdated;
            }

            // A slave that reports no version is treated as outdated.
            if (slaveVersion == null)
            {
                return GusVersionComparison.SlaveOutdated;
            }

            if (gusVersion > slaveVersion)
            {
                return GusVersionComparison.SlaveOutdated;
            }

            if (gusVersion < slaveVersion)
            {
                return GusVersionComparison.MasterOutdated;
            }

            return GusVersionComparison.Equal;
        }

        /// <summary>
        /// Handles three cases. A port equal to the saved one is only re-confirmed when the
        /// directory changed. A port below 1 is rejected. Any other port is saved only if the
        /// endpoint answers on it.
        /// </summary>
        public void ChangeServerAdminPort(int port, bool directoryModified, Dictionary<int, string> errors)
        {
            if (_gusTypeManager.GetGusType() != GusType.Main)
            {
                errors.Add(ErrorTypes.SERVER_ADMIN_PORT, CommonResources.STE_CHANGE_SERVER_ADMIN_PORT_NOT_MASTER_ERROR);
                return;
            }

            // This equality check comes before the range check, so a request for the current port
            // returns here without range validation.
            if (port == _masterGusParameters.ServerAdminEndpoint.Port)
            {
                //On a fresh GUS installation, console has no saved port. Directory has been modified and app lost last connection.
                //Directory checks if saved port is valid and overrides setting.
                if (directoryModified && !_scRestManager.SaveServerAdminEndpointPort(port))
                {
                    // Clearing the saved endpoint after a failed re-test leaves no stale port
                    // behind once the directory has moved.
                    _masterGusParameters.SaveServerAdminEndpoint(null);
                }

                return;
            }

            // Example: port 0 or -5 adds the INVALID_PORT error and leaves the saved endpoint
            // untouched.
            if (port < 1)
            {
                errors.Add(ErrorTypes.SERVER_ADMIN_PORT, CommonResources.STE_CHANGE_SERVER_ADMIN_PORT_INVALID_PORT_ERROR);
                return;
            }

            //Setting port will test on given URL.
            if (!_scRestManager.SaveServerAdminEndpointPort(port))
            {
                errors.Add(ErrorTypes.SERVER_ADMIN_PORT, CommonResources.STE_CHANGE_SERVER_ADMIN_PORT_INVALID_PORT_NOT_RESPONDING_ERROR);
                if (directoryModified)
                {
                    // The endpoint is cleared only when the directory was also modified; otherwise
                    // the old, working endpoint stays saved after a failed attempt.
                    _masterGusParameters.SaveServerAdminEndpoint(null);
                }
            }
        }

        /// <summary>
        /// Seeds the peer list with this machine's name, but only on a main node that has no peers
        /// configured yet. An existing list is never overwritten, and failures are logged instead
        /// of thrown.
        /// </summary>
        public void TrySetMasterAsPeer()
        {
            try
            {
                if (_gusTypeManager.GetGusType() == GusType.Main &&
                    (_updaterServiceParameters.PeerConfigurations == null || _updaterServiceParameters.PeerConfigurations.Count == 0))
                {
                    string machineName = Environment.MachineName;

                    if (!string.IsNullOrWhiteSpace(machineName))
                    {
                        PeerConfiguration value = new PeerConfiguration
                        {
                            Identifier = machineName
                        };
                        List<PeerConfiguration> defaultPeerConfiguration = new List<PeerConfiguration>
                        {
                            value
                        };

                        _updaterServiceParameters.SavePeerConfigurations(defaultPeerConfiguration);
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to set master as peer.");
            }
        }

        /// <summary>
        /// Rewrites the single configured peer to the current machine name when that peer looks
        /// stale. Lists with zero or several peers are left alone.
        /// </summary>
        public void TryFixMasterPeer(LocalMachineInformation oldLocalMachineInformation)
        {
            try
            {
                if (_gusTypeManager.GetGusType() == GusType.Main)
                {
                    if (_updaterServiceParameters.PeerConfigurations?.Count == 1)
                    {
                        //Local machine name may have been changed (stream vault)
                        string machineName = Environment.MachineName;
                        string configuredPeer = _updaterServiceParameters.PeerConfigurations[0]?.Identifier;
                        bool changePeer = false;

                        if (!string.IsNullOrWhiteSpace(machineName) && !string.IsNullOrWhiteSpace(configuredPeer))
                        {
                            // With no previous machine info, the peer is replaced when it matches
                            // one of the known base-image names. Otherwise it is replaced only
                            // when it equals the old name and the machine has since been renamed.
                            // For example, old "A", peer "A" and current "B" gives a peer of "B",
                            // while old "A", peer "C" and current "B" leaves it unchanged.
                            changePeer = oldLocalMachineInformation == null
                                ? GlobalConstants.GetStreamvaultBaseImageMachineNames().Any(x => x.Equals(configuredPeer, StringComparison.InvariantCultureIgnoreCase))
                                : configuredPeer.Equals(oldLocalMachineInformation.Name, StringComparison.InvariantCultureIgnoreCase) && !machineName.Equals(oldLocalMachineInformation.Name, StringComparison.InvariantCultureIgnoreCase);
                        }

                        if (changePeer)
                        {
                            PeerConfiguration value = new PeerConfiguration
                            {
                                Identifier = machineName
                            };
                            List<PeerConfiguration> defaultPeerConfiguration = new List<PeerConfiguration>
                            {
                                value
                            };

                            _updaterServiceParameters.SavePeerConfigurations(defaultPeerConfiguration);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to fix master peer.");
            }
        }

        #region set states

        public IEnumerable<Slave> GetSlaves(Func<Slave, bool> selector)
        {
            return _slaveManager.GetMultiple(selector);
        }

        public Slave GetSlave(string gusId)
        {
            return _slaveManager.GetSingle(gusId);
        }

        public Server GetServer(Guid serverId)
        {
            return _serverManager.GetSingle(serverId);
        }

        /// <summary>
        /// The sync time is taken once, before the update, so every slave touched by one call gets
        /// the same LastSync. The caller's action runs afterwards and can still override LastSync.
        /// </summary>
        public void SetSlave(string gusId, Action<Slave> action)
        {
            DateTime lastSync = DateTime.Now;

            _slaveManager.Update(gusId, slave =>
            {
                slave.LastSync = lastSync;
                action(slave);
            });
        }

        #endregion set states

        #region AsyncCallback

        /// <summary>
        /// Passes a result from a slave to the callback registered under its id; the bool reports
        /// whether _callbackManager accepted it.
        /// </summary>
        public bool TrySetAsyncCallbackResult<T>(AsyncCallback<T> asyncCallbackResult) where T : class
        {
            return _callbackManager.TrySetAsyncCallbackResult(asyncCallbackResult);
        }

        /// <summary>
        /// Registers a fresh guid, asks the slave through the hub to report its update results,
        /// then waits up to 10 seconds for a payload under that guid. Returns null when
        /// registration fails.
        /// </summary>
        public async Task<InstallationRequests> GetSlaveUpdateResultsAsync(string uniqueIdentifier)
        {
            var guid = Guid.NewGuid();

            // The callback is registered before the hub request goes out, so a reply tagged with
            // this guid already has a waiting slot.
            if (_callbackManager.TryAddAsyncCallback(guid))
            {
                _masterHubWrapper.GetUpdateResults(guid, uniqueIdentifier);
                return await _callbackManager.GetCallbackPayloadAsyncOrDefault<InstallationRequests>(guid,
                    TimeSpan.FromSeconds(10));
            }

            return await Task.FromResult<InstallationRequests>(null);
        }

        #endregion AsyncCallback

        #region servers transition

        /// <summary>
        /// Reports whether a recruitment migration is still running: true when a backup list from
        /// the last 24 hours names any server or workstation that has not yet been recruited.
        /// Non-main nodes, missing lists and errors all give false.
        /// </summary>
        public bool AreSlavesInTransitionOrDefault()
        {
            try
            {
                if (_gusTypeManager.GetGusType() != GusType.Main) return false;

                SlaveBackupList slaveBackupList = _slaveBackupManager.GetSlaveBackupList();

                if (slaveBackupList == null) return false;

                //We don't want to block the recruitment operation...
                if ((DateTime.UtcNow - slaveBackupList.GeneratedDate).TotalHours > 24) return false;

                if (GetServersTransitionOrDefault()
                        .Any(x => x.TransitionState != SlaveTransitionState.RecruitCompleted)) return true;

                if (GetWorkstationsTransitionOrDefault()
                        .Any(x => x.TransitionState != SlaveTransitionState.RecruitCompleted)) return true;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to verify if slaves are in transition.");
            }

            return false;
        }

        /// <summary>
        /// Builds one entry per server in the backup list. A server counts as RecruitCompleted once
        /// a slave with a matching id exists in _slaveManager, and as RecruitNotStarted otherwise.
        /// </summary>
        public IEnumerable<SlaveTransition> GetServersTransitionOrDefault()
        {
            List<SlaveTransition> serversTransition = new List<SlaveTransition>();

            try
            {
                if (_gusTypeManager.GetGusType() != GusType.Main) return serversTransition;

                SlaveBackupList slaveBackupList = _slaveBackupManager.GetSlaveBackupList();

                if (slaveBackupList == null) return serversTransition;

                // The slave set is fetched once before the loop, and each backup entry is matched
                // against it with IdEquals.
                IEnumerable<Slave> slaves = _slaveManager.GetMultiple();

                // If Servers is null the loop throws; the catch then logs and returns the list
                // built so far.
                foreach (SlaveBackup serverBackup in slaveBackupList.Servers)
                {
                    serversTransition.Add(new SlaveTransition
                    {
                        Name = serverBackup.Name,
                        TransitionState = slaves.FirstOrDefault(x => x.IdEquals(serverBackup.Id)) == null
                            ? SlaveTransitionState.RecruitNotStarted
                            : SlaveTransitionState.RecruitCompleted
                    });
                }

                return serversTransition;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to generate servers transition.");
            }

            return serversTransition;
        }

        /// <summary>
        /// Same as GetServersTransitionOrDefault, but for the backup list's Workstations.
        /// </summary>
        public IEnumerable<SlaveTransition> GetWorkstationsTransitionOrDefault()
        {
            List<SlaveTransition> workstationsTransition = new List<SlaveTransition>();

            try
            {
                if (_gusTypeManager.GetGusType() != GusType.Main) return workstationsTransition;

                SlaveBackupList slaveBackupList = _slaveBackupManager.GetSlaveBackupList();

                if (slaveBackupList == null) return workstationsTransition;

                IEnumerable<Slave> slaves = _slaveManager.GetMultiple();

                foreach (SlaveBackup workstationBackup in slaveBackupList.Workstations)
                {
                    workstationsTransition.Add(new SlaveTransition
                    {
                        Name = workstationBackup.Name,
                        TransitionState = slaves.FirstOrDefault(x => x.IdEquals(workstationBackup.Id)) == null
                            ? SlaveTransitionState.RecruitNotStarted
                            : SlaveTransitionState.RecruitCompleted
                    });
                }

                return workstationsTransition;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to generate workstation transition.");
            }

            return workstationsTransition;
        }

        #endregion server transitions

        #region pre-enrollment

        /// <summary>
        /// True when gusId appears, compared case-insensitively, among the servers or workstations
        /// of the stored backup list. Non-main nodes, a missing list and errors all give false.
        /// </summary>
        public bool IsPreviouslyEnrolledOrDefault(string gusId)
        {
            try
            {
                if (_gusTypeManager.GetGusType() != GusType.Main) return false;

                SlaveBackupList slaveBackupList = _slaveBackupManager.GetSlaveBackupList();

                if (slaveBackupList == null) return false;

                if (slaveBackupList.Servers != null &&
                    slaveBackupList.Servers.Any(x => x.Id.Equals(gusId, StringComparison.InvariantCultureIgnoreCase))) return true;

                if (slaveBackupList.Workstations != null &&
                    slaveBackupList.Workstations.Any(x => x.Id.Equals(gusId, StringComparison.InvariantCultureIgnoreCase))) return true;
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to verify if machine was previously enrolled.");
            }

            return false;
        }

        #endregion pre-enrollment

        #region StreamVault

        /// <summary>
        /// Returns true unless the server admin reports a collection policy other than Enterprise
        /// or Cloud. An unset policy and a failed lookup both count as supported.
        /// </summary>
        public bool IsCollectionPolicyOptionSupported()
        {
            try
            {
                ServerAdmin serverAdmin = _scRestManager.GetServerAdmin();

                if (serverAdmin.CollectionPolicy == null)
                {
                    _logger.TraceInformation(CommonResources.STE_COLLECTION_POLICY_NOT_SET);
                    return true;
                }

                CollectionPolicy collectionPolicy = serverAdmin.CollectionPolicy.Value;
                _logger.TraceInformation(string.Format(CommonResources.STE_COLLECTION_POLICY_SET_TO, collectionPolicy));

                return collectionPolicy == CollectionPolicy.Enterprise || collectionPolicy == CollectionPolicy.Cloud;
            }
            catch (Exception)
            {
                _logger.TraceError(CommonResources.STE_LOG_FAILED_TO_RETRIEVE_COLLECTION_POLICY);
            }

            return true;
        }

        #endregion StreamVault

        #region Security Center

        /// <summary>
        /// Tries three credential sources in order and stops at the first that works: the stored
        /// server admin password, the decrypted REST password from the server config, then a stored
        /// web token. When none validates, nothing changes.
        /// </summary>
        public void TrySetScRestAuthorization()
        {
            try
            {
                if (IsScRestPasswordValidOrDefault(_scRestManager.ServerAdminPassword))
                {
                    _logger.TraceInformation("Valid Server Admin password already set.");
                    // A valid password is already in place; the token is cleared so later calls
                    // authenticate with that password.
                    _scRestManager.SaveServerAdminWebToken(null);
                    return;
                }

                //Security Center 5.5 and 5.6 won't keep the same win account that installed Security Center.
                //Retry set random password
                string apiPassword = _lantedorServerConfigManager.GetRestDecryptedPasswordOrDefault();
                // IsScRestPasswordValidOrDefault turns exceptions into false, so a missing or null
                // password falls through to the token check instead of aborting.
                if (IsScRestPasswordValidOrDefault(apiPassword))
                {
                    _logger.TraceDebug(CommonResources.STE_LOG_CHANGING_SERVER_ADMIN_PASSWORD);
                    _scRestManager.SaveServerAdminPassword(apiPassword);
                    _scRestManager.SaveServerAdminWebToken(null);
                    RefreshDiagnostics();
                }
                else
                {
                    //Might have a valid token, let's validate it.
                    string scAdminWebToken = _scRestManager.GetServerAdminWebTokenOrDefault();

                    // IsServerAdminWebTokenValid rejects blank tokens without calling the server.
                    if (IsServerAdminWebTokenValid(scAdminWebToken))
                    {
                        _logger.TraceInformation("Valid Server Admin Web Token retrieved.");
                        // Saved only after validation succeeds, so an invalid token is never
                        // stored.
                        _scRestManager.SaveServerAdminWebToken(scAdminWebToken);
                        RefreshDiagnostics();
                    }
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_CHANGE_SERVER_ADMIN_PASSWORD);
            }
        }

        public void SetDefaultScRestEndpoint()
        {
            _scRestManager.SetDefaultDirectoryMachineName();
        }

        public string GetGusMachineName()
        {
            return Environment.MachineName;
        }

        #endregion Security Center

        #region Recruit slave

        /// <summary>
        /// Clears every cached machine certificate, then fetches each address's certificate in
        /// parallel. Returns one result per address, in request order, with errors recorded on the
        /// result instead of thrown.
        /// </summary>
        public async Task<IEnumerable<CertificateResult>> GetCertificates(CertificatesRequest certificatesRequest)
        {
            if (certificatesRequest == null)
            {
                throw new ArgumentNullException(nameof(certificatesRequest));
            }

            if (certificatesRequest.Addresses.IsNullOrEmpty())
            {
                throw new ArgumentException(nameof(certificatesRequest.Addresses));
            }

            _logger.TraceInformation("Fetching certificate thumbprints for machines to be recruited");

            try
            {
                // If the cache cannot be cleared, recruitment stops with an
                // InvalidOperationException rather than continuing with certificates left from an
                // earlier run.
                _recruitMachineCertificateManager.ClearAll();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Unable to clear RecruitMachineCertificateManager");
                throw new InvalidOperationException("Unable to clear _recruitMachineCertificateManager, stopping recruitment process for security reasons.");
            }

            List<Task<CertificateResult>> tasks = new List<Task<CertificateResult>>();

            foreach (string machineAddress in certificatesRequest.Addresses)
            {
                // Each address runs on its own thread-pool task. InternalGetCertificate catches
                // its own exceptions, so WhenAll below normally completes without faulting.
                tasks.Add(Task.Run(() => InternalGetCertificate(machineAddress)));
            }

            await Task.WhenAll(tasks);

            List<CertificateResult> machinesCertificatesResult = new List<CertificateResult>();

            // Awaiting the already completed tasks one by one keeps the results in the same order
            // as certificatesRequest.Addresses.
            foreach (Task<CertificateResult> task in tasks)
            {
                machinesCertificatesResult.Add(await task);
            }

            return machinesCertificatesResult;
        }

        /// <summary>
        /// Both addresses must be non-blank. A machine whose address cannot be turned into service
        /// options fails with a RecruitmentException before any request is sent.
        /// </summary>
        public void Recruit(RecruitmentRequest recruitmentRequest)
        {
            if (string.IsNullOrWhiteSpace(recruitmentRequest?.MachineAddress))
            {
                throw new ArgumentNullException(nameof(recruitmentRequest.MachineAddress));
            }

            if (string.IsNullOrWhiteSpace(recruitmentRequest.MainGusAddress))
            {
                throw new ArgumentNullException(nameof(recruitmentRequest.MainGusAddress));
            }

            SlaveServiceOptions options = GetSlaveRequest(recruitmentRequest.MachineAddress);
            if (options == null)
            {
                throw new RecruitmentException(new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.UnableToRecruit, "Recruitment result - unable to recruit machine, a certificate error has occurred for machine %%" + recruitmentRequest.MachineAddress + "%%"));
            }

            // Recruitment uses the factory's comparing certificate validator, while
            // InternalGetCertificate uses the saving one.
            var validators = new List<ICertificateValidator> { _certificateValidatorFactory.GetCompareSlaveCertificateValidator() };
            ISlaveService slaveService = _slaveServiceFactory.GetSlaveService(options, validators);

            try
            {
                _logger.TraceInformation("Sending a recruitment request to machine: %%" + recruitmentRequest.MachineAddress + "%%");
                slaveService.Recruit(recruitmentRequest);
            }
            catch (RecruitmentException ex)
            {
                _logger.TraceError(ex, ex.Message);
                throw;
            }
            catch (Exception ex)
            {
                string message = "Recruitment result - unable to recruit machine, an unknown error has occurred for machine %%" + recruitmentRequest.MachineAddress + "%%";
                _logger.TraceError(ex, message);
                // Any other failure is wrapped as UnableToRecruit, so callers only have to handle
                // RecruitmentException.
                throw new RecruitmentException(new Error<RecruitmentErrorCodes>(RecruitmentErrorCodes.UnableToRecruit, message));
            }
        }

        /// <summary>
        /// Only a master node may trigger system verification; the result is read back later
        /// through GetSystemVerificationResult or the SystemVerificationResultChanged event.
        /// </summary>
        public void VerifySystemId()
        {
            if (!_masterGusParameters.IsMaster)
            {
                throw new GenericException(new Error<int>(2), "Unable to verify System Id on non-Main GUS machine.");
            }

            _updateWebServiceFactory.VerifySystem();
        }

        public SystemVerificationResult GetSystemVerificationResult()
        {
            return _updateWebServiceFactory.GetSystemVerificationResult();
        }

        /// <summary>
        /// Never throws for ordinary failures; it classifies them on the result instead. Bad
        /// address gives MachineError, no thumbprint after connecting gives CertificateError, a
        /// timeout gives Timeout, and any other exception gives MachineError.
        /// </summary>
        private CertificateResult InternalGetCertificate(string machineAddress)
        {
            CertificateResult certificateResult = new CertificateResult() { MachineAddress = machineAddress };

            SlaveServiceOptions options = GetSlaveRequest(machineAddress);

            if (options == null)
            {
                certificateResult.Error = new KeyValuePair<CertificateResultErrorTypes, string>(
                    CertificateResultErrorTypes.MachineError,
                    CommonResources.STE_UNABLE_TO_FETCH_CERTIFICATE_OF_THIS_MACHINE);

                return certificateResult;
            }

            // Each probe is capped at 10 seconds so that one unreachable machine cannot hold up
            // the whole GetCertificates batch for long.
            options.Timeout = TimeSpan.FromSeconds(10);

            var validators = new List<ICertificateValidator> { _certificateValidatorFactory.GetSaveSlaveCertificateValidator() };
            ISlaveService slaveService = _slaveServiceFactory.GetSlaveService(options, validators);

            try
            {
                // The call is made for its side effect: the saving validator stores the machine's
                // certificate during the TLS exchange, and the returned value is ignored.
                slaveService.GetRoot();

                //Certificate is saved (or it could be just updated) during the call above to the slave service
                //A certificate will be created only if succeeded to connect (with ignoreDeny flag to false)

                CertificateThumbprint machineCertificateThumbprint = _recruitMachineCertificateManager.GetCertificateThumbprintOrDefault(machineAddress);

                if (machineCertificateThumbprint != null)
                {
                    // A new CertificateThumbprint carrying only SHA1 and SHA256 is returned, not
                    // the object held by _recruitMachineCertificateManager.
                    certificateResult.CertificateThumbprint = new CertificateThumbprint
                    {
                        SHA1 = machineCertificateThumbprint.SHA1,
                        SHA256 = machineCertificateThumbprint.SHA256
                    };

                    return certificateResult;
                }

                certificateResult.Error = new KeyValuePair<CertificateResultErrorTypes, string>(
                    CertificateResultErrorTypes.CertificateError,
                    CommonResources.STE_UNABLE_TO_FETCH_CERTIFICATE_OF_THIS_MACHINE);

                _logger.TraceError("Unable to fetch the certificate for machine %%" + machineAddress + "%%");
            }
            catch (TimeoutException ex)
            {
                certificateResult.Error = new KeyValuePair<CertificateResultErrorTypes, string>(CertificateResultErrorTypes.Timeout, CommonResources.STE_UNABLE_TO_REACH_THIS_MACHINE);

                _logger.TraceError(ex, "Certificate result - unable to reach machine %%" + machineAddress + "%%");
            }
            catch (Exception ex)
            {
                certificateResult.Error = new KeyValuePair<CertificateResultErrorTypes, string>(CertificateResultErrorTypes.MachineError, CommonResources.STE_UNABLE_TO_FETCH_CERTIFICATE_OF_THIS_MACHINE);

                _logger.TraceError(ex, "Certificate result - unable to fetch the certificate for machine %%" + machineAddress + "%% - An unknown error has occurred");
            }

            return certificateResult;
        }

        #endregion

        #region private validation

        /// <summary>
        /// Exceptions from the REST call count as an invalid password, so the fallback chain in
        /// TrySetScRestAuthorization can move on to the next source.
        /// </summary>
        private bool IsScRestPasswordValidOrDefault(string password)
        {
            try
            {
                return _scRestManager.ValidateServerAdminCredentials(password);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to validate credentials");
                return false;
            }
        }

        private bool IsServerAdminWebTokenValid(string serverAdminWebToken)
        {
            if (string.IsNullOrWhiteSpace(serverAdminWebToken)) return false;

            try
            {
                return _scRestManager.ValidateServerAdminWebToken(serverAdminWebToken);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, "Failed to validate credentials");
                return false;
            }
        }

        /// <summary>
        /// Three checks in order: the endpoint responds (otherwise a Warning diagnostic), server
        /// admin data can be read (otherwise an Error diagnostic carrying the exception message),
        /// and the server is the main one. The RestPassword diagnostic is set to Normal only when
        /// all three pass.
        /// </summary>
        private bool IsServerAdminValid(DirectoryValidation validation)
        {
            if (!_scRestManager.IsServerAdminResponding())
            {
                validation.Errors.Add(ErrorTypes.DIRECTORY, CommonResources.STE_SERVER_ADMIN_NO_RESPONSE);
                SetRestPasswordDiagnostic(DiagnosticType.Warning);

                return false;
            }

            ServerAdmin serverAdmin;

            try
            {
                serverAdmin = _scRestManager.GetServerAdmin();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_RETREIVING_ADMIN_LICENSE_INFO);
                validation.Errors.Add(ErrorTypes.SERVER_ADMIN_CREDENTIALS, CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS);
                SetRestPasswordDiagnostic(DiagnosticType.Error, ex.Message);

                return false;
            }

            // Failing this check adds a DIRECTORY error but leaves the RestPassword diagnostic as
            // it was.
            if (serverAdmin.IsMainServer == false)
            {
                validation.Errors.Add(ErrorTypes.DIRECTORY, CommonResources.STE_SECURITY_CENTER_NOT_DIRECTORY);
                return false;
            }

            SetRestPasswordDiagnostic(DiagnosticType.Normal);

            return true;
        }

        /// <summary>
        /// Reads the license details and sets the ScLicense diagnostic to Error on a failed read or
        /// an invalid license, and to Normal otherwise. At most one error is added to validation.
        /// </summary>
        private bool IsLicenseValid(DirectoryValidation validation)
        {
            LicenseDetails licenseDetails;

            try
            {
                licenseDetails = _scRestManager.GetLicenseDetails();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_RETREIVING_LICENSE_INFO);
                validation.Errors.Add(ErrorTypes.DIRECTORY, CommonResources.STE_SECURITY_CENTER_LICENSE_INVALID);
                SetScLicenseDiagnostic(DiagnosticType.Error, ex.Message);

                return false;
            }

            if (licenseDetails.Valid == false)
            {
                validation.Errors.Add(ErrorTypes.DIRECTORY, CommonResources.STE_SECURITY_CENTER_LICENSE_INVALID);
                SetScLicenseDiagnostic(DiagnosticType.Error);
                return false;
            }

            SetScLicenseDiagnostic(DiagnosticType.Normal);

            return true;
        }

        /// <summary>
        /// Only status codes 503 and 401 count as failures; any other status, including other error
        /// codes, returns true. A 401 also marks the RestPassword diagnostic as Error, but success
        /// does not reset it to Normal.
        /// </summary>
        private bool IsSecurityCenterRestValid(DirectoryValidation validation)
        {
            SecurityCenterRestResponse response = _scRestManager.GetSecurityCenterRestResponse();

            if (response.StatusCode == HttpStatusCode.ServiceUnavailable)
            {
                validation.Errors.Add(ErrorTypes.DIRECTORY, CommonResources.STE_SECURITY_CENTER_REST_NO_RESPONSE);
                return false;
            }

            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                validation.Errors.Add(ErrorTypes.SECURITY_CENTER_CREDENTIALS, CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS);
                SetRestPasswordDiagnostic(DiagnosticType.Error);
                return false;
            }

            return true;
        }

        private bool CanDirectoryBeSet(string directory)
        {
            UriBuilder baseAddress = new UriBuilder(Uri.UriSchemeHttps, directory, 4595);

            if (_gusTypeManager.GetGusType() == GusType.Main && IsLocal(baseAddress.Uri)) return true;

            try
            {
                GusServiceOptions options = new GusServiceOptions
                {
                    BaseAddress = baseAddress.Uri
                };

                IGusService service = _gusServiceFactory.GetGusService(options);

                return service.IsStandalone();
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, string.Format(CommonResources.STE_LOG_LORLETRO_ON_DIR, directory));
                return false;
            }
        }

        /// <summary>
        /// Copies every message in validation under the single key errorType. Dictionary.Add throws
        /// on a repeated key, so this works only while validation holds at most one error and
        /// errors does not already hold errorType.
        /// </summary>
        private void SetCredentialError(DirectoryValidation validation, Dictionary<int, string> errors, int errorType)
        {
            foreach (KeyValuePair<int, string> pair in validation.Errors)
            {
                errors.Add(errorType, pair.Value);
            }
        }

        /// <summary>
        /// Any type other than Normal, including Warning, gets the "failed" message; details
        /// usually carries an exception message and is null otherwise.
        /// </summary>
        private void SetRestPasswordDiagnostic(DiagnosticType diagnosticType, string details = null)
        {
            string message = diagnosticType == DiagnosticType.Normal
                ? CommonResources.STE_DIAGNOSTICS_REST_PASSWORD_SUCCESS
                : CommonResources.STE_DIAGNOSTICS_REST_PASSWORD_FAILED;

            _diagnosticManager.SetDiagnostic(new DiagnosticEntry
            {
                Type = diagnosticType,
                Code = DiagnosticCode.RestPassword,
                Message = message,
                Details = details
            });
        }

        private void SetScLicenseDiagnostic(DiagnosticType diagnosticType, string details = null)
        {
            string message = diagnosticType == DiagnosticType.Normal
                ? CommonResources.STE_DIAGNOSTICS_SC_LICENSE_SUCCESS
                : CommonResources.STE_DIAGNOSTICS_SC_LICENSE_FAILED;

            _diagnosticManager.SetDiagnostic(new DiagnosticEntry
            {
                Type = diagnosticType,
                Code = DiagnosticCode.ScLicense,
                Message = message,
                Details = details
            });
        }

        /// <summary>
        /// Returns null for a blank address or one that _uriHelper cannot turn into a Uri; both
        /// callers treat null as an unreachable or invalid machine. The client certificate is
        /// looked up by the thumbprint configured in _updaterServiceParameters.
        /// </summary>
        private SlaveServiceOptions GetSlaveRequest(string machineAddress)
        {
            if (string.IsNullOrWhiteSpace(machineAddress)) return null;

            Uri uri = _uriHelper.GetUriOrDefault(machineAddress);

            if (uri == null) return null;

            X509Certificate2 clientCertificate = GusCertificateHelper.TryGetGusCertificate(_updaterServiceParameters.CertificateThumbprint);

            SlaveServiceOptions options = new SlaveServiceOptions
            {
                BaseAddress = uri,
                ClientCertificate = clientCertificate
            };

            return options;
        }

        #endregion private validation
    }
}
