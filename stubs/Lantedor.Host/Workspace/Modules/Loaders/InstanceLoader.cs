// Stand-in for the host workspace's Lantedor.Workspace.Modules.Loaders.InstanceLoader<T>: creates one instance of each extension type and hands it to the service.
using System;
using System.Collections.Generic;

namespace Lantedor.Workspace.Modules.Loaders
{
    public abstract class InstanceLoader<T> : Loader
        where T : class
    {
        private readonly Dictionary<Type, T> m_instances = new Dictionary<Type, T>();

        protected InstanceLoader(IWorkspace workspace) : base(workspace)
        {
        }

        public override Type SupportedType => typeof(T);

        /// <summary>The instances this loader has loaded and not unloaded yet.</summary>
        public IList<T> Instances => new List<T>(m_instances.Values);

        public override bool Load(IList<Type> typesToLoad)
        {
            var result = false;
            foreach (var type in typesToLoad)
            {
                if (m_instances.ContainsKey(type))
                {
                    continue;
                }
                try
                {
                    var instance = Create(type);
                    if (instance != null && Load(instance))
                    {
                        m_instances.Add(type, instance);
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
            return Unload(new List<Type>(m_instances.Keys));
        }

        public override bool Unload(IList<Type> typesToUnload)
        {
            var result = false;
            foreach (var type in typesToUnload)
            {
                if (!m_instances.TryGetValue(type, out var instance))
                {
                    continue;
                }
                try
                {
                    if (Unload(instance))
                    {
                        m_instances.Remove(type);
                        (instance as IDisposable)?.Dispose();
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

        /// <summary>Creates the extension through its public parameterless constructor.</summary>
        protected virtual T Create(Type type)
        {
            return Activator.CreateInstance(type) as T;
        }

        protected abstract bool Load(T instance);

        protected abstract bool Unload(T instance);
    }
}
