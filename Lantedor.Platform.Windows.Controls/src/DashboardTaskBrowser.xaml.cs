using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Lantedor.Collections;
using Lantedor.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Interfaces.Home;
using Lantedor.Platform.Windows.Controls.HomePage.Resources;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Common.XmlBusinessObjects.User;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Provides the interface for browsing user tasks by type
    /// </summary>
    public partial class DashboardTaskBrowser
    {
        /// <summary>
        /// Dependency property used to register retrieved task groups.
        /// </summary>
        public static readonly DependencyProperty DisplayedFoldersProperty = DependencyProperty.Register(nameof(DisplayedFolders), typeof(ObservableCollection<IUserHomeItem>), typeof(DashboardTaskBrowser));

        /// <summary>
        /// Dependency property used to register whether tasks are being queried.
        /// </summary>
        public static readonly DependencyProperty IsQueryingProperty = DependencyProperty.Register(nameof(IsQuerying), typeof(bool), typeof(DashboardTaskBrowser), new PropertyMetadata(false));

        /// <summary>
        /// Dependency property used to register selected item in the tree view.
        /// </summary>
        public static readonly DependencyProperty SelectedTreeViewItemProperty = DependencyProperty.Register(nameof(SelectedTreeViewItem), typeof(UserHomeItem), typeof(DashboardTaskBrowser));

        /// <summary>
        /// Has a task
        /// </summary>
        public bool HasTasks { get; set; }

        /// <summary>
        /// Event raised when the user has selected a user task.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Gets or sets the list of task group (i.e. Public tasks group and/or private tasks group).
        /// </summary>
        public ObservableCollection<IUserHomeItem> DisplayedFolders
        {
            get => (ObservableCollection<IUserHomeItem>)GetValue(DisplayedFoldersProperty);
            set => SetValue(DisplayedFoldersProperty, value);
        }

        /// <summary>
        /// Gets a value indicating whether the user is querying tasks.
        /// </summary>
        public bool IsQuerying
        {
            get => (bool)GetValue(IsQueryingProperty);
            private set => SetValue(IsQueryingProperty, value);
        }

        /// <summary>
        /// Gets or sets the selected tree view item.
        /// </summary>
        public UserHomeItem SelectedTreeViewItem
        {
            get => (UserHomeItem)GetValue(SelectedTreeViewItemProperty);
            set => SetValue(SelectedTreeViewItemProperty, value);
        }

        private List<IUserTask> m_privateTasks = new List<IUserTask>();
        private List<Guid> m_createdTasks = new List<Guid>();
        private IHomeService m_homeService;
        private bool m_managePrivateTaskGranted;
        private bool m_viewPublicTaskGranted;
        private bool m_ignoreSelectionChangeEvents;

        /// <summary>
        /// Gets or sets the allowed task types and their associated subtypes.
        /// </summary>
        private IDictionary<Guid, List<Guid>> TaskTypes { get; set; }

        /// <summary>
        /// Gets or sets the data model proxy.
        /// </summary>
        private IDatastoreProxy Proxy { get; set; }

        private IWorkspace Workspace { get; set; }

        private IHomeService HomeService
        {
            get
            {
                // The service is fetched once, on first use. Workspace must already be set, so
                // this is not usable before InitializeAsync.
                if (m_homeService == null)
                {
                    m_homeService = Workspace.Services.Get<IHomeService>();
                }
                return m_homeService;
            }
        }

        /// <summary>
        /// All folders available for the current user.
        /// </summary>
        private List<IFolderItem> PublicAndPrivateTaskGroup
        {
            get
            {
                var folders = new List<IFolderItem>();
                if (HomeService.PrivateTaskGroup != null)
                {
                    // Private folders come first, so a Guid found in both groups resolves to the
                    // private folder in AddChildItem.
                    folders.AddRange(HomeService.PrivateTaskGroup);
                }

                if (HomeService.PublicTaskGroup != null)
                {
                    folders.AddRange(HomeService.PublicTaskGroup);
                }

                return folders;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardTaskBrowser"/> class.
        /// </summary>
        public DashboardTaskBrowser()
        {
            // DisplayedFolders is set before InitializeComponent so the tree's ItemsSource binding
            // finds a collection when the XAML loads. Callers add and clear this same instance and
            // never replace it.
            DisplayedFolders = new ObservableCollection<IUserHomeItem>();
            InitializeComponent();
        }

        /// <summary>
        ///     Handle the SelectedItemChanged event.
        /// </summary>
        /// <param name="sender">The object that fired the event.</param>
        /// <param name="e">The event data.</param>
        private void OnSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (m_ignoreSelectionChangeEvents)
            {
                return;
            }

            UserHomeItem selectedItem = e.NewValue as UserHomeItem;

            if (IsSelectionValid(selectedItem))
            {
                SelectedTreeViewItem = selectedItem;

                SelectionChanged?.Invoke(this, null);
            }
        }

        /// <summary>
        /// Initializes the list of items in the tree view.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="taskType">The task type of the task group.</param>
        /// <param name="taskSubType">The task sub type of the tasks.</param>
        public Task InitializeAsync(IWorkspace workspace, Guid taskType, Guid taskSubType)
        {
            // This wraps one type and subtype into the dictionary form, accepting exactly that
            // pair.
            return InitializeAsync(workspace, new Dictionary<Guid, List<Guid>> { { taskType, new List<Guid> { taskSubType } } });
        }

        /// <summary>
        /// Initializes the list of items in the tree view.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        /// <param name="taskTypes">The acceptable task types and subtypes (key=taskType, value=taskSubType).</param>
        public Task InitializeAsync(IWorkspace workspace, IDictionary<Guid, List<Guid>> taskTypes)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;
            TaskTypes = taskTypes;
            m_managePrivateTaskGranted = workspace.Privileges.HasPrivilege(Privilege.ManagePrivateTasks);
            m_viewPublicTaskGranted = workspace.Privileges.HasPrivilege(Privilege.ViewUserTasks);
            return RefreshAllTasksAsync();
        }

        /// <summary>
        /// Refreshes task in the tree view.
        /// </summary>
        public async Task RefreshAllTasksAsync()
        {
            try
            {
                IsQuerying = true;
                DisplayedFolders.Clear();

                var privateSection = UserHomeItem.CreatePrivate();
                var publicSection = UserHomeItem.CreatePublic();
                InitializePrivateTasks(privateSection, TaskTypes);
                // The private section is built in full before the public query starts. Both
                // sections are filled before either is added to DisplayedFolders, so the tree
                // shows each section complete.
                await InitializePublicTasksAsync(publicSection, TaskTypes);

                publicSection.IsExpanded = true;
                privateSection.IsExpanded = true;

                // Each section is shown only with its privilege. Its Initialize method has already
                // returned it empty without that privilege.
                if (m_managePrivateTaskGranted)
                {
                    DisplayedFolders.Add(privateSection);
                }

                if (m_viewPublicTaskGranted)
                {
                    DisplayedFolders.Add(publicSection);
                }
            }
            finally
            {
                // IsQuerying is reset even when a query throws, so the busy state never stays set.
                // The exception still passes to the caller.
                IsQuerying = false;
            }
        }

        /// <summary>
        /// Selects the dashboard given the ID.
        /// </summary>
        /// <param name="dashboardId">The dashboard identifier.</param>
        public void SelectDashboard(Guid dashboardId)
        {
            // SelectDashboard searches only the direct children of each shown section. A dashboard
            // nested inside a folder is not found and nothing is selected.
            if (DisplayedFolders == null || DisplayedFolders.Count == 0)
            {
                return;
            }

            m_tvTaskGroups.Focus();

            // A match that is not a UserHomeItem would throw InvalidCastException in this cast.
            foreach (UserHomeItem item in GetAllHomeItems())
            {
                if (item.Id == dashboardId)
                {
                    SelectUserHomeItem(item);
                    return;
                }
            }
        }

        /// <summary>
        /// Check if the selected item is a valid task.
        /// </summary>
        private static bool IsSelectionValid(UserHomeItem selectedItem)
        {
            if (selectedItem == null)
            {
                return false;
            }

            // Empty ids and the two section headers cannot be picked. Clicking them leaves
            // SelectedTreeViewItem unchanged and raises no event.
            if (selectedItem.Id == Guid.Empty || selectedItem.Id == UserHomeItem.PrivateHomeItemSectionId || selectedItem.Id == UserHomeItem.PublicHomeItemSectionId)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Enumerates all task and group in the list.
        /// </summary>
        /// <returns>All task and group in the list.</returns>
        private List<IUserHomeItem> GetAllHomeItems()
        {
            var allItems = new List<IUserHomeItem>();

            if (DisplayedFolders == null || DisplayedFolders.Count == 0)
            {
                return allItems;
            }

            if (m_managePrivateTaskGranted)
            {
                // Sections are found by their fixed ids, not by position, because either section
                // may be missing.
                var privateFolder = DisplayedFolders.FirstOrDefault(x => x.Id == UserHomeItem.PrivateHomeItemSectionId)?.Children;
                if (privateFolder != null && privateFolder.Any())
                {
                    allItems.AddRange(privateFolder);
                }
            }

            if (m_viewPublicTaskGranted)
            {
                var publicFolder = DisplayedFolders.FirstOrDefault(x => x.Id == UserHomeItem.PublicHomeItemSectionId)?.Children;
                if (publicFolder != null && publicFolder.Any())
                {
                    allItems.AddRange(publicFolder);
                }
            }

            return allItems;
        }

        /// <summary>
        /// Selects the user home item.
        /// </summary>
        /// <param name="homeItem">The home item.</param>
        private void SelectUserHomeItem(UserHomeItem homeItem)
        {
            // The tree raises SelectedItemChanged while IsSelected is being set. Raising the flag
            // first keeps a selection made in code from setting SelectedTreeViewItem and raising
            // SelectionChanged. The flag is reset only because the handler runs during this same
            // call.
            m_ignoreSelectionChangeEvents = true;

            homeItem.IsSelected = true;

            m_ignoreSelectionChangeEvents = false;
        }

        /// <summary>
        /// Initializes the private tasks.
        /// </summary>
        /// <param name="privateSection">The private section.</param>
        /// <param name="taskTypes">The task types.</param>
        private void InitializePrivateTasks(UserHomeItem privateSection, IDictionary<Guid, List<Guid>> taskTypes)
        {
            if (!m_managePrivateTaskGranted)
            {
                return;
            }

            var deserializedLayouts = UserLayouts.Deserialize(Proxy.EntityManager.CurrentUser.XmlLayouts);
            // The lock guards only the refill. AddChildItem later reads m_privateTasks without it.
            lock (m_privateTasks)
            {
                m_privateTasks.Clear();
                foreach (var task in deserializedLayouts.PrivateTasks)
                {
                    m_privateTasks.Add(task);
                }
            }

            if (HomeService != null)
            {
                m_createdTasks.Clear();
                HomeService.BuildPrivateTreeViewHierarchy();

                foreach (var f in HomeService.PrivateTaskGroup.OrderBy(i => i.Name))
                {
                    if (f.Parent == Guid.Empty)
                    {
                        // Passing null for the public set means folders in this section never take
                        // public tasks, only private ones.
                        var childItems = GetChildOfChild(f, null);
                        privateSection.Children.Add(new UserHomeItem(f, childItems));
                    }
                }

                foreach (var t in m_privateTasks.OrderBy(i => i.Name))
                {
                    // A task is kept only when its type is a key in taskTypes and its subtype is
                    // in that key's list. Example: with { T: [S1] }, a task of type T and subtype
                    // S2 is hidden.
                    if (taskTypes.TryGetValue(t.TaskType, out List<Guid> subTypes)
                        && subTypes.Contains(t.TaskSubType)
                        && !m_createdTasks.Contains(t.Guid))
                    {
                        var item = new UserHomeItem(privateSection.Id, t);
                        privateSection.Children.Add(item);
                        HasTasks = true;
                    }
                }
            }

            UserHomeItemComparer.Sort(privateSection.Children);
        }

        /// <summary>
        /// Initializes the public tasks.
        /// </summary>
        /// <param name="publicSection">The public section.</param>
        /// <param name="taskTypes">The task types.</param>
        private async Task InitializePublicTasksAsync(UserHomeItem publicSection, IDictionary<Guid, List<Guid>> taskTypes)
        {
            if (!m_viewPublicTaskGranted)
            {
                return;
            }

            // m_createdTasks gathers every task already placed inside a folder, so it can be
            // skipped later as a loose top-level item. It is cleared here, before any folder is
            // walked. InitializePrivateTasks runs first in RefreshAllTasksAsync and clears the
            // list itself before walking its own folders.
            m_createdTasks.Clear();
            await HomeService.BuildPublicTreeViewHierarchyAsync();
            // Two steps, in order: first the ids of all user tasks, then one batch query for their
            // common fields (without the description). The batch query fills the entity manager,
            // so the GetEntity calls that follow can find each task by id.
            IList<Guid> publicTasks = await PrefetchUserTasksAsync();

            var publicSet = new HashSet<Guid>(publicTasks);
            foreach (var f in HomeService.PublicTaskGroup.OrderBy(i => i.Name))
            {
                if (f.Parent == Guid.Empty)
                {
                    var childItems = GetChildOfChild(f, publicSet);
                    // Public folders that end up with no visible task anywhere below them are left
                    // out. Private folders are always added, even when empty.
                    if (childItems.Count > 0)
                    {
                        publicSection.Children.Add(new UserHomeItem(f, childItems));
                    }
                }
            }

            var taskItems = new List<UserHomeItem>();
            foreach (var publicTask in publicTasks)
            {
                if (!m_createdTasks.Contains(publicTask))
                {
                    var task = Proxy.EntityManager.GetEntity<IBOUserTask>(publicTask);
                    // Besides type and subtype, each public task also needs View access to that
                    // task itself, not only the section-wide privilege.
                    if (task != null && taskTypes.TryGetValue(task.TaskType, out List<Guid> subTypes) && subTypes.Contains(task.TaskSubType) && Workspace.Privileges.HasPrivilege(publicTask, EntityAccessLevel.View))
                    {
                        taskItems.Add(new UserHomeItem(publicSection.Id, task));
                        HasTasks = true;
                    }
                }
            }

            // HasTasks is never reset to false, so after an earlier refresh has found any task,
            // this test passes even when none were found now.
            if (HasTasks)
            {
                publicSection.Children.AddRange(taskItems);
            }

            UserHomeItemComparer.Sort(publicSection.Children);
        }

        /// <summary>
        /// Prefetches the user tasks.
        /// </summary>
        /// <returns>The task guids.</returns>
        private async Task<IList<Guid>> PrefetchUserTasksAsync()
        {
            var userTasks = new List<Guid>();
            var query = new EntityTypeQuery();
            query.QueryTypeData.Add(EntityType.UserTask);
            var queryResult = await Proxy.EntityManager.EntityQueryAsync(query);

            // On a failed or empty query, the list stays empty, so the public section gets no
            // folders and no tasks.
            if (queryResult.Successful && queryResult.Results.Count > 0)
            {
                userTasks.AddRange(queryResult.Results);
                var validFlags = ValidFlags.Common & ~ValidFlags.Description;

                var entityQuery = new EntityGuidQuery();
                foreach (Guid result in queryResult.Results)
                    entityQuery.QueryData.Add(result, new EntityGuidQueryData(result, EntityType.UserTask, validFlags));

                await Proxy.EntityManager.EntityQueryAsync(entityQuery);
            }
            return userTasks;
        }

        /// <summary>
        /// Adds the child items.
        /// </summary>
        private IList<UserHomeItem> AddChildItem(Guid parent, Guid taskGuid, HashSet<Guid> publicTasks)
        {
            // taskGuid may name a folder, a private task or a public task. All three lookups run,
            // so one id can add more than one item.
            var childItems = new List<UserHomeItem>();

            // Retrieve task group.
            foreach (var item in PublicAndPrivateTaskGroup)
            {
                if (taskGuid == item.Guid)
                {
                    // This recurses through AddItems and GetChildOfChild. A folder that lists
                    // itself or an ancestor as a child never ends the recursion.
                    var child = AddItems(parent, item, publicTasks);
                    if (child.Count > 0)
                    {
                        childItems.AddRange(child);
                        // The loop stops at the first match that yields items. A matching folder
                        // that yields nothing lets the search go on to a later folder with the
                        // same Guid.
                        break;
                    }
                }
            }

            // Retrieve private task.
            foreach (var task in m_privateTasks)
            {
                if (taskGuid == task.Guid && TaskTypes.TryGetValue(task.TaskType, out List<Guid> subTypes) && subTypes.Contains(task.TaskSubType))
                {
                    HasTasks = true;
                    childItems.Add(new UserHomeItem(parent, task));
                    m_createdTasks.Add(task.Guid);
                }
            }

            // Retrieve public task.
            if (publicTasks?.Contains(taskGuid) == true)
            {
                var publicTask = Proxy.EntityManager.GetEntity<IBOUserTask>(taskGuid);
                if (publicTask != null && TaskTypes.TryGetValue(publicTask.TaskType, out List<Guid> subTypes) && subTypes.Contains(publicTask.TaskSubType) && Workspace.Privileges.HasPrivilege(taskGuid, EntityAccessLevel.View))
                {
                    HasTasks = true;
                    UserHomeItem userHomeItem = new UserHomeItem(parent, publicTask);
                    childItems.Add(userHomeItem);
                    m_createdTasks.Add(userHomeItem.Id);
                }
            }

            return childItems;
        }

        private List<UserHomeItem> AddItems(Guid folder, IFolderItem children, HashSet<Guid> publicTasks)
        {
            var childItems = new List<UserHomeItem>();
            if (children.Children.Count > 0)
            {
                // Items inside a nested folder are sorted by name here. Top-level sections are
                // sorted later by UserHomeItemComparer.
                var sortedList = GetChildOfChild(children, publicTasks).OrderBy(i => i.Name);
                if (sortedList.Any())
                {
                    var item = new UserHomeItem(folder, children);
                    item.Children.AddRange(sortedList);
                    childItems.Add(item);
                }
            }

            return childItems;
        }

        /// <summary>
        /// Gets a home item from its ID.
        /// </summary>
        /// <param name="itemId">The home item ID.</param>
        /// <returns>The home item.</returns>
        public IUserHomeItem GetItem(Guid itemId)
        {
            foreach (var section in DisplayedFolders)
            {
                // Root item.
                if (section.Id == itemId)
                {
                    return section;
                }

                var childItems = GetChildOfChild(section);
                var found = childItems.FirstOrDefault(item => item.Id == itemId);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves all of UserTaskGroup's children items.
        /// </summary>
        /// <param name="userTaskGroup">The user task group.</param>
        /// <returns>A list of children.</returns>
        public List<IUserHomeItem> GetChildOfChild(IUserHomeItem userTaskGroup)
        {
            var childOfChild = new List<IUserHomeItem>();
            foreach (var child in userTaskGroup.Children)
            {
                // Is folder.
                if (child.HomeItemType == HomeItemType.UserFolder)
                {
                    // Each folder's descendants are listed before the folder itself. Example:
                    // folder F holding task A gives [A, F].
                    var currentChild = GetChildOfChild(child);
                    if (currentChild.Count > 0)
                    {
                        childOfChild.AddRange(currentChild);
                    }
                }

                childOfChild.Add(child);
            }

            return childOfChild;
        }

        /// <summary>
        /// Gets the child of child.
        /// </summary>
        /// <param name="userTaskGroup">The user task group.</param>
        /// <param name="publicTasks">The top level public tasks.</param>
        /// <returns>The list of child.</returns>
        private List<UserHomeItem> GetChildOfChild(IFolderItem userTaskGroup, HashSet<Guid> publicTasks)
        {
            var childOfChild = new List<UserHomeItem>();
            foreach (var child in userTaskGroup.Children)
            {
                var currentChild = AddChildItem(userTaskGroup.Guid, child, publicTasks);
                if (currentChild.Count > 0)
                {
                    childOfChild.AddRange(currentChild);
                }
            }

            return childOfChild;
        }
    }
}
