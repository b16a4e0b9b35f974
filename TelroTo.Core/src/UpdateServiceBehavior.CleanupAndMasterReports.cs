/*
 * Holds the part of UpdateServiceBehavior that runs periodic core cleanup and sends slave data to
 * the master. The cleanup callback runs four steps, each in its own try/catch, so a failing step
 * is logged and the next one still runs. Its finally block then re-arms the one-shot timer. Failed
 * update requests can be switched to Cancelled in one pass. Each send method checks the master
 * SignalR proxy first and logs and returns when it is not connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Alerts;
using TelroTo.Business.Model.Certificates;
using TelroTo.Business.Model.Initialization;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.Model.SignalR;
using TelroTo.Common;
using TelroTo.Common.RequestHandlers;

namespace TelroTo.Core
{
    public partial class UpdateServiceBehavior : IUpdateServiceBehavior, IDisposable, IRequestHandler<InitializeMasterConnection>, IRequestHandler<InitializeMasterConnection, VoidType>, IRequestHandler<RestartWebApiRequest>, IRequestHandler<RestartWebApiRequest, VoidType>
    {
        /// <summary>
        /// This is a timer callback, and its state argument is not read.
        /// </summary>
        private void OnCoreCleanupTimerElapsed(object state)
        {
            try
            {
                try
                {
                    // Each cleanup call sits in its own try block, so an exception from one is
                    // logged and the rest still run.
                    _coreCleanupBusiness.CleanupUpdateRequest();
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, "An error occured while cleaning up update requests");
                }

                try
                {
                    // Clean-up only when in GoodToGo state
                    // if extract folders are in use, master update operations will fail
                    if (ServiceState == UpdateServiceState.GoodToGo)
                        _gpackItemsJanitor.CleanupExtractFolders();
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, "An error occured while cleaning up the Extract Directory");
                }

                try
                {
                    _coreCleanupBusiness.DeleteLegacyGpackSubFolder();
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, "An error occured while cleaning up the legacy Gpack sub folder");
                }

                try
                {
                    _coreCleanupBusiness.DeleteLegacyUpdatesConfig();
                }
                catch (Exception exception)
                {
                    _logger.TraceError(exception, "An error occured while cleaning up the legacy Gpack sub folder");
                }
            }
            finally
            {
                // Setting the _onCoreCleanupTimerHelperElapsed timer to check if it needs to be executed again.
                var itemCleanupScheduleTimeout = GetCoreCleanupScheduleTimeout();
                // A period of -1 turns off periodic firing. The timer fires once after the new
                // timeout, so each run schedules the next, and the finally block keeps this
                // happening even when a step fails.
                _onCoreCleanupTimerHelperElapsed.Change(itemCleanupScheduleTimeout, -1);
            }
        }        

        private void CancelFailedUpdateRequest()
        {
            // Every request whose status is Failed gets a fresh Cancelled state. Requests in any
            // other status are left as they are.
            var failedUpdateRequests = _updateRequestManager.UpdateMultiple(
                selector: x => x.State.Status == UpdateRequestStatus.Failed,
                updateDelegate: request => request.State = new UpdateRequestState(UpdateRequestStatus.Cancelled));

            // The returned collection only decides whether to log. A null or empty result skips
            // the log line.
            if (failedUpdateRequests != null && failedUpdateRequests.Any())
                _logger.TraceInformation("Cancelled failed UpdateRequest because a new update selection or update request was provided");
        }

        /// <summary>
        /// When the master connection is down the state is dropped after a log line; nothing is
        /// queued: what the slave holds is sent when the connection comes up (TrySendCachedState).
        /// </summary>
        private void SendGusStateToMaster(GusState gusState)
        {
            if (!IsMasterConnectionActive())
            {
                _logger.TraceInformation("Unable to send the GUS state to Main GUS because the connection is inactive.");
                return;
            }
            // This line is reached only while the proxy exists and reports connected.
            _slaveBusiness.SendGusState(gusState);
        }

        /// <summary>
        /// Uses the same guard as SendGusStateToMaster. Products passed in while the master is
        /// unreachable are logged and dropped here.
        /// </summary>
        private void SendProductsToMaster(IEnumerable<Product> products)
        {
            if (!IsMasterConnectionActive())
            {
                _logger.TraceInformation("Unable to send products to Main GUS because the connection is inactive.");
                return;
            }
            _slaveBusiness.SendProducts(products);
        }

        /// <summary>
        /// Uses the same guard. Updates are forwarded only while the master connection is active.
        /// </summary>
        private void SendUpdatesToMaster(IEnumerable<Update> updates)
        {
            if (!IsMasterConnectionActive())
            {
                _logger.TraceInformation("Unable to send updates to Main GUS because the connection is inactive.");
                return;
            }
            _slaveBusiness.SendUpdates(updates);
        }
        
        /// <summary>
        /// Uses the same guard. Alerts are forwarded only while the master connection is active.
        /// </summary>
        private void SendAlertsToMaster(IEnumerable<Alert> alerts)
        {
            if (!IsMasterConnectionActive())
            {
                _logger.TraceInformation("Unable to send alerts to Main GUS because the connection is inactive.");
                return;
            }
            _slaveBusiness.SendAlerts(alerts);
        }

        private bool IsMasterConnectionActive()
        {
            // A null proxy counts as inactive, and the && short-circuit stops IsConnected from
            // being called on null.
            return _masterSignalRProxy != null && _masterSignalRProxy.IsConnected();
        }
    }
}
