/*
 * Runs connection-time setup for a VertX controller that is already connected. It checks the
 * gateway's identity, firmware and board type, then discovers or re-queries its interface boards,
 * optionally reflashes them, and moves an EH400H2 unit into the configured operation mode. It then
 * retrieves the configuration and sets the unit's time zone and clock. Start is the only entry
 * point and runs these stages in a fixed order on the calling thread, blocking through waits of
 * seconds or minutes. The whole gateway stage runs only when GatewayDiscovered has a subscriber.
 * Interface discovery and code download hold the configuration manager's IOLinkerModificationLock.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Lantedor.AccessControl.Extensions.HID.VertX.Secure.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using static Lantedor.AccessControl.Extensions.HID.VertX.DataModel.ExtensionBase;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.Diagnostics.Logging;

namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure.Workflows
{
    using Extension = Extensions.HID.VertX.Secure.Extension;
    using VertXApiWrapper = Api.VertXApiWrapper;
    using ConfigurationManagerBase = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations.ConfigurationManagerBase;
    using HiOOperationModeTransitionStateMachine = Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations.HiOOperationModeTransitionStateMachine;

    /// <summary>
    /// Stateless apart from the configuration manager and logger, so the same instance can call
    /// Start again; each call redoes every stage from the connection check onward.
    /// </summary>
    public class InitializationWorkflow
    {
        /// <summary>
        /// Supplies the VertX manager, file cache, extension and lock that every stage uses; the
        /// constructor guarantees it and its Proxy are non-null.
        /// </summary>
        private readonly ConfigurationManagerBase m_oConfigManager;
        private readonly ILogger m_logger;
        /// <summary>
        /// Raised with a null sender once the gateway, its interfaces and the operation mode are
        /// settled. Having no subscriber skips that entire stage, including the firmware check,
        /// discovery and mode transition.
        /// </summary>
        public event EventHandler<DiscoverGatewayEventArgs> GatewayDiscovered;

        /// <summary>
        /// Raised with no arguments only after RetrieveConfiguration has succeeded.
        /// </summary>
        public event VoidDelegate ReadersDiscovered;

        /// <summary>
        /// Rejects a null manager and a manager without a Proxy, so neither check is needed in
        /// Start.
        /// </summary>
        public InitializationWorkflow(ConfigurationManagerBase configurationManager)
        {
            if(configurationManager == null)
            {
                throw new ArgumentNullException("configurationManager");
            }

            if(configurationManager.Proxy == null)
            {
                throw new InvalidOperationException("Cannot initialize the workflow if the ConfigurationManager's proxy is null.");
            }
            
            m_oConfigManager = configurationManager;
            m_logger = EtwLog.LogManager.CreateInstanceLogger(this, VertXLogger.Log, m_oConfigManager.VertXManager);
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException if the manager's extension is not the
        /// Secure Extension type, and every use below relies on this cast.
        /// </summary>
        private Extension Extension
        {
            get { return (Extension) m_oConfigManager.Extension; }
        }

        /// <summary>
        /// When triggerDiscovery and updateInterfaces are both false, the known boards are only
        /// queried. If either is true, the cached files are removed and interfaces are rebuilt.
        /// updateInterfaces additionally downloads code to each board. Every failure surfaces as
        /// VertxConnectionException.
        /// </summary>
        public void Start(Lantedor.VoidDelegate<bool, int, string[]> pfProgressCallback, bool triggerDiscovery, bool updateInterfaces)
        {
            m_logger.TraceDebug("IC: wfconn: start");

            m_logger.TraceDebug("IC: wfconn: VertXManager IsConnected ?");
            // Nothing is attempted on a disconnected manager; control goes straight to the
            // NotConnected exception at the end.
            if(m_oConfigManager.VertXManager.IsConnected)
            {
                m_logger.TraceDebug("IC: wfconn: connected");
                try
                {
                    if(GatewayDiscovered != null)
                    {
                        m_logger.TraceDebug("IC: wfconn: Query Gateway Information");
                        GatewayInfo oGatewayInfo;
                        // BoardType and MacAddress from this GatewayInfo drive the firmware check,
                        // the board filter, the mode stage and the event args.
                        if(!m_oConfigManager.VertXManager.QueryGatewayInformation(out oGatewayInfo))
                        {
                            throw new VertxConnectionException(VertXManualEnrollmentErrors.InvalidSslCertificate, "Could not get GatewayInfo");
                        }

                        m_logger.TraceDebug("IC: wfconn: Get Firmware Version");
                        var firmwareVersion = m_oConfigManager.GetFirmwareVersion();

                        m_logger.TraceDebug("IC: wfconn: Is Minimum Firmware Requirement Valid");
                        Version lowestVersion;
                        // A null firmware version skips the minimum check entirely instead of
                        // failing it. lowestVersion is read only when the check returns false.
                        if(firmwareVersion != null && !Extension.IsMinimumFirmwareRequirementValid(oGatewayInfo.BoardType, firmwareVersion, out lowestVersion))
                        {
                            throw new VertxConnectionException(
                                VertXManualEnrollmentErrors.UnitFirmwareLessThanMinimum,
                                "Cannot enroll a unit having a firmware version less than " + lowestVersion);
                        }

                        m_logger.TraceDebug("IC: wfconn: check board type");
                        // None and the three EH400 V1–V3 board types end initialization here.
                        if((oGatewayInfo.BoardType == BoardType.None) || (oGatewayInfo.BoardType == BoardType.EH400V1) ||
                            (oGatewayInfo.BoardType == BoardType.EH400V2) || (oGatewayInfo.BoardType == BoardType.EH400V3))
                        {
                            throw new VertxConnectionException(VertXManualEnrollmentErrors.InvalidSslCertificate,
                                $"Error in GatewayInfo: wrong board type: {oGatewayInfo.BoardType}");
                        }

                        DiscoverInterfaces oDiscoverInterfaces = null;
                        VertXApiBase.VertXError oVertXError;
                        DiscoverGatewayEventArgs oDiscoverGateway;
                        // Both branches below assign oDiscoverInterfaces or throw, so it is
                        // non-null after this block.
                        lock (m_oConfigManager.IOLinkerModificationLock)
                        {
                            // Example: triggerDiscovery=false with updateInterfaces=true makes
                            // this condition false, so the rebuild branch runs and the update loop
                            // later iterates the freshly built boards.
                            if(!triggerDiscovery && !updateInterfaces)
                            {
                                m_logger.TraceDebug("Querying known interface boards for their online status.");

                                if(!m_oConfigManager.VertXManager.QueryExistingInterfaces(oGatewayInfo, out oDiscoverInterfaces, out oVertXError))
                                {
                                    throw new VertxConnectionException(oVertXError.ErrorCode, oVertXError.ErrorMessage);
                                }
                            }
                            else
                            {
                                m_logger.TraceDebug("IC: wfconn: STE_VERTX_ENROLLMENT_DISCOVERING_INTERFACES");
                                // Progress is reported only on the rebuild path; the plain query
                                // path sends nothing through the callback.
                                pfProgressCallback(false, 2375, null); // Discovering IO...
                                m_logger.TraceDebug("IC: wfconn: end STE_VERTX_ENROLLMENT_DISCOVERING_INTERFACES");

                                m_logger.TraceDebug("IC: wfconn: Build Interfaces");
                                
                                // Both paths are relative to the local file cache root; deleting
                                // them before the rebuild keeps the interface and reader files
                                // from an earlier discovery from being reused.
                                var interfaceCache = Path.Combine(m_oConfigManager.FileCache.LocalFilePath, "mnt\\flash\\TaskConfig\\InterfaceBoards");                                
                                var readerCache = Path.Combine(m_oConfigManager.FileCache.LocalFilePath, @"mnt\flash\TaskConfig\Readers");
                                if(File.Exists(interfaceCache))
                                {
                                    m_logger.TraceDebug("Invalidating InterfaceBoards cache...");
                                    File.Delete(interfaceCache);
                                }
                                if(File.Exists(readerCache))
                                {
                                    m_logger.TraceDebug("Invalidating Readers file cache...");
                                    File.Delete(readerCache); // There are cases where stale data is kept in the colde cache. Reset here.
                                }

                                // Runs before BuildInterfaces, so it happens even if the rebuild
                                // then fails.
                                Extension.TriggerAddUnconfigured();

                                if(!m_oConfigManager.VertXManager.BuildInterfaces(oGatewayInfo, out oDiscoverInterfaces, out oVertXError))
                                {
                                    throw new VertxConnectionException(oVertXError.ErrorCode, oVertXError.ErrorMessage);
                                }

                                // A unit that already has a GUID is flagged for an offline sync
                                // after its interfaces are rebuilt; a unit without one is left
                                // unflagged.
                                if(m_oConfigManager.Extension.UnitGuid != null)
                                {
                                    m_oConfigManager.Extension.IsRequestedOfflineSync = true;
                                }

                            }
                        }

                        // The lock is held for the whole download loop, including each 2-second
                        // sleep. With three boards that update successfully, it is held for at
                        // least six seconds.
                        lock (m_oConfigManager.IOLinkerModificationLock)
                        {
                            if(updateInterfaces)
                            {
                                TimeSpan delay = TimeSpan.FromSeconds(2.0);
                                m_logger.TraceDebug("Interface update started (post firmware upgrade).");
                                // Boards are updated one at a time in the order BuildInterfaces
                                // returned them.
                                foreach (byte iid in oDiscoverInterfaces.InterfaceBoards.Select(x => x.InterfaceID))
                                {
                                    // A result of 0 means success. The true call downloads the
                                    // code, and the later false call performs the EEPROM refresh
                                    // that the log messages describe.
                                    int result = m_oConfigManager.VertXManager.DownloadInterfaceCode(iid, true);
                                    if (result == 0)
                                    {
                                        m_logger.TraceDebug($"Interface {iid} updated successfully. Waiting 2s then updating EEPROM...");
                                        Thread.Sleep(delay);
                                        if (m_oConfigManager.VertXManager.DownloadInterfaceCode(iid, false) == 0)
                                        {
                                            m_logger.TraceDebug($"Interface {iid}'s EEPROM refreshed successfully.");
                                        }
                                        else
                                        {
                                            m_logger.TraceInformation($"Error: Interface {iid}'s EEPROM failed to refresh.");
                                        }
                                    }
                                    else
                                    {
                                        // Download and EEPROM failures are only logged, and the
                                        // loop continues, so a board that fails to update does not
                                        // stop initialization.
                                        m_logger.TraceInformation($"Error: Interface {iid} failed to update. Response: {(VertXErrorCodes)result}");
                                    }                                    
                                }
                            }
                        }

                        m_logger.TraceDebug("IC: wfconn: new DiscoverGatewayEventArgs");
                        // The event args receive the same oDiscoverInterfaces instance, while the
                        // manager below stores the result of Clone().
                        oDiscoverGateway = new DiscoverGatewayEventArgs(oDiscoverInterfaces, oGatewayInfo);
                        
                        m_oConfigManager.ControllerType = oGatewayInfo.BoardType;
                        // This guard never fails here, because both discovery branches either set
                        // oDiscoverInterfaces or throw.
                        if(oDiscoverInterfaces != null)
                        {
                            m_oConfigManager.DiscoveredInterfaces = oDiscoverInterfaces.Clone() as DiscoverInterfaces;
                        }

                        m_logger.TraceDebug("IC: wfconn: verify edge operational mode");

                        var hiOOperationMode = VertXConfiguration.Config.EdgeEvoOperationMode;
                        // Only EH400H2 controllers go through the mode stage, and only when the
                        // configured mode is something other than Unknown.
                        if(m_oConfigManager.ControllerType == BoardType.EH400H2 && hiOOperationMode != HiOOperationMode.Unknown)
                        {
                            var hiOOperationModeFSM = m_oConfigManager.VertXManager.HiOOperationModeStateMachine;
                            var firstMode = hiOOperationModeFSM.CurrentMode;
                            m_logger.TraceDebug("IC: wfconn: check op mode");
                            m_logger.TraceDebug("IC: wfconn: opmode {0}", hiOOperationMode.ToString());
                            HiOOperationModeTransitionStateMachine.HiOOperationModeTransitionResult result;
                            // A current mode of Unknown blocks for up to five minutes for the
                            // state machine to report a valid mode before any transition is
                            // attempted.
                            if(firstMode == HiOOperationMode.Unknown)
                            {
                                m_logger.TraceDebug("IC: wfconn: WaitForModeToBecomeValid");
                                var waitTime = TimeSpan.FromMinutes(5.0);
                                m_logger.TraceInformation(
                                    $"Warning: Operation mode is currently set to {HiOOperationMode.Unknown}. Waiting {waitTime} for it to stabilize.");
                                if(!hiOOperationModeFSM.WaitForModeToBecomeValid(waitTime))
                                {
                                    m_logger.TraceInformation($"Operation mode seems to be stuck to {HiOOperationMode.Unknown}.");
                                    throw new VertxConnectionException(VertXManualEnrollmentErrors.HioModeTransitionFailed,
                                        "Hi-O Operation Mode stuck at HiOOperationMode.Unknown");
                                }
                            }

                            m_logger.TraceDebug("IC: wfconn: fsm.TransitionTo");
                            // firstMode is the mode read before any wait, so the failure log shows
                            // that earlier value even if the wait changed it.
                            if(!hiOOperationModeFSM.TransitionTo(hiOOperationMode, out result))
                            {
                                m_logger.TraceInformation(
                                    $"EH400 [{oGatewayInfo.MacAddress}]: Transition from {firstMode} to {hiOOperationMode} mode failed. Cannot continue with the initialization of this unit.");
                                throw new VertxConnectionException(VertXManualEnrollmentErrors.HioModeTransitionFailed,
                                    "Hi-O Operation Mode transition failed");
                            }
                        }

                        m_logger.TraceDebug("IC: wfconn: GatewayDiscovered");
                        // Raised only after the mode transition has succeeded, so subscribers see
                        // a unit that is in the configured mode.
                        GatewayDiscovered(null, oDiscoverGateway);
                    }

                    m_logger.TraceDebug("IC: wfconn: RetrieveConfiguration");
                    // Runs on every Start, including when the gateway stage was skipped because
                    // GatewayDiscovered had no subscriber. pfProgressCallback is passed on here,
                    // so a null callback reaches the manager.
                    var eResult = m_oConfigManager.RetrieveConfiguration(pfProgressCallback);
                    if(eResult != VertXManualEnrollmentErrors.Success)
                    {
                        throw new VertxConnectionException(eResult, "Retrieve configuration failed");
                    }

                    // The null check lets callers skip reader notification; unlike
                    // GatewayDiscovered, it gates nothing else.
                    if(ReadersDiscovered != null)
                    {
                        m_logger.TraceDebug("IC: wfconn: ReadersDiscovered");
                        ReadersDiscovered();
                    }

                    m_logger.TraceDebug("IC: wfconn: end");
                    VertXApiWrapper api = m_oConfigManager.VertXManager as VertXApiWrapper;
                    // The || short-circuits, so SetTime runs only when SetSystemTimeZone returned
                    // 0. Either non-zero result raises the same time zone error.
                    if(Interop.VertXApi.SetSystemTimeZone(api.Extension) != 0 || api.SetTime() != 0)
                    {
                        throw new VertxConnectionException(VertXManualEnrollmentErrors.FailToSetTimeZone, "TImezone error");
                    }
                }
                catch(VertXException eVertXException)
                {
                    // Each VertXException thrown in the try block is replaced by a
                    // VertxConnectionException with code Unknown. Only its ErrorCode survives, in
                    // the message text.
                    throw new VertxConnectionException(VertXManualEnrollmentErrors.Unknown, $"Vertx error - {eVertXException.ErrorCode}");
                }
            }
            else
            {
                // The only error raised without touching the device.
                throw new VertxConnectionException(VertXManualEnrollmentErrors.NotConnected, "Not connected");
            }
                        
        }
    }
}
