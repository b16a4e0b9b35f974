/*
 * Event data carrying the authenticated Session, set once in the constructor and read-only after.
 */
using System;
using TelroTo.Business.Model.SignalR;

namespace TelroTo.Business.Events
{
    public class SessionAuthenticatedEventArgs : EventArgs
    {
        public Session Session { get; }

        public SessionAuthenticatedEventArgs(Session session)
        {
            Session = session;
        }
    }
}
