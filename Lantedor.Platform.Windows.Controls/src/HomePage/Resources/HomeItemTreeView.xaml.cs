using Lantedor.Collections;
using Lantedor.Extensions;
using Lantedor.Platform.Interfaces.Home;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Windows.Data.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.HomePage.Resources
{
    using Workspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
    /// <summary>
    /// Represents a home item tree view control. This class inherits from UserControl and provides additional features
    /// to manipulate and interact with home items in a tree view structure.
    /// </summary>
    public partial class HomeItemTreeView : UserControl
    {
        #region Dependency properties

        /// <summary>
        /// The displayed folders property
        /// </summary>
        public static readonly DependencyProperty DisplayedFoldersProperty = DependencyProperty.Register("DisplayedFolders", typeof(SortableObservableCollection<IUserHomeItem>), typeof(HomeItemTreeView));

        /// <summary>
        /// The is querying property
        /// </summary>
        public static readonly DependencyProperty IsQueryingProperty = DependencyProperty.Register("IsQuerying", typeof(bool), typeof(HomeItemTreeView), new PropertyMetadata(false));

        /// <summary>
        /// Is SelectionValid property
        /// </summary>
        public static readonly DependencyProperty IsSelectionValidProperty = DependencyProperty.Register("IsSelectionValid", typeof(bool), typeof(HomeItemTreeView), new PropertyMetadata(false));

        /// <summary>
        /// The Selected Tree View Item property
        /// </summary>
        public static readonly DependencyProperty SelectedTreeViewItemProperty = DependencyProperty.Register("SelectedTreeViewItem", typeof(UserHomeItem), typeof(HomeItemTreeView));

        /// <summary>
        /// The show user tasks property
        /// </summary>
        public static readonly DependencyProperty ShowUserTaskProperty = DependencyProperty.Register("ShowUserTask", typeof(bool), typeof(HomeItemTreeView), new PropertyMetadata(false));

        /// <summary>
        /// The FolderOnlySelectionMode property
        /// </summary>
        public static readonly DependencyProperty FolderOnlySelectionModeProperty = DependencyProperty.Register("FolderOnlySelectionMode", typeof(bool), typeof(HomeItemTreeView), new PropertyMetadata(false));

        #endregion

        #region Fields

        /// <summary>
        /// Filled from the workspace on every initialization and read when private tasks are listed
        /// under folders and at the root.
        /// </summary>
        private readonly List<IUserTask> m_privateTasks = new List<IUserTask>();

        /// <summary>
        /// Ids of tasks already placed under some folder, so the root pass that follows does not
        /// add the same task a second time.
        /// </summary>
        private List<Guid> m_createdTasks = new List<Guid>();

        /// <summary>
        /// Ids that may not be chosen as a destination: the item being moved and, for a folder,
        /// every folder below it. Rebuilt on each initialization.
        /// </summary>
        private List<Guid> m_disabledDestination = new List<Guid>();

        /// <summary>
        /// Guid.Empty when nothing is being moved; no folder in the groups should have that id, so
        /// nothing gets disabled.
        /// </summary>
        private Guid InitialItemToModify;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the displayed folders.
        /// </summary>
        /// <value>
        /// The displayed folders.
        /// </value>
        public SortableObservableCollection<IUserHomeItem> DisplayedFolders
        {
            get { return (SortableObservableCollection<IUserHomeItem>)GetValue(DisplayedFoldersProperty); }
            set { SetValue(DisplayedFoldersProperty, value); }
        }

        /// <summary>
        /// Gets the is querying.
        /// </summary>
        /// <value>
        /// The is querying.
        /// </value>
        public bool IsQuerying
        {
            get { return (bool)GetValue(IsQueryingProperty); }
            private set { SetValue(IsQueryingProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is selection valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is selection valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelectionValid
        {
            get { return (bool)GetValue(IsSelectionValidProperty); }
            set { SetValue(IsSelectionValidProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected tree view item.
        /// </summary>
        /// <value>
        /// The selected tree view item.
        /// </value>
        public UserHomeItem SelectedTreeViewItem
        {
            get { return (UserHomeItem)GetValue(SelectedTreeViewItemProperty); }
            set { SetValue(SelectedTreeViewItemProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show user tasks
        /// </summary>
        public bool ShowUserTask
        {
            get { return (bool)GetValue(ShowUserTaskProperty); }
            set { SetValue(ShowUserTaskProperty, value); }
        }

        /// <summary>
        /// Picks the source of both folders and tasks: the private hierarchy and private task list
        /// when true, the public ones when false.
        /// </summary>
        private bool IsPrivateTaskActive { get; set; }

        private UserTaskHelper TaskHelper { get; set; }

        /// <summary>
        /// Task type mapped to its allowed subtypes; a task is shown only when its type is a key
        /// here and its subtype is in that key's list.
        /// </summary>
        private IDictionary<Guid, List<Guid>> TaskTypes { get; set; }

        private List<IFolderItem> UserTaskGroups { get; set; }

        private IDatastoreProxy Proxy { get; set; }

        private Workspace Workspace { get; set; }

        /// <summary>
        /// Gets a value indicating whether folders can be selected only
        /// </summary>
        public bool FolderOnlySelectionMode
        {
            get => (bool)GetValue(FolderOnlySelectionModeProperty);
            set => SetValue(FolderOnlySelectionModeProperty, value);
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public HomeItemTreeView()
        {
            // Set before InitializeComponent so the TreeView's ItemsSource binding finds a
            // collection right away; InitializeAsync clears it but never replaces it.
            DisplayedFolders = new SortableObservableCollection<IUserHomeItem>();
            InitializeComponent();
        }

        /// <summary>
        /// Called when [tree view selected item changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="routedPropertyChangedEventArgs">The routed property changed event arguments.</param>
        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> routedPropertyChangedEventArgs)
        {
            // The handler only reads the selection and ignores the event arguments. When the
            // selection becomes null, the previous item and its validity are kept.
            if (m_tvTaskGroups.SelectedItem is UserHomeItem currentSelection)
            {
                SelectedTreeViewItem = currentSelection;
                // Valid only when the item is not the moved item or one of its descendants and, in
                // folder-only mode, is a folder.
                IsSelectionValid = !m_disabledDestination.Contains(currentSelection.Id) && (!FolderOnlySelectionMode || currentSelection.HomeItemType == HomeItemType.Folder);
            }
        }

        /// <summary>
        /// Gets the matching task.
        /// </summary>
        /// <param name="taskName">Name of the task.</param>
        public Guid GetMatchingTask(string taskName)
        {
            // Searches only the current selection: the selected task itself, or the direct task
            // children of the selected folder.
            return GetMatchingTaskAtLocation(taskName, SelectedTreeViewItem);
        }

        /// <summary>
        /// Gets a task matching the given name at the given location. <b>Match is exact.</b>
        /// </summary>
        /// <param name="taskName">The name to search in the children.</param>
        /// <param name="location">The current location inside the home item hierarchy.</param>
        /// <returns>The GUID of the matching user task or Guid.Empty</returns>
        public Guid GetMatchingTaskAtLocation(string taskName, IUserHomeItem location)
        {
            // Guid.Empty means no match. Names are compared ordinally and case-sensitively, and
            // the first match in child order wins.
            Guid foundTask = Guid.Empty;
            var tasks = GetTasksAtLocation(location);

            foreach (var task in tasks)
            {
                if (task.Name == taskName)
                {
                    foundTask = task.Id;
                    break;
                }
            }

            return foundTask;
        }

        /// <summary>
        /// Refreshes the entire control.
        /// </summary>
        /// <param name="workspace">Workspace</param>
        /// <param name="isPrivateTaskActive">is private task active</param>
        /// <param name="taskType">Filter Task Type</param>
        /// <param name="taskSubType">Filter Task SubType</param>
        /// <param name="itemToModify">The GUID of the item to modify(move).</param>
        public System.Threading.Tasks.Task InitializeAsync(Workspace workspace, bool isPrivateTaskActive, Guid taskType, Guid taskSubType, Guid itemToModify)
        {
            // Convenience overload that filters on exactly one type and one subtype.
            return InitializeAsync(workspace, isPrivateTaskActive, new Dictionary<Guid, List<Guid>> { { taskType, new List<Guid> { taskSubType } } }, itemToModify);
        }

        /// <summary>
        /// Refreshes the entire control.
        /// </summary>
        /// <param name="workspace">Workspace</param>
        /// <param name="isPrivateTaskActive">is private task active</param>
        /// <param name="taskTypes">Filter Task Types</param>
        /// <param name="itemToModify">The GUID of the item to modify(move).</param>
        public async System.Threading.Tasks.Task InitializeAsync(Workspace workspace, bool isPrivateTaskActive, IDictionary<Guid, List<Guid>> taskTypes, Guid itemToModify)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;
            IsPrivateTaskActive = isPrivateTaskActive;
            InitialItemToModify = itemToModify;
            TaskTypes = taskTypes;

            try
            {
                // This is set before the first await so that anything bound to IsQuerying sees the
                // load. The finally block resets it even when a query throws.
                IsQuerying = true;
                DisplayedFolders.Clear();
                // This list is replaced rather than cleared. The selection handler reads the field
                // each time, so it always sees the new list.
                m_disabledDestination = new List<Guid>();

                TaskHelper = new UserTaskHelper(Workspace);

                // This must be emptied before the folders are walked. Otherwise tasks placed under
                // folders in an earlier load would be missing from this load's root.
                m_createdTasks.Clear();

                m_privateTasks.Clear();
                lock (m_privateTasks)
                {
                    m_privateTasks.AddRange(TaskHelper.GetPrivateTasks());
                }

                IHomeService homeService = Workspace.Services.Get<IHomeService>();
                if (homeService != null)
                {
                    if (isPrivateTaskActive)
                    {
                        // Build the hierarchy of user task private folders.
                        homeService.BuildPrivateTreeViewHierarchy();
                        UserTaskGroups = homeService.PrivateTaskGroup;
                    }
                    else
                    {
                        // Build the hierarchy of user task folders.
                        await homeService.BuildPublicTreeViewHierarchyAsync();
                        UserTaskGroups = homeService.PublicTaskGroup;
                    }

                    // Must run after UserTaskGroups is assigned, because the lookup is done in
                    // that list.
                    AddDisabledDestinations(InitialItemToModify.ObjectToList());

                    var homeSection = UserHomeItem.CreateRoot();
                    var publics = (IList<Guid>)await TaskHelper.GetPublicTasksAsync(ValidFlags.Standard);
                    var publicTasks = new HashSet<Guid>(publics);

                    foreach (var taskGroup in UserTaskGroups)
                    {
                        // Only top-level folders start the walk; nested folders are reached
                        // through their parents' Children ids.
                        if (taskGroup.Parent == Guid.Empty)
                        {
                            var children = GetChildOfChild(taskGroup, publicTasks);
                            homeSection.Children.Add(new UserHomeItem(taskGroup, children));
                        }
                    }

                    // Runs after every folder has been walked, so m_createdTasks holds all tasks
                    // already placed. The tasks left over (at most once per Guid) go directly
                    // under the root.
                    if (ShowUserTask)
                    {
                        if (IsPrivateTaskActive)
                        {
                            foreach (var userTask in m_privateTasks)
                            {
                                // The private filter does not check read privilege, unlike the
                                // public branch below.
                                if (taskTypes.TryGetValue(userTask.TaskType, out var subTypes) && subTypes.Contains(userTask.TaskSubType) && !m_createdTasks.Contains(userTask.Guid))
                                {
                                    var taskItem = new UserHomeItem(homeSection.Id, userTask);
                                    homeSection.Children.Add(taskItem);
                                }
                            }
                        }
                        else
                        {
                            foreach (var taskId in publics)
                            {
                                if (!m_createdTasks.Contains(taskId))
                                {
                                    IUserTask entity = Workspace.Proxy.EntityManager.GetEntity<IBOUserTask>(taskId);
                                    // A public task is shown only when its entity resolves, the
                                    // user has read access, and its type and subtype pass the
                                    // filter.
                                    if (entity != null && Workspace.Privileges.HasPrivilege(taskId, EntityAccessLevel.Read) && taskTypes.TryGetValue(entity.TaskType, out var subTypes) && subTypes.Contains(entity.TaskSubType))
                                    {
                                        homeSection.Children.Add(new UserHomeItem(homeSection.Id, entity));
                                    }
                                }
                            }
                        }
                    }

                    DisplayedFolders.Add(homeSection);
                    // Sorting is recursive and runs only after the whole tree is built. That way
                    // children added during the walk also end up ordered.
                    UserHomeItemComparer.Sort(DisplayedFolders);
                }
            }
            finally
            {
                IsQuerying = false;
            }
        }

        /// <summary>
        /// Adds all the ids as <see cref="IFolderItem.Guid"/> and their children to disabled destination.
        /// </summary>
        /// <param name="homeItems">List of items</param>
        private void AddDisabledDestinations(List<Guid> homeItems)
        {
            // Depth-first: a folder's descendants are disabled before the folder itself. An id
            // that is not a folder in UserTaskGroups, such as a task, is skipped, so a moved task
            // is not added here.
            foreach (var homeItem in homeItems)
            {
                var item = UserTaskGroups.Find(x => x.Guid == homeItem);
                if (item != null)
                {
                    AddDisabledDestinations(item.Children);
                    m_disabledDestination.Add(item.Guid);
                }
            }
        }

        /// <summary>
        /// Adds a child.
        /// </summary>
        private List<UserHomeItem> AddChildItem(Guid parent, Guid taskGuid, HashSet<Guid> publicTasks)
        {
            var items = new List<UserHomeItem>();
            foreach (var taskGroup in UserTaskGroups)
            {
                if (taskGuid == taskGroup.Guid)
                {
                    items.AddRange(AddItems(parent, taskGroup, publicTasks));
                    break;
                }
            }
            if (ShowUserTask)
            {
                if (IsPrivateTaskActive)
                {
                    foreach (var userTask in m_privateTasks)
                    {
                        if (taskGuid == userTask.Guid && TaskTypes.TryGetValue(userTask.TaskType, out var subTypes) && subTypes.Contains(userTask.TaskSubType))
                        {
                            items.Add(new UserHomeItem(parent, userTask));
                            // Recorded so the root pass in InitializeAsync does not list this task
                            // again.
                            m_createdTasks.Add(userTask.Guid);
                        }
                    }
                }
                else if (publicTasks?.Contains(taskGuid) == true)
                {
                    var entity = Proxy.EntityManager.GetEntity<IBOUserTask>(taskGuid);
                    if (entity != null && Workspace.Privileges.HasPrivilege(taskGuid, EntityAccessLevel.Read) && TaskTypes.TryGetValue(entity.TaskType, out var subTypes) && subTypes.Contains(entity.TaskSubType))
                    {
                        var children = new UserHomeItem(parent, entity);
                        items.Add(children);
                        m_createdTasks.Add(children.Id);
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Adds the items.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="children">The children.</param>
        private List<UserHomeItem> AddItems(Guid folder, IFolderItem children, HashSet<Guid> publicTasks)
        {
            var items = new List<UserHomeItem>();
            var userTaskGroup = new UserHomeItem(folder, children);
            items.Add(userTaskGroup);
            if (children.Children.Count > 0)
            {
                userTaskGroup.Children.AddRange(GetChildOfChild(children, publicTasks));
            }
            return items;
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        /// <param name="itemId">The item id.</param>
        public IUserHomeItem GetItem(Guid itemId)
        {
            // This assumes InitializeAsync has finished and added the root; on an empty collection
            // the indexer throws.
            if (DisplayedFolders[0].Id == itemId)
            {
                return DisplayedFolders[0];
            }

            // Walks the whole subtree on every call; returns null when the id is not found.
            var children = GetChildOfChild(DisplayedFolders[0]);
            return children.FirstOrDefault(item => item.Id == itemId);
        }

        /// <summary>
        /// Gets the child of child form the IFolderItem.
        /// </summary>
        /// <param name="userTaskGroup">The user task group.</param>
        public List<IUserHomeItem> GetChildOfChild(IUserHomeItem userTaskGroup)
        {
            // Descendants of a folder are listed before the folder itself (post-order).
            var child = new List<IUserHomeItem>();
            foreach (var item in userTaskGroup.Children)
            {
                if (item.HomeItemType == HomeItemType.Folder)
                {
                    child.AddRange(GetChildOfChild(item));
                }

                child.Add(item);
            }

            return child;
        }

        private List<UserHomeItem> GetChildOfChild(IFolderItem userTaskGroup, HashSet<Guid> publicTasks)
        {
            var child = new List<UserHomeItem>();
            foreach (var item in userTaskGroup.Children)
            {
                // task added here
                child.AddRange(AddChildItem(userTaskGroup.Guid, item, publicTasks));
            }

            return child;
        }

        /// <summary>
        /// Gets the tasks of the given folder or the given task itself
        /// </summary>
        /// <param name="location">Location</param>
        public IEnumerable<IUserHomeItem> GetTasksAtLocation(IUserHomeItem location)
        {
            var items = new List<IUserHomeItem>();
            if (location != null)
            {
                switch (location.HomeItemType)
                {
                    case HomeItemType.Folder:
                        var homeItems = location.Children.Where(c => c.HomeItemType == HomeItemType.Task).ToList();
                        items.AddRange(homeItems);
                        break;
                    case HomeItemType.Task:
                        items.Add(location);
                        break;
                }
            }

            return items;
        }
    }

    /// <summary>
    /// Sorts the <see cref="IUserHomeItem"/>
    /// </summary>
    /// <seealso cref="System.Collections.Generic.IComparer{Lantedor.Platform.Interfaces.Home.IUserHomeItem}" />
    public class UserHomeItemComparer : IComparer<IUserHomeItem>
    {
        /// <summary>
        /// The instance to use
        /// </summary>
        public static readonly UserHomeItemComparer Instance = new UserHomeItemComparer();

        /// <summary>
        /// Prevents a default instance of the <see cref="UserHomeItemComparer"/> class from being created.
        /// </summary>
        private UserHomeItemComparer()
        {
        }

        /// <summary>
        /// Compares the HomeItem
        /// </summary>
        /// <returns>Returns 0 if equal</returns>
        public int Compare(IUserHomeItem left, IUserHomeItem right)
        {
            // This relies on the order of the HomeItemType enum values to separate folders from
            // tasks. Names are then compared with the current culture.
            var result = left.HomeItemType.CompareTo(right.HomeItemType);
            if (result != 0)
                return result;

            return string.Compare(left.Name, right.Name);
        }

        /// <summary>
        /// Sorts the items by folder/task name
        /// </summary>
        public static void Sort(SortableObservableCollection<IUserHomeItem> items)
        {
            // This sorts each level in place. The recursion ends at leaves because every
            // UserHomeItem constructor creates a Children collection, which is never null.
            items.Sort(i => i, Instance);
            foreach (var i in items)
            {
                Sort(i.Children);
            }
        }
    }
}
