/*
 * Turns plugin task page types into task descriptors and filters them by feature availability,
 * feature flags, remote configuration, application type and proxy compatibility mode. Descriptors
 * that pass are registered with TaskProvider and, when visible, added to the workspace as task
 * extensions. Descriptors and extensions are recorded per type in two dictionaries. The
 * parameterless Unload builds its list of types from these dictionaries and passes it to the list
 * overload, which unregisters, disposes and forgets whatever is recorded for each type.
 */
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.FeatureManagement;
using Lantedor.Platform.Windows.Data.Tasks;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Workspace;
using Lantedor.Workspace.Tasks;
using Lantedor.Sentinel.Common.Interfaces.Pages;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// This plugin loader loads all implementations of IUserTaskPage objects.
    /// </summary>
    /// <remarks>
    /// Plugins are indicated to the loader with an appropriate <see cref="UserTaskAttribute"/>.
    /// </remarks>
    /// <example>
    /// Example of a plugin that the <see cref="TasksLoader"/> can dynamically load.
    /// <code><![CDATA[
    /// [UserTask]
    /// public class Common.Properties_Page_Task : UserTaskBase
    /// {
    /// }
    /// ]]>
    /// </code>
    /// </example>
    public class TasksLoader : Loader
    {
        /// <summary>
        /// The priority of this loader (lower values are loaded first).
        /// </summary>
        public override int Priority
        {
            get
            {
                return 1400;
            }
        }

        /// <summary>
        /// The type supported by this loader.
        /// </summary>
        public override Type SupportedType
        {
            get
            {
                return typeof(IUserTaskPage);
            }
        }

        private readonly IDictionary<Type, ITaskDescriptor> m_taskDescriptors = new Dictionary<Type, ITaskDescriptor>();
        private readonly IDictionary<Type, ITaskExtension> m_taskExtensions = new Dictionary<Type, ITaskExtension>();

        /// <summary>
        /// Constructor for the TasksLoader.
        /// </summary>
        /// <param name="workspace">Workspace instance.</param>
        public TasksLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <summary>
        /// Loads task pages.
        /// </summary>
        /// <param name="typesToLoad">The list of types to load.</param>
        /// <returns><value>true</value> if at least 1 element has been loaded, otherwise <value>false</value>.</returns>
        public override bool Load(IList<Type> typesToLoad)
        {
            var hasChanged = false;

            foreach (var type in typesToLoad)
            {
                try
                {
                    // Pages implementing IExecutableTaskPage get an ExecutableTaskDescriptor, and
                    // every other type gets a plain TaskDescriptor. The descriptor is initialized
                    // before any of its properties are read.
                    var descriptor = typeof(IExecutableTaskPage).IsAssignableFrom(type) ?
                        new ExecutableTaskDescriptor(type) : new TaskDescriptor(type);

                    descriptor.Initialize();

                    var isAvailable = true;
                    // Every feature attribute must be available. For example, with two attributes
                    // whose first is unavailable, the loop stops at the first one, the flag loop
                    // below is skipped, and the task is not registered.
                    foreach (var availabilityAttribute in descriptor.FeatureAttributes)
                    {
                        if (!FeatureAvailabilityManager.Instance.IsAvailable(availabilityAttribute.Features))
                        {
                            isAvailable = false;
                            break;
                        }
                    }

                    if (isAvailable)
                    {
                        // Runs only when all features passed, and any disabled associated feature
                        // flag rejects the task.
                        foreach (var withFeaturePermissionAttribute in descriptor.AssociatedFeatureFlagAttributes)
                        {
                            if (!FeatureAvailabilityManager.Instance.IsFeatureFlagEnabled(withFeaturePermissionAttribute))
                            {
                                isAvailable = false;
                                break;
                            }
                        }
                    }

                    // When IsRemoteConfig is true, only descriptors marked RemotelyAvailable pass;
                    // otherwise the remote flag is ignored.
                    if (isAvailable && (!IsRemoteConfig || descriptor.RemotelyAvailable))
                    {
                        // Registration with TaskProvider happens before, and whatever the outcome
                        // of, the application and compatibility checks below.
                        TaskProvider.RegisterTask(descriptor);
                        // This reduces to: a proxy exists, and either it is not in backward
                        // compatibility mode or the descriptor is BackwardCompatible. With no
                        // proxy the result is false, so the task is neither tracked nor shown.
                        var backwardCompatibilityModeCheck = Workspace.Proxy != null && (!Workspace.Proxy.IsInBackwardCompatibilityMode ||
                            (Workspace.Proxy.IsInBackwardCompatibilityMode && descriptor.BackwardCompatible));

                        if (descriptor.SupportedApplications.Contains(Workspace.ApplicationType) && backwardCompatibilityModeCheck)
                        {
                            // Add throws ArgumentException when the type was already loaded. The
                            // catch then traces it, after the TaskProvider registration has
                            // already happened.
                            m_taskDescriptors.Add(type, descriptor);
                            if (descriptor.IsVisible)
                            {
                                // Only visible descriptors get a UserTaskExtension, so after Load
                                // the keys of m_taskExtensions are a subset of the keys of
                                // m_taskDescriptors.
                                var extension = new UserTaskExtension(descriptor);
                                Workspace.TaskExtensions.Add(extension);
                                m_taskExtensions.Add(type, extension);
                            }
                        }
                    }
                    // Set for every type that got through without an exception, even one that was
                    // filtered out and not registered.
                    hasChanged = true;
                }
                catch (Exception e)
                {
                    TraceLoadingError(type, e);
                }
            }


            return hasChanged;
        }

        /// <summary>
        /// Unloads all task pages.
        /// </summary>
        /// <returns><value>true</value> if at least 1 element has been unloaded, otherwise <value>false</value>.</returns>
        public override bool Unload()
        {
            // Takes the union of keys from both dictionaries, so an extension whose descriptor
            // entry is already gone is still removed.
            var typesToUnload = new List<Type>();
            foreach (var taskDescriptor in m_taskDescriptors)
            {
                typesToUnload.Add(taskDescriptor.Key);
            }
            foreach (var action in m_taskExtensions)
            {
                if (!typesToUnload.Contains(action.Key))
                {
                    typesToUnload.Add(action.Key);
                }
            }

            return Unload(typesToUnload);
        }

        /// <summary>
        /// Unloads task pages.
        /// </summary>
        /// <param name="typesToUnload">The list of types to unload.</param>
        /// <returns><value>true</value> if at least 1 element has been unloaded, otherwise <value>false</value>.</returns>
        public override bool Unload(IList<Type> typesToUnload)
        {
            var hasChanged = false;

            foreach (var type in typesToUnload)
            {
                // Types with no recorded entry are skipped. The descriptor and the extension are
                // handled in separate try blocks, so a failure in one does not stop the other.
                if (m_taskDescriptors.TryGetValue(type, out var descriptor))
                {
                    try
                    {
                        // If UnregisterTask throws, the entry stays recorded and the descriptor is
                        // not disposed.
                        TaskProvider.UnregisterTask(descriptor);
                        m_taskDescriptors.Remove(type);

                        (descriptor as IDisposable)?.Dispose();

                        hasChanged = true;
                    }
                    catch (Exception e)
                    {
                        TraceUnloadingError(type, e);
                    }
                }

                if (m_taskExtensions.TryGetValue(type, out var taskExtension))
                {
                    try
                    {
                        // The extension is removed from the child collection named by its
                        // Category. It falls back to the root Workspace.TaskExtensions when the
                        // category is Guid.Empty or GetChild returns null.
                        ITaskExtension extensionService = null;
                        if (taskExtension.Category != Guid.Empty)
                        {
                            extensionService = Workspace.TaskExtensions.GetChild(taskExtension.Category);
                        }

                        //Can be null if category no longer exists
                        if (extensionService == null)
                        {
                            extensionService = Workspace.TaskExtensions;
                        }
                        // Only a null root leaves the extension recorded and undisposed, and
                        // hasChanged is still set in that case.
                        if (extensionService != null)
                        {
                            extensionService.Remove(taskExtension.Id);
                            m_taskExtensions.Remove(type);

                            taskExtension.Dispose();
                        }

                        hasChanged = true;
                    }
                    catch (Exception e)
                    {
                        TraceUnloadingError(type, e);
                    }
                }
            }

            return hasChanged;
        }
    }
}
