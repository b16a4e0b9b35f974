// Stand-in for the host workspace's Lantedor.Workspace.Monitors.ActivePageChangedEventArgs (a monitor's shown page changed).
using System;

namespace Lantedor.Workspace.Monitors
{
    public class ActivePageChangedEventArgs : EventArgs
    {
        public ActivePageChangedEventArgs(object oldPage, object newPage)
        {
            OldPage = oldPage;
            NewPage = newPage;
        }

        public object OldPage { get; }

        public object NewPage { get; }
    }
}
