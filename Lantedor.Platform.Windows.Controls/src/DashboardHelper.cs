namespace Lantedor.Platform.Windows.Controls
{
    using Lantedor.Diagnostics.Logging;
    using Lantedor.Epsilon.Common.Interfaces.Serialization;
    using Lantedor.Epsilon.Common.Interfaces.Tasks;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Sentinel.Common.Interfaces.Dashboard;
    using Lantedor.Sentinel.Common.Interfaces.Pages;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Windows.Data.Tasks;
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    using Lantedor.Synergis.Common.Interfaces.Services;

    /// <summary>
    /// Class that helps the dashboard with task persistence.
    /// </summary>
    public static class DashboardHelper
    {
        /// <summary>
        /// Saves the dashboard task. If the dashboard task was public and is made private,
        /// delete the dashboard task and create a new dashboard task in the private area.
        /// If you do the opposite then delete ther dashboard which was private and create a public task.
        /// If just the name changes then just do a rename on the existing dashboard task.
        /// </summary>
        /// <param name="workspace">Workspace.</param>
        /// <param name="newName">New usertask name.</param>
        /// <param name="isPublic">Is the new user task public.</param>
        /// <param name="partition">Partition that contains the old usertask.</param>
        /// <param name="taskId">Current usertask to save.</param>
        /// <param name="logger">The logger to use.</param>
        /// <returns>
        /// Guid of new user task if a new one was created, Guid.Empty if nothing changed.
        /// </returns>
        public static Guid SetDashboardTask(IWorkspace workspace, string newName, bool isPublic, Guid partition, Guid taskId, ILogger logger = null)
        {
            // Get existing user task to compare if anything need to change.
            IUserTask existingTask = GetUserTask(workspace, taskId);
            // An unknown task id falls through and returns Guid.Empty, the same result as when
            // nothing changed.
            if (existingTask is not null)
            {
                UserTaskHelper helper = new UserTaskHelper(workspace);
                // Only IBOUserTask marks a shared task here; any other task type counts as
                // private.
                if (existingTask is IBOUserTask && !isPublic)
                {
                    logger?.TraceDebug("Move '{0}' from public task to private task", newName);
                    // Create before delete, so a failed creation cannot leave the dashboard with
                    // no task at all; the returned Guid replaces taskId for the caller.
                    var newTask = helper.CreateTask(newName, TaskGuids.Dashboard, existingTask.Context, Guid.Empty, true);
                    if (newTask is null)
                    {
                        return Guid.Empty;
                    }

                    helper.DeleteTask(existingTask.Guid);
                    return newTask.Guid;
                }

                // Private-to-public move; it gets a new Guid as well, because the task is
                // recreated rather than changed in place.
                if (!(existingTask is IBOUserTask) && isPublic)
                {
                    logger?.TraceDebug("Move '{0}' from private task to public task", newName);
                    // An empty partition would give a shared task no owner area, so the root
                    // partition is used instead.
                    if (partition == Guid.Empty)
                    {
                        partition = Synergis.Common.Guids.RootPartition;
                    }

                    var newTask = helper.CreateTask(newName, TaskGuids.Dashboard, existingTask.Context, partition, false);
                    if (newTask is null)
                    {
                        return Guid.Empty;
                    }

                    helper.DeleteTask(existingTask.Guid);
                    return newTask.Guid;
                }

                // Reached only when the public or private state is unchanged; a rename keeps the
                // same Guid, so Guid.Empty is still returned. The name comparison is ordinal and
                // case-sensitive, and a null newName throws here.
                if (!newName.Equals(existingTask.Name))
                {
                    logger?.TraceDebug("Rename task from '{0}' to '{1}'", existingTask.Name, newName);
                    helper.RenameTask(taskId, newName);
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Gets the user task.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="taskId">The task identifier.</param>
        /// <returns>The user task.</returns>
        public static IUserTask GetUserTask(IWorkspace workspace, Guid taskId)
        {
            UserTaskHelper helper = new UserTaskHelper(workspace);
            return helper.GetTask(taskId);
        }

        /// <summary>
        /// Move the task to the desired destinationFolder.
        /// Or to the root of the partition of the user task ownerId.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="taskId">The task identifier to move.</param>
        /// <param name="destinationFolder">The folder where to move it (can be null).</param>
        [SuppressMessage("Refactoring", "MA0040:Flow the cancellation token", Justification = "Method not called with any timetoutable operation")]
        public static void MoveTask(IWorkspace workspace, Guid taskId, Guid? destinationFolder)
        {
            // Does nothing on an empty id, a null destination or a null workspace, so creation
            // overloads can pass a failed Guid.Empty or no folder straight through.
            if (taskId != Guid.Empty && destinationFolder.HasValue && workspace is not null)
            {
                IHomeService homeService = workspace.Services.Get<IHomeService>();
                if (homeService is not null)
                {
                    // The move is not awaited: this returns before the move completes, and its
                    // failures are not reported to the caller.
                    Threading.Tasks.TaskEx.FireAndForget(homeService.MoveUserTaskAsync(taskId, destinationFolder.Value, Guid.Empty));
                }
            }
        }

        /// <summary>
        /// Creates a new dashboard task.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="name">The dashboard name.</param>
        /// <param name="isPrivate">If it is private (user context).</param>
        /// <param name="partition">If it is not private, its partition.</param>
        /// <returns>The guid of the new dashboard task.</returns>
        public static Guid CreateDashboardTask(IWorkspace workspace, string name, bool isPrivate, Guid partition)
        {
            IPageService service = workspace.Services.Get<IPageService>();
            if (service is not null)
            {
                // A page that is not an IDashboardPage becomes null, and the overload below then
                // returns Guid.Empty.
                IDashboardPage dashboardPage = service.CreateTask(TaskGuids.Dashboard) as IDashboardPage;

                return CreateDashboardTask(workspace, name, isPrivate, partition, dashboardPage);
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Creates and move the newly created task to the specified destinationFolder.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="name">The name.</param>
        /// <param name="isPrivate">if set to <c>true</c> [is private].</param>
        /// <param name="partition">The partition.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <returns>The guid of the newly created dashboard task.</returns>
        public static Guid CreateDashboardTask(IWorkspace workspace, string name, bool isPrivate, Guid partition, Guid? destinationFolder)
        {
            // The task is created first; the move that follows is skipped by MoveTask when
            // creation returned Guid.Empty.
            Guid id = CreateDashboardTask(workspace, name, isPrivate, partition);
            MoveTask(workspace, id, destinationFolder);
            return id;
        }

        /// <summary>
        /// Creates a new dashboard task.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="name">The dashboard name.</param>
        /// <param name="isPrivate">If it is private (user context).</param>
        /// <param name="partition">If it is not private, its partition.</param>
        /// <param name="dashboardPage">The dashboard page to set on the newly created dashboard task.</param>
        /// <param name="destinationFolder">The destination folder.</param>
        /// <returns>The guid of the new dashboard task.</returns>
        public static Guid CreateDashboardTask(IWorkspace workspace, string name, bool isPrivate, Guid partition, IDashboardPage dashboardPage, Guid? destinationFolder)
        {
            Guid id = CreateDashboardTask(workspace, name, isPrivate, partition, dashboardPage);
            MoveTask(workspace, id, destinationFolder);
            return id;
        }

        /// <summary>
        /// Creates a new dashboard task.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="name">The dashboard name.</param>
        /// <param name="isPrivate">If it is private (user context).</param>
        /// <param name="partition">If it is not private, its partition.</param>
        /// <param name="dashboardPage">The dashboard page to set on the newly created dashboard task.</param>
        /// <returns>The guid of the new dashboard task.</returns>
        public static Guid CreateDashboardTask(IWorkspace workspace, string name, bool isPrivate, Guid partition, IDashboardPage dashboardPage)
        {
            ISerializationService service = workspace.Services.Get<ISerializationService>();
            if (dashboardPage is not null && service is not null)
            {
                // Only shared tasks need a partition; a private task keeps whatever was passed,
                // including Guid.Empty.
                if (!isPrivate && partition == Guid.Empty)
                {
                    partition = Synergis.Common.Guids.RootPartition;
                }

                // The name is set before serializing so the stored widget data carries the same
                // name as the task.
                dashboardPage.Name = name;
                string widgetsData = service.Serialize(dashboardPage);

                UserTaskHelper helper = new UserTaskHelper(workspace);
                IUserTask newDashboardTask = helper.CreateTask(name, TaskGuids.Dashboard, widgetsData, partition, isPrivate);
                if (newDashboardTask is null)
                {
                    return Guid.Empty;
                }

                // Links the in-memory page to its task only after creation succeeded; on failure
                // the page's UserTask is left unchanged.
                dashboardPage.UserTask = newDashboardTask.Guid;
                // Pushes the entity changes to the datastore before the Guid is handed back.
                workspace.Proxy.EntityManager.SafeUpdateDS();
                return newDashboardTask.Guid;
            }
            else
            {
                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets the bounds of the element in the dashboard.
        /// </summary>
        /// <param name="e">The element.</param>
        /// <returns>The element's rectangle inside the dashboard.</returns>
        public static Rect GetElementBounds(FrameworkElement e)
        {
            // An element not laid out yet has zero size; Rect.Empty lets callers tell it apart
            // from a real rectangle at 0,0.
            if (e.ActualWidth == 0 || e.ActualHeight == 0)
            {
                return Rect.Empty;
            }
            // Assumes the element sits on a Canvas; with Left or Top unset the Rect gets NaN
            // coordinates.
            return new Rect(Canvas.GetLeft(e), Canvas.GetTop(e), e.ActualWidth, e.ActualHeight);
        }

        /// <summary>
        /// Constraints the tall.
        /// </summary>
        /// <param name="desiredTall">The desired tall.</param>
        /// <param name="widget">The widget to validate the desired tall.</param>
        /// <returns>The tall constraint by the min/max</returns>
        public static int ConstraintTall(int desiredTall, IWidget widget)
        {
            // A widget fixed vertically always keeps its current height, whatever is asked. Sizes
            // are doubles truncated to int, so a height of 2.9 gives 2.
            if (!widget.IsResizableVertically)
            {
                return (int)widget.WidgetSize.Height;
            }

            // Min is checked first, so if Min exceeds Max the result is Min. Example: Min 2, Max
            // 6, desired 8 gives 6, desired 1 gives 2.
            if (desiredTall < widget.MinWidgetSize.Height)
            {
                return (int)widget.MinWidgetSize.Height;
            }
            else if (desiredTall > widget.MaxWidgetSize.Height)
            {
                return (int)widget.MaxWidgetSize.Height;
            }

            return desiredTall;
        }

        /// <summary>
        /// Constraints the wide.
        /// </summary>
        /// <param name="desiredWide">The desired wide.</param>
        /// <param name="widget">The widget to validate the desired wide.</param>
        /// <returns>The wide with constraint by the min/max.</returns>
        public static int ConstraintWide(int desiredWide, IWidget widget)
        {
            // Same rules as ConstraintTall on the width: a fixed widget keeps its width, otherwise
            // the value is clamped to Min then Max, truncated to int.
            if (!widget.IsResizableHorizontally)
            {
                return (int)widget.WidgetSize.Width;
            }

            if (desiredWide < widget.MinWidgetSize.Width)
            {
                return (int)widget.MinWidgetSize.Width;
            }
            else if (desiredWide > widget.MaxWidgetSize.Width)
            {
                return (int)widget.MaxWidgetSize.Width;
            }

            return desiredWide;
        }
    }
}
