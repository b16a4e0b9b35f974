// Stand-in for the host platform's notice that a routable (action, event, request) reached the proxy.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class RoutableReceivedEventArgs : System.EventArgs
    {
        public RoutableReceivedEventArgs(Lantedor.Synergis.Routables.Routable routable) { Routable = routable; }

        public Lantedor.Synergis.Routables.Routable Routable { get; }
    }
}
