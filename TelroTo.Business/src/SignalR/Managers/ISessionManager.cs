/*
 * Declares session tracking with a SessionAuthenticated event. Add authenticates by default and
 * Remove takes a Gus id plus a connection id, and both return bool. Sessions are read one at a
 * time by Gus id or all together.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Events;
using TelroTo.Business.Model.SignalR;

namespace TelroTo.Business.SignalR.Managers
{
    public interface ISessionManager
    {
        event EventHandler<SessionAuthenticatedEventArgs> SessionAuthenticated;

        bool Add(Session session, bool authenticate = true);
        bool Remove(string gusId, string connectionId);
        Session GetSession(string gusId);
        IEnumerable<Session> GetSessions();
    }
}
