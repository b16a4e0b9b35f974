// Stand-in for the host workspace's Lantedor.Workspace.Modules.ModuleBase: a plug-in module, its loaders and the discovery of its extension types.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Lantedor.Workspace.Interfaces.Modules;

namespace Lantedor.Workspace.Modules
{
    public abstract class ModuleBase : IDisposable, IModule
    {
        private readonly List<ILoader> m_loaders = new List<ILoader>();

        public IWorkspace Workspace { get; private set; }

        public virtual string Name => GetType().FullName;

        /// <summary>The loaders of this module; Load offers them the module's types in order of priority.</summary>
        public IList<ILoader> Loaders => m_loaders;

        public virtual void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            if (workspace == null)
            {
                return;
            }
            if (workspace.IsInitialized)
            {
                OnWorkspaceInitialized(new InitializedEventArgs());
            }
            else
            {
                workspace.Initialized += OnInitialized;
            }
        }

        /// <summary>Discovers the module's types for each loader and loads them.</summary>
        public virtual void Load()
        {
            foreach (var loader in m_loaders.OrderBy(l => l.Priority).ToList())
            {
                var types = Discover(loader.SupportedType);
                if (types.Count > 0)
                {
                    Load(loader, types);
                }
            }
        }

        /// <summary>Unloads every loader, highest priority first.</summary>
        public virtual void Unload()
        {
            foreach (var loader in m_loaders.OrderByDescending(l => l.Priority).ToList())
            {
                loader.Unload();
            }
        }

        protected virtual bool Load(ILoader loader, IList<Type> types)
        {
            return loader.Load(types);
        }

        protected virtual bool Unload(ILoader loader, IList<Type> types)
        {
            return loader.Unload(types);
        }

        /// <summary>The types of the module's own assembly that implement or derive from the given type.</summary>
        protected virtual IList<Type> Discover(Type interfaceType)
        {
            return Discover(GetType().Assembly, interfaceType);
        }

        /// <summary>The concrete types of an assembly that implement or derive from the given type.</summary>
        protected IList<Type> Discover(Assembly assembly, Type interfaceType)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            return types.Where(t => Matches(t, c => Is(c, interfaceType) && interfaceType.IsAssignableFrom(c))).ToList();
        }

        /// <summary>Whether a type can be created and matches; a type whose signatures name types that do not load here does not.</summary>
        internal static bool Matches(Type type, Func<Type, bool> match)
        {
            try
            {
                return !type.IsInterface && !type.IsAbstract && !type.ContainsGenericParameters && match(type);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        /// <summary>Whether a type derives from or implements the target, read from its base classes and interfaces: unlike
        /// IsAssignableFrom and IsClass, this does not set the type up, which under Mono leaves a type that fails it broken
        /// for the whole process.</summary>
        internal static bool Is(Type type, Type target)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                if (t == target)
                {
                    return true;
                }
            }
            return target.IsInterface && type.GetInterfaces().Contains(target);
        }

        protected virtual void OnWorkspaceInitialized(InitializedEventArgs e)
        {
        }

        private void OnInitialized(object sender, InitializedEventArgs e)
        {
            Workspace.Initialized -= OnInitialized;
            OnWorkspaceInitialized(e);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && Workspace != null)
            {
                Workspace.Initialized -= OnInitialized;
            }
        }
    }
}
