/*
 * Loads the public task entries and task folders for the home page and keeps them current.
 * RefreshDataAsync is the entry point: it checks login and availability, falls back to the root
 * when the requested folder is unknown, and clears both item lists. It then fills
 * m_publicTaskGroups from HomeService, rebuilds the breadcrumb and calls LoadPublicTasksAsync.
 * That method resolves task entities on a worker thread, then CreateUserHomeItemsAsync builds the
 * items on the dispatcher. Proxy entity events go through a one-second debouncer that rebuilds the
 * hierarchy and reloads the current folder; m_publicTaskGroups must be filled before the
 * breadcrumb, back-button and loading steps read it.
 */
namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using Lantedor.Platform.Interfaces.Home;
    using Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks;
    using Lantedor.Sentinel.Common.DataSet.EntityQuery;
    using Lantedor.Sentinel.Common.Enumerations;
    using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
    using Lantedor.Sentinel.Common.Interfaces.Tasks;
    using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.Synergis.Windows.Data;
    using Lantedor.Synergis.Windows.Data.FeatureManager;
    using Lantedor.Synergis.Windows.Data.Tasks;
    using Lantedor.Threading;
    using Lantedor.Threading.Tasks;
    using ValidFlags = Lantedor.Synergis.Common.Enumerations.ValidFlags;

    /// <summary>
    /// Public tasks of the homepage
    /// </summary>
    public partial class PublicTasks : ExistingTask
    {
        #region Fields

        /// <summary>
        /// Boolean indicating if we are in login.
        /// </summary>
        private bool m_isLoggingOn;

        /// <summary>
        /// True if we are in the process of refreshing tasks.
        /// </summary>
        private bool m_isRefreshing;

        /// <summary>
        /// The debouncer to refresh tasks.
        /// </summary>
        private DispatcherDebouncer m_debouncerRefreshTasks;

        /// <summary>
        /// Folder list taken from HomeService.PublicTaskGroup by PrefetchTasks, giving each
        /// folder's Guid, Name, Parent and Children; stays empty when the user's layouts
        /// deserialize to null.
        /// </summary>
        private readonly List<IFolderItem> m_publicTaskGroups = new List<IFolderItem>();

        /// <summary>
        /// Children of the current folder that the entity manager reports as existing; rebuilt on
        /// each load and used as the lookup list when a folder is open.
        /// </summary>
        private readonly List<Guid> m_existingTasks = new List<Guid>();

        /// <summary>
        /// At the root, every existing entity found recursively under any top-level folder; these
        /// are kept out of the visible Tasks but still go into AllTasks.
        /// </summary>
        private readonly List<Guid> m_ignoredTasks = new List<Guid>();

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether the user tasks has loaded
        /// </summary>
        public bool AreTasksLoaded { get; private set; }

        #endregion

        #region method

        /// <summary>
        /// Constructor
        /// </summary>
        public PublicTasks()
        {
            InitializeComponent();
            // Entity events call Trigger on this debouncer instead of refreshing directly, so
            // bursts of changes reach OnRefresh through a one-second interval on this control's
            // dispatcher.
            m_debouncerRefreshTasks = new DispatcherDebouncer(OnRefresh, TimeSpan.FromSeconds(1), this.Dispatcher);
        }

        /// <inheritdoc/>
        public Task BuildHomeItemHierarchyAsync()
        {
            // Without a HomeService there is nothing to rebuild, so a completed task is returned
            // and awaiting callers simply continue.
            if (HomeService != null)
            {
                return HomeService.BuildPublicHomeItemHierarchyAsync();
            }

            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        public override async Task RefreshDataAsync(Guid folderToLoad)
        {
            // Skips the load when logged off, when not available per RefreshAvailability, or while
            // OnProxyLoggedOn is running the base logon handling (m_isLoggingOn is set around that
            // call).
            if (Workspace == null || Proxy == null || !Proxy.Login.IsLoggedOn || this.m_isLoggingOn || !IsAvailable)
            {
                return;
            }

            // Registration is redone with the new AllTasks at the end of CreateUserHomeItemsAsync,
            // so the old set is withdrawn first.
            UnregisterTasks();

            if (HomeService != null)
            {
                // A GUID that is not a known public folder, such as a folder that was just
                // removed, falls back to the root (Guid.Empty).
                if (!HomeService.PublicTaskGroup.Select(g => g.Guid).Contains(folderToLoad))
                {
                    folderToLoad = Guid.Empty;
                }

                HomeService.CurrentFolderId = folderToLoad;
            }

            // LoadPublicTasksAsync, CreateBackButton and RefreshAsync all read this value, so it
            // is set before any of them run.
            CurrentFolderGuid = folderToLoad;

            IsLoading = true;

            // Both lists are emptied so the Contains checks during population do not match items
            // from the previous folder.
            Tasks.Clear();
            AllTasks.Clear();
            // Start prefetching all the tasks
            PrefetchTasks();

            // Must come after PrefetchTasks, because the breadcrumb walk looks up parents in
            // m_publicTaskGroups.
            BuildBreadcrumbHeader(folderToLoad);
            // Entity events are ignored until the worker step sets this back to true, so changes
            // during a load do not start another refresh.
            AreTasksLoaded = false;
            await LoadPublicTasksAsync();
        }

        /// <summary>
        /// Checks whether moving user tasks is allowed.
        /// </summary>
        /// <returns>true if the current user has the privilege to modify user tasks, false otherwise</returns>
        protected override bool CanMoveItems()
        {
            // Moving items needs ModifyUserTasks, a separate privilege from the ViewUserTasks
            // check in RefreshAvailability.
            return Workspace.Privileges.HasPrivilege(Lantedor.Synergis.Common.Enumerations.Privilege.ModifyUserTasks);
        }

        /// <inheritdoc/>
        protected override void OnProxyLoggedOn(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggedOnEventArgs e)
        {
            try
            {
                // While this is true, RefreshDataAsync returns early; the finally block clears it
                // even if the base handler throws.
                this.m_isLoggingOn = true;
                base.OnProxyLoggedOn(sender, e);
            }
            finally
            {
                this.m_isLoggingOn = false;
            }
        }

        /// <inheritdoc/>
        protected override void OnProxyLoggingOff(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.LoggingOffEventArgs e)
        {
            // Cleared before the base call so entity events raised during logoff no longer trigger
            // refreshes.
            this.AreTasksLoaded = false;
            base.OnProxyLoggingOff(sender, e);
        }

        /// <inheritdoc/>
        protected override void OnProxyEntityInvalidated(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityInvalidatedEventArgs e)
        {
            // Only changes to tasks already shown in AllTasks matter, and only after a full load
            // has finished.
            if (Proxy != null && AreTasksLoaded)
            {
                foreach (var item in e.Updates)
                {
                    if (item.EntityType == Lantedor.Synergis.Common.Enumerations.EntityType.Task)
                    {
                        foreach (var task in AllTasks)
                        {
                            if (task.EntityGuid == item.EntityGuid)
                            {
                                const ValidFlags vf = ValidFlags.LogicalID | ValidFlags.Deleted;
                                // Refreshes when the flags contain both the LogicalID and Deleted
                                // bits, or contain the Owner bit; for example, LogicalID alone
                                // does not match. The break ends only the scan of AllTasks, so a
                                // later update in the same batch can trigger again, which the
                                // debouncer absorbs.
                                if (((ValidFlags)item.ValidFlag & vf) == vf || ((ValidFlags)item.ValidFlag & ValidFlags.Owner) == ValidFlags.Owner)
                                {
                                    // The null-conditional call covers events that arrive after
                                    // Dispose has set the debouncer to null.
                                    m_debouncerRefreshTasks?.Trigger();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any task entity in the added batch triggers one refresh; scanning stops at the first
        /// match. This handler is attached in SubscribeProxyEvents.
        /// </summary>
        private void OnProxyEntityAdded(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityAddedEventArgs e)
        {
            if (Proxy != null && AreTasksLoaded)
            {
                foreach (var item in e.Updates)
                {
                    if (item.EntityType == Lantedor.Synergis.Common.Enumerations.EntityType.Task)
                    {
                        m_debouncerRefreshTasks?.Trigger();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as for added entities: the first task entity in the removed batch triggers one
        /// refresh.
        /// </summary>
        private void OnProxyEntityRemoved(object sender, Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs.EntityRemovedEventArgs e)
        {
            if (Proxy != null && AreTasksLoaded)
            {
                foreach (var item in e.Updates)
                {
                    if (item.EntityType == Lantedor.Synergis.Common.Enumerations.EntityType.Task)
                    {
                        m_debouncerRefreshTasks?.Trigger();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles left click events on the navigation breadcrumb
        /// </summary>
        /// <param name="sender">The sender of the event</param>
        /// <param name="e">The event args</param>
        private async void OnFolderBreadcrumbItemClicked(object sender, RoutedEventArgs e)
        {
            // Only clicks whose element carries a FolderBreadcrumbItem as DataContext navigate;
            // the folder's id goes through the full refresh path.
            if ((sender as FrameworkElement).DataContext is FolderBreadcrumbItem item)
            {
                await RefreshDataAsync(item.FolderId);
            }
        }

        /// <summary>
        /// Creates an item that links to the parent folder
        /// </summary>
        /// <param name="folderToLoad">The folder tasks are currently being loaded from</param>
        private void CreateBackButton(Guid folderToLoad)
        {
            // At the root, BuildBreadcrumbHeader leaves the breadcrumb empty, so this adds the
            // single root header entry instead of a back item.
            if (folderToLoad == Guid.Empty)
            {
                if (FolderBreadcrumbItems == null)
                {
                    FolderBreadcrumbItems = new ObservableCollection<FolderBreadcrumbItem>();
                }

                // Adds the root entry only when none exists, so repeated populate passes do not
                // duplicate it.
                if (FolderBreadcrumbItems.Count == 0 || FolderBreadcrumbItems.All(i => i.FolderId != Guid.Empty))
                {
                    //Not in subfolder
                    FolderBreadcrumbItems.Add(new FolderBreadcrumbItem(Guid.Empty, TLanguage.GetString(Lantedor.Sentinel.Resources.Language.TaskPublicHeader)) { HasNext = false });
                }
            }
            else
            {
                // The back item gets the open folder's Parent in the argument where folder items
                // pass their own GUID; for a top-level folder that Parent is Guid.Empty, the root.
                foreach (IFolderItem item in SafeCopy(m_publicTaskGroups))
                {
                    //Look for that folder's parent to recreate the back item
                    if (folderToLoad == item.Guid)
                    {
                        var backButton = new UserFolderItem(Workspace, TLanguage.GetString(Lantedor.Sentinel.Resources.Language.ButtonBack), item.Parent, this, ImageProvider.GetImageSource(Images.MediumImage.PreviousPage));
                        backButton.HomeItemType = HomeItemType.BackButton;
                        Tasks.Add(backButton);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the breadcrumb header of the given folder
        /// </summary>
        /// <param name="taskGroupToLoad">The folder tasks are currently being loaded from</param>
        private void BuildBreadcrumbHeader(Guid taskGroupToLoad)
        {
            // Cleared first; at the root the collection stays empty until CreateBackButton adds
            // the root entry.
            FolderBreadcrumbItems?.Clear();

            if (taskGroupToLoad == Guid.Empty)
            {
                return;
            }

            Dictionary<Guid, string> headerItems = new Dictionary<Guid, string>();

            Guid headerItem = taskGroupToLoad;

            List<IFolderItem> tasks = SafeCopy(m_publicTaskGroups);

            // Walks from the open folder up through the Parent links until the root. Example: C
            // inside B inside A collects C, B, A.
            while (headerItem != Guid.Empty)
            {
                var currentItem = tasks.Find(x => x.Guid == headerItem);
                headerItems.Add(currentItem.Guid, currentItem.Name);
                headerItem = currentItem.Parent;
            }

            // Reversing gives root-first order, so the example becomes A, B, C.
            headerItems = headerItems.Reverse().ToDictionary(i => i.Key, i => i.Value);

            FolderBreadcrumbItems = new ObservableCollection<FolderBreadcrumbItem>(headerItems.Select(i => new FolderBreadcrumbItem(i.Key, i.Value)));
            // Marks every entry except the last as having a next one: A and B get true, C gets
            // false.
            FolderBreadcrumbItems.ForEach(i => i.HasNext = FolderBreadcrumbItems.IndexOf(i) < FolderBreadcrumbItems.Count - 1);
        }

        /// <summary>
        /// Prefetch task groups
        /// </summary>
        private void PrefetchTasks()
        {
            // Cleared first so that a null layout leaves the folder list empty rather than stale.
            SafeClear(m_publicTaskGroups);

            // The layouts are only checked for null here; the folders themselves come from
            // HomeService.
            UserLayouts userLayouts = UserLayouts.Deserialize(Proxy.EntityManager.CurrentUser.XmlLayouts);
            if (userLayouts == null)
            {
                //No need to prefetch if there is nothing to prefetch from
                return;
            }

            if (HomeService != null)
            {
                foreach (IFolderItem taskGroup in HomeService.PublicTaskGroup)
                {
                    SafeAdd(m_publicTaskGroups, taskGroup);
                }
            }
        }

        private void OnRefresh()
        {
            // Started without being awaited so the debouncer callback returns at once.
            TaskEx.FireAndForget(this.RefreshAsync());
        }

        private async Task RefreshAsync()
        {
            // Triggers that arrive while a refresh runs are dropped, not queued.
            if (m_isRefreshing)
            {
                return;
            }

            try
            {
                m_isRefreshing = true;
                // The hierarchy is rebuilt first so that HomeService.PublicTaskGroup reflects the
                // change before RefreshDataAsync reads it.
                await this.BuildHomeItemHierarchyAsync();
                await this.RefreshDataAsync(CurrentFolderGuid);
            }
            finally
            {
                m_isRefreshing = false;
            }
        }

        /// <inheritdoc/>
        protected override void RefreshAvailability()
        {
            // Requires the ViewUserTasks privilege and also the feature manager reporting the
            // given feature identifier as available.
            IsAvailable = Workspace.Privileges.HasPrivilege(Lantedor.Synergis.Common.Enumerations.Privilege.ViewUserTasks) &&
                FeatureAvailabilityManager.Instance.IsAvailable("D39E8EC3-644A-4f70-B94B-F39C7F15F4D5");
        }

        /// <inheritdoc/>
        protected override void SubscribeProxyEvents()
        {
            base.SubscribeProxyEvents();

            if (Proxy != null)
            {
                // These two events are handled here on top of the base subscriptions;
                // UnsubscribeProxyEvents detaches the same pair.
                Proxy.EntityManager.EntityAdded += this.OnProxyEntityAdded;
                Proxy.EntityManager.EntityRemoved += this.OnProxyEntityRemoved;
            }
        }

        /// <inheritdoc/>
        protected override void UnsubscribeProxyEvents()
        {
            base.UnsubscribeProxyEvents();

            if (Proxy != null)
            {
                Proxy.EntityManager.EntityAdded -= this.OnProxyEntityAdded;
                Proxy.EntityManager.EntityRemoved -= this.OnProxyEntityRemoved;
            }
        }

        /// <summary>
        /// Load public task from all user.
        /// </summary>
        /// <param name="specificTasks">The list of specified task guid</param>
        /// <param name="isUpdatingSearchResults">Boolean indicating if the entities should clear their contents</param>
        /// <returns>Task of load public task.</returns>
        public async Task LoadPublicTasksAsync(List<Guid> specificTasks = null, bool isUpdatingSearchResults = false)
        {
            // Filled on the worker thread and read by CreateUserHomeItemsAsync after the await.
            List<IBOUserTask> tasks = new List<IBOUserTask>();
            List<IFolderItem> taskGroups = new List<IFolderItem>();

            Action initializeTask = () =>
            {
                // Only a full load (no specificTasks) marks the tasks as loaded, which enables the
                // entity event handlers.
                if (specificTasks == null)
                {
                    AreTasksLoaded = true;
                }

                SafeClear(m_existingTasks);
                SafeClear(m_ignoredTasks);

                IFolderItem currentFolder = null;

                List<IFolderItem> tasksGroups = SafeCopy(m_publicTaskGroups);

                // Inside a folder, the lookup list becomes the folder's existing children.
                if (CurrentFolderGuid != Guid.Empty)
                {
                    currentFolder = tasksGroups.Find(x => x.Guid == CurrentFolderGuid);
                    AddExistingTasks(currentFolder.Children);
                }

                // Folders whose Parent is the current folder become folder tiles. At the root, the
                // contents of each top-level folder are ignored recursively; for example, task T
                // in folder A is hidden at the root but still kept in AllTasks.
                foreach (var item in tasksGroups)
                {
                    if (item.Parent == CurrentFolderGuid)
                    {
                        if (currentFolder == null)
                        {
                            IgnoreExistingTasks(new List<Guid>(item.Children));
                        }

                        taskGroups.Add(item);
                    }
                }

                // Precedence: the caller's specificTasks, else every task entity when at the root,
                // else the open folder's existing children.
                var tasksToLookFor = specificTasks ?? (currentFolder == null ? PrefetchUserTasks().ToList() : SafeCopy(m_existingTasks));
                foreach (Guid task in tasksToLookFor)
                {
                    var entity = Proxy.EntityManager.GetEntity<IBOUserTask>(task);
                    if (entity != null)
                    {
                        //add it to the task while verifying that it should be there ;-)
                        Guid taskId = entity.TaskSubType != Guid.Empty ? entity.TaskSubType : entity.TaskType;
                        // The subtype is used when it is non-empty, otherwise the type; tasks with
                        // no matching task extension in the workspace are dropped.
                        var taskExtension = Workspace.TaskExtensions.GetChild(taskId);
                        if (taskExtension != null)
                        {
                            tasks.Add(entity);
                        }
                    }
                }
            };

            // The proxy queries and entity lookups run on a thread pool thread, away from the
            // dispatcher.
            await Task.Run(initializeTask);

            await this.CreateUserHomeItemsAsync(tasks, taskGroups, isUpdatingSearchResults);
        }

        /// <summary>
        /// Add to the collection of existing task guid
        /// </summary>
        /// <param name="currentFolderChilds">The collection containing existing task guid</param>
        private void AddExistingTasks(List<Guid> currentFolderChilds)
        {
            foreach (var child in currentFolderChilds)
            {
                // Only children that the entity manager reports as existing become lookup
                // candidates.
                if (Workspace.Proxy.EntityManager.EntityExist(child, true))
                {
                    SafeAdd(m_existingTasks, child);
                }
            }
        }

        /// <summary>
        /// Add to the collection of ignored task guid. Task guid that is contained in sub-folders
        /// </summary>
        /// <param name="childs">The collection that contains the folder children guid</param>
        private void IgnoreExistingTasks(List<Guid> childs)
        {
            var tasksGroups = SafeCopy(m_publicTaskGroups);
            foreach (Guid child in childs)
            {
                IFolderItem taskGroup = tasksGroups.Find(x => x.Guid == child);
                if (taskGroup != null)
                {
                    // Children that are themselves folders are descended into, so tasks at any
                    // depth under a top-level folder end up ignored.
                    IgnoreExistingTasks(new List<Guid>(taskGroup.Children));
                }

                if (Workspace.Proxy.EntityManager.EntityExist(child, true))
                {
                    SafeAdd(m_ignoredTasks, child);
                }
            }
        }

        /// <summary>
        /// Create user home items for public tasks.
        /// </summary>
        /// <param name="tasks">List of prefetched user task. Prefetched in the EntityManager.</param>
        /// <param name="taskGroups">List of prefetched user task group. Prefetched in the EntityManager.</param>
        /// <param name="isUpdatingSearchResults">Boolean indicating if the entities should clear their contents</param>
        /// <returns>Task of create user home item.</returns>
        private async Task CreateUserHomeItemsAsync(List<IBOUserTask> tasks, List<IFolderItem> taskGroups, bool isUpdatingSearchResults = false)
        {
            // Resolved before the dispatcher action and captured by it.
            var pageService = Workspace.Services.Get<IPageService>();
            Action populateTasks = () =>
            {
                IsLoading = false;
                var ignoredTasks = SafeCopy(m_ignoredTasks);

                // Search-result updates keep the current visible list and add no back or root
                // item; only AllTasks can grow.
                if (!isUpdatingSearchResults)
                {
                    this.Tasks.Clear();
                    CreateBackButton(CurrentFolderGuid);
                }

                // Add tasks
                if (tasks != null)
                {
                    foreach (var task in tasks)
                    {
                        var taskId = task.TaskSubType != Guid.Empty ? task.TaskSubType : task.TaskType;
                        var taskExt = Workspace.TaskExtensions.GetChild(taskId);
                        // The extension must also be valid and have a task descriptor before an
                        // item is built.
                        if (taskExt != null && taskExt.IsValid)
                        {
                            var td = TaskProvider.GetTaskDescriptor(taskExt.Id);
                            if (td != null)
                            {
                                // Create home item
                                var item = new UserTaskItem(Workspace, pageService, task, td.Thumbnail, task.LogicalID);
                                // A task becomes visible only if its descriptor supports the
                                // current application type, it is not ignored, this is not a
                                // search update and it is not already present.
                                if (td.SupportedApplications.Contains(this.Workspace.ApplicationType) && !ignoredTasks.Contains(item.EntityGuid) && !isUpdatingSearchResults && !this.Tasks.Contains(item))
                                {
                                    this.Tasks.Add(item);
                                }

                                // AllTasks receives every task that has a descriptor, whether or
                                // not it is visible, so the registration also covers tasks in
                                // subfolders.
                                if (!this.AllTasks.Contains(item))
                                {
                                    this.AllTasks.Add(item);
                                }
                            }
                        }
                    }
                }

                // Add Directories
                if (taskGroups != null)
                {
                    // All known folders are walked: those among taskGroups, the children of the
                    // current folder, become visible tiles, and every folder goes into AllTasks.
                    var currentGroups = SafeCopy(this.m_publicTaskGroups);

                    foreach (var taskGroup in currentGroups)
                    {
                        var folderItem = new UserFolderItem(Workspace, taskGroup.Name, taskGroup.Guid, this, ImageProvider.GetImageSource(Images.LargeImage.PersonalView));

                        if (taskGroups.Any(x => x.Guid == taskGroup.Guid) && !isUpdatingSearchResults && !this.Tasks.Contains(folderItem))
                        {
                            Tasks.Add(folderItem);
                        }

                        if (!this.AllTasks.Contains(folderItem))
                        {
                            this.AllTasks.Add(folderItem);
                        }
                    }
                }

                // Registers the whole AllTasks set under the public header with the PublicTasks
                // priority; this pairs with UnregisterTasks at the start of RefreshDataAsync.
                RegisterTasks(AllTasks.ToList(), TLanguage.GetString(Lantedor.Sentinel.Resources.Language.TaskPublicHeader), HomeGroupPriorities.PublicTasks);

                // Update the sort because new tasks have been added
                if (HomeService != null)
                {
                    // After refreshing the service, the stored public sort preference is read back
                    // and applied to the newly added items.
                    HomeService.Refresh();
                    this.IsSortedByType = HomeService.RetrieveSortedByPublic();
                    ApplySort(false);
                }
            };

            // All collection and breadcrumb changes are made on the control's dispatcher.
            await this.Dispatcher.SafeInvokeAsync(populateTasks);
        }

        /// <summary>
        /// Get all existing user task, regardless of the owner
        /// </summary>
        /// <returns>Collection of user task identifier</returns>
        private List<Guid> PrefetchUserTasks()
        {
            List<Guid> result = new List<Guid>();
            EntityTypeQuery query = new EntityTypeQuery();
            query.QueryTypeData.Add(Lantedor.Synergis.Common.Enumerations.EntityType.Task);
            // The first query returns the GUIDs of all entities of type Task, whatever their
            // owner.
            var rtn = Proxy.EntityManager.ExecuteEntityQuery(query);
            if (rtn.Successful && rtn.Results.Count > 0)
            {
                result.AddRange(rtn.Results);
                // A second query then requests each returned GUID with the Task and Deleted flags;
                // its return value is not read.
                ValidFlags queryFlags = ValidFlags.Task | ValidFlags.Deleted;
                EntityGuidQuery queryEnt = new EntityGuidQuery();
                foreach (var item in rtn.Results)
                {
                    queryEnt.QueryData.Add(item, new EntityGuidQueryData(item, Lantedor.Synergis.Common.Enumerations.EntityType.Task, queryFlags));
                }

                Proxy.EntityManager.ExecuteEntityQuery(queryEnt);
            }

            // Holds the GUIDs from the first query; the list is empty when that query fails or
            // finds nothing.
            return result;
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // Disposed once and set to null so the later null-conditional Trigger calls do
            // nothing.
            if (disposing && m_debouncerRefreshTasks != null)
            {
                m_debouncerRefreshTasks.Dispose();
                m_debouncerRefreshTasks = null;
            }
        }

        #endregion
    }
}
