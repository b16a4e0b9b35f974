// Stand-in for the host platform's notice that the datastore proxy logged off from its directory.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class LoggedOffEventArgs : System.EventArgs
    {
    }
}
