// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.DatastoreProxy.ITodoRemoveFromProxy (proxy events not yet moved to their manager).
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy
{
    public interface ITodoRemoveFromProxy
    {
        event EventHandler<LoggedOnEventArgs> LoggedOn;

        event EventHandler<LoggedOffEventArgs> LoggedOff;
    }
}
