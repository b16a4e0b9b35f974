using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Epsilon.Common.Interfaces.Workspace;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// The EntityBrowserScheduledTasksPartitionMembersView Class.
    /// </summary>
    public class EntityBrowserScheduledTasksPartitionMembersView : EntityBrowserPartitionMembersView
    {
        /// <summary>
        /// Gets a value indicating whether this view can insert the specified entity.
        /// </summary>
        /// <param name="entity">The BO entity.</param>
        /// <returns>
        /// <c>True</c> if this instance can insert the specified entity; false otherwise.
        /// </returns>
        public override bool CanInsertEntity(IBOEntity entity)
        {
            // The base view's own rule must pass first; the schedule-task action check is then
            // shared with EntityBrowserScheduledTasksView so both lists hide the same tasks.
            return base.CanInsertEntity(entity) && EntityBrowserScheduledTasksView.CanAccessScheduleTaskActionType(entity, Workspace);
        }
    }
}
