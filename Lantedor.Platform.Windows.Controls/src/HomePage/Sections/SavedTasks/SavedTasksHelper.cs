/*
 * Builds the saved-task entries for the home page from two sources: private tasks held in the
 * current user's layout XML, and public user-task entities queried from the datastore. Initialize
 * must run first, because Proxy and both loaders read through Workspace. Each loader resolves a
 * task type, looks up its descriptor, and keeps a task only if the descriptor exists and supports
 * the running application type. Public tasks also need a page-service privilege on that type.
 * PrefetchUserTasks lists the public task ids in query order and batch-queries them before
 * LoadPublicTasks fetches each entity.
 */
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Common.Interfaces.Tasks;
using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Windows.Data;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks
{
    /// <summary>
    /// Saved tasks helper
    /// </summary>
    public class SavedTasksHelper
    {
        /// <summary>
        /// For us to make request against the SDK server.
        /// </summary>
        public IDatastoreProxy Proxy => Workspace.Proxy;

        /// <summary>
        /// Assigned only by Initialize; until then it is null and Proxy cannot be used.
        /// </summary>
        public Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        public void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            Guard.ArgumentNotNull(workspace, nameof(workspace));
            Workspace = workspace;
        }

        /// <summary>
        /// Load the private tasks user stored in the UserLayout.
        /// </summary>
        public IEnumerable<ITaskTemplateItem> LoadPrivateTasks()
        {
            // Stays empty if no serialization service is registered or the layouts fail to
            // deserialize.
            var tasks = new List<ITaskTemplateItem>();

            ISerializationService serializationService = Workspace.Services.Get<ISerializationService>();
            if (serializationService != null)
            {
                // Private tasks are read from the current user's XmlLayouts, not from separate
                // datastore entities.
                UserLayouts userLayouts = UserLayouts.Deserialize(Proxy.EntityManager.CurrentUser.XmlLayouts);
                if (userLayouts != null)
                {
                    var pageService = Workspace.Services.Get<IPageService>();
                    foreach (UserTask userTask in userLayouts.PrivateTasks)
                    {
                        // A non-empty TaskSubType takes precedence. For example, a task with an
                        // empty subtype and TaskType T is looked up as T, while one with subtype S
                        // is looked up as S whatever its TaskType.
                        ITaskDescriptor taskDescriptor = TaskProvider.GetTaskDescriptor(userTask.TaskSubType != Guid.Empty ? userTask.TaskSubType : userTask.TaskType);
                        // sanity check, assure we are able to build this task
                        if (taskDescriptor != null && taskDescriptor.SupportedApplications.Contains(Workspace.ApplicationType))
                        {
                            // Tasks whose descriptor is missing or does not list
                            // Workspace.ApplicationType are dropped silently. The result keeps the
                            // layout's order.
                            tasks.Add(new UserTaskItem(Workspace, pageService, userTask, taskDescriptor.Thumbnail, userTask.LogicalId));
                        }
                    }
                }
            }

            return tasks;
        }

        /// <summary>
        /// Load the public tasks user stored in the datastore.
        /// This data depends on the users privileges.
        /// </summary>
        public IEnumerable<ITaskTemplateItem> LoadPublicTasks()
        {
            var tasks = new List<ITaskTemplateItem>();

            // Ids arrive in the order the entity query returned them, and that order is kept in
            // the result.
            List<Guid> prefetchedPublicTasks = PrefetchUserTasks();

            var pageService = Workspace.Services.Get<IPageService>();
            foreach (Guid taskId in prefetchedPublicTasks)
            {
                IBOUserTask userTask = Proxy.EntityManager.GetEntity<IBOUserTask>(taskId);
                // Ids that no longer resolve to an entity are skipped.
                if (userTask != null)
                {
                    Guid taskType = userTask.TaskSubType != Guid.Empty ? userTask.TaskSubType : userTask.TaskType;
                    // Check privilege
                    if (pageService.HasPrivilege(taskType))
                    {
                        // Descriptor lookup happens only after the privilege check passes, using
                        // the same subtype-first rule as private tasks.
                        ITaskDescriptor taskDescriptor = TaskProvider.GetTaskDescriptor(taskType);
                        if (taskDescriptor != null && taskDescriptor.SupportedApplications.Contains(Workspace.ApplicationType))
                        {
                            tasks.Add(new UserTaskItem(Workspace, pageService, userTask, taskDescriptor.Thumbnail, userTask.LogicalID));
                        }
                    }
                }
            }
            return tasks;
        }

        private List<Guid> PrefetchUserTasks()
        {
            List<Guid> prefetchedPublicTasks = new List<Guid>();

            // First query: lists the guids of every UserTask entity.
            var userTaskQuery = new EntityTypeQuery();
            userTaskQuery.QueryTypeData.Add(EntityType.UserTask);
            WFEntityQueryResult taskResults = Proxy.EntityManager.ExecuteEntityQuery(userTaskQuery);
            // A failed or empty query returns an empty list and skips the second query.
            if (taskResults.Successful && taskResults.Results.Count > 0)
            {
                // Keep the order of the results
                prefetchedPublicTasks.AddRange(taskResults.Results);

                // Prefetch the user tasks
                ValidFlags flags = ValidFlags.LogicalID | ValidFlags.TaskType;
                var userTaskGuidQuery = new EntityGuidQuery();
                foreach (Guid guid in taskResults.Results)
                {
                    userTaskGuidQuery.QueryData.Add(guid, new EntityGuidQueryData(guid, EntityType.UserTask, flags));
                }
                // The result is discarded. This query runs only for its effect on the entity
                // manager, requesting LogicalID and TaskType for all ids at once, before
                // LoadPublicTasks calls GetEntity on each one.
                Proxy.EntityManager.ExecuteEntityQuery(userTaskGuidQuery);
            }
            return prefetchedPublicTasks;
        }
    }
}
