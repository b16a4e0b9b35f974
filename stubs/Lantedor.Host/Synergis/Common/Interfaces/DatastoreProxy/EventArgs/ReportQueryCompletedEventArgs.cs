// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.ReportQueryCompletedEventArgs (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs
{
    public class ReportQueryCompletedEventArgs : System.EventArgs
    {
    }
}
