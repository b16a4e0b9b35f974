/*
 * Creates, registers and tracks shared components found among plugin types, and later unregisters
 * and disposes them. Types whose attribute has the View scope get one instance per monitor, built
 * with that monitor as the constructor argument and recorded per monitor. Every other scope gets a
 * single parameterless instance, registered with the workspace and recorded by type. Each instance
 * is initialized with the workspace before it is registered. The two private dictionaries are the
 * only record of what was loaded, so both Unload overloads can only reach instances recorded
 * there.
 */
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.SharedComponents;
using Lantedor.Workspace;
using Lantedor.Workspace.Monitors;
using Lantedor.Workspace.SharedComponents;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// This plugin loader loads all IWorkspaceSharedComponents and IViewSharedComponents.
    /// </summary>
    /// <example>
    /// Example of a plugin that this loader can dynamically load.
    /// <code><![CDATA[
    /// [Workspace(Role.Administrator)]
    ///     [SharedComponent(SharedComponentScope.Workspace)]
    ///     public class WorkspaceSharedComponent: ISharedComponent
    ///     {
    ///         
    ///     }
    /// ]]>
    /// </code>
    /// </example>
    public sealed class SharedComponentsLoader : Loader
    {
        /// <summary>
        /// The priority of this loader (lower values are loaded first).
        /// </summary>
        public override int Priority
        {
            get
            {
                return 1200;
            }
        }

        /// <summary>
        /// The type supported by this loader.
        /// </summary>
        public override Type SupportedType
        {
            get
            {
                return typeof(ISharedComponent);
            }
        }

        //over monitor
        private readonly IDictionary<IMonitor, Dictionary<Type, ISharedComponent>> m_monitorSharedComponents =
            new Dictionary<IMonitor, Dictionary<Type, ISharedComponent>>();

        //over workspace
        private readonly IDictionary<Type, ISharedComponent> m_sharedComponents =
            new Dictionary<Type, ISharedComponent>();

        /// <summary>
        /// Constructor for SharedComponentsLoader.
        /// </summary>
        /// <param name="workspace">Workspace instance.</param>
        public SharedComponentsLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <summary>
        /// Dynamically loads all WorkspaceSharedComponents.
        /// </summary>
        /// <param name="typesToLoad">Types to load.</param>
        /// <returns>True if Shared Components have been loaded, false if not</returns>
        public override bool Load(IList<Type> typesToLoad)
        {
            var hasChanged = false;

            foreach (var type in typesToLoad)
            {
                // Types without a SharedComponentAttribute are skipped and do not affect the
                // result.
                if (type.TryGetFirstAttribute<SharedComponentAttribute>(out var sharedComponentAttribute))
                {
                    // The try wraps each type separately, so a failing type is traced and the rest
                    // of the list still loads. A View type that fails partway leaves the instances
                    // already registered on earlier monitors in place.
                    try
                    {
                        // Any scope other than View, including Workspace, takes the workspace
                        // path.
                        if (sharedComponentAttribute.Scope == SharedComponentScope.View)
                            LoadingViewSharedComponent(type);
                        else
                            LoadingWorkspaceSharedComponent(type);

                        // Set even when the created object was not an ISharedComponent and nothing
                        // was registered.
                        hasChanged = true;
                    }
                    catch (Exception e)
                    {
                        TraceLoadingError(type, e);
                    }
                }
            }

            return hasChanged;
        }

        /// <summary>
        /// Dynamically unloads all previously loaded WorkspaceSharedComponents.
        /// </summary>
        /// <returns>True if Shared Components have been unloaded, false if not</returns>
        public override bool Unload()
        {
            var hasChanged = false;
            var sharedComponentTypes = new List<Type>();
            // Keys are copied first because UnloadingWorkspaceSharedComponent removes entries from
            // m_sharedComponents, and changing a Dictionary while enumerating it throws
            // InvalidOperationException.
            foreach (var sharedComponent in m_sharedComponents)
            {
                sharedComponentTypes.Add(sharedComponent.Key);
            }

            foreach (var sharedComponentType in sharedComponentTypes)
            {
                UnloadingWorkspaceSharedComponent(sharedComponentType);
                // Counted as a change even when the helper caught and traced an error.
                hasChanged = true;
            }

            // The list is reused for the view pass. A type present on several monitors is
            // collected once, since one helper call removes it from every monitor.
            sharedComponentTypes.Clear();
            foreach (var sharedComponents in m_monitorSharedComponents)
            {
                foreach (var sharedComponent in sharedComponents.Value)
                {
                    if (!sharedComponentTypes.Contains(sharedComponent.Key))
                    {
                        sharedComponentTypes.Add(sharedComponent.Key);
                    }
                }
            }

            foreach (var sharedComponentType in sharedComponentTypes)
            {
                UnloadingViewSharedComponent(sharedComponentType);
                hasChanged = true;
            }

            return hasChanged;
        }

        /// <summary>
        /// Does partial unloading based on a list of types
        /// </summary>
        /// <param name="typesToUnload">A list of types</param>
        /// <returns>True if unloaded successfully, false if no item is unloaded</returns>
        public override bool Unload(IList<Type> typesToUnload)
        {
            var hasChanged = false;

            foreach (var type in typesToUnload)
            {
                // Only the attribute chooses the path here, so a type that was never loaded still
                // counts as a change even though the helpers find nothing to remove.
                if (type.TryGetFirstAttribute<SharedComponentAttribute>(out var sharedComponentAttribute))
                {
                    if (sharedComponentAttribute.Scope == SharedComponentScope.View)
                        UnloadingViewSharedComponent(type);
                    else
                        UnloadingWorkspaceSharedComponent(type);

                    hasChanged = true;
                }
            }

            return hasChanged;
        }

        /// <summary>
        /// Activator needs a constructor on the type that accepts the monitor. Without one it
        /// throws, and the exception reaches the catch in Load.
        /// </summary>
        private void LoadingViewSharedComponent(Type type)
        {
            foreach (var monitor in Workspace.Monitors)
            {
                var monitorSharedComponent = Activator.CreateInstance(type, monitor) as ISharedComponent;
                // A type that is not an ISharedComponent yields null and is skipped for that
                // monitor. One that is an ISharedComponent but not an IWorkspaceExtension makes
                // the following cast throw InvalidCastException.
                if (monitorSharedComponent != null)
                {
                    ((IWorkspaceExtension)monitorSharedComponent).Initialize(Workspace);
                    monitor.SharedComponents.Register(monitorSharedComponent);
                    // The per-monitor dictionary is created on first use. The inner Add throws
                    // ArgumentException if the type is already recorded for that monitor.
                    if (!m_monitorSharedComponents.ContainsKey(monitor))
                    {
                        m_monitorSharedComponents.Add(monitor, new Dictionary<Type, ISharedComponent>());
                    }

                    m_monitorSharedComponents[monitor].Add(type, monitorSharedComponent);
                }
            }
        }

        /// <summary>
        /// Activator needs a public parameterless constructor here and throws
        /// MissingMethodException otherwise.
        /// </summary>
        private void LoadingWorkspaceSharedComponent(Type type)
        {
            var workspaceSharedComponent = Activator.CreateInstance(type) as ISharedComponent;
            if (workspaceSharedComponent != null)
            {
                ((IWorkspaceExtension)workspaceSharedComponent).Initialize(Workspace);
                Workspace.SharedComponents.Register(workspaceSharedComponent);
                // Add throws ArgumentException if the type was already loaded, and Load traces
                // that exception.
                m_sharedComponents.Add(type, workspaceSharedComponent);
            }
        }

        private void UnloadingViewSharedComponent(Type type)
        {
            // Emptied monitors are collected and removed after the loop, because removing from
            // m_monitorSharedComponents while enumerating it would throw. Removing from the inner
            // dictionary inside the loop is allowed, since only the outer one is being enumerated.
            var monitorsToRemove = new List<IMonitor>();
            foreach (var monitorSharedComponents in m_monitorSharedComponents)
            {
                if (monitorSharedComponents.Value.TryGetValue(type, out var value))
                {
                    try
                    {
                        // If the monitor lookup or Unregister throws, the instance stays recorded
                        // and is not disposed.
                        Workspace.Monitors[monitorSharedComponents.Key.UniqueId].SharedComponents.Unregister(value);
                        value.Dispose();
                        monitorSharedComponents.Value.Remove(type);
                        // A monitor left with no components loses its entry, so later unload
                        // passes skip it.
                        if (monitorSharedComponents.Value.Count == 0)
                        {
                            monitorsToRemove.Add(monitorSharedComponents.Key);
                        }
                    }
                    catch (Exception e)
                    {
                        TraceUnloadingError(type, e);
                    }
                }
            }
            
            foreach (var monitorToRemove in monitorsToRemove)
            {
                if (m_monitorSharedComponents.ContainsKey(monitorToRemove))
                {
                    m_monitorSharedComponents.Remove(monitorToRemove);
                }
            }
        }

        private void UnloadingWorkspaceSharedComponent(Type type)
        {
            // Types that were never loaded here are ignored.
            if (m_sharedComponents.TryGetValue(type, out var value))
            {
                try
                {
                    // Unregister and Remove come before Dispose, so an exception from Dispose is
                    // traced but leaves no stale record. An exception from Unregister keeps the
                    // entry.
                    Workspace.SharedComponents.Unregister(value);
                    m_sharedComponents.Remove(type);
                    value.Dispose();
                }
                catch (Exception e)
                {
                    TraceUnloadingError(type, e);
                }
            }
        }
    }
}
