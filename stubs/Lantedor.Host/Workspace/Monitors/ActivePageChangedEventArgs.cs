// Stand-in for the host workspace's Lantedor.Workspace.Monitors.ActivePageChangedEventArgs (a monitor's shown page changed).
using System;

namespace Lantedor.Workspace.Monitors
{
    public class ActivePageChangedEventArgs : EventArgs
    {
        public ActivePageChangedEventArgs(Lantedor.Workspace.Pages.IPage oldPage, Lantedor.Workspace.Pages.IPage newPage)
        {
            OldPage = oldPage;
            NewPage = newPage;
        }

        public Lantedor.Workspace.Pages.IPage OldPage { get; }

        public Lantedor.Workspace.Pages.IPage NewPage { get; }
    }
}
