// Stand-in for the host platform's notice that the user is about to log off; a handler may cancel it.
namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class LoggingOffEventArgs : System.ComponentModel.CancelEventArgs
    {
    }
}
