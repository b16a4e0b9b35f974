// Stand-in for the host workspace's Lantedor.Workspace.Modules.Loaders.TypeLoader<T>: hands each extension type to the service.
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Modules.Loaders
{
    public abstract class TypeLoader<T> : Loader
        where T : class
    {
        private readonly List<Type> m_loadedTypes = new List<Type>();

        protected TypeLoader(IWorkspace workspace) : base(workspace)
        {
        }

        public override Type SupportedType => typeof(T);

        /// <summary>The types this loader has loaded and not unloaded yet.</summary>
        public IList<Type> LoadedTypes => m_loadedTypes.AsReadOnly();

        public override bool Load(IList<Type> typesToLoad)
        {
            var result = false;
            foreach (var type in typesToLoad)
            {
                try
                {
                    if (Load(type))
                    {
                        if (!m_loadedTypes.Contains(type))
                        {
                            m_loadedTypes.Add(type);
                        }
                        result = true;
                    }
                }
                catch (Exception e)
                {
                    TraceLoadingError(type, e);
                }
            }
            return result;
        }

        public override bool Unload()
        {
            return Unload(new List<Type>(m_loadedTypes));
        }

        public override bool Unload(IList<Type> typesToUnload)
        {
            var result = false;
            foreach (var type in typesToUnload)
            {
                try
                {
                    if (Unload(type))
                    {
                        m_loadedTypes.Remove(type);
                        result = true;
                    }
                }
                catch (Exception e)
                {
                    TraceUnloadingError(type, e);
                }
            }
            return result;
        }

        protected abstract bool Load(Type type);

        protected abstract bool Unload(Type type);
    }
}
