// Stand-in for the host workspace's module list: the modules it loads and the event once they all are.
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Modules
{
    public class ModuleCollection
    {
        private readonly List<ModuleBase> m_modules = new List<ModuleBase>();

        public bool IsLoaded { get; private set; }

        public event EventHandler Loaded;

        public IList<ModuleBase> Items => m_modules.AsReadOnly();

        public void Add(ModuleBase module)
        {
            m_modules.Add(module);
        }

        /// <summary>Loads every module in order, then raises Loaded.</summary>
        public void Load()
        {
            foreach (var module in m_modules)
            {
                module.Load();
            }
            IsLoaded = true;
            Loaded?.Invoke(this, EventArgs.Empty);
        }
    
        /// <summary>The modules, in the order they were added.</summary>
        public IEnumerator<ModuleBase> GetEnumerator() => m_modules.GetEnumerator();
    }
}
