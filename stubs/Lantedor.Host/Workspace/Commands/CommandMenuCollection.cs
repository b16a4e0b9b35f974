// Stand-in for the host workspace's command menus (named menus holding command ids).
using System.Collections.Generic;

namespace Lantedor.Workspace.Commands
{
    public class CommandMenuCollection
    {
        private readonly Dictionary<string, ICommandMenu> m_menus = new Dictionary<string, ICommandMenu>();

        /// <summary>Adds an empty menu of that name (a name already there is kept as it is).</summary>
        public void Add(string name)
        {
            if (!m_menus.ContainsKey(name))
            {
                m_menus.Add(name, new CommandMenu(name));
            }
        }

        /// <summary>The menu of that name (null when none is).</summary>
        public ICommandMenu this[string name] => m_menus.TryGetValue(name, out ICommandMenu menu) ? menu : null;
    }
}
