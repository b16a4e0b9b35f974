using Newtonsoft.Json;
using TelroTo.Business.Helpers;
using TelroTo.Business.Model;
using TelroTo.Common;
using TelroTo.Common.Diagnostics;
using TelroTo.Common.Exceptions.ProxyExceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.Core.Proxies;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;
using TelroTo.Modules.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Security;
using System.Security.Authentication;
using System.Web;
using ServerAdmin = TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models.ServerAdmin;

namespace TelroTo.Modules.SystemReporting.Business
{
    using TelroTo.Modules.SystemReporting.Business.Models;
    using Modules = TelroTo.Common.Modules;

    /// <summary>
    /// Holds only injected collaborators in readonly fields and keeps no mutable state of its own.
    /// Every call asks its factory for a proxy or a report service again, so no connection is
    /// carried from one method call to the next.
    /// </summary>
    public class ReportBusiness : IReportBusiness
    {
        #region Private Variables

        /// <summary>
        /// Turns raw identifiers (unit, camera, agent, role and server ids, and the system id
        /// passed to the Is*Needed checks) into the values stored in the *Hash fields or sent to
        /// the report service.
        /// </summary>
        private readonly IDataObfuscator _dataObfuscator;

        /// <summary>
        /// Created once in the constructor and tagged with this class's name. It is used both for
        /// TraceOnline debug entries and for TraceError entries, sometimes both for the same
        /// exception through LogException.
        /// </summary>
        private readonly ILoggerHelper _logger;

        /// <summary>
        /// Converts in both directions: proxy models to business models, business reports to system
        /// report proxy models, and between the business and common DiagnosticEntry types.
        /// </summary>
        private readonly IMappingHelper _mappingHelper;

        /// <summary>
        /// Source of the Security Center proxies. Every read wraps its proxy in a using block, so
        /// the proxy is disposed before the results are mapped.
        /// </summary>
        private readonly ISecurityCenterProxyFactory _securityCenterProxyFactory;

        /// <summary>
        /// Supplies the system report service used by the Is*ReportNeeded checks, the Submit*
        /// methods and the endpoint refresh. A new service is requested from it on each call.
        /// </summary>
        private readonly ISystemReportServiceFactory _systemReportServiceFactory;

        /// <summary>
        /// Provides machine and hardware information, including the WindowsSIDHash and
        /// MachineNameHash values that identify this machine to the report service.
        /// </summary>
        private readonly IMachineInformationService _machineInformationService;

        /// <summary>
        /// Creates the manager whose Security Center information GetMachineReport refreshes and
        /// then reads.
        /// </summary>
        private readonly ISecurityCenterInfoManagerResolver _securityCenterInformationManagerResolver;

        /// <summary>
        /// Reports installed product versions, additional software versions and installed features.
        /// It is also the fallback version source for the inventory report when the directory gives
        /// no usable version.
        /// </summary>
        private readonly ILantedorSoftwareService _lantedorSoftwareService;

        /// <summary>
        /// Shared store of diagnostic entries: the Set*Diagnostic helpers write to it through
        /// SetReportDiagnostic, and GetDiagnosticReport reads everything back from it.
        /// </summary>
        private readonly IDiagnosticService _diagnosticService;

        #endregion Private Variables

        #region Constructors

        public ReportBusiness(
            ILogHelperFactory logHelperFactory,
            IMappingHelper mappingHelper,
            IDataObfuscator dataObfuscator,
            ISystemReportServiceFactory systemReportServiceFactory,
            ISecurityCenterProxyFactory securityCenterProxyFactory,
            IMachineInformationService machineInformationService,
            ISecurityCenterInfoManagerResolver securityCenterInformationManagerResolver,
            ILantedorSoftwareService lantedorSoftwareService,
            IDiagnosticService diagnosticService)
        {
            // Only the logger is derived from its argument; every other dependency is stored
            // exactly as given, with no null checks, so a missing dependency fails only when first
            // used.
            _logger = logHelperFactory.CreateLoggerHelper(nameof(ReportBusiness));
            _mappingHelper = mappingHelper;
            _dataObfuscator = dataObfuscator;
            _systemReportServiceFactory = systemReportServiceFactory;
            _securityCenterProxyFactory = securityCenterProxyFactory;
            _machineInformationService = machineInformationService;
            _securityCenterInformationManagerResolver = securityCenterInformationManagerResolver;
            _lantedorSoftwareService = lantedorSoftwareService;
            _diagnosticService = diagnosticService;
        }

        #endregion Constructors

        /// <summary>
        /// Reads the version from the software installed on this machine, in contrast to
        /// GetDirectorySecurityCenterVersion, which asks the directory through a proxy.
        /// </summary>
        public Version GetInstalledSecurityCenterVersion() => _lantedorSoftwareService.GetSecurityCenterVersion();

        /// <summary>
        /// Has no try/catch, so proxy or connection failures reach the caller; GetInventoryReport
        /// catches them and falls back to the installed version.
        /// </summary>
        public Version GetDirectorySecurityCenterVersion()
        {
            ServerAdmin serverAdmin;

            using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
            {
                // GetAwaiter().GetResult() rethrows the task's own exception instead of wrapping
                // it in an AggregateException, unlike the .Result calls used by the other proxy
                // reads.
                serverAdmin = sdkProxy.GetServerAdmin().GetAwaiter().GetResult();
            }

            // A null server admin and a null, empty or whitespace version string all end up
            // returning null here.
            var version = serverAdmin?.SecurityCenterVersion;
            if (string.IsNullOrWhiteSpace(version))
            {
                return null;
            }

            // The TryParse result is ignored: on failure parsedVersion is left null, so a string
            // such as "unknown" returns null, while "5.10.2" returns Version 5.10.2.
            Version.TryParse(version, out Version parsedVersion);
            return parsedVersion;

        }

        /// <summary>
        /// Returns the mapped units with coordinates cleared and IdHash filled, or null if any step
        /// fails. Both catch blocks only log, so no exception leaves this method.
        /// </summary>
        public IEnumerable<AccessControlUnit> GetAccessControlUnits()
        {
            try
            {
                IEnumerable<Core.Proxies.SecurityCenterProxy.Models.AccessControlUnit> units;

                using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    // Blocking on .Result wraps task failures in an AggregateException, which the
                    // first catch sorts by inner exception type. The same FederatedState value is
                    // passed to each of the unit, camera and role list queries.
                    units = sdkProxy.GetAccessControlUnits(FederatedState.AllLocalAndFederatedArchives).Result;
                }

                // The proxy is already disposed here; the mapping only works on the returned
                // models. ToList forces the mapping inside the try, so a mapping failure is caught
                // and logged here instead of surfacing later when the caller enumerates.
                return units.Select(x =>
                                    {
                                        var accessControlUnit = _mappingHelper.Map<Core.Proxies.SecurityCenterProxy.Models.AccessControlUnit, AccessControlUnit>(x);
                                        // Latitude and Longitude are set to null, so the mapped
                                        // unit carries no position into the report.
                                        accessControlUnit = RemoveUnitCoordinates(accessControlUnit);
                                        // IdHash is derived from Id after mapping; the Id itself
                                        // stays on the model alongside it.
                                        accessControlUnit.IdHash = _dataObfuscator.ObfuscateString(accessControlUnit.Id);
                                        return accessControlUnit;
                                    }).ToList();
            }
            catch (AggregateException aggregateException)
            {
                // Handle marks every inner exception as handled, so nothing is rethrown and
                // execution falls through to the null return below.
                HandleAggregateException(aggregateException, typeof(AccessControlUnit));
            }
            catch (Exception exception)
            {
                // Reached for exceptions that are not aggregated, for example a failure from the
                // proxy factory or from the mapping helper.
                LogGetUnitsException(exception, typeof(AccessControlUnit));
            }

            // Null, not an empty list, signals failure; GetInventoryReport places it straight into
            // the report property.
            return null;
        }

        /// <summary>
        /// Any failure, including an AggregateException thrown by .Result, is caught by the single
        /// catch, logged at debug level and turned into null.
        /// </summary>
        public DatabaseDetails GetDatabaseDetails()
        {
            try
            {
                Core.Proxies.SecurityCenterProxy.Models.DirectoryDatabaseStatus databaseDetails;

                using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    databaseDetails = sdkProxy.GetDatabaseDetails().Result;
                }

                // A null status from the proxy is handed to the mapper as is; what comes back for
                // it depends on the mapping helper.
                return _mappingHelper.Map<Core.Proxies.SecurityCenterProxy.Models.DirectoryDatabaseStatus, DatabaseDetails>(databaseDetails);
            }
            catch (Exception exception)
            {
                // Only the exception message and the exception go to the debug trace; no
                // diagnostic entry is set for database failures.
                _logger.TraceOnline(Modules.SYSTEM_REPORTING, LogSeverityLevel.Debug,
                    CommonResources.STE_LOG_FAILED_DATABASE_DETAILS, exception.Message, exception);
            }

            return null;
        }

        /// <summary>
        /// The directory's version is preferred. The version installed on this machine is the
        /// fallback when the directory cannot be read, gives none or gives one that cannot be parsed.
        /// </summary>
        public InventoryReport GetInventoryReport()
        {
            // Starts as null so that an exception from the directory call leaves the fallback
            // below to supply the version.
            Version systemReportVersion = null;
            try
            {
                systemReportVersion = GetDirectorySecurityCenterVersion();
            }
            catch (Exception exception)
            {
                _logger.TraceOnline(Modules.SYSTEM_REPORTING, LogSeverityLevel.Debug,
                    "Failed to retrieve the Security Center version from the directory.", exception.Message, exception);
            }

            // Also reached when the directory answers without a version or with one that does not
            // parse, since that call returns null in both cases.
            if (systemReportVersion == null)
            {
                systemReportVersion = GetInstalledSecurityCenterVersion();
            }

            // The getters run one after another in property order, each opening its own proxy and
            // blocking on it. Each swallows its own errors, so a failing category leaves only its
            // property null (empty for Roles) while the rest of the report is still filled.
            var inventoryReport = new InventoryReport()
                                  {
                                      AccessControlUnits = GetAccessControlUnits(),
                                      LPRUnits = GetLPRUnits(),
                                      PatrollerUnits = GetPatrollers(),
                                      VideoUnits = GetVideoUnits(),
                                      InterfaceModules = GetInterfaceModules(),
                                      Cameras = GetCameras(),
                                      Roles = GetRoles(),
                                      DatabaseDetails = GetDatabaseDetails(),
                                      SecurityCenterVersion = systemReportVersion?.ToString()
                                  };

            return inventoryReport;
        }

        /// <summary>
        /// Collects the agents of every Archiver role. It returns an empty sequence, never null,
        /// when anything fails.
        /// </summary>
        public IEnumerable<Agent> GetAgents()
        {
            try
            {
                var agents = new List<Agent>();


                // GetRoles swallows its own errors and returns an empty sequence, in which case no
                // agent query runs and an empty list is returned. The Select is an identity
                // projection; only the Where filters.
                var agentRoles = GetRoles().Select(role => role).Where(role => role.Type == RoleType.Archiver);

                // One proxy serves all of the per-role agent queries, which run one at a time.
                using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    foreach (var r in agentRoles)
                    {
                        // A failure for any single role aborts the loop and discards the agents
                        // already collected, because the catch blocks below return an empty
                        // sequence.
                        var proxyAgents = sdkProxy.GetAgents(r.Id).Result;

                        // AddRange enumerates the projection at once, so the mapping runs while
                        // the proxy is still open and inside the try.
                        agents.AddRange(proxyAgents.Select(x =>
                        {
                            var frameworkAgent = _mappingHelper.Map<Core.Proxies.SecurityCenterProxy.Models.Agent, Models.Agent>(x);
                            frameworkAgent.IdHash = _dataObfuscator.ObfuscateString(frameworkAgent.Id);
                            frameworkAgent.RoleIdHash = _dataObfuscator.ObfuscateString(frameworkAgent.RoleId);
                            frameworkAgent.ServerIdHash = _dataObfuscator.ObfuscateString(frameworkAgent.ServerId);
                            return frameworkAgent;
                        }));
                    }
                }

                return agents;
            }
            catch (AggregateException exception)
            {
                // Every inner exception is logged with the general message, and credential
                // failures also get a bad-credentials entry. Returning true for all of them means
                // nothing is rethrown and the method falls through to the empty result.
                exception.Handle(x =>
                {
                    _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                        LogSeverityLevel.Debug,
                        "An error occured while retrieving list of Agent.",
                        exception.Message,
                        exception);

                    if (x is AuthenticationException || x is SecurityException)
                    {
                        _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                            LogSeverityLevel.Debug,
                            CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS,
                            exception.Message, x);
                    }
                    return true;
                });
            }
            catch (Exception exception)
            {
                _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                    LogSeverityLevel.Debug,
                    "An error occured while retrieving list of Agent.",
                    exception.Message,
                    exception);

                // Returns directly from the catch, while the AggregateException path reaches the
                // same empty result through the return below.
                return Enumerable.Empty<Agent>();
            }

            // Reached only after the AggregateException handler, which does not return by itself.
            return Enumerable.Empty<Agent>();
        }

        /// <summary>
        /// Depends on GetAgents, so it first runs that method's role and per-role agent queries,
        /// then one stats query per agent.
        /// </summary>
        public IEnumerable<ArchiverStat> GetArchiverStats()
        {
            try
            {
                var archiverStats = new List<ArchiverStat>();

                // GetAgents does not throw its proxy errors, so a failure there shows up here as
                // zero stats rather than as an exception.
                var agents = GetAgents();
                using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    foreach (var agent in agents)
                    {
                        // Stats are fetched one agent at a time on the shared proxy. A failing
                        // agent discards the whole list through the catch blocks, which return an
                        // empty sequence.
                        var frameworkArchiverStat = _mappingHelper.Map<Core.Proxies.SecurityCenterProxy.Models.ArchiverStat, ArchiverStat>(sdkProxy.GetArchiverStat(agent.Id).Result);
                        // The whole agent, including its *Hash values, is attached to each stat so
                        // the report carries both together.
                        frameworkArchiverStat.Agent = agent;

                        archiverStats.Add(frameworkArchiverStat);
                    }
                }

                return archiverStats;
            }
            catch (AggregateException exception)
            {
                exception.Handle(x =>
                {
                    _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                        LogSeverityLevel.Debug,
                        "An error occured while retrieving list of ArchiverStats.",
                        exception.Message,
                        exception);

                    if (x is AuthenticationException || x is SecurityException)
                    {
                        _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                            LogSeverityLevel.Debug,
                            CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS,
                            exception.Message, x);
                    }
                    return true;
                });
            }
            catch (Exception exception)
            {
                _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                    LogSeverityLevel.Debug,
                    "An error occured while retrieving list of ArchiverStats.",
                    exception.Message,
                    exception);

                return Enumerable.Empty<ArchiverStat>();
            }

            // Reached only after the AggregateException handler; the result is empty, not null,
            // unlike the unit getters.
            return Enumerable.Empty<ArchiverStat>();
        }

        /// <summary>
        /// Same pattern as GetAccessControlUnits, without the coordinate clearing step: only IdHash
        /// is added after mapping, and null is returned on failure.
        /// </summary>
        public IEnumerable<LPRUnit> GetLPRUnits()
        {
            try
            {
                IEnumerable<Core.Proxies.SecurityCenterProxy.Models.LPRUnit> units;

                using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    units = sdkProxy.GetLPRUnits(FederatedState.AllLocalAndFederatedArchives).Result;
                }

                return units.Select(x =>
                                    {
                                        var lprUnit = _mappingHelper.Map<Core.Proxies.SecurityCenterProxy.Models.LPRUnit, LPRUnit>(x);
                                        lprUnit.IdHash = _dataObfuscator.ObfuscateString(lprUnit.Id);
                                        return lprUnit;
                                    }).ToList();
            }
            catch (AggregateException aggregateException)
            {
                HandleAggregateException(aggregateException, typeof(LPRUnit));
            }
            catch (Exception exception)
            {
                LogGetUnitsException(exception, typeof(LPRUnit));
            }

            return null;
        }

        /// <summary>
        /// Masks a system id by collection policy. Full, or an id starting with "DEV-", keeps the
        /// id whole. Partial or NotSpecified keeps only the text before the first dash:
        /// "ABC-123456-789012" becomes "ABC-XXXXXX-XXXXXX", and an id with no dash is returned
        /// whole. A null id, or any other policy value, gives null.
        /// </summary>
        private string PartialObfuscateSystemId(string systemId, CollectionPolicy collectionPolicy)
        {
            if (systemId != null)
            {
                if (collectionPolicy == CollectionPolicy.Full || systemId.StartsWith("DEV-"))
                {
                    return systemId;
                }
                else if (collectionPolicy == CollectionPolicy.Partial ||
                    collectionPolicy == CollectionPolicy.NotSpecified)
                {
                    if (systemId.Contains("-"))
                    {
                        // IndexOf finds the first dash only, so later dashes do not matter, and
                        // the fixed mask replaces the rest whatever its length; "AB-1" becomes
                        // "AB-XXXXXX-XXXXXX".
                        return systemId.Substring(0, systemId.IndexOf("-", StringComparison.InvariantCulture)) + "-XXXXXX-XXXXXX";
                    }
                    else
                    {
                        return systemId;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Has no try/catch: a failure in the machine, hardware, software or Security Center
        /// information calls reaches the caller unchanged.
        /// </summary>
        public MachineReport GetMachineReport()
        {
            var machineInfo = _machineInformationService.GetMachineInformation();
            var hardwareInfo = _machineInformationService.GetMachineHardwareInformation();
            var securityCenterInfoManager = _securityCenterInformationManagerResolver.Create();
            // The refresh is called before the information is read; keep that order when changing
            // this method, since the read follows whatever the refresh loaded.
            securityCenterInfoManager.RefreshSecurityCenterInformation();
            var securityCenterInformation = securityCenterInfoManager.GetSecurityCenterInformation();

            // The SystemId in the report is masked according to the collection policy, while
            // SystemIdHash is copied from the information as supplied.
            var systemId = PartialObfuscateSystemId(securityCenterInformation.SystemId, securityCenterInformation.CollectionPolicy);

            var reportProductList = new List<ReportProduct>();
            // Installed software keys are converted with ToString while additional software keys
            // are already strings; a null version becomes a null Version field. Installed entries
            // come first in the list, then the additional ones.
            foreach (var software in _lantedorSoftwareService.GetInstalledSoftwareVersions())
            {
                reportProductList.Add(new ReportProduct
                {
                    Name = software.Key.ToString(),
                    Version = software.Value?.ToString()
                });
            }

            foreach (var software in _lantedorSoftwareService.GetAdditionalSoftwareVersions())
            {
                reportProductList.Add(new ReportProduct
                {
                    Name = software.Key,
                    Version = software.Value?.ToString()
                });
            }

            var installedFeatures = _lantedorSoftwareService.SecurityCenterInstalledFeatures();

            // Optional values are normalized differently: a null DirectoryVersion becomes an empty
            // string, while installed features that are null, empty or whitespace become null.
            // GusType is cast to int?, and SecurityCenterMode and CollectionPolicy are cast to
            // int.
            return new MachineReport
            {
                IsTestUnit = machineInfo.IsTestUnit,
                OperatingSystemName = machineInfo.OperatingSystemName,
                OperatingSystemBitness = machineInfo.OperatingSystemBitness,
                OperatingSystemBuild = machineInfo.OperatingSystemBuild,
                OperatingSystemVersion = machineInfo.OperatingSystemVersion,
                OperatingSystemInstallationType = machineInfo.OperatingSystemInstallationType,
                OperatingSystemEditionId = machineInfo.OperatingSystemEditionId,
                WindowsSID = machineInfo.WindowsSID,
                WindowsSIDHash = machineInfo.WindowsSIDHash,
                MachineName = machineInfo.MachineName,
                MachineNameHash = machineInfo.MachineNameHash,
                HardwareModel = machineInfo.HardwareModel,
                SoftwareRevision = machineInfo.SoftwareRevision,
                LantedorPartNumber = machineInfo.LantedorPartNumber,
                LantedorSerialNumber = machineInfo.LantedorSerialNumber,
                GusMode = (int?) machineInfo.GusType,
                HardwareSerialNumber = machineInfo.HardwareSerialNumber,
                MacAddresses = machineInfo.MacAddresses,
                ProductNumber = machineInfo.ProductNumber,
                HasInternet = machineInfo.HasInternet,
                DiskDrives = hardwareInfo.DiskDrives,
                Processors = hardwareInfo.Processors,
                PhysicalMemories = hardwareInfo.PhysicalMemories,
                NetworkAdapters = hardwareInfo.NetworkAdapters,
                VideoControllers = hardwareInfo.VideoControllers,
                SystemId = systemId,
                SystemIdHash = securityCenterInformation.SystemIdHash,
                DirectoryId = securityCenterInformation.DirectoryId,
                DirectoryIdHash = securityCenterInformation.DirectoryIdHash,
                DirectoryName = securityCenterInformation.DirectoryName,
                DirectoryVersion = securityCenterInformation.DirectoryVersion == null ? "" : securityCenterInformation.DirectoryVersion.ToString(),
                SecurityCenterDefaultLanguage = securityCenterInformation.SecurityCenterDefaultLanguage,
                SecurityCenterLanguageInfo = securityCenterInformation.SecurityCenterLanguageInfo,
                SecurityCenterMode = (int)securityCenterInformation.SecurityCenterMode,
                CollectionPolicy = (int)securityCenterInformation.CollectionPolicy,
                SecurityCenterInstalledFeatures = string.IsNullOrWhiteSpace(installedFeatures) ? null : installedFeatures,
                Products = reportProductList
            };

        }

        /// <summary>
        /// Reads back every entry held by the diagnostic service, including those written by this
        /// class's Set*Diagnostic helpers, and maps them to the business model. There is no
        /// try/catch, so a failing service or mapping reaches the caller.
        /// </summary>
        public DiagnosticReport GetDiagnosticReport()
        {
            // ToList materializes the entries because the mapping below is declared from List to
            // List.
            var diagnosticEntriesCommon = _diagnosticService.GetDiagnostics().ToList();
            var diagnosticEntries = _mappingHelper.Map<List<Common.Diagnostics.DiagnosticEntry>, List<Business.Models.DiagnosticEntry>>(diagnosticEntriesCommon);

            return new DiagnosticReport
            {
                DiagnosticEntries = diagnosticEntries
            };
        }

        /// <summary>
        /// The stats are gathered while the report is built; on failure the list is empty, not
        /// null.
        /// </summary>
        public ArchiverStatsReport GetArchiverStatsReport()
        {
            return new ArchiverStatsReport
                   {
                       ArchiverStats = GetArchiverStats()
                   };
        }

        /// <summary>
        /// Unlike the unit getters, failures give an empty sequence rather than null, which lets
        /// GetAgents filter the result without a null check.
        /// </summary>
        public IEnumerable<Role> GetRoles()
        {
            try
            {
                IEnumerable<Core.Proxies.SecurityCenterProxy.Models.Role> sdkRoles;

                using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    sdkRoles = sdkProxy.GetRoles(FederatedState.AllLocalAndFederatedArchives).Result;
                }

                // The whole sequence is mapped in one call, and no ToList is applied here, unlike
                // the unit getters.
                return _mappingHelper.Map<IEnumerable<Core.Proxies.SecurityCenterProxy.Models.Role>, IEnumerable<Role>>(sdkRoles);
            }
            catch (AggregateException exception)
            {
                // Only credential failures are logged; other inner exceptions are marked handled
                // without any log entry, and the method returns an empty sequence.
                exception.Handle(x =>
                {
                    if (x is AuthenticationException || x is SecurityException)
                    {
                        _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                            LogSeverityLevel.Debug,
                            CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS,
                            exception.Message, x);
                    }
                    return true;
                });
            }
            catch (Exception exception)
            {
                // Non-aggregate exceptions go to TraceError rather than to the debug TraceOnline
                // used by the other getters.
                _logger.TraceError(exception, "Failed to retrieve Roles information");
            }

            return Enumerable.Empty<Role>();
        }

        /// <summary>
        /// Same pattern as GetLPRUnits: map each patroller, add IdHash, and return null on any
        /// failure.
        /// </summary>
        public IEnumerable<PatrollerUnit> GetPatrollers()
        {
            try
            {
                IEnumerable<Core.Proxies.SecurityCenterProxy.Models.Patroller> patrollers;

                using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    patrollers = sdkProxy.GetPatrollers(FederatedState.AllLocalAndFederatedArchives).Result;
                }

                // ToList keeps the mapping inside the try, so mapper errors are caught here.
                return patrollers.Select(x =>
                   {
                       var patroller = _mappingHelper.Map<Core.Proxies.SecurityCenterProxy.Models.Patroller, PatrollerUnit>(x);
                       patroller.IdHash = _dataObfuscator.ObfuscateString(patroller.Id);
                       return patroller;
                   }).ToList();
            }
            catch (AggregateException aggregateException)
            {
                HandleAggregateException(aggregateException, typeof(PatrollerUnit));
            }
            catch (Exception exception)
            {
                LogGetUnitsException(exception, typeof(PatrollerUnit));
            }

            return null;
        }

        /// <summary>
        /// Same pattern as GetAccessControlUnits, returning null on any failure.
        /// </summary>
        public IEnumerable<VideoUnit> GetVideoUnits()
        {
            try
            {
                IEnumerable<Core.Proxies.SecurityCenterProxy.Models.VideoUnit> units;

                using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    units = sdkProxy.GetVideoUnits(FederatedState.AllLocalAndFederatedArchives).Result;
                }

                return units.Select(x =>
                                    {
                                        var videoUnit = _mappingHelper.Map<Core.Proxies.SecurityCenterProxy.Models.VideoUnit, VideoUnit>(x);
                                        videoUnit.IdHash = _dataObfuscator.ObfuscateString(videoUnit.Id);
                                        // Runs after IdHash is set, unlike in
                                        // GetAccessControlUnits; the result is the same because
                                        // clearing touches only Latitude and Longitude.
                                        videoUnit = RemoveUnitCoordinates(videoUnit);
                                        return videoUnit;
                                    }).ToList();
            }
            catch (AggregateException aggregateException)
            {
                HandleAggregateException(aggregateException, typeof(VideoUnit));
            }
            catch (Exception exception)
            {
                LogGetUnitsException(exception, typeof(VideoUnit));
            }

            return null;
        }

        /// <summary>
        /// Same pattern as GetLPRUnits: map each module, add IdHash, and return null on any
        /// failure.
        /// </summary>
        public IEnumerable<InterfaceModule> GetInterfaceModules()
        {
            try
            {
                IEnumerable<Core.Proxies.SecurityCenterProxy.Models.InterfaceModule> units;

                using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    units = sdkProxy.GetInterfaceModules(FederatedState.AllLocalAndFederatedArchives).Result;
                }

                return units.Select(x =>
                    {
                        var interfaceModule = _mappingHelper.Map<Core.Proxies.SecurityCenterProxy.Models.InterfaceModule, InterfaceModule>(x);
                        interfaceModule.IdHash = _dataObfuscator.ObfuscateString(interfaceModule.Id);
                        return interfaceModule;
                    }).ToList();
            }
            catch (AggregateException aggregateException)
            {
                HandleAggregateException(aggregateException, typeof(InterfaceModule));
            }
            catch (Exception exception)
            {
                LogGetUnitsException(exception, typeof(InterfaceModule));
            }

            return null;
        }

        /// <summary>
        /// Same pattern as the unit getters, returning null on any failure.
        /// </summary>
        public IEnumerable<Camera> GetCameras()
        {
            try
            {
                IEnumerable<Core.Proxies.SecurityCenterProxy.Models.Camera> cameras;

                using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    cameras = sdkProxy.GetCameras(FederatedState.AllLocalAndFederatedArchives).Result;
                }

                return cameras.Select(x =>
                    {
                        var camera = _mappingHelper.Map<Core.Proxies.SecurityCenterProxy.Models.Camera, Camera>(x);
                        camera.IdHash = _dataObfuscator.ObfuscateString(camera.Id);
                        // Both the camera's Id and its Unit value get matching *Hash values.
                        camera.UnitHash = _dataObfuscator.ObfuscateString(camera.Unit);
                        return camera;
                    }).ToList();
            }
            catch (AggregateException aggregateException)
            {
                HandleAggregateException(aggregateException, typeof(Camera));
            }
            catch (Exception exception)
            {
                LogGetUnitsException(exception, typeof(Camera));
            }

            return null;
        }

        public bool IsInventoryReportNeeded(string systemId)
        {
            try
            {
                var hashedSystemId = _dataObfuscator.ObfuscateString(systemId);

                var isNeeded = _systemReportServiceFactory.GetSystemReportService().IsInventoryReportNeeded(hashedSystemId);

                var diagnosticType = DiagnosticType.Success;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_SUCCESS;
                // Reaching the service and getting an answer updates the endpoint diagnostic to
                // Success, whatever the answer was.
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage);

                return isNeeded;
            }
            catch (ServiceUnavailableException exception)
            {
                // The service-unavailable case records its own message with the exception text as
                // details and writes no log entry.
                var diagnosticType = DiagnosticType.Success;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_SERVICE_UNAVAILABLE;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);
            }
            catch (HttpException exception)
            {
                // An HttpException updates either the authentication or the endpoint diagnostic,
                // depending on its status code, before it is logged.
                HandleSystemReportHttpException(exception);

                _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                                LogSeverityLevel.Debug,
                                CommonResources.STE_INVENTORY_REPORT_NEEDED_FAILED,
                                string.Empty,
                                exception);
            }
            catch (HttpRequestException exception)
            {
                // Transport failures mark the endpoint diagnostic as Error with the exception
                // message as details, then log at debug level.
                var diagnosticType = DiagnosticType.Error;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);

                _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                                LogSeverityLevel.Debug,
                                CommonResources.STE_INVENTORY_REPORT_NEEDED_FAILED,
                                string.Empty,
                                exception);
            }
            catch (Exception exception)
            {
                // Any other failure is logged only; no diagnostic entry changes.
                _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                                LogSeverityLevel.Debug,
                                CommonResources.STE_INVENTORY_REPORT_NEEDED_FAILED,
                                string.Empty,
                                exception);
            }
            return false;
        }

        /// <summary>
        /// All Set*Diagnostic helpers funnel here: an entry is built in the business model, mapped
        /// to the common model and handed to the diagnostic service, where GetDiagnosticReport
        /// later finds it.
        /// </summary>
        private void SetReportDiagnostic(DiagnosticCode diagnosticCode,
            DiagnosticType diagnosticType, string message, string details)
        {
            var diagnosticEntry = new Business.Models.DiagnosticEntry
            {
                Type = diagnosticType,
                Code = diagnosticCode,
                Message = message,
                Details = details
            };

            var diagnosticEntryCommon = _mappingHelper.Map<DiagnosticEntry,
                Common.Diagnostics.DiagnosticEntry>(diagnosticEntry);
            _diagnosticService.SetDiagnostic(diagnosticEntryCommon);
        }

        /// <summary>
        /// Wrapper that fixes the diagnostic code; details default to null when there is no
        /// exception text.
        /// </summary>
        private void SetArchiverStatsReportDiagnostic(DiagnosticType diagnosticType, string message,
            string details = null)
        {
            SetReportDiagnostic(DiagnosticCode.ArchiverStatsReport, diagnosticType, message, details);
        }

        /// <summary>
        /// Same as the wrapper above, for the inventory report code.
        /// </summary>
        private void SetInventoryReportDiagnostic(DiagnosticType diagnosticType, string message,
            string details = null)
        {
            SetReportDiagnostic(DiagnosticCode.InventoryReport, diagnosticType, message, details);
        }

        /// <summary>
        /// Same as the wrapper above, for the machine report code.
        /// </summary>
        private void SetMachineReportDiagnostic(DiagnosticType diagnosticType, string message,
            string details = null)
        {
            SetReportDiagnostic(DiagnosticCode.MachineReport, diagnosticType, message, details);
        }

        /// <summary>
        /// Same as the wrapper above, for the system report endpoint code, the code most of the
        /// service calls update.
        /// </summary>
        private void SetSystemReportEndpointDiagnostic(DiagnosticType diagnosticType, string message,
            string details = null)
        {
            SetReportDiagnostic(DiagnosticCode.SystemReportEndpoint, diagnosticType, message, details);
        }

        /// <summary>
        /// Same as the wrapper above, for the authentication code; only
        /// HandleSystemReportHttpException uses it, on a 401.
        /// </summary>
        private void SetSystemReportAuthenticationDiagnostic(DiagnosticType diagnosticType, string message,
            string details = null)
        {
            SetReportDiagnostic(DiagnosticCode.SystemReportAuthentication, diagnosticType, message, details);
        }

        /// <summary>
        /// A 401 status goes to the authentication diagnostic with the exception message. Any other
        /// status, such as 500, goes to the endpoint diagnostic with the status code appended to
        /// the message.
        /// </summary>
        private void HandleSystemReportHttpException(HttpException httpException)
        {
            var isUnauthorized = httpException.GetHttpCode() == 401;
            if (isUnauthorized)
            {
                SetSystemReportAuthenticationDiagnostic(DiagnosticType.Error,
                    CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_AUTHENTICATION_FAILED, httpException.Message);
            }
            else
            {
                var diagnosticExceptionMessage = $"{httpException.Message}. (HTTP status code: {httpException.GetHttpCode()}";
                SetSystemReportEndpointDiagnostic(DiagnosticType.Error,
                    CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED, diagnosticExceptionMessage);
            }
        }

        /// <summary>
        /// The machine is identified by its SID hash and machine-name hash from the machine
        /// information service; no system id is involved. Outcomes are handled as in
        /// IsInventoryReportNeeded, but failures are logged through LogException, which writes both
        /// a debug trace and an error.
        /// </summary>
        public bool IsMachineReportNeeded()
        {
            try
            {
                var machineInfo = _machineInformationService.GetMachineInformation();

                var isNeeded = _systemReportServiceFactory.GetSystemReportService()
                    .IsMachineReportNeeded(machineInfo.WindowsSIDHash, machineInfo.MachineNameHash);

                var diagnosticType = DiagnosticType.Success;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_SUCCESS;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage);


                return isNeeded;
            }
            catch (ServiceUnavailableException exception)
            {
                var diagnosticType = DiagnosticType.Success;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_SERVICE_UNAVAILABLE;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);
            }
            catch (HttpException exception)
            {
                HandleSystemReportHttpException(exception);

                LogException(exception, CommonResources.STE_MACHINE_REPORT_NEEDED_FAILED);
            }
            catch (HttpRequestException exception)
            {
                var diagnosticType = DiagnosticType.Error;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);

                LogException(exception, CommonResources.STE_MACHINE_REPORT_NEEDED_FAILED);
            }
            catch (Exception exception)
            {
                LogException(exception, CommonResources.STE_MACHINE_REPORT_NEEDED_FAILED);
            }

            return false;
        }

        /// <summary>
        /// Same flow as IsMachineReportNeeded, asking the service whether a diagnostic report is
        /// needed for the same two machine hashes. Any failure returns false.
        /// </summary>
        public bool IsDiagnosticReportNeeded()
        {
            try
            {
                var machineInfo = _machineInformationService.GetMachineInformation();

                var isNeeded = _systemReportServiceFactory.GetSystemReportService()
                    .IsDiagnosticReportNeeded(machineInfo.WindowsSIDHash, machineInfo.MachineNameHash);

                var diagnosticType = DiagnosticType.Success;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_SUCCESS;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage);

                return isNeeded;
            }
            catch (ServiceUnavailableException exception)
            {
                var diagnosticType = DiagnosticType.Success;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_SERVICE_UNAVAILABLE;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);
            }
            catch (HttpException exception)
            {
                HandleSystemReportHttpException(exception);

                LogException(exception, CommonResources.STE_DIAGNOSTIC_REPORT_NEEDED_FAILED);
            }
            catch (HttpRequestException exception)
            {
                var diagnosticType = DiagnosticType.Error;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);

                LogException(exception, CommonResources.STE_DIAGNOSTIC_REPORT_NEEDED_FAILED);
            }
            catch (Exception exception)
            {
                LogException(exception, CommonResources.STE_DIAGNOSTIC_REPORT_NEEDED_FAILED);
            }

            return false;
        }

        /// <summary>
        /// Same flow as IsInventoryReportNeeded, using the converted system id. Failures are logged
        /// with a literal message rather than a resource, and any failure returns false.
        /// </summary>
        public bool IsArchiverStatsReportNeeded(string systemId)
        {
            try
            {
                var hashedSystemId = _dataObfuscator.ObfuscateString(systemId);

                var isNeeded = _systemReportServiceFactory.GetSystemReportService().IsArchiverStatsReportNeeded(hashedSystemId);

                var diagnosticType = DiagnosticType.Success;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_SUCCESS;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage);

                return isNeeded;
            }
            catch (ServiceUnavailableException exception)
            {
                var diagnosticType = DiagnosticType.Success;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_SERVICE_UNAVAILABLE;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);
            }
            catch (HttpException exception)
            {
                HandleSystemReportHttpException(exception);

                _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                                LogSeverityLevel.Debug,
                                "ArchiverStats Report Needed was requested and failed, status code was not as expected.",
                                string.Empty,
                                exception);
            }
            catch (HttpRequestException exception)
            {
                var diagnosticType = DiagnosticType.Error;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);

                _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                                LogSeverityLevel.Debug,
                                "ArchiverStats Report Needed was requested and failed, status code was not as expected.",
                                string.Empty,
                                exception);
            }
            catch (Exception exception)
            {
                _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                                LogSeverityLevel.Debug,
                                "ArchiverStats Report Needed was requested and failed, status code was not as expected.",
                                string.Empty,
                                exception);
            }
            return false;
        }

        /// <summary>
        /// Runs the two checks in order and only logs their failures; it returns nothing, so
        /// callers cannot tell from its result whether validation passed.
        /// </summary>
        public void PerformDirectoryValidation()
        {
            try
            {
                // IsServerAdminValid handles only AggregateException; any other exception from it
                // lands in the catch below and skips the license check.
                if (!IsServerAdminValid())
                {
                    _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                        LogSeverityLevel.Debug,
                        CommonResources.STE_SERVER_ADMIN_NO_RESPONSE, string.Empty);
                }

                // Runs only if the server admin check did not throw, whether or not it returned
                // true.
                if (!IsLicenseValid())
                {
                    _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                        LogSeverityLevel.Debug,
                        CommonResources.STE_SECURITY_CENTER_LICENSE_INVALID, string.Empty);
                }
            }
            catch (Exception exception)
            {
                // The same failure is written twice: once as an error and once as a debug trace.
                _logger.TraceError(exception, CommonResources.STE_REPORT_DIRECTORY_VALIDATION_FAILED);

                _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                                LogSeverityLevel.Debug,
                                CommonResources.STE_REPORT_DIRECTORY_VALIDATION_FAILED,
                                string.Empty,
                                exception);
            }
        }

        /// <summary>
        /// Maps the business report to the proxy model and submits it. A false result is logged and
        /// recorded as Error on the inventory diagnostic, yet the endpoint diagnostic is still set
        /// to Success, since the call itself returned.
        /// </summary>
        public bool SubmitInventoryReport(InventoryReport inventoryReport)
        {
            try
            {
                var inventoryReportProxy =
                    _mappingHelper.Map<InventoryReport, Core.Proxies.SystemReportProxy.Models.InventoryReport>(inventoryReport);

                var isSuccess = _systemReportServiceFactory.GetSystemReportService().SubmitInventoryReport(inventoryReportProxy);

                if (!isSuccess)
                {
                    _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                        LogSeverityLevel.Debug,
                        CommonResources.STE_INVENTORY_REPORT_UNEXPECTED_STATUS_CODE,
                        string.Empty);
                }

                var diagnosticType = isSuccess ? DiagnosticType.Success : DiagnosticType.Error;
                var diagnosticMessage = isSuccess ? CommonResources.STE_DIAGNOSTICS_INVENTORY_REPORT_SUBMIT_SUCCESS : CommonResources.STE_DIAGNOSTICS_INVENTORY_REPORT_SUBMIT_FAILED;
                // The report diagnostic is set before the endpoint diagnostic; both run only when
                // the service call returned without throwing.
                SetInventoryReportDiagnostic(diagnosticType, diagnosticMessage);
                SetSystemReportEndpointDiagnostic(DiagnosticType.Success,
                    CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_SUCCESS);

                return isSuccess;
            }
            catch (ServiceUnavailableException exception)
            {
                var diagnosticType = DiagnosticType.Success;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_SERVICE_UNAVAILABLE;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);
            }
            catch (HttpException exception)
            {
                HandleSystemReportHttpException(exception);

                LogException(exception, CommonResources.STE_INVENTORY_REPORT_EXCEPTION);
            }
            catch (HttpRequestException exception)
            {
                var diagnosticType = DiagnosticType.Error;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);

                LogException(exception, CommonResources.STE_INVENTORY_REPORT_EXCEPTION);
            }
            catch (Exception exception)
            {
                // A generic failure, for example one thrown by the mapping before any call is
                // made, is recorded on the inventory diagnostic rather than the endpoint one.
                var diagnosticType = DiagnosticType.Error;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_INVENTORY_REPORT_SUBMIT_FAILED;
                var diagnosticExceptionMessage = exception.Message;
                SetInventoryReportDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);

                LogException(exception, CommonResources.STE_INVENTORY_REPORT_EXCEPTION);
            }

            return false;
        }

        /// <summary>
        /// Same flow as SubmitInventoryReport, with the outcome recorded on the machine report
        /// diagnostic. Returns false on any failure.
        /// </summary>
        public bool SubmitMachineReport(MachineReport machineReport)
        {
            try
            {
                var machineReportProxy =
                    _mappingHelper.Map<MachineReport, Core.Proxies.SystemReportProxy.Models.MachineReport>(machineReport);

                var isSuccess =
                    _systemReportServiceFactory.GetSystemReportService().SubmitMachineReport(machineReportProxy);

                if (!isSuccess)
                {
                    _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                        LogSeverityLevel.Debug,
                        CommonResources.STE_MACHINE_REPORT_UNEXPECTED_STATUS_CODE,
                        string.Empty);
                }

                var diagnosticType = isSuccess ? DiagnosticType.Success : DiagnosticType.Error;
                var diagnosticMessage = isSuccess ? CommonResources.STE_DIAGNOSTICS_MACHINE_REPORT_SUBMIT_SUCCESS : CommonResources.STE_DIAGNOSTICS_MACHINE_REPORT_SUBMIT_FAILED;
                SetMachineReportDiagnostic(diagnosticType, diagnosticMessage);
                SetSystemReportEndpointDiagnostic(DiagnosticType.Success,
                    CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_SUCCESS);

                return isSuccess;
            }
            catch (ServiceUnavailableException exception)
            {
                var diagnosticType = DiagnosticType.Success;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_SERVICE_UNAVAILABLE;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);
            }
            catch (HttpException exception)
            {
                HandleSystemReportHttpException(exception);

                LogException(exception, CommonResources.STE_MACHINE_REPORT_EXCEPTION);
            }
            catch (HttpRequestException exception)
            {
                var diagnosticType = DiagnosticType.Error;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);

                LogException(exception, CommonResources.STE_MACHINE_REPORT_EXCEPTION);
            }
            catch (Exception exception)
            {
                // Generic failures, including mapping errors before the call, go to the machine
                // report diagnostic with the exception message.
                var diagnosticType = DiagnosticType.Error;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_MACHINE_REPORT_SUBMIT_FAILED;
                var diagnosticExceptionMessage = exception.Message;
                SetMachineReportDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);

                LogException(exception, CommonResources.STE_MACHINE_REPORT_EXCEPTION);
            }

            return false;
        }

        /// <summary>
        /// Same submit flow, but a false result sets no report-specific diagnostic; only the
        /// endpoint diagnostic is updated when the call returns.
        /// </summary>
        public bool SubmitDiagnosticReport(DiagnosticReport diagnosticReport)
        {
            try
            {
                var diagnosticReportProxy =
                    _mappingHelper.Map<DiagnosticReport, Core.Proxies.SystemReportProxy.Models.DiagnosticReport>(diagnosticReport);

                var isSuccess =
                    _systemReportServiceFactory.GetSystemReportService().SubmitDiagnosticReport(diagnosticReportProxy);

                if (!isSuccess)
                {
                    _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                        LogSeverityLevel.Debug,
                        CommonResources.STE_MACHINE_REPORT_UNEXPECTED_STATUS_CODE,
                        string.Empty);
                }

                SetSystemReportEndpointDiagnostic(DiagnosticType.Success,
                    CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_SUCCESS);

                return isSuccess;
            }
            catch (ServiceUnavailableException exception)
            {
                var diagnosticType = DiagnosticType.Success;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_SERVICE_UNAVAILABLE;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);
            }
            catch (HttpException exception)
            {
                HandleSystemReportHttpException(exception);

                LogException(exception, CommonResources.STE_DIAGNOSTICS_REPORT_EXCEPTION);
            }
            catch (HttpRequestException exception)
            {
                var diagnosticType = DiagnosticType.Error;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);

                LogException(exception, CommonResources.STE_DIAGNOSTICS_REPORT_EXCEPTION);
            }
            catch (Exception exception)
            {
                var diagnosticType = DiagnosticType.Error;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_DIAGNOSTICS_REPORT_SUBMIT_FAILED;
                var diagnosticExceptionMessage = exception.Message;
                SetMachineReportDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);

                LogException(exception, CommonResources.STE_DIAGNOSTICS_REPORT_EXCEPTION);
            }

            return false;
        }

        /// <summary>
        /// Same flow as SubmitInventoryReport, with the outcome on the archiver-stats diagnostic.
        /// Its messages are literal strings rather than resources.
        /// </summary>
        public bool SubmitArchiverStatsReport(ArchiverStatsReport archiverStatsReport)
        {
            try
            {
                var archiverStatsReportProxy =
                   _mappingHelper.Map<ArchiverStatsReport, Core.Proxies.SystemReportProxy.Models.ArchiverStatsReport>(archiverStatsReport);

                var isSuccess = _systemReportServiceFactory.GetSystemReportService().SubmitArchiverStatsReport(archiverStatsReportProxy);

                if (!isSuccess)
                {
                    _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                                    LogSeverityLevel.Debug,
                                    "ArchiverStats Report was sent and failed, status code was not as expected.",
                                    string.Empty);
                }

                var diagnosticType = isSuccess ? DiagnosticType.Success : DiagnosticType.Error;
                var diagnosticMessage = isSuccess ? "ArchiverStats Report was submitted successfully" : "Failed to submit ArchiverStats Report";
                SetArchiverStatsReportDiagnostic(diagnosticType, diagnosticMessage);
                SetSystemReportEndpointDiagnostic(DiagnosticType.Success,
                    CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_SUCCESS);

                return isSuccess;
            }
            catch (ServiceUnavailableException exception)
            {
                var diagnosticType = DiagnosticType.Success;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_SERVICE_UNAVAILABLE;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);
            }
            catch (HttpException exception)
            {
                HandleSystemReportHttpException(exception);

                LogException(exception, "ArchiverStats Report was sent and failed, an exception has been thrown by the service.");
            }
            catch (HttpRequestException exception)
            {
                var diagnosticType = DiagnosticType.Error;
                var diagnosticMessage = CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED;
                var diagnosticExceptionMessage = exception.Message;
                SetSystemReportEndpointDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);

                LogException(exception, "ArchiverStats Report was sent and failed, an exception has been thrown by the service.");
            }
            catch (Exception exception)
            {
                var diagnosticType = DiagnosticType.Error;
                var diagnosticMessage = "Failed to submit ArchiverStats Report";
                var diagnosticExceptionMessage = exception.Message;
                SetArchiverStatsReportDiagnostic(diagnosticType, diagnosticMessage, diagnosticExceptionMessage);

                LogException(exception, "ArchiverStats Report was sent and failed, an exception has been thrown by the service.");
            }

            return false;
        }

        /// <summary>
        /// Writes each failure twice: a debug-level TraceOnline entry with empty details, then a
        /// TraceError entry with the same message.
        /// </summary>
        private void LogException(Exception exception, string message)
        {
            _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                LogSeverityLevel.Debug,
                message,
                string.Empty,
                exception);

            _logger.TraceError(exception, message);
        }

        /// <summary>
        /// GetApiVersion serves only as a reachability probe and its result is discarded. Any
        /// exception marks the endpoint diagnostic as Error, with no details and no log entry.
        /// </summary>
        public void RefreshSystemReportEndpointDiagnostic()
        {
            try
            {
                _systemReportServiceFactory.GetSystemReportService().GetApiVersion();
                SetSystemReportEndpointDiagnostic(DiagnosticType.Success,
                    CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_SUCCESS);
            }
            catch (Exception)
            {
                SetSystemReportEndpointDiagnostic(DiagnosticType.Error,
                    CommonResources.STE_DIAGNOSTICS_SYSTEM_REPORT_ENDPOINT_FAILED);
            }
        }

        /// <summary>
        /// Sorts each inner exception: credential failures get the bad-credentials message, JSON
        /// errors a parse message naming the unit type, and everything else the generic units
        /// message. All are marked handled, so the caller continues to its null return.
        /// </summary>
        private void HandleAggregateException(AggregateException exception, Type unitType)
        {
            exception.Handle(x =>
            {
                if (x is AuthenticationException || x is SecurityException)
                {
                    _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                           LogSeverityLevel.Debug,
                           CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS,
                           exception.Message, x);
                }
                else if (x is JsonException)
                {
                    // The resource format receives the type's short name, for example "VideoUnit"
                    // for video units.
                    var errorMessage = string.Format(CommonResources.STE_UNITS_ERROR_FAILED_TO_PARSE, unitType.Name);

                    _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                        LogSeverityLevel.Debug,
                        errorMessage,
                        exception.Message, x);
                }
                else
                {
                    LogGetUnitsException(x, unitType);
                }

                return true;
            });
        }

        /// <summary>
        /// Only a status equal to "Valid", compared case-insensitively under the current culture,
        /// passes: "VALID" passes, while "Expired", an empty status or null details fail.
        /// </summary>
        private bool IsLicenseStatusValid(LicenseDetails licenseDetails) => !string.IsNullOrEmpty(licenseDetails?.Status) && licenseDetails.Status.Equals("Valid", StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Returns false both for an invalid license and for an AggregateException; other
        /// exceptions propagate to PerformDirectoryValidation.
        /// </summary>
        private bool IsLicenseValid()
        {
            try
            {
                LicenseDetails licenseDetails;
                using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    // .Result wraps task failures in an AggregateException, which is the only kind
                    // this method catches.
                    licenseDetails = sdkProxy.GetLicenseDetails().Result;
                }

                return licenseDetails != null && IsLicenseStatusValid(licenseDetails);
            }
            catch (AggregateException exception)
            {
                exception.Handle(x =>
                {
                    if (x is AuthenticationException || x is SecurityException)
                    {
                        _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                                LogSeverityLevel.Debug,
                                CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS,
                                exception.Message, x);
                    }
                    return true;
                });
            }

            return false;
        }

        /// <summary>
        /// A server admin counts as valid only when one is returned and its Id is not Guid.Empty;
        /// errors wrapped in an AggregateException give false.
        /// </summary>
        private bool IsServerAdminValid()
        {
            try
            {
                ServerAdmin serverAdmin;
                using (var sdkProxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    // Uses .Result, unlike GetDirectorySecurityCenterVersion, so failures arrive
                    // wrapped in an AggregateException for the catch below.
                    serverAdmin = sdkProxy.GetServerAdmin().Result;
                }

                return serverAdmin != null && serverAdmin.Id != Guid.Empty;
            }
            catch (AggregateException exception)
            {
                exception.Handle(x =>
                {
                    if (x is AuthenticationException || x is SecurityException)
                    {
                        _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                           LogSeverityLevel.Debug,
                           CommonResources.STE_SERVER_ADMIN_BAD_CREDENTIALS,
                           exception.Message, x);
                    }
                    return true;
                });
            }

            return false;
        }

        /// <summary>
        /// Builds the message from a resource format filled with the unit type's name, for example
        /// "AccessControlUnit", and logs the exception at debug level only.
        /// </summary>
        private void LogGetUnitsException(Exception exception, Type unitType)
        {
            var message = string.Format(CommonResources.STE_UNITS_ERROR_GETTING_LIST, unitType.Name);
            _logger.TraceOnline(Modules.SYSTEM_REPORTING,
                LogSeverityLevel.Debug,
                message,
                exception.Message,
                exception);
        }

        #region Private Methods

        /// <summary>
        /// Mutates and returns the same instance, so the reassignment in GetAccessControlUnits
        /// keeps the same object.
        /// </summary>
        private AccessControlUnit RemoveUnitCoordinates(AccessControlUnit unit)
        {
            unit.Latitude = null;
            unit.Longitude = null;
            return unit;
        }

        /// <summary>
        /// Same as the overload above, for video units; the caller's reassignment keeps the same
        /// object.
        /// </summary>
        private VideoUnit RemoveUnitCoordinates(VideoUnit unit)
        {
            unit.Latitude = null;
            unit.Longitude = null;
            return unit;
        }

        #endregion Private Methods
    }
}
