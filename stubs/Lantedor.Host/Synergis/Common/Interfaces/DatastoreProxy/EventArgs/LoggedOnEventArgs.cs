// Stand-in for the host platform's notice that the datastore proxy logged on to its directory.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class LoggedOnEventArgs : System.EventArgs
    {
    }
}
