/*
 * Contract for tracking SignalR sessions per GusId: adding and removing them by connection,
 * reading them, and raising an event when a session becomes authenticated.
 */
namespace TelroTo.Business.SignalR.Managers {
    using System;
    using System.Collections.Generic;
    using Events;
    using Model.SignalR;

    public interface ISessionManager {
        event EventHandler<SessionAuthenticatedEventArgs> SessionAuthenticated;

        bool Add(Session session, bool authenticate = true);
        bool Remove(string gusId, string connectionId);
        IEnumerable<Session> GetSessions();
        Session GetSession(string gusId);
    }
}
