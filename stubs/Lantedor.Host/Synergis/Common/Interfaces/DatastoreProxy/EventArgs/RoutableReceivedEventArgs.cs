// Stand-in for the host platform's notice that a routable (action, event, request) reached the proxy.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class RoutableReceivedEventArgs : System.EventArgs
    {
        public RoutableReceivedEventArgs(object routable) { Routable = routable; }

        public object Routable { get; }
    }
}
