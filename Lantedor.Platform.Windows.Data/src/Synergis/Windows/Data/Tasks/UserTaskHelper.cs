namespace Lantedor.Synergis.Windows.Data.Tasks
{
    extern alias DirectoryProxy;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using DirectoryProxy::Lantedor.Directory.Proxy.Helpers;

    using Epsilon.Common.Interfaces.Serialization;
    using Epsilon.Common.Interfaces.Workspace;

    using Lantedor.Sentinel.Common.DataSet.EntityQuery;
    using Lantedor.Sentinel.Common.Interfaces.Pages;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
    using Lantedor.Synergis.Common;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.Synergis.Windows.Data.Layouts;

    using Sentinel;

    using IWorkspace = Epsilon.Common.Interfaces.Workspace.IWorkspace;

    /// <summary>
    /// Container for user tasks based logic
    /// </summary>
    public class UserTaskHelper
    {
        #region Properties

        /// <summary>
        /// The workspace of the app
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// The proxy to use
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        #endregion

        /// <summary>
        /// User task helper constructor
        /// </summary>
        /// <param name="workspace">The workspace to use</param>
        public UserTaskHelper(IWorkspace workspace)
        {
            // Proxy is copied from the workspace once here, so a later change of the workspace
            // proxy is not seen by this helper.
            Guard.ArgumentNotNull(workspace, nameof(workspace));

            Workspace = workspace;
            Proxy = Workspace.Proxy;
        }

        #region public methods

        /// <summary>
        /// Gets a user task
        /// </summary>
        /// <param name="taskGuid">Task's GUID</param>
        /// <returns>User task, or null if not found or user not logged in</returns>
        public IUserTask GetTask(Guid taskGuid)
        {
            return GetTask(taskGuid, Proxy.CurrentUserGuid);
        }

        /// <summary>
        /// Gets a user task
        /// </summary>
        /// <param name="taskGuid">Task's GUID</param>
        /// <param name="userGuid">The task owner.</param>
        /// <returns>User task, or null if not found or user not logged in</returns>
        public IUserTask GetTask(Guid taskGuid, Guid userGuid)
        {
            // Empty GUID is rejected before any proxy call.
            if (taskGuid == Guid.Empty)
            {
                return null;
            }
            if (!Proxy.Login.IsLoggedOn)
            {
                return null;
            }
            IUserTask task = null;
            // A task that exists as a datastore entity is public; otherwise it is looked up in the
            // owner's private layouts.
            if (Proxy.EntityManager.EntityExist(taskGuid, true))
            {
                task = Proxy.EntityManager.GetEntity<IBOUserTask>(taskGuid);
            }
            else
            {
                IBOUser user = Proxy.EntityManager.GetEntity<IBOUser>(userGuid);
                if (user != null)
                {
                    // Private tasks live serialized inside the user's layouts, not as separate
                    // entities.
                    UserLayouts layouts = UserLayouts.Deserialize(user.XmlLayouts);
                    task = layouts.PrivateTasks.Find(obj => obj.Guid == taskGuid);
                }
            }

            return task;
        }

        /// <summary>
        /// Returns all tasks at the same path as the provided task.
        /// </summary>
        /// <param name="taskId">Task to start searching</param>
        public IEnumerable<IUserTask> GetTasksAtSamePath(Guid taskId)
        {
            List<IUserTask> tasks = new List<IUserTask>();

            IUserTask task = GetTask(taskId);
            if (task != null)
            {
                // Scope is always resolved for the current user, even though GetTask here also
                // used the current user.
                UserTaskScope scope = GetScope(taskId);
                if (scope == UserTaskScope.Personal)
                {
                    tasks.AddRange(GetPrivateTasks().Where(t => t.Path == task.Path));
                }
                else if (scope == UserTaskScope.Public)
                {
                    // Blocks on the async query, which runs on the thread pool so that it does not
                    // need to resume on the calling thread.
                    IList<Guid> list = Task.Run(() => GetPublicTasksAsync()).Result;
                    // Name and parent are prefetched in one batch so the loop below does not fetch
                    // each task separately.
                    PrefetchHelper.PrefetchEntitiesStandard(Workspace.Proxy, list, ValidFlags.Name | ValidFlags.ParentGuid);

                    foreach (Guid guid in list)
                    {
                        IBOUserTask entity = Workspace.Proxy.EntityManager.GetEntity<IBOUserTask>(guid);
                        if (entity.Path == task.Path)
                        {
                            tasks.Add(entity);
                        }
                    }
                }
            }

            return tasks;
        }


        /// <summary>
        /// Deletes a user task
        /// </summary>
        /// <param name="taskGuid">Task's GUID</param>
        /// <returns>True if deleted, false otherwise</returns>
        public bool DeleteTask(Guid taskGuid)
        {
            // Unlike GetTask, an empty GUID is not rejected; it just falls through to the private
            // lookup and finds nothing.
            if (!Proxy.Login.IsLoggedOn)
            {
                return false;
            }

            bool success = false;
            if (Proxy.EntityManager.EntityExist(taskGuid, true))
            {
                success = Proxy.EntityManager.RemoveEntity(taskGuid);
            }
            else
            {
                UserLayouts layouts = UserLayouts.Deserialize(Proxy.EntityManager.CurrentUser.XmlLayouts);
                int index = layouts.PrivateTasks.FindIndex(obj => obj.Guid == taskGuid);
                if (index >= 0)
                {
                    layouts.PrivateTasks.RemoveAt(index);
                    // Removing a private task means rewriting the whole layouts blob; it is not
                    // pushed to the datastore here, unlike RenameTask.
                    Proxy.EntityManager.CurrentUser.XmlLayouts = (Serialization.CompressedStringContainer)layouts.Serialize();
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Gets scope of a user task for a specific user
        /// </summary>
        /// <param name="userTask">User task GUID</param>
        /// <param name="user">User guid</param>
        /// <returns>Scope</returns>
        public UserTaskScope GetScope(Guid userTask, Guid user)
        {
            UserTaskScope scope = UserTaskScope.None;
            if (userTask != Guid.Empty)
            {
                // Entity existence wins: a GUID that is an entity is public even if it also
                // appears in a private list.
                if (Proxy.EntityManager.EntityExist(userTask, true))
                {
                    scope = UserTaskScope.Public;
                }
                else
                {
                    IBOUser userEntity = Proxy.EntityManager.GetEntity<IBOUser>(user);
                    if (userEntity != null)
                    {
                        // Without the home service the task is reported as None, even if it is in
                        // the user's private layouts.
                        var homeService = Workspace.Services.Get<IHomeService>();
                        if (homeService != null)
                        {
                            UserLayouts layouts = UserLayouts.Deserialize(userEntity.XmlLayouts);
                            if (layouts.PrivateTasks.Exists(obj => obj.Guid == userTask))
                            {
                                scope = UserTaskScope.Personal;
                            }
                            else if (homeService.PrivateTaskGroup.Exists(obj => obj.Guid == userTask))
                            {
                                scope = UserTaskScope.Personal;
                            }
                            else if (homeService.PublicTaskGroup.Exists(obj => obj.Guid == userTask))
                            {
                                scope = UserTaskScope.Public;
                            }
                        }
                    }
                }
            }

            return scope;
        }

        /// <summary>
        /// Gets scope of a user task
        /// </summary>
        /// <param name="userTask">User task GUID</param>
        /// <returns>Scope</returns>
        public UserTaskScope GetScope(Guid userTask)
        {
            return GetScope(userTask, Proxy.CurrentUserGuid);
        }

        /// <summary>
        /// Renames a user task
        /// </summary>
        /// <param name="taskGuid">Task's GUID</param>
        /// <param name="name">New name</param>
        /// <returns>True if renamed, false otherwise</returns>
        public bool RenameTask(Guid taskGuid, string name)
        {
            // A null or empty name is refused before logging in is even checked.
            if ((taskGuid == Guid.Empty) || string.IsNullOrEmpty(name))
            {
                return false;
            }

            if (!Proxy.Login.IsLoggedOn)
            {
                return false;
            }

            bool success = false;
            if (Proxy.EntityManager.EntityExist(taskGuid, true))
            {
                IBOUserTask task = Proxy.EntityManager.GetEntity<IBOUserTask>(taskGuid);
                if (task != null)
                {
                    task.Name = name;

                    // Rename icon in embedded context
                    task.Context = RenameTaskInContext(task.Context, name);
                    success = true;
                }
            }
            else
            {
                UserLayouts layouts = UserLayouts.Deserialize(Proxy.EntityManager.CurrentUser.XmlLayouts);
                IUserTask task = layouts.PrivateTasks.Find(obj => obj.Guid == taskGuid);

                if (task != null)
                {
                    task.Name = name;

                    // Rename icon in embedded context
                    task.Context = RenameTaskInContext(task.Context, name);

                    Proxy.EntityManager.CurrentUser.XmlLayouts = (Serialization.CompressedStringContainer)layouts.Serialize();
                    success = true;
                }
            }

            // Save user data
            if (success)
            {
                // Both public and private changes are saved only through this update; its result
                // replaces success.
                success = Proxy.EntityManager.SafeUpdateDS();
            }

            // Done!
            return success;
        }

        /// <summary>
        /// Renames a user task.
        /// </summary>
        /// <param name="serializedContext">User task context.</param>
        /// <param name="name">New name</param>
        /// <returns>An Serialized CurrentState.</returns>
        public string RenameTaskInContext(string serializedContext, string name)
        {
            // Returned unchanged when no serialization service exists, the context is not a page
            // layout, or the name already matches.
            string serialization = serializedContext;
            ISerializationService serializationService = Workspace.Services.Get<ISerializationService>();

            if (serializationService != null)
            {
                var deserializedContext = serializationService.Deserialize(serializedContext);
                if (deserializedContext is PageLayoutBase layout && layout.Name != name)
                {
                    // Set before Initialize so the layout is prepared for re-serialization; it is
                    // disposed right after, so the object must not be kept.
                    layout.IsSerializing = true;
                    layout.Initialize(Workspace);
                    layout.Name = name;
                    serialization = serializationService.Serialize(deserializedContext);
                    layout.Dispose();
                }
            }

            return serialization;
        }

        /// <summary>
        /// Returns copies of the current user's stored private tasks, empty when there is no
        /// current user; the home service groups are not included.
        /// </summary>
        public IEnumerable<IUserTask> GetPrivateTasks()
        {
            List<IUserTask> tasks = new List<IUserTask>();
            if (Workspace?.Proxy?.EntityManager?.CurrentUser is not null)
            {
                UserLayouts layouts = UserLayouts.Deserialize(Workspace.Proxy.EntityManager.CurrentUser.XmlLayouts);
                foreach (UserTask task in layouts.PrivateTasks)
                {
                    tasks.Add(task);
                }
            }

            return tasks;
        }

        /// <summary>
        /// Gets list of public tasks that current user can see
        /// </summary>
        /// <param name="flags">Flags indicating the requested properties</param>
        /// <returns>Array of public task guids</returns>
        public async Task<IList<Guid>> GetPublicTasksAsync(ValidFlags flags = ValidFlags.None)
        {
            var entityQueryResult = await Proxy.EntityManager.EntityQueryAsync(
                new EntityTypeQuery
                {
                    QueryTypeData = { EntityType.UserTask }
                });
            var publicTasks = entityQueryResult.Results;

            // Remove default task in database.
            for (int i = publicTasks.Count - 1; i >= 0; i--)
            {
                if (publicTasks[i].IsDefaultSystemGuid())
                {
                    publicTasks.RemoveAt(i);
                }
            }

            // With flags set, a second query loads those properties for every task; its result is
            // discarded, only the fetch matters.
            if (flags != ValidFlags.None)
            {
                EntityGuidQuery query = new EntityGuidQuery();

                foreach (Guid guid in publicTasks)
                {
                    query.QueryData.Add(guid, new EntityGuidQueryData(guid, EntityType.UserTask, flags));
                }

                await Proxy.EntityManager.EntityQueryAsync(query);
            }

            return publicTasks;
        }

        /// <summary>
        /// Creates a user task
        /// </summary>
        /// <param name="name">Task's name</param>
        /// <param name="type">Task's type</param>
        /// <param name="subType">Task's subType</param>
        /// <param name="context">Task's serialized context</param>
        /// <param name="partition">Partition to place the user task, or Guid.Empty for ask the user</param>
        /// <param name="isPrivate">If true, create a private task, otherwise a public task</param>
        /// <returns>The new user task, or null if failed</returns>
        public IUserTask CreateTask(string name, Guid type, Guid subType, string context, Guid partition, bool isPrivate)
        {
            if (!Proxy.Login.IsLoggedOn)
            {
                return null;
            }

            IUserTask newTask = null;

            if (!isPrivate)
            {
                // A public task needs an existing partition; Guid.Empty or an unknown partition
                // yields null and nothing is created.
                IBOPartition pb = Proxy.EntityManager.GetEntity<IBOPartition>(partition);
                if (pb != null)
                {
                    // Create the task in a public partition
                    newTask = Proxy.EntityManager.CreateEntity<IBOUserTask>(EntityType.UserTask);
                    if (newTask != null)
                    {
                        newTask.Name = name;
                        newTask.TaskType = type;
                        newTask.TaskSubType = subType;
                        newTask.Context = context;
                        // The task is made visible by adding it as a child of the partition.
                        pb.AddChild(newTask.Guid);
                    }

                    // Remember the last selected partition, so the next time the user wants to save, we won't ask the partition again
                    Proxy.EntityManager.CurrentUser.LastSelectedPartition = partition;
                }
            }
            else
            {
                UserLayouts layouts = UserLayouts.Deserialize(Proxy.EntityManager.CurrentUser.XmlLayouts);
                if (layouts != null)
                {
                    // Create the task in the private area (task must be saved now, else task named will be lost in events)
                    newTask = UserTask.Create(name, type, subType, context);
                    layouts.PrivateTasks.Add(newTask as UserTask);
                    Proxy.EntityManager.CurrentUser.XmlLayouts = (Serialization.CompressedStringContainer)layouts.Serialize();
                }
            }

            return newTask;
        }

        /// <summary>
        /// Creates a user task
        /// </summary>
        /// <param name="name">Task's name</param>
        /// <param name="type">Task's type</param>
        /// <param name="context">Task's serialized context</param>
        /// <param name="partition">Partition to place the user task, or Guid.Empty for ask the user</param>
        /// <param name="isPrivate">If true, create a private task, otherwise a public task</param>
        /// <returns>The new user task, or null if failed</returns>
        public IUserTask CreateTask(string name, Guid type, string context, Guid partition, bool isPrivate)
        {
            return CreateTask(name, type, Guid.Empty, context, partition, isPrivate);
        }

        /// <summary>
        /// Saves a serialized user task
        /// </summary>
        /// <param name="taskGuid">Task's GUID</param>
        /// <param name="context">Serializaed context</param>
        /// <returns>True if succeeded</returns>
        public bool SaveTask(Guid taskGuid, string context)
        {
            // Not guarded by login, unlike the other write methods; the datastore update is left
            // to the caller.
            bool success = false;
            if (Proxy.EntityManager.EntityExist(taskGuid, true))
            {
                IBOUserTask task = Proxy.EntityManager.GetEntity<IBOUserTask>(taskGuid);
                if (task != null)
                {
                    task.Context = context;
                    success = true;
                }
            }
            else
            {
                UserLayouts layouts = UserLayouts.Deserialize(Proxy.EntityManager.CurrentUser.XmlLayouts);
                IUserTask task = layouts.PrivateTasks.Find(obj => obj.Guid == taskGuid);
                if (task != null)
                {
                    task.Context = context;
                    // Rewrites the whole private layouts blob to persist one task's context.
                    Proxy.EntityManager.CurrentUser.XmlLayouts = (Serialization.CompressedStringContainer)layouts.Serialize();
                    success = true;
                }
            }

            return success;
        }

        #endregion
    }
}
