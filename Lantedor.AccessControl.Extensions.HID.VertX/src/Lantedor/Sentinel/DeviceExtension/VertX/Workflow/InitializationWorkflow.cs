/*
 * Runs the enrollment-time initialization of a VertX controller. A single Start call checks the
 * link and, when a GatewayDiscovered handler is attached, queries and validates the gateway,
 * builds its interface list, optionally reflashes the interfaces and settles the Hi-O operation
 * mode. It then retrieves the configuration and, on success, sets the unit's time zone and clock.
 * Results leave only through events: GatewayDiscovered carries the gateway and interfaces,
 * ReadersDiscovered follows the configuration retrieval, and Completed is raised from the finally
 * block with a success flag, message and error code. A network flag kept current by the
 * communication client's ConnectionError event lets Start stop between steps when the connection
 * drops.
 */
using System;
using System.Linq;
using Lantedor.AccessControl.Extensions.HID.VertX.Api.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Responses;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Workflows;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations.Interfaces;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
using Lantedor.Sentinel.DeviceExtension.VertX.Api;
using System.Threading;

namespace Lantedor.Sentinel.DeviceExtension.VertX.Workflow
{
    /// <summary>
    /// One instance serves one Start call: the constructor subscribes the connection handler and
    /// Start's finally block detaches it, so the network flag is no longer tracked afterwards.
    /// </summary>
    public class InitializationWorkflow
    {
        /// <summary>
        /// Must have a non-null Proxy and be a ConfigurationManager at runtime, because its
        /// CommunicationClient is reached by casting.
        /// </summary>
        private readonly ConfigurationManagerBase m_oConfigManager;
        private readonly Lantedor.Diagnostics.Logging.ILogger m_logger;
        /// <summary>
        /// Last known connection state, seeded from VertXManager.IsConnected in the constructor and
        /// then overwritten only by OnTelnetConnectionError.
        /// </summary>
        private bool m_fNetworkConnected = false;

        /// <summary>
        /// return the network status
        /// </summary>
        protected bool IsNetworkConnected
        {
            get { return m_fNetworkConnected; }
            set { m_fNetworkConnected = value; }
        }

        #region Events

        /// <summary>
        /// Raised at the end of Start with the success flag, error message and error code; Start
        /// calls it directly, so a handler must be attached before Start runs.
        /// </summary>
        public event VoidDelegate<bool, string, VertXManualEnrollmentErrors> Completed;

        /// <summary>
        /// called when the workflow is done communication with gateway to provide updated information
        /// </summary>
        public event EventHandler<DiscoverGatewayEventArgs> GatewayDiscovered;
        /// <summary>
        /// Raised after the configuration is retrieved and the network flag is still set, and only
        /// if a handler is attached.
        /// </summary>
        public event VoidDelegate ReadersDiscovered;

        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InitializationWorkflow"/> class
        /// </summary>
        /// <param name="configurationManager"></param>
        public InitializationWorkflow(ConfigurationManagerBase configurationManager)
        {
            // Both checks run before any field is set or event subscribed, so a rejected manager
            // leaves no handler attached to its client.
            if (configurationManager == null)
            {
                throw new ArgumentNullException("configurationManager");
            }

            if (configurationManager.Proxy == null)
            {
                throw new InvalidOperationException("Cannot initialize the workflow if the ConfigurationManager's proxy is null.");
            }

            m_oConfigManager = configurationManager;
            m_logger = EtwLog.LogManager.CreateInstanceLogger(this, "InitializationWorkFlow", VertXLogger.Log, m_oConfigManager.VertXManager);
            // register for network state event
            ((ConfigurationManager)m_oConfigManager).CommunicationClient.ConnectionError += OnTelnetConnectionError;
            // Seeds the flag from the manager's current state; later changes arrive only through
            // the event subscribed just above.
            IsNetworkConnected = m_oConfigManager.VertXManager.IsConnected;
        }

        /// <summary>
        /// The parameter carries the new connected state, so a reconnect sets the flag back to true
        /// as well.
        /// </summary>
        private void OnTelnetConnectionError(bool connected)
        {
            m_fNetworkConnected = connected;
        }

        /// <summary>
        /// Starts the initialization at the interface and reader datamodel retrieval process
        /// </summary>
        /// <param name="updateInterfaces">Whether this transition should update the interfaces or not.</param>
        /// <param name="pfProgressCallback"></param>
        public void Start(VoidDelegate<bool, int, string[]> pfProgressCallback, bool updateInterfaces)
        {
            // Stays false unless every step succeeds; the finally block reads it to decide whether
            // to set the time and what to report.
            bool fConnected = false;
            string sErrorMessage = string.Empty;
            VertXManualEnrollmentErrors eErrorCode = VertXManualEnrollmentErrors.None;

            try
            {
                // for the initial retrieval we need a telnet connection but for the update we need only http connection
                if (m_oConfigManager.VertXManager.IsConnected)
                {
                    try
                    {
                        DiscoverInterfaces oInterfaces = null;

                        // if this delegate is set just bypass this message, this means, update the interface info
                        if (GatewayDiscovered != null)
                        {
                            // The gateway branch runs only when a GatewayDiscovered handler is
                            // attached; without one, Start goes straight to the configuration
                            // retrieval.
                            GatewayInfo gi;
                            if (!m_oConfigManager.VertXManager.QueryGatewayInformation(out gi))
                            {
                                sErrorMessage = "Could not get GatewayInfo";
                                eErrorCode = VertXManualEnrollmentErrors.InvalidGatewayInfo;
                                return;
                            }

                            // If ConnectionError reported a disconnect before this point, the
                            // workflow stops here instead of continuing with gateway data from a
                            // dropped link.
                            if (!IsNetworkConnected)
                            {
                                sErrorMessage = "Network connection lost";
                                eErrorCode = VertXManualEnrollmentErrors.UnableToEstablishConnection;
                                return;
                            }

                            var firmwareVersion = m_oConfigManager.GetFirmwareVersion();
                            Version minimumRequiredFirmwareVersion = null;
                            // A null firmware version skips the minimum-version check; otherwise
                            // the extension decides per board type and reports the minimum it
                            // required.
                            if (firmwareVersion != null && !m_oConfigManager.Extension.IsMinimumFirmwareRequirementValid(gi.BoardType, firmwareVersion, out minimumRequiredFirmwareVersion))
                            {
                                // If no minimum was returned, the null-conditional yields null and
                                // the message simply ends after the word 'than'.
                                sErrorMessage = "Cannot enroll a unit having a firmware version less than " + minimumRequiredFirmwareVersion?.ToString();
                                eErrorCode = VertXManualEnrollmentErrors.UnsupportedFirmwareVersion;
                                return;
                            }

                            // These four board types are rejected here with InvalidGatewayInfo
                            // before any interface is built.
                            if (gi.BoardType == BoardType.HID_Reader || gi.BoardType == BoardType.Embedded_Reader
                                || gi.BoardType == BoardType.ICE_Unit || gi.BoardType == BoardType.ICE_Unit_Ethernet)
                            {
                                sErrorMessage = string.Format("Error in GatewayInfo: wrong board type: {0}", gi.BoardType);
                                eErrorCode = VertXManualEnrollmentErrors.InvalidGatewayInfo;
                                return;
                            }

                            pfProgressCallback(false, 2375, null);
                            VertXApiBase.VertXError error;
                            // On failure the error's own message and code are passed through to
                            // Completed unchanged.
                            if (!m_oConfigManager.VertXManager.BuildInterfaces(gi, out oInterfaces, out error))
                            {
                                sErrorMessage = error.ErrorMessage;
                                eErrorCode = error.ErrorCode;
                                return;
                            }

                            DiscoverGatewayEventArgs oGatewayArgs;
                            // When set, each discovered interface is flashed twice: first with the
                            // boot-program flag true, then after a two-second pause with it false
                            // to refresh the EEPROM.
                            if (updateInterfaces) // This is a special case where this update includes a firmware upgrade with interface upgrades (filling read bytes)
                            {
                                // They recommended 2s delay after each firmware upgrade. Alternatively, they suggested to do the upgrade of the interfaces right afterwards while it is in the buggy mode, then do another download to refresh the EEPROM.
                                TimeSpan delay = TimeSpan.FromSeconds(2);

                                m_logger.TraceDebug("Interface update started (post firmware upgrade).");

                                foreach(var interfaceId in oInterfaces.InterfaceBoards.Select(x => x.InterfaceID))
                                {
                                    // A return of 0 means success; any other value is cast to
                                    // VertXErrorCodes for the log. Failures are only logged, so
                                    // the loop moves on and initialization continues.
                                    int setupResult = m_oConfigManager.VertXManager.DownloadInterfaceCode(interfaceId, true); // EEPROM will be refreshed later
                                    if (setupResult == 0)
                                    {
                                        m_logger.TraceDebug(string.Format("Interface {0} updated successfully. Waiting 2s then updating EEPROM...", interfaceId));
                                        // Blocks the calling thread; the loop adds up to two
                                        // seconds per interface, for example six seconds for three
                                        // interfaces.
                                        Thread.Sleep(delay);

                                        // Do the same thing again without the isBootProgramOnly variable to refresh the EEPROM
                                        if (m_oConfigManager.VertXManager.DownloadInterfaceCode(interfaceId, false) == 0)
                                        {
                                            m_logger.TraceDebug(string.Format("Interface {0}'s EEPROM refreshed successfully.", interfaceId));
                                        }
                                        else
                                        {
                                            m_logger.TraceInformation(string.Format("Error: Interface {0}'s EEPROM failed to refresh.", interfaceId));
                                        }
                                    }
                                    else
                                    {
                                        m_logger.TraceInformation(string.Format("Error: Interface {0} failed to update. Response: {1}", interfaceId, (VertXErrorCodes)setupResult));
                                    }
                                }
                            }

                            // Built before the mode handling below but raised only at the end of
                            // this branch, so a Hi-O failure returns without GatewayDiscovered
                            // firing.
                            oGatewayArgs = new DiscoverGatewayEventArgs(oInterfaces, gi);
                            // The Mercury_Extender test below reads the controller type back from
                            // the manager, so this assignment must come first.
                            m_oConfigManager.ControllerType = gi.BoardType;
                            if (oInterfaces != null)
                            {
                                // The manager gets a clone rather than the object placed in the
                                // event args; if Clone returns another type, the as cast stores
                                // null.
                                m_oConfigManager.DiscoveredInterfaces = oInterfaces.Clone() as DiscoverInterfaces;
                            }

                            var currentConfiguredOperationMode = VertXConfiguration.Config.EdgeEvoOperationMode;
                            // Mode handling applies only to a Mercury_Extender, and only when the
                            // configuration names a desired Hi-O mode.
                            if (m_oConfigManager.ControllerType == BoardType.Mercury_Extender && currentConfiguredOperationMode != HiOOperationMode.NotSet)
                            {
                                var stateMachine = m_oConfigManager.VertXManager.HiOOperationModeStateMachine;
                                var currentOperationMode = stateMachine.CurrentMode;
                                if (currentConfiguredOperationMode == HiOOperationMode.NotSet)
                                {
                                    m_logger.TraceDebug($"User did not specify a desired HiOOperationMode. Leaving it at its current {currentOperationMode} mode");
                                }
                                else
                                {
                                    var allowReboot = VertXConfiguration.Config.AllowAccessManagerToRebootUnit;
                                    HiOOperationModeTransitionStateMachine.HiOOperationModeTransitionResult result;
                                    // An Unknown current mode is waited on, blocking for up to
                                    // five minutes, before any transition is tried.
                                    if (currentOperationMode == HiOOperationMode.Unknown)
                                    {
                                        TimeSpan maximumWaitTime = TimeSpan.FromMinutes(5);
                                        m_logger.TraceInformation($"Warning: Operation mode is currently set to {HiOOperationMode.Unknown}. Waiting {maximumWaitTime} for it to stabilize.");
                                        if (!stateMachine.WaitForModeToBecomeValid(maximumWaitTime))
                                        {
                                            m_logger.TraceInformation($"Error: Operation mode seems to be stuck to {HiOOperationMode.Unknown}.{(allowReboot ? " Rebooting." : string.Empty)}");
                                            sErrorMessage = $"Hi-O Operation Mode stuck at {HiOOperationMode.Unknown}";
                                            return;
                                        }
                                    }

                                    // A false result from TransitionTo ends initialization; the
                                    // allowReboot setting only changes the logged text here.
                                    if (!stateMachine.TransitionTo(currentConfiguredOperationMode, out result))
                                    {
                                        m_logger.TraceInformation($"Error: EH400 [{gi.MacAddress}]: Transition from {currentOperationMode} to {currentConfiguredOperationMode} mode failed. Cannot continue with the initialization of this unit.{(allowReboot ? " Rebooting." : string.Empty)}");
                                        sErrorMessage = $"Hi-O Operation Mode transition failed";
                                        return;
                                    }
                                }
                            }

                            // Handlers receive a null sender along with the gateway info and the
                            // interface list.
                            GatewayDiscovered(null, oGatewayArgs);
                        }

                        // Runs on both paths and reports progress through the same callback; any
                        // result other than None becomes the Completed error code.
                        VertXManualEnrollmentErrors rc = m_oConfigManager.RetrieveConfiguration(pfProgressCallback);
                        if (rc != VertXManualEnrollmentErrors.None)
                        {
                            sErrorMessage = "Retrieve configuration failed";
                            eErrorCode = rc;
                            return;
                        }

                        // Rechecked after retrieval because the ConnectionError handler may have
                        // cleared the flag while it ran.
                        if (!IsNetworkConnected)
                        {
                            sErrorMessage = "Network connection lost";
                            eErrorCode = VertXManualEnrollmentErrors.UnableToEstablishConnection;
                            return;
                        }

                        // don't change the order of the update, the readers has to be requested first and the gateway will stay locked on that state
                        if (ReadersDiscovered != null)
                        {
                            ReadersDiscovered();
                        }

                        // Reached only when every step above succeeded; the time is still set in
                        // the finally block before Completed reports success.
                        fConnected = true;
                    }
                    catch (VertXException ex)
                    {
                        // API errors keep the device error code's name as the message under the
                        // generic VertXApiError code.
                        sErrorMessage = ex.ErrorCode.ToString();
                        eErrorCode = VertXManualEnrollmentErrors.VertXApiError;
                        return;
                    }
                }
                else
                {
                    sErrorMessage = "Not connected";
                    eErrorCode = VertXManualEnrollmentErrors.ConnectionTimedOut;
                    return;
                }
            }
            catch (Exception ex)
            {
                // Any other exception is logged and Start returns normally; Completed still fires
                // from finally with fConnected false and whatever message and code were set before
                // the throw.
                m_logger.TraceInformation(ex, "Error: in initialization workflow");
                
                return;
            }
            finally
            {
                // Unsubscribing here runs on every exit path and ends network-flag tracking for
                // this instance; the cast also requires VertXManager to be a VertXApiWrapper.
                var pApi = (VertXApiWrapper)m_oConfigManager.VertXManager;
                ((ConfigurationManager)m_oConfigManager).CommunicationClient.ConnectionError -= OnTelnetConnectionError; // Don't forget to unsubscribe itself on finish.
                // On success the time zone is set first, then the time; the || short-circuits, so
                // a failed time zone skips SetTime. Either nonzero result turns the outcome into a
                // failure with UnableToSetTime and an empty message.
                if (fConnected == true)
                {
                    if (pApi.SetTimeZone() != 0 || pApi.SetTime() != 0)
                    {
                        fConnected = false;
                        sErrorMessage = string.Empty;
                        eErrorCode = VertXManualEnrollmentErrors.UnableToSetTime;
                    }
                }

                Completed(fConnected, sErrorMessage, eErrorCode);
            }
        }

        #endregion
    }
}
