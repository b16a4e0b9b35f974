// Stand-in for the host workspace's context of its command manager (whether commands act on the local window only).
using System;

namespace Lantedor.Workspace.Commands
{
    public class CommandContext
    {
        private bool m_isLocal;

        /// <summary>Whether commands act on the window that has the focus only; a change raises IsLocalChanged.</summary>
        public bool IsLocal
        {
            get => m_isLocal;
            set
            {
                if (m_isLocal == value) return;
                m_isLocal = value;
                IsLocalChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler IsLocalChanged;
    
        public CommandContext()
        {
        }

        /// <summary>A context for the commands run on that monitor.</summary>
        public CommandContext(Lantedor.Workspace.Monitors.IMonitor monitor)
        {
            Monitor = monitor;
        }

        /// <summary>The monitor the commands run on (null: the active one).</summary>
        public Lantedor.Workspace.Monitors.IMonitor Monitor { get; }

        /// <summary>The page the commands act on (null: the active page).</summary>
        public Lantedor.Workspace.Pages.IPage TargetPage { get; set; }

        /// <summary>Raised when the context was updated (the commands are to be evaluated again).</summary>
        public event EventHandler Updated;

        /// <summary>Makes the commands be evaluated again for the context as it is now.</summary>
        public void UpdateContext() => Updated?.Invoke(this, EventArgs.Empty);
    }
}
