using Lantedor.Sentinel.Common;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Actions;
using System;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The EntityBrowserScheduledTasksView Class.
    /// </summary>
    public class EntityBrowserScheduledTasksView : EntityBrowserFlatView
    {
        /// <summary>
        /// Only scheduled tasks are listed by default; the empty byte array adds no subtype
        /// restriction beyond the entity type itself.
        /// </summary>
        private readonly IEntityTypeCollectionData m_entityTypes =
            new EntityTypeCollectionData { { EntityType.ScheduledTask, Array.Empty<byte>() } };

        /// <summary>
        /// Gets the default entity types.
        /// </summary>
        /// <value>
        /// The default entity types.
        /// </value>
        public override IEntityTypeCollectionData DefaultEntityTypes
        {
            get { return m_entityTypes; }
        }


        /// <summary>
        /// Determines whether this instance can access schedule task action type.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <param name="workspace">The workspace.</param>
        /// <returns>
        ///   <c>True</c> if this instance can access schedule task action type; otherwise, <c>false</c>.
        /// </returns>
        public static bool CanAccessScheduleTaskActionType(IBOEntity entity, IWorkspace workspace)
        {
            // Without a workspace no action-type rights can be checked, so access is refused
            // rather than granted.
            if (workspace == null)
            {
                return false;
            }

            var canAccess = true;

            // Entities that are not scheduled tasks keep access; only a task's action type can
            // restrict it.
            if ((entity as IBOScheduledTask) is { } scheduledTask)
            {
                var actionType = scheduledTask.ActionID;
                // A task with an undefined action has nothing to check and stays accessible.
                if (actionType != ActionType.Undefined)
                {
                    var actionTypeItem = new ActionTypeItem(actionType);
                    canAccess = ActionBrowser.CanAccessActionType(actionTypeItem, workspace);
                }
            }

            return canAccess;
        }


        /// <summary>
        /// Gets a value indicating whether this view can insert the specified entity.
        /// </summary>
        /// <param name="entity">The BO entity.</param>
        /// <returns>
        /// <c>True</c> if this instance can insert the specified entity; false otherwise.
        /// </returns>
        public override bool CanInsertEntity(IBOEntity entity)
        {
            // Both the base rule and the action-type right must hold for a task to be inserted.
            return base.CanInsertEntity(entity) && CanAccessScheduleTaskActionType(entity, Workspace);
        }
    }
}
