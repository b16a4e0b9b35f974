namespace Lantedor.Synergis.Windows.Data.Tasks
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Epsilon.Common.Interfaces.Tasks;

    using Lantedor.Extensions;
    using Lantedor.Platform.Windows.Data.Tasks;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces;
    using Lantedor.Synergis.Common.Interfaces.Pages;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.Synergis.Common.Interfaces.Tasks;
    using Lantedor.Synergis.Windows.Data.FeatureManager;
    using Lantedor.Synergis.Windows.Data.Pages;
    using Lantedor.Workspace;
    using Lantedor.Workspace.Pages;

    /// <summary>
    /// User-defined designer task extension.
    /// </summary>
    public class UserTaskExtension : TaskExtension
    {
        #region Fields

        /// <summary>
        /// Captured once at construction and read on every CanExecute, SubTaskExtensions and
        /// SupportedCustomItemNames call, so the descriptor must outlive this extension.
        /// </summary>
        private readonly ITaskDescriptor m_descriptor;

        #endregion

        #region Overridden properties

        /// <summary>
        /// Returns a value indicating whether the task can be executed or not.
        /// </summary>
        public override bool CanExecute => Workspace?.IsInitialized == true
            && (!Workspace.IsConnected || !(((IApplicationAware)Workspace).ApplicationType == ApplicationType.Command && !Workspace.Privileges.HasPrivilege(Privilege.ChangeWorkspace)))
            && !(m_descriptor.ConfigurationPageAttribute?.SubTasks.Count > 0 && SubTaskExtensions.Count == 0)
            && Workspace.Services.Get<IPageService>()?.CanExecuteTask(Id) == true;

        /// <summary>
        /// Default task name.
        /// </summary>
        public override string DefaultTaskName => null;

        /// <summary>
        /// Returns a value indicating whether the task is valid or not.
        /// </summary>
        public override bool IsValid => CanExecute && IsVisible;

        /// <summary>
        /// Gets the sub task extensions list. If null sub tasks are not supported.
        /// </summary>
        public override IList<SubTaskExtension> SubTaskExtensions
        {
            // Rebuilt on every read, so privileges, features and deletions are re-evaluated each
            // time; CanExecute reads it too, so callers pay this cost per check.
            get
            {
                List<SubTaskExtension> subTasksExtensions = new List<SubTaskExtension>();
                if (m_descriptor.ConfigurationPageAttribute != null)
                {
                    // Only the deleted set is used here; moved tasks are discarded, and deleted
                    // sub-tasks are filtered out further down in IsSubTaskAvailable.
                    MovedTasksHelper.ExtractMovedAttributes(Workspace, m_descriptor.MovedPageAttributes, out var _, out var deletedTasks);

                    foreach (object subTask in m_descriptor.ConfigurationPageAttribute.GetAvailableSubTasks(Proxy))
                    {
                        // A sub-task starts disabled, so any value that is not an enum is never
                        // added.
                        var enable = false;

                        if (subTask is Enum e)
                        {
                            // Evaluate if the sub task meets the validation rules
                            enable = IsSubTaskAvailable(e, deletedTasks);

                            // Check if the user has the required sufficient privileges for the sub task
                            if (enable && Proxy != null)
                            {
                                // An entity-type sub-task needs only View access on that exact
                                // type; the attribute path below is skipped for it.
                                if (subTask is EntityType entityType)
                                {
                                    enable = Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.View, entityType);
                                }
                                else
                                {
                                    // Null entries are dropped so the merge only sees real
                                    // attributes; a sub-task with no such attribute stays enabled.
                                    SubTaskEntitiesAttribute[] entityAttributes = e.GetFieldAttributes<SubTaskEntitiesAttribute>()?.Where(attribute => attribute != null)
                                        .ToArray();
                                    // Partition is excluded before the check, so View on
                                    // partitions alone never enables the sub-task; one sufficient
                                    // type among the rest is enough. Example: merged {Partition,
                                    // Camera} with View only on Partition disables it.
                                    if (entityAttributes != null
                                        && entityAttributes.Any()
                                        && !SubTaskEntitiesAttribute.MergeSubTaskEntitiesAttribute(entityAttributes).Except(EntityType.Partition.ObjectToList()).Any(entityType => Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.View, entityType)))
                                    {
                                        enable = false;
                                    }
                                }
                            }
                        }

                        if (enable)
                        {
                            subTasksExtensions.Add(new SubTaskExtension(subTask));
                        }
                    }
                }

                // Empty when the descriptor has no configuration page attribute, which CanExecute
                // does not treat as a missing sub-task case.
                return subTasksExtensions;
            }
        }
        /// <summary>
        /// Checks run in order: admin-only, then features, then deletion; deletion is checked
        /// regardless and can only turn availability off.
        /// </summary>
        private bool IsSubTaskAvailable(Enum e, IList<MovedPageAttribute> deletedTasks)
        {
            // Validate if the sub task is available for standard users
            var available = true;
            // With no proxy the admin restriction is not applied at all; only the first attribute
            // found is tested.
            if (Proxy != null && !Proxy.IsAdministrator
                && e.GetFieldAttributes<AccessReservedToAdminAttribute>() is { Length: > 0 } accessReservedToAdminAttributes
                && accessReservedToAdminAttributes[0] is not null)
            {
                available = false;
            }

            // Validate if the sub task is available based on the Features used for task
            if (available && e.GetFieldAttributes<FeatureAvailabilityAttribute>() is { } featureAvailabilityAttributes)
            {
                // Every feature attribute must be available; the first unavailable one ends the
                // loop.
                foreach (var featureAvailabilityAttribute in featureAvailabilityAttributes)
                {
                    if (!FeatureAvailabilityManager.Instance.IsAvailable(featureAvailabilityAttribute.Features))
                    {
                        available = false;
                        break;
                    }
                }
            }

            // Evaluated even when already unavailable, so it must tolerate any enum value.
            var isDeleted = MovedTasksHelper.IsDeleted(e, deletedTasks);
            if (isDeleted)
            {
                available = false;
            }

            return available;
        }

        /// <summary>
        /// Gets the names of the entities and roles items supported by this page.
        /// </summary>
        public override IList<string> SupportedCustomItemNames
        {
            // Custom items without an enumeration attribute are skipped rather than given a
            // fallback name.
            get
            {
                List<string> supportedCustomItems = new List<string>();
                if (m_descriptor.ConfigurationPageAttribute != null)
                {
                    foreach (TaskCustomItem customItem in m_descriptor.ConfigurationPageAttribute.SupportedCustomItems)
                    {
                        if (customItem.GetEnumerationAttribute() is { } customItemAttribute)
                        {
                            // Names are localized at read time, so they follow the current
                            // language.
                            supportedCustomItems.Add(TLanguage.GetString(customItemAttribute.ResourceId));
                        }
                    }
                }

                return supportedCustomItems;
            }
        }

        /// <summary>
        /// Returns all the task type supported by this extension.
        /// </summary>
        /// <returns>All the task type supported by this extension.</returns>
        public override List<Guid> TaskTypes => new List<Guid> { Id };

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="UserTaskExtension"/> class.
        /// </summary>
        /// <param name="descriptor">The task descriptor</param>
        public UserTaskExtension(ITaskDescriptor descriptor)
        {
            // No null check: a null descriptor throws on the next line, and the descriptor is
            // required by every overridden member.
            m_descriptor = descriptor;

            Id = descriptor.Identifier;
            Category = descriptor.Category;
            Priority = descriptor.Order;
            Name = descriptor.Name;
            Description = descriptor.Description;
            Icon = descriptor.Thumbnail;
            Technology = descriptor.Technology;
            SupportedEntityNames = descriptor.SupportedEntityNames;
            SupportedRoleNames = descriptor.SupportedRoleNames;
        }
        #endregion

        #region Overridden methods

        /// <summary>
        /// Called when this task is to be executed.
        /// </summary>
        /// <param name="name">Name of the task.</param>
        /// <returns>True if the task has been successfully executed; false otherwise.</returns>
        public override bool Execute(string name)
        {
            // Workspace is dereferenced without a null check here, unlike CanExecute.
            if (!Workspace.IsInitialized)
            {
                return false;
            }

            IPageService pageService = Workspace.Services.Get<IPageService>();
            if (pageService != null)
            {
                // Guid.Empty is passed as the second argument, so this always asks for a new page
                // rather than one tied to a saved task; success means only that a page object came
                // back.
                IPage page = pageService.CreateTask(Id, Guid.Empty, name);
                return page != null;
            }

            return false;
        }

        /// <summary>
        /// Called when this task is to be executed.
        /// </summary>
        /// <param name="name">Name of the task.</param>
        /// <param name="subTask">Sub task.</param>
        /// <returns>True if the task has been successfully executed; false otherwise.</returns>
        public override bool Execute(string name, ISubTaskExtension subTask)
        {
            if (!Workspace.IsInitialized)
            {
                return false;
            }

            IPageService pageService = Workspace.Services.Get<IPageService>();
            if (pageService != null)
            {
                // Same as the overload above, but the chosen sub-task is forwarded to the page.
                IPage page = pageService.CreateTask(Id, Guid.Empty, name, subTask);
                return page != null;
            }

            return false;
        }

        #endregion
    }
}
