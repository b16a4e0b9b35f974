// Stand-in for the host workspace's AreaWidgetService: it keeps what the modules register.
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.Area;

namespace Lantedor.Workspace.Services
{
    public class AreaWidgetService : IAreaWidgetService
    {
        private readonly List<IAreaWidgetExtension> m_extensions = new List<IAreaWidgetExtension>();

        /// <summary>The workspace the service was last initialized with.</summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>What the modules registered and did not unregister yet.</summary>
        public IList<IAreaWidgetExtension> Extensions => m_extensions.AsReadOnly();

        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
        }

        public void RegisterAreaWidgetExtension(IAreaWidgetExtension extension)
        {
            if (!m_extensions.Contains(extension))
            {
                m_extensions.Add(extension);
            }
        }

        public void UnregisterAreaWidgetExtension(IAreaWidgetExtension extension)
        {
            m_extensions.Remove(extension);
        }
    }
}
