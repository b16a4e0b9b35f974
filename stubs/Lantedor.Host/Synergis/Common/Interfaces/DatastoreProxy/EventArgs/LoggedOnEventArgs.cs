// Stand-in for the host platform's LoggedOnEventArgs (the proxy logged on).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class LoggedOnEventArgs : System.EventArgs
    {
    }
}
