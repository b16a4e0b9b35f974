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
    }
}
