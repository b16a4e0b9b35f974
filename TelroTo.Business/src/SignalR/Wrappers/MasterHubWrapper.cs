/*
 * Drives connected GUS clients from the master side of a SignalR hub: each client session is
 * registered with ISessionManager on connect, and outgoing commands such as update, configuration
 * and enrollment messages are delivered by calling execute on the connections found for target GUS
 * ids. Sessions are the shared state: every send resolves GUS ids to connection ids through them,
 * and it drops unauthenticated sessions when the message type carries an AuthorizeAttribute.
 * Per-slave sends are spaced with awaited delays, and the broadcast GetUpdates is split into timed
 * batches on a background task. Connect and disconnect events are raised only when the session
 * manager accepts the change.
 */
using TelroTo.Business.Model;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.SignalR;
using TelroTo.Business.Model.SignalR.Master;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.SignalR.Factories;
using TelroTo.Business.SignalR.Hubs;
using TelroTo.Business.SignalR.Managers;
using TelroTo.Common;
using TelroTo.Common.Helpers;
using Microsoft.AspNet.SignalR;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TelroTo.Business.SignalR.Wrappers
{
    public class MasterHubWrapper : IMasterHubWrapper
    {
        public event EventHandler<MasterHubConnectionContext> OnConnectedEvent;
        public event EventHandler<MasterHubConnectionContext> OnDisconnectedEvent;

        /// <summary>
        /// Batch size and the pause between batches in SendMessageDelayed: for 60 connections,
        /// batches of 25, 25 and 10 go out with two 1000 ms pauses between them.
        /// </summary>
        private const int BatchSendMessageCount = 25;
        private const int BatchSendMessageTimeoutMilliseconds = 1000;
        /// <summary>
        /// Pauses after each per-slave message in Update and in the filtered GetUpdates, including
        /// after the last one.
        /// </summary>
        private const int SendUpdateMessageTimeoutMilliseconds = 750;
        private const int SendGetUpdatesWithFilterMessageTimeoutMilliseconds = 10;

        private readonly IHubContext<IMasterHubClient> _masterHub;
        private readonly IMappingHelper _mappingHelper;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly ISessionManager _sessionManager;
        private readonly IUpdateMessageFactory _updateMessageFactory;

        /// <summary>
        /// Uses the injected context when the second constructor supplied one, otherwise looks up
        /// the global MasterHub context on each access.
        /// </summary>
        private IHubContext<IMasterHubClient> MasterHub => _masterHub ?? GlobalHost.ConnectionManager.GetHubContext<MasterHub, IMasterHubClient>();

        public MasterHubWrapper(IMappingHelper mappingHelper, IUpdaterServiceParameters updaterServiceParameters, ISessionManager sessionManager, IUpdateMessageFactory updateMessageFactory)
        {
            _mappingHelper = mappingHelper;
            _sessionManager = sessionManager;
            _updateMessageFactory = updateMessageFactory;
            _updaterServiceParameters = updaterServiceParameters;
        }

        public MasterHubWrapper(IHubContext<IMasterHubClient> masterHub, IMappingHelper mappingHelper, IUpdaterServiceParameters updaterServiceParameters, ISessionManager sessionManager, IUpdateMessageFactory updateMessageFactory)
        {
            _masterHub = masterHub;
            _mappingHelper = mappingHelper;
            _sessionManager = sessionManager;
            _updateMessageFactory = updateMessageFactory;
            _updaterServiceParameters = updaterServiceParameters;
        }

        public void OnConnected(MasterHubConnectionContext context)
        {
            var session = new Session(context.ConnectionId, context.GusId)
            {
                ClientCertificate = context.ClientCertificate
            };
            // The event fires only when the session manager accepted the new session.
            if (_sessionManager.Add(session, true))
            {
                OnConnectedEvent?.Invoke(this, context);
            }
        }

        public void OnDisconnected(MasterHubConnectionContext context)
        {
            // Read before Remove so the stored connection id can be compared with the
            // disconnecting one afterwards.
            var session = _sessionManager.GetSession(context.GusId);
            if (session == null)
            {
                return;
            }

            if (!_sessionManager.Remove(context.GusId, context.ConnectionId))
            {
                return;
            }

            // If the stored session belonged to a different connection of the same GUS, that
            // connection is still current, so no disconnect is reported.
            if (!session.ConnectionId.Equals(context.ConnectionId, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            OnDisconnectedEvent?.Invoke(this, context);

            // After the disconnect is reported, a session still registered for the same GUS id is
            // announced as a fresh connection so listeners pick it up.
            var reconnectedSession = _sessionManager.GetSession(context.GusId);
            if (reconnectedSession == null)
            {
                return;
            }

            var reconnectedContext = new MasterHubConnectionContext
            {
                GusId = reconnectedSession.GusId,
                ConnectionId = reconnectedSession.ConnectionId,
                ClientCertificate = reconnectedSession.ClientCertificate
            };

            OnConnectedEvent?.Invoke(this, reconnectedContext);
        }

        public async Task Update(SlavesUpdateInformation slaves)
        {
            // Each slave gets its own message, built from its update information plus the shared
            // master data, and sent only to that slave's GUS id.
            foreach (var slave in slaves.SlaveProductUpdateInformations)
            {
                var updateMessage = _updateMessageFactory.GetUpdateMessage(slave, slaves.MasterAdditionalInformation);
                SendMessage(updateMessage, new List<string> { slave.Id });

                await Task.Delay(SendUpdateMessageTimeoutMilliseconds);
            }
        }

        public void GetUpdates()
        {
            var getUpdatesMessage = new GetUpdatesMessage();
            // Sent to every matching session in timed batches; this method returns before the
            // sending finishes.
            SendMessageDelayed(getUpdatesMessage);
        }

        public async Task GetUpdates(IEnumerable<SlaveUpdateSelection> slavesUpdateSelection)
        {
            foreach (var slaveUpdateSelection in slavesUpdateSelection)
            {
                var getUpdatesMessage = new GetUpdatesMessage
                {
                    SelectedUpdateIds = slaveUpdateSelection.SelectedUpdateIds
                };

                SendMessage(getUpdatesMessage, new List<string> { slaveUpdateSelection.SlaveId });

                await Task.Delay(SendGetUpdatesWithFilterMessageTimeoutMilliseconds);
            }
        }

        public void GetUpdateResults(Guid callbackId, string uniqueIdentifier)
        {
            var getUpdatesMessage = new GetUpdateResultsMessage(callbackId);
            SendMessage(getUpdatesMessage, new List<string> { uniqueIdentifier });
        }

        public void SetSlaveConfiguration(GusConfiguration configuration)
        {
            var masterGusConfiguration = GetMasterGusConfiguration(configuration);

            var gusIds = GetSlaveIds();
            var setConfigurationMessage = new SetConfigurationMessage(masterGusConfiguration);
            SendMessage(setConfigurationMessage, gusIds);
        }

        public void SetSlaveConfiguration(string gusId, GusConfiguration configuration)
        {
            var gusIds = GetSlaveIds();
            // Returns without sending unless the id, compared case-insensitively, belongs to a
            // connected session other than the master.
            if (!gusIds.Any(x => x.Equals(gusId, StringComparison.InvariantCultureIgnoreCase)))
            {
                return;
            }

            var masterGusConfiguration = GetMasterGusConfiguration(configuration);

            var setConfigurationMessage = new SetConfigurationMessage(masterGusConfiguration);
            SendMessage(setConfigurationMessage, new List<string> { gusId });
        }

        public void SendEnrollmentState(string gusId, SlaveEnrollmentState enrollmentState)
        {
            var enrollmentStateMessage = _mappingHelper.Map<SlaveEnrollmentState, EnrollmentState>(enrollmentState);
            var setEnrollmentStateMessage = new SetEnrollmentStateMessage(enrollmentStateMessage);
            SendMessage(setEnrollmentStateMessage, new List<string> { gusId });
        }

        private MasterConfiguration GetMasterGusConfiguration(GusConfiguration configuration)
        {
            var masterGusConfiguration = _mappingHelper.Map<GusConfiguration, MasterConfiguration>(configuration);
            // Fields set after mapping override whatever the mapping produced: a fixed API
            // version, the collection policy, the system id (null when no SystemIdInformation
            // exists) and the stored password.
            masterGusConfiguration.ApiVersion = 4;
            masterGusConfiguration.CollectionPolicy = _mappingHelper.Map<Common.CollectionPolicy, Model.SignalR.Master.CollectionPolicy>(_updaterServiceParameters.GetCollectionPolicy());
            masterGusConfiguration.SystemId = _updaterServiceParameters.SystemIdInformation?.SystemId;
            masterGusConfiguration.HashedPassword = _updaterServiceParameters.Password;
            return masterGusConfiguration;
        }

        private IEnumerable<string> GetSlaveIds()
        {
            var masterGusId = _updaterServiceParameters.UniqueIdentifier;
            // Deferred query over the current sessions that excludes the session whose GUS id
            // equals this service's own UniqueIdentifier, compared case-insensitively.
            return _sessionManager.GetSessions().Where(x => !x.GusId.Equals(masterGusId, StringComparison.InvariantCultureIgnoreCase)).Select(x => x.GusId);
        }

        private void SendMessage(Message message, IEnumerable<string> gusIds = null)
        {
            if (message == null)
            {
                return;
            }

            var authorizeAttribute = GetAuthorizeAttribute(message);
            // Materialized before sending so the session list is read once.
            var connectionIds = GetAuthorizedConnections(gusIds, authorizeAttribute).ToList();

            MasterHub.Clients.Clients(connectionIds).execute(message);
        }

        private void SendMessageDelayed(Message message, IEnumerable<string> gusIds = null)
        {
            if (message == null)
            {
                return;
            }

            var authorizeAttribute = GetAuthorizeAttribute(message);
            var connectionIds = GetAuthorizedConnections(gusIds, authorizeAttribute).ToList();
            // Fire-and-forget: the connection list is fixed when the call is made, so sessions
            // joining during the batches are not included, and the list is consumed from the front
            // in slices of BatchSendMessageCount.
            Task.Run(async () =>
            {
                while (connectionIds.Any())
                {
                    var batch = connectionIds.Take(BatchSendMessageCount).ToList();
                    MasterHub.Clients.Clients(batch).execute(message);
                    // Math.Min keeps RemoveRange within bounds on the final, shorter batch.
                    var itemsToRemove = Math.Min(connectionIds.Count, BatchSendMessageCount);
                    connectionIds.RemoveRange(0, itemsToRemove);
                    // No delay after the last batch.
                    if (connectionIds.Any())
                    {
                        await Task.Delay(BatchSendMessageTimeoutMilliseconds);
                    }
                }
            });
        }

        private AuthorizeAttribute GetAuthorizeAttribute(Message message)
        {
            // Inherited attributes count too, so a message type derived from an authorized base
            // class also requires authentication.
            return message.GetType().GetCustomAttributes(typeof(AuthorizeAttribute), true).SingleOrDefault() as AuthorizeAttribute;
        }

        private IEnumerable<string> GetAuthorizedConnections(IEnumerable<string> gusIds = null, AuthorizeAttribute authorizeAttribute = null)
        {
            // A null or empty id list means no id filter, so every session passing the
            // authorization check is targeted. Ids are matched with Contains, which compares
            // exactly rather than case-insensitively.
            gusIds = gusIds ?? new List<string>();
            // Without an AuthorizeAttribute on the message type, unauthenticated sessions receive
            // it as well.
            var requireAuthorization = authorizeAttribute != null;
            return _sessionManager.GetSessions().Where(x => !requireAuthorization || x.IsAuthenticated).Where(x => !gusIds.Any() || gusIds.Contains(x.GusId)).Select(x => x.ConnectionId).ToList();
        }
    }
}
