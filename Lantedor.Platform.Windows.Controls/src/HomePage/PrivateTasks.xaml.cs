/*
 * Shows the signed-in user's private tasks and task groups on the home page as a folder view with
 * breadcrumbs and a back item. A refresh first checks the requested folder. It then caches the
 * user's tasks, taken from the user's XML layouts, and the task groups, taken from the home
 * service, into the private lists. A thread-pool worker filters those caches down to the items
 * visible in the current folder. The worker's mixed result is split back into tasks and groups,
 * and the UI dispatcher rebuilds the visible Tasks list and the full AllTasks list and registers
 * them. A breadcrumb click, or an update to the current user's private-task flag, runs the same
 * refresh, and a template selector picks search templates for home items.
 */
using Lantedor.Epsilon.Common.Interfaces.Serialization;
using Lantedor.Platform.Interfaces.Home;
using Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks;
using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Workspace.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Sentinel.Common.Enumerations;
using System.Collections.ObjectModel;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// Interaction logic for PrivateTasks.xaml
    /// </summary>
    public partial class PrivateTasks : ExistingTask
    {
        #region Fields

        /// <summary>
        /// Tasks that are direct children of the open folder. AddExistingTasks fills this on the
        /// worker, and it replaces m_privateTasks as the candidate list whenever a folder is open.
        /// </summary>
        private readonly List<IUserTask> m_existingTasks = new List<IUserTask>();
        /// <summary>
        /// GUIDs of tasks found, at any depth, inside groups listed at the root. They are collected
        /// only when no folder is open, so those tasks do not also show loose next to their groups.
        /// </summary>
        private readonly List<Guid> m_ignoredTasks = new List<Guid>();
        /// <summary>
        /// The user's private tasks whose type has a valid extension and a descriptor for the
        /// current application. PrefetchTasks rebuilds this on every refresh, and both the worker
        /// and the UI callback read copies of it.
        /// </summary>
        private readonly List<IUserTask> m_privateTasks = new List<IUserTask>();

        /// <summary>
        /// Cached private task groups, each with a Parent GUID and child GUIDs. The folder
        /// filtering, breadcrumbs and back item are all derived from this list.
        /// </summary>
        private readonly List<IFolderItem> m_privateTaskGroups = new List<IFolderItem>();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Initializes a new instance of the <see cref="PrivateTasks" /> class.
        /// </summary>
        public PrivateTasks()
        {
            InitializeComponent();
        }

        /// <summary>
        ///     Rebuild all tasks
        /// </summary>
        /// <param name="folderToLoad">The task group to load</param>
        public override Task RefreshDataAsync(Guid folderToLoad)
        {
            // When there is no workspace or proxy, the user is logged off or the section is
            // unavailable, nothing is cleared or reloaded, so the current content stays as it is.
            if (Workspace is null || Proxy is null || !Proxy.Login.IsLoggedOn || !IsAvailable)
            {
                return Task.CompletedTask;
            }

            // Withdraws the previously registered items. OnLoadPrivateTasksCompleted registers
            // them again once the new lists are built.
            UnregisterTasks();

            BuildHomeItemHierarchy();

            if (HomeService is not null)
            {
                // A folder that is not among the current groups, such as one removed while it was
                // open, falls back to Guid.Empty, the root view.
                var allTaskGroups = HomeService.PrivateTaskGroup.Select(g => g.Guid);
                if (!allTaskGroups.Contains(folderToLoad))
                {
                    folderToLoad = Guid.Empty;
                }
                HomeService.CurrentFolderId = folderToLoad;
            }

            CurrentFolderGuid = folderToLoad;

            Tasks.Clear();
            AllTasks.Clear();

            // The caches must be filled before the breadcrumbs and the worker run. Both read
            // m_privateTaskGroups, and the worker also reads m_privateTasks.
            PrefetchTasks();

            BuildBreadcrumbHeader(folderToLoad);

            // The returned task completes at once. The items appear only later, after the worker
            // finishes and the callback posts the update to the dispatcher.
            BeginLoadPrivateTasks(OnLoadPrivateTasksCompleted);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Build Home Item Hierarchy of Private Task Groups
        /// </summary>
        public void BuildHomeItemHierarchy()
        {
            if (HomeService is not null)
            {
                HomeService.BuildPrivateHomeItemHierarchy();
            }
        }

        protected override bool CanMoveItems()
        {
            // Moving items needs the same privilege that RefreshAvailability requires for the
            // section to be available at all.
            return Workspace.Privileges.HasPrivilege(Privilege.ManagePrivateTasks);
        }

        /// <summary>
        ///     Load all tasks asynchronous.
        /// </summary>
        /// <param name="callback">The async callback.</param>
        /// <returns></returns>
        public IAsyncResult BeginLoadPrivateTasks(AsyncCallback callback)
        {
            var ar = new AsyncResult<List<Tuple<object, Guid>>>(callback, null);
            // The filtering runs on a thread-pool thread. It builds one list of pairs whose Item1
            // is either an IFolderItem or an IUserTask, and EndGetPrivateTasks and
            // EndGetPrivateTaskGroups later split that list by type. When no serialization service
            // is registered, the list stays empty.
            var ad = new WaitCallback(a =>
            {
                SafeClear(m_existingTasks);
                SafeClear(m_ignoredTasks);
                var tasks = new List<Tuple<object, Guid>>();
                
                var serialization = Workspace.Services.Get<ISerializationService>();
                if (serialization is not null)
                {                    
                    var privateTaskGroups = SafeCopy(m_privateTaskGroups);
                    IFolderItem currentFolder = null;
                    // At the root CurrentFolderGuid is Guid.Empty, so currentFolder stays null. A
                    // folder GUID absent from the cache also leaves it null, and the root-style
                    // filtering below then applies.
                    if (CurrentFolderGuid != Guid.Empty)
                    {
                        currentFolder = privateTaskGroups.Find((IFolderItem x) => x.Guid == CurrentFolderGuid);
                        if (currentFolder != null)
                        {
                            AddExistingTasks(currentFolder.Children);
                        }
                    }

                    // Add all task groups
                    foreach (var taskGroup in privateTaskGroups)
                    {
                        // Only groups whose parent is the current folder are listed. At the root,
                        // every task under such a group is also marked ignored, at any depth. For
                        // example, with group G at the root holding task T, T shows inside G but
                        // not at the root.
                        if (taskGroup.Parent == CurrentFolderGuid)
                        {
                            if (currentFolder is null)
                            {
                                IgnoreExistingTasks(new List<Guid>(taskGroup.Children));
                            }
                            var taskGroupItem = new Tuple<object, Guid>(taskGroup, taskGroup.Guid);
                            tasks.Add(taskGroupItem);
                        }
                    }

                    // Add all tasks
                    var ignoredTasks = SafeCopy(m_ignoredTasks);
                    // At the root, the candidates are all cached private tasks minus the ignored
                    // ones. Inside a folder, they are only the folder's direct child tasks.
                    var allTasks = currentFolder is null ? SafeCopy(m_privateTasks) : SafeCopy(m_existingTasks);
                    foreach (var task in allTasks)
                    {
                        var taskItem = new Tuple<object, Guid>(task, task.Guid);
                        if (!tasks.Contains(taskItem))
                        {
                            // A non-empty TaskSubType takes precedence over TaskType when looking
                            // up the extension. Tasks whose resolved type has no extension are
                            // dropped.
                            var taskType = task.TaskSubType != Guid.Empty ? task.TaskSubType : task.TaskType;
                            var extension = Workspace.TaskExtensions.GetChild(taskType);
                            if (extension != null && !ignoredTasks.Contains(task.Guid))
                            {
                                // Item2 holds the resolved task type rather than the task GUID.
                                // For that reason, the UI callback matches tasks by Item1.Guid.
                                var item = new Tuple<object, Guid>(task, taskType);
                                tasks.Add(item);
                            }
                        }
                    }
                }

                ar.Complete(tasks);
            });
            ThreadPool.QueueUserWorkItem(ad);
            return ar;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Called when [proxy entity invalidated].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        protected override void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            if (Proxy is not null)
            {
                // Manage specific users
                foreach (var data in e.Updates)
                {
                    // Only updates for the current user's entity that carry the UserPrivfTask flag
                    // trigger a reload. The loop stops at the first match, so one event causes at
                    // most one refresh.
                    if (data.EntityGuid == Proxy.CurrentUserGuid)
                    {
                        if (data.IsFlagSet(ValidFlags.UserPrivfTask))
                        {
                            BuildHomeItemHierarchy();
                            _ = RefreshDataAsync(CurrentFolderGuid);
                            break;
                        }
                    }
                }
            }
        }

        private void OnFolderBreadcrumbItemClicked(object sender, RoutedEventArgs e)
        {
            // The clicked element's DataContext carries the target folder id. A crumb holding
            // Guid.Empty reloads the root.
            FolderBreadcrumbItem breadcrumbItem = (sender as FrameworkElement).DataContext as FolderBreadcrumbItem;
            if (breadcrumbItem is not null)
            {
                _ = RefreshDataAsync(breadcrumbItem.FolderId);
            }
        }

        /// <summary>
        ///     Refresh task availability
        /// </summary>
        protected override void RefreshAvailability()
        {
            // The section is available only when the user holds ManagePrivateTasks and the feature
            // identified by this GUID string is enabled.
            IsAvailable = Workspace.Privileges.HasPrivilege(Privilege.ManagePrivateTasks) &&
                          FeatureAvailabilityManager.Instance.IsAvailable(new[] { "D39E8EC3-644A-4f70-B94B-F39C7F15F4D5" });
        }

        private void PrefetchTasks()
        {
            // Both caches are emptied first. A null layout or a missing home service therefore
            // leaves the view empty instead of showing items from the previous refresh.
            SafeClear(m_privateTasks);
            SafeClear(m_privateTaskGroups);
            
            var userLayouts = UserLayouts.Deserialize(Proxy.EntityManager.CurrentUser.XmlLayouts);
            if (userLayouts is null)
            {
                return;
            }

            if (HomeService is not null)
            {
                foreach (var task in userLayouts.PrivateTasks)
                {
                    Guid taskType = task.TaskSubType != Guid.Empty ? task.TaskSubType : task.TaskType;
                    var extension = Workspace.TaskExtensions.GetChild(taskType);
                    // A task is kept only if its extension exists and is valid, and its descriptor
                    // lists the current application type as supported.
                    if (extension is not null && extension.IsValid)
                    {
                        var taskDescriptor = TaskProvider.GetTaskDescriptor(taskType);
                        if (taskDescriptor != null && taskDescriptor.SupportedApplications.Contains(Workspace.ApplicationType))
                        {
                            SafeAdd(m_privateTasks, task);
                        }
                    }
                }

                // Cache all task groups that belong to the current user
                foreach (var taskGroup in HomeService.PrivateTaskGroup)
                {
                    SafeAdd(m_privateTaskGroups, taskGroup);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread after BuildBreadcrumbHeader. At the root it adds a single root
        /// breadcrumb, text 4904, unless one already points to Guid.Empty. Inside a folder it
        /// instead adds a back item to Tasks.
        /// </summary>
        private void CreateBackButton(Guid folderToLoad)
        {
            if (folderToLoad == Guid.Empty)
            {
                if (FolderBreadcrumbItems is null)
                {
                    FolderBreadcrumbItems = new ObservableCollection<FolderBreadcrumbItem>();
                }

                if (FolderBreadcrumbItems.Count == 0 || FolderBreadcrumbItems.All(i => i.FolderId != Guid.Empty))
                {
                    FolderBreadcrumbItems.Add(new FolderBreadcrumbItem(Guid.Empty, TLanguage.GetString(4904)) { HasNext = false });
                }
            }
            else
            {
                //Create a user task folder from param folderToLoad
                var privateTask = SafeCopy(m_privateTaskGroups);
                foreach (var taskGroup in privateTask)
                {
                    //Find task group for private task groups
                    if (folderToLoad == taskGroup.Guid)
                    {
                        // The back item opens the group's parent. From group C under B it opens B,
                        // and from a group at the root it opens the root. The break stops the loop
                        // after the first matching group.
                        var userFolder = new UserFolderItem(Workspace, TLanguage.GetString(3959), taskGroup.Parent, this, ImageProvider.GetImageSource(Images.MediumImage.Back));
                        userFolder.HomeItemType = HomeItemType.SubgroupTaskGroup;
                        Tasks.Add(userFolder);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Walks the parent chain from the target up to the root. For A &gt; B &gt; C, loading C
        /// collects C, B, A and reverses them to A, B, C. A group missing from the cache ends the
        /// walk at that point. At the root the crumbs are only cleared, and CreateBackButton then
        /// adds the root crumb.
        /// </summary>
        private void BuildBreadcrumbHeader(Guid taskGroupToLoad)
        {
            FolderBreadcrumbItems?.Clear();

            if (taskGroupToLoad == Guid.Empty)
            {
                return;
            }

            var breadcrumbs = new Dictionary<Guid, string>();

            Guid headerItem = taskGroupToLoad;
            var taskGroups = SafeCopy(m_privateTaskGroups);
            while (headerItem != Guid.Empty)
            {
                var group = taskGroups.Find((IFolderItem x) => x.Guid == headerItem);
                if (group is not null)
                {
                    breadcrumbs.Add(group.Guid, group.Name);
                }
                headerItem = group is not null ? group.Parent : Guid.Empty;
            }
            breadcrumbs = breadcrumbs.Reverse().ToDictionary(i => i.Key, i => i.Value);

            FolderBreadcrumbItems = new ObservableCollection<FolderBreadcrumbItem>(breadcrumbs.Select(i => new FolderBreadcrumbItem(i.Key, i.Value)));
            // HasNext is true for every crumb except the last one, which is the open folder, so
            // only intermediate crumbs show a following separator.
            FolderBreadcrumbItems.ForEach(i => i.HasNext = FolderBreadcrumbItems.IndexOf(i) < FolderBreadcrumbItems.Count - 1);
        }


        /// <summary>
        ///     Ignore children tasks from existing tasks
        /// </summary>
        /// <param name="childs">List of childs</param>
        private void IgnoreExistingTasks(List<Guid> childs)
        {
            var currentTasks = SafeCopy(m_privateTasks);
            var currentTaskGroups = SafeCopy(m_privateTaskGroups);

            // When a child is itself a cached group, the method recurses into that group's
            // children, so tasks nested at any depth are collected. Children that match no cached
            // task add nothing.
            foreach (var child in childs)
            {
                var childTaskGroup = currentTaskGroups.Find(x => x.Guid == child);
                if (childTaskGroup is not null)
                {
                    IgnoreExistingTasks(new List<Guid>(childTaskGroup.Children));
                }

                var childTask = currentTasks.Find(x => x.Guid == child);
                if (currentTasks.Contains(childTask))
                {
                    SafeAdd(m_ignoredTasks, child);
                }
            }
        }

        /// <summary>
        ///     Add existing tasks from the specified folder
        /// </summary>
        /// <param name="currentFolderChilds">List of childs</param>
        private void AddExistingTasks(List<Guid> currentFolderChilds)
        {
            var currentTasks = SafeCopy(m_privateTasks);

            foreach (var child in currentFolderChilds)
            {
                // Only children that are cached private tasks are added. The GUIDs of subgroups
                // find no task here and are skipped, because the worker lists subgroups
                // separately.
                var task = currentTasks.Find((IUserTask x) => child == x.Guid);
                if (task is not null)
                {
                    SafeAdd(m_existingTasks, task);
                }
            }
        }

        /// <summary>
        ///     Called when [load tasks completed].
        /// </summary>
        /// <param name="ar">The ar.</param>
        private void OnLoadPrivateTasksCompleted(IAsyncResult ar)
        {
            // Both lists come from the same worker result, and each keeps only the entries of its
            // own type.
            var privateTasks = EndGetPrivateTasks(ar);
            var privateTaskGroup = EndGetPrivateTaskGroups(ar);

            var pageService = Workspace.Services.Get<IPageService>();
            // Runs on the UI thread. Tasks gets only the items the worker kept for the current
            // folder. AllTasks gets an item for every cached task with a descriptor and for every
            // cached group, so registration covers the whole tree, not just the open folder.
            Action action = delegate ()
            {
                this.Tasks.Clear();

                // Create back button
                CreateBackButton(CurrentFolderGuid);

                if (privateTasks is not null)
                {
                    // Add all private tasks to tasks list
                    var tasks = SafeCopy(m_privateTasks);
                    foreach (var task in tasks)
                    {
                        var taskType = task.TaskSubType != Guid.Empty ? task.TaskSubType : task.TaskType;
                        var descriptor = TaskProvider.GetTaskDescriptor(taskType);
                        // The worker stored the resolved type in Item2, so this lookup matches on
                        // the task's own GUID through Item1.
                        var tuple = privateTasks.Find(x => x.Item1.Guid == task.Guid);
                        if (descriptor != null)
                        {  
                            var userTaskItem = new UserTaskItem(Workspace, pageService, task, descriptor.Thumbnail);                            
                            if (tuple is not null)
                            {
                                this.Tasks.Add(userTaskItem);
                            }
                            AllTasks.Add(userTaskItem);
                        }
                    }

                    // Add all task groups
                    var taskGroups = SafeCopy(m_privateTaskGroups);
                    foreach (var taskGroup in taskGroups)
                    {
                        var userFolder = new UserFolderItem(Workspace, taskGroup.Name, taskGroup.Guid, this, ImageProvider.GetImageSource(Images.LargeImage.Folder));
                        var tuple = privateTaskGroup.Find(x => x.Item1.Guid == taskGroup.Guid);
                        if (tuple is not null)
                        {
                            this.Tasks.Add(userFolder);
                        }
                        AllTasks.Add(userFolder);
                    }
                }

                // Registers the full set under the private-tasks heading and priority. It then
                // reloads the stored sort choice from the home service and reapplies it to the
                // rebuilt list.
                RegisterTasks(AllTasks.ToList(), TLanguage.GetString(4904), HomeGroupPriorities.PrivateTasks);

                if (HomeService is not null)
                {
                    HomeService.Refresh();
                    IsSortedByType = HomeService.RetrieveSortedByPrivate();
                    ApplySort(false);
                }
            };

            // The completion callback runs on the worker thread, so the UI work is posted to the
            // dispatcher. When there is no dispatcher, nothing is updated.
            Dispatcher?.BeginInvoke(action);
        }

        /// <summary>
        ///     Get Private tasks from the async result
        /// </summary>
        /// <param name="ar">Async Result</param>
        /// <returns></returns>
        private List<Tuple<IUserTask, Guid>> EndGetPrivateTasks(IAsyncResult ar)
        {
            var tuples = new List<Tuple<IUserTask, Guid>>();
            // Any result of another type yields an empty list, which leaves no tasks visible.
            if (ar is AsyncResult<List<Tuple<object, Guid>>> result)
            {
                foreach (var tuple in result.Result)
                {
                    if (tuple.Item1 is IUserTask task)
                    {
                        tuples.Add(new Tuple<IUserTask, Guid>(task, tuple.Item2));
                    }
                }
            }

            return tuples;
        }

        /// <summary>
        ///     Get private task groups from the async result
        /// </summary>
        /// <param name="ar">Async Result</param>
        /// <returns></returns>
        private List<Tuple<IFolderItem, Guid>> EndGetPrivateTaskGroups(IAsyncResult ar)
        {
            var tuples = new List<Tuple<IFolderItem, Guid>>();
            if (ar is AsyncResult<List<Tuple<object, Guid>>> result)
            {
                foreach (var tuple in result.Result)
                {
                    if (tuple.Item1 is IFolderItem taskGroup)
                    {
                        tuples.Add(new Tuple<IFolderItem, Guid>(taskGroup, tuple.Item2));
                    }
                }
            }

            return tuples;
        }

        #endregion
    }

    #region Utilities

    /// <summary>
    ///     Selects the search template of a home item.
    /// </summary>
    internal sealed class HomeItemTemplateSelector : DataTemplateSelector
    {
        #region Fields

        /// <summary>
        /// The static constructor loads this once, and every selector instance shares it for
        /// template lookups.
        /// </summary>
        private static readonly ResourceDictionary s_rd;

        #endregion

        #region Static

        static HomeItemTemplateSelector()
        {
            s_rd = Application.LoadComponent(new Uri("Lantedor.Platform.Windows.Controls;;;Component\\HomePage\\Resources\\HomePageResources.xaml", UriKind.Relative)) as ResourceDictionary;
        }

        #endregion

        #region Methods

        /// <summary>
        ///     Selects the appropriate <see cref="T:System.Windows.DataTemplate"/>, given the specified data item and element.
        /// </summary>
        /// <param name="item">The data content for which to select a template.</param>
        /// <param name="container">The element to which the template is applied.</param>
        /// <returns>
        ///     A <see cref="T:System.Windows.DataTemplate"/> or null. The default value is null.
        /// </returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A UserTaskItem gets its own search template, and any other IHomeItem gets the
            // general one. Items that are not home items get null.
            var hItem = item as IHomeItem;
            {
                if (hItem != null)
                {
                    if (item is UserTaskItem)
                    {
                        return (DataTemplate)s_rd["UserTaskItemSearchTemplate"];
                    }
                    return (DataTemplate)s_rd["HomeItemSearchTemplate"];
                }
            }
            return null;
        }

        #endregion
    }

    #endregion
}
