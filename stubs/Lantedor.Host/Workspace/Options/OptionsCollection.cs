// Stand-in for the host workspace's options: the options pages registered, by name.
using System.Collections.Generic;

namespace Lantedor.Workspace.Options
{
    public class OptionsCollection
    {
        private readonly Dictionary<string, IOptionsExtension> m_pages = new Dictionary<string, IOptionsExtension>();

        /// <summary>The page of that name, or null when none is registered.</summary>
        public IOptionsExtension this[string name]
        {
            get { lock (m_pages) return m_pages.TryGetValue(name, out var page) ? page : null; }
        }

        public void Register(string name, IOptionsExtension page)
        {
            lock (m_pages) m_pages[name] = page;
        }
    }
}
