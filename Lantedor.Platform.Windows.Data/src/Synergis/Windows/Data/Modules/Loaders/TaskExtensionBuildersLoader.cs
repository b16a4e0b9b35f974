using System;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Workspace;
using Lantedor.Workspace.Tasks;
using System.Collections.Generic;

namespace Lantedor.Synergis.Windows.Data.Modules.Loaders
{
    /// <summary>
    /// This plugin loader loads all <see cref="ITaskExtensionBuilder"/> implementations.
    /// </summary>
    public sealed class TaskExtensionBuildersLoader : InstanceLoader<ITaskExtensionBuilder>
    {
        /// <summary>
        /// The priority of this loader (lower values are loaded first).
        /// </summary>
        public override int Priority
        {
            get
            {
                // Lowest priority shown, so task extensions are added before every other loader
                // here runs, including the task pages at 1400.
                return 100;
            }
        }

        /// <summary>
        /// The extensions added by each builder this loader has processed.
        /// </summary>
        private readonly IDictionary<ITaskExtensionBuilder, IList<ITaskExtension>> m_builderExtensions = new Dictionary<ITaskExtensionBuilder, IList<ITaskExtension>>();

        /// <summary>
        /// Constructor for the TaskExtensionBuildersLoader.
        /// </summary>
        /// <param name="workspace">Workspace instance.</param>
        public TaskExtensionBuildersLoader(IWorkspace workspace)
            : base(workspace)
        {
        }

        /// <summary>
        /// Loads a <see cref="ITaskExtension"/> in the Workspace <see cref="ITaskExtionsService"/>.
        /// </summary>
        /// <param name="instance">The <see cref="ITaskExtensionBuilder"/> instance containing the data of the <see cref="ITaskExtension"/> to load.</param>
        /// <returns><value>true</value> if the extension was loaded correctly, <value>false</value> otherwise.</returns>
        protected override bool Load(ITaskExtensionBuilder instance)
        {
            var restulst = false;
            if (Workspace != null)
            {
                // Build is called outside the try, so a builder that throws is not traced here.
                var taskExtensions = instance.Build();
                IList<ITaskExtension> builderExtensions;
                if (!m_builderExtensions.TryGetValue(instance, out builderExtensions))
                {
                    builderExtensions = new List<ITaskExtension>();
                    m_builderExtensions[instance] = builderExtensions;
                }
                foreach (var taskExtension in taskExtensions)
                {
                    try
                    {
                        Workspace.TaskExtensions.Add(taskExtension);
                        builderExtensions.Add(taskExtension);
                        // True as soon as one extension was added; failures of the others are
                        // traced and skipped.
                        restulst |= true;
                    }
                    catch (Exception e)
                    {
                        TraceLoadingError(taskExtension.GetType(), e);
                    }
                }
            }

            return restulst;
        }

        /// <summary>
        /// Unloads a <see cref="ITaskExtension"/> from the Workspace <see cref="ITaskExtionsService"/>.
        /// </summary>
        /// <param name="instance">The <see cref="ITaskExtensionBuilder"/> instance containing the data of the <see cref="ITaskExtension"/> to unload.</param>
        /// <returns><value>true</value> if the extension was unloaded correctly, <value>false</value> otherwise.</returns>
        protected override bool Unload(ITaskExtensionBuilder instance)
        {
            var restulst = false;
            if (Workspace != null)
            {
                // Removes only the extensions added by the given builder and forgets them.
                IList<ITaskExtension> builderExtensions;
                if (m_builderExtensions.TryGetValue(instance, out builderExtensions))
                {
                    foreach (var taskExtension in builderExtensions)
                    {
                        try
                        {
                            Workspace.TaskExtensions.Remove(taskExtension.Id);
                        }
                        catch (Exception e)
                        {
                            TraceUnloadingError(taskExtension.GetType(), e);
                        }
                    }

                    m_builderExtensions.Remove(instance);
                }

                // Reports true even when each removal failed and was only traced.
                restulst = true;
            }

            return restulst;
        }
    }
}
