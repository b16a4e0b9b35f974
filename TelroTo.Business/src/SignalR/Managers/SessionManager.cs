namespace TelroTo.Business.SignalR.Managers {
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Events;
    using Model;
    using Model.SignalR;
    using Force.DeepCloner;
    using TelroTo.Business.Managers;

    public partial class SessionManager: ISessionManager {
        /// <summary>
        /// Raised on a thread-pool task, so handlers run asynchronously and may run after Add or
        /// the entity change has returned.
        /// </summary>
        public event EventHandler<SessionAuthenticatedEventArgs> SessionAuthenticated;

        private readonly ISlaveManager _slaveManager;
        private readonly IClientCertificateManager _clientCertificateManager;
        /// <summary>
        /// Keyed by GusId; the head of each queue is the current session and the rest wait behind
        /// it until it is removed.
        /// </summary>
        private readonly ConcurrentDictionary<string, ConcurrentQueue<Session>> _sessions;
        private readonly object _queueLock = new object();

        public SessionManager(ISlaveManager slaveManager, IClientCertificateManager clientCertificateManager) {
            _slaveManager = slaveManager;
            _clientCertificateManager = clientCertificateManager;
            _sessions = new ConcurrentDictionary<string, ConcurrentQueue<Session>>();

            _slaveManager.EntityChanged += SlaveManagerOnEntityChanged;
        }

        /// <summary>
        /// Returns true only when the added session becomes the head of its queue; false means it
        /// was queued behind an existing one.
        /// </summary>
        public bool Add(Session session, bool authenticate = true) {
            // Deep clone preserves client certificate
            Session sessionToAdd = session.DeepClone();

            if (authenticate) {
                sessionToAdd.IsAuthenticated = Authenticate(sessionToAdd);
            }

            // GetSession returns a clone, so its authentication flag is a snapshot that can be
            // stale if another thread changes the queue.
            Session existingSession = GetSession(sessionToAdd.GusId);

            // A session is currently authenticated, so we enqueue the new one for later
            if (existingSession != null) {
                // An authenticated head is never displaced, so a new connection for the same
                // machine waits behind it.
                if (existingSession.IsAuthenticated) {
                    Enqueue(sessionToAdd);
                    return false;
                } else {
                    // We are attempting to add a non authenticated session while there's already one existing which is not authenticated.
                    // No need to add duplicates.
                    if (!sessionToAdd.IsAuthenticated) {
                        // An unauthenticated newcomer never replaces an unauthenticated head; only
                        // an authenticated newcomer takes over from it.
                        Enqueue(sessionToAdd);
                        return false;
                    }
                }
            }

            // Dequeue all existing sessions for that slave so that we can remove
            // the one with same connection id and re-add the remaining
            var sessionsToReadd = DequeueAllSessions(sessionToAdd.GusId);

            // Enqueue the session to be added
            Enqueue(sessionToAdd);

            // Only raise Gus connected event if the session is authenticated
            if (authenticate && sessionToAdd.IsAuthenticated) {
                // Called with authenticate false when Remove re-adds sessions, so sessions that
                // were already authenticated do not raise the event again.
                OnSessionAuthenticated(sessionToAdd);
            }

            // Re-add all sessions
            foreach (Session sessionToReadd in sessionsToReadd) {
                Enqueue(sessionToReadd);
            }

            return true;
        }

        /// <summary>
        /// Returns true only if a session with that connection id was found, compared
        /// case-insensitively; returns false when the machine has no sessions.
        /// </summary>
        public bool Remove(string gusId, string connectionId) {
            // First step: verify that a session exists
            Session existingSession = GetSession(gusId);

            // If no session existed, we don't need to do anything
            if (existingSession == null)
                return false;

            // Session existed, dequeue it
            List<Session> allSessions = DequeueAllSessions(gusId).ToList();

            // Find session to remove
            Session removed = allSessions.FirstOrDefault(x => x.ConnectionId.Equals(connectionId, StringComparison.InvariantCultureIgnoreCase));

            // Remove
            allSessions.RemoveAll(x => x.ConnectionId.Equals(connectionId, StringComparison.InvariantCultureIgnoreCase));

            // Add all sessions but the one with same connection id
            foreach (Session session in allSessions) {
                // Re-adding through Add keeps the head rules; an authenticated session that was
                // behind the removed head can move to the front.
                Add(session, false);
            }

            return removed != null;
        }

        /// <summary>
        /// Returns a clone of the head session for each machine; machines whose queue was emptied
        /// in the meantime are skipped.
        /// </summary>
        public IEnumerable<Session> GetSessions() {
            // Create a new list of sessions
            List<Session> sessions = new List<Session>();

            // Iterate through the dictionary of sessions
            foreach (string gusId in _sessions.Keys) {
                // Try to get the concurrent queue associated with the current slave id
                ConcurrentQueue<Session> concurrentQueue;

                // Verify that the concurrent queue exists
                Session session;
                if (_sessions.TryGetValue(gusId, out concurrentQueue) && concurrentQueue.TryPeek(out session)) {
                    // The concurrent queue exists, clone it and add it to the sessions list
                    sessions.Add(session.DeepClone());
                }
            }

            // Return the reformatted list of sessions
            return sessions;
        }

        /// <summary>
        /// Returns a clone of the head, or null if the machine has none, so callers cannot change
        /// the stored session.
        /// </summary>
        public Session GetSession(string gusId) {
            // First step: verify that the slave has some sessions
            Session foundSession = GetSessionOrDefault(gusId);

            // Return a copy of it with preserved client certificate
            return foundSession?.DeepClone();
        }

        /// <summary>
        /// Returns clones in their old queue order and removes the dictionary entry once the queue
        /// is empty.
        /// </summary>
        private IEnumerable<Session> DequeueAllSessions(string gusId) {
            // Create a list of sessions
            List<Session> sessions = new List<Session>();

            // First step: verify that the slave has some sessions
            ConcurrentQueue<Session> concurrentQueue;
            lock (_queueLock) {
                if (_sessions.TryGetValue(gusId, out concurrentQueue)) {
                    // The slave has sessions, use a variable to hold each session dequeued from the sessions list
                    Session item;
                    while (concurrentQueue.TryDequeue(out item)) {
                        // Clone the session
                        sessions.Add(item.DeepClone());
                    }

                    // Remove session from dictionary if it's empty
                    if (concurrentQueue.IsEmpty) {
                        _sessions.TryRemove(gusId, out _);
                    }
                }
            }

            // Return the reformatted sessions list
            return sessions;
        }

        /// <summary>
        /// The update runs on the stored head, not a copy, so changes persist; the event is raised
        /// only on a change from unauthenticated to authenticated.
        /// </summary>
        private void UpdateSession(string gusId, Action<Session> update) {
            // First step: find the session
            Session session = GetSessionOrDefault(gusId);

            // Secondary step: verify that the session exists
            if (session != null) {
                // Cache current authentication status
                bool wasAuthenticated = session.IsAuthenticated;

                // Update session with received action
                update.Invoke(session);

                // Only raise Gus connected event if the session is authenticated
                if (!wasAuthenticated && session.IsAuthenticated) {
                    OnSessionAuthenticated(session);
                }
            }
        }

        private void Enqueue(Session session) {
            // TryAdd does nothing if a queue already exists, so concurrent callers share a single
            // queue per machine.
            lock (_queueLock) {
                _sessions.TryAdd(session.GusId, new ConcurrentQueue<Session>());

                ConcurrentQueue<Session> concurrentQueue;
                if (_sessions.TryGetValue(session.GusId, out concurrentQueue)) {
                    concurrentQueue.Enqueue(session);
                }
            }
        }

        private bool Dequeue(string gusId) {
            ConcurrentQueue<Session> concurrentQueue;
            if (_sessions.TryGetValue(gusId, out concurrentQueue)) {
                Session item;
                bool result = concurrentQueue.TryDequeue(out item);

                if (concurrentQueue.IsEmpty) {
                    _sessions.TryRemove(gusId, out _);
                }

                return result;
            }

            return false;
        }

        /// <summary>
        /// A changed slave record re-runs authentication on that machine's current head session,
        /// which can raise SessionAuthenticated.
        /// </summary>
        private void SlaveManagerOnEntityChanged(object sender, Events.EntityChangedEventArgs<Slave> entityChangedEventArgs) {
            Slave slave = entityChangedEventArgs.Entity;

            // Verify that a slave was provided
            if (slave == null) {
                return;
            }

            UpdateSession(slave.Id, session => {
                session.IsAuthenticated = Authenticate(session);
            });
        }

        /// <summary>
        /// A session is authenticated when its client certificate is pinned and active, and the
        /// machine it claims to be is an approved slave enrolled with that same certificate.
        /// </summary>
        private bool Authenticate(Session session) {
            if (session?.ClientCertificate == null || string.IsNullOrWhiteSpace(session.GusId)) {
                return false;
            }

            string thumbprint = TelroTo.Common.Extensions.CertificateExtensions.GetCertificateThumbprintSha256(session.ClientCertificate);
            ClientPinnedCertificate pinnedCertificate = _clientCertificateManager.GetSingle(thumbprint);
            if (pinnedCertificate == null || !pinnedCertificate.Active) {
                return false;
            }

            Slave slave = _slaveManager.GetSingle(session.GusId);
            return slave != null
                   && slave.EnrollmentState == SlaveEnrollmentState.Approved
                   && string.Equals(slave.ThumbprintSha256, thumbprint, StringComparison.OrdinalIgnoreCase);
        }

        private Session GetSessionOrDefault(string gusId) {
            Session foundSession = null;
            ConcurrentQueue<Session> concurrentQueue;
            if (_sessions.TryGetValue(gusId, out concurrentQueue)) {
                concurrentQueue.TryPeek(out foundSession);
            }
            return foundSession;
        }

        private void OnSessionAuthenticated(Session session) {
            // The session is cloned before the handler runs so handlers cannot change the stored
            // session.
            Task.Run(() => SessionAuthenticated?.Invoke(this, new SessionAuthenticatedEventArgs(session.DeepClone())));
        }
    }
}
