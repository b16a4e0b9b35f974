/*
 * A WPF user control, plugged into a workspace as an extension, that holds home-page task items
 * and keeps them in step with the datastore proxy's logon state and the home service. Initialize
 * attaches to the workspace, subscribes to proxy events, fetches the home service if already
 * logged on, then awaits a data refresh and sorts. Logon fetches the home service and reloads the
 * root folder; logoff detaches the home service and unregisters every item in AllTasks. Preview
 * mouse handlers start dragging an item button, and dropping it on a folder button moves the item
 * into that folder. Loading, availability and invalidation are left to subclasses through virtual
 * members whose base versions do nothing.
 */
using Lantedor.Platform.Interfaces.Home;
using Lantedor.Platform.Windows.Controls.HomePage.Sections.SavedTasks;
using Lantedor.Threading;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data.Tasks;
using Lantedor.Threading.Tasks;
using Lantedor.Windows.Data.Comparers;
using Lantedor.Workspace;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Lantedor.Platform.Windows.Controls.HomePage
{
    public class ExistingTask : UserControl, IWorkspaceExtension, IDisposable
    {
        /// <summary>
        /// Data format key for drag data; the DragEnter check and the Drop lookup both use it, so
        /// they must match.
        /// </summary>
        private const string HomeItemDataObject = "HomeItem";
        #region DependencyProperties
        /// <summary>
        /// Defaults to false, and nothing in this class sets it.
        /// </summary>
        public static readonly DependencyProperty IsAvailableProperty =
    DependencyProperty.Register("IsAvailable", typeof(bool), typeof(ExistingTask), new UIPropertyMetadata(false));

        public bool IsAvailable
        {
            get { return (bool)GetValue(IsAvailableProperty); }
            set { SetValue(IsAvailableProperty, value); }
        }

        /// <summary>
        /// The protected setter means only this class and subclasses can change the loading flag.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(ExistingTask), new PropertyMetadata(false));

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            protected set { SetValue(IsLoadingProperty, value); }
        }

        /// <summary>
        /// A change runs OnPropertyIsSortedByTypeChanged, which re-sorts with the manual flag set,
        /// so the new choice is also saved to the home service.
        /// </summary>
        public static readonly DependencyProperty IsSortedByTypeProperty =
            DependencyProperty.Register("IsSortedByType", typeof(bool), typeof(ExistingTask), new PropertyMetadata(false, OnPropertyIsSortedByTypeChanged));

        public bool IsSortedByType
        {
            get { return (bool)GetValue(IsSortedByTypeProperty); }
            set { SetValue(IsSortedByTypeProperty, value); }
        }

        /// <summary>  
        /// DependencyProperty for the folder breadcrumb items.  
        /// </summary>  
        public static readonly DependencyProperty FolderBreadcrumbItemsProperty =
            DependencyProperty.Register(nameof(FolderBreadcrumbItems), typeof(ObservableCollection<FolderBreadcrumbItem>), typeof(ExistingTask),
                new PropertyMetadata(null));

        /// <summary>  
        /// Gets or sets the folder breadcrumb items.  
        /// </summary>  
        public ObservableCollection<FolderBreadcrumbItem> FolderBreadcrumbItems
        {
            get { return (ObservableCollection<FolderBreadcrumbItem>)GetValue(FolderBreadcrumbItemsProperty); }
            set { SetValue(FolderBreadcrumbItemsProperty, value); }
        }
        #endregion

        public IDatastoreProxy Proxy { get; private set; }
        public ObservableCollection<UserHomeItem> Tasks { get; private set; }
        public ObservableCollection<UserHomeItem> AllTasks { get; set; }
        public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }
        protected IHomeService HomeService { get; private set; }

        /// <summary>
        /// OnFolderModified reloads whichever folder this holds.
        /// </summary>
        protected System.Guid CurrentFolderGuid { get; set; }

        /// <summary>
        /// Drag origin, measured relative to the root element because GetPosition is called with
        /// null.
        /// </summary>
        protected Point m_startPoint;
        /// <summary>
        /// Stops a second drag from starting while set; cleared on left button down and after a
        /// drop.
        /// </summary>
        protected bool m_isDragging;
        /// <summary>
        /// Created in Initialize and used by ApplySort to find an item's scope, so it is null until
        /// Initialize runs with a suitable workspace.
        /// </summary>
        UserTaskHelper m_taskHelper;

        /// <summary>
        /// Collections are created up front so bindings and UnregisterTasks never see null before a
        /// refresh fills them.
        /// </summary>
        public ExistingTask()
        {
            AllTasks = new ObservableCollection<UserHomeItem>();
            Tasks = new ObservableCollection<UserHomeItem>();
            FolderBreadcrumbItems = new ObservableCollection<FolderBreadcrumbItem>();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposing only detaches event handlers; it neither clears the collections nor
        /// unregisters tasks from the home service.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeProxyEvents();
                UnsubscribeHomeService();
            }
        }

        /// <summary>
        /// Dependency property callbacks are static, so this forwards to the instance that changed.
        /// </summary>
        private static void OnPropertyIsSortedByTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d as ExistingTask is { } instance)
            {
                instance.IsSortedByTypeChanged();
            }
        }

        protected virtual void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
        }

        private void OnFolderModified(object sender, System.EventArgs e)
        {
            // Started without awaiting so the event handler returns at once.
            TaskEx.FireAndForget(RefreshDataAsync(CurrentFolderGuid));
        }

        protected virtual void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
        {
            // The home service is fetched before the refresh starts so RefreshDataAsync can use
            // it; the empty Guid reloads from the root folder.
            InitializeHomeService();
            TaskEx.FireAndForget(RefreshDataAsync(System.Guid.Empty));
        }

        protected virtual void OnProxyLoggingOff(object sender, LoggingOffEventArgs e)
        {
            // The action runs later on the dispatcher, so e.Cancel is read when it runs, not when
            // the event fires; the home service is dropped even if logoff is cancelled.
            Action action = () =>
            {
                UnsubscribeHomeService();
                HomeService = null;

                if (!e.Cancel)
                {
                    UnregisterTasks();
                }
            };
            Dispatcher.SafeBeginInvoke(action);
        }

        protected void OnTaskItemDragEnter(object sender, DragEventArgs e)
        {
            // The drop is refused when the data has no home item or the item is over its own
            // source element.
            if (!e.Data.GetDataPresent(HomeItemDataObject) || sender == e.Source)
            {
                e.Effects = DragDropEffects.None;
            }
        }

        protected void OnTaskItemDrop(object sender, DragEventArgs e)
        {
            HomeItemButtonBase source = e.Data.GetData(HomeItemDataObject) as HomeItemButtonBase;
            UserTaskItemButton target = sender as UserTaskItemButton;

            if (source != null && target != null)
            {
                UserHomeItem sourceItem = source.DataContext as UserHomeItem;
                UserFolderItem targetItem = target.DataContext as UserFolderItem;

                // Only a folder can be a target, and an item is not moved onto itself; the current
                // folder id is passed as the folder it leaves.
                if (sourceItem != null && targetItem != null && targetItem.HomeId != sourceItem.HomeId)
                {
                    sourceItem.Move(targetItem.HomeId, HomeService.CurrentFolderId);
                }
            }

            // Reset whether or not a move happened.
            m_isDragging = false;
        }

        protected void OnTasksPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each press starts a fresh gesture, forgetting any earlier drag.
            m_isDragging = false;
            m_startPoint = e.GetPosition(null);
        }

        protected void OnTasksPreviewMouseMove(object sender, MouseEventArgs e)
        {
            Point position = e.GetPosition(null);
            Vector distance = m_startPoint - position;

            // Subclasses can return false from CanMoveItems to turn dragging off.
            if (CanMoveItems())
            {
                if (e.LeftButton == MouseButtonState.Pressed && !m_isDragging)
                {
                    // Each axis is checked on its own against the system minimums, so movement
                    // past either one alone is enough to begin a drag.
                    if (Math.Abs(distance.X) > SystemParameters.MinimumHorizontalDragDistance
                        || Math.Abs(distance.Y) > SystemParameters.MinimumVerticalDragDistance)
                    {
                        HeaderedItemsControl itemsControl = sender as HeaderedItemsControl;
                        HomeItemButtonBase itemSource = e.OriginalSource as HomeItemButtonBase;

                        if (itemsControl != null && itemSource != null && e.LeftButton == MouseButtonState.Pressed)
                        {
                            DataObject dragData = new DataObject(HomeItemDataObject, itemSource);
                            // DoDragDrop returns only when the drag ends, so the flag is set after
                            // the drop has been handled.
                            DragDrop.DoDragDrop(itemSource, dragData, DragDropEffects.Move);
                            m_isDragging = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Initialises this extension
        /// </summary>
        /// <param name="workspace">Parent workspace host</param>
        public async void Initialize(IWorkspace workspace)
        {
            // Because the method is async void, this exception goes to the synchronization context
            // rather than to a caller's try block.
            if (workspace == null)
            {
                throw new ArgumentNullException(nameof(workspace));
            }

            // A workspace of any other type leaves the control unconnected and unloaded.
            Workspace = workspace as Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
            if (Workspace != null)
            {
                m_taskHelper = new UserTaskHelper(Workspace);
                Proxy = Workspace.Proxy;

                SubscribeProxyEvents();

                // If not yet logged on, OnProxyLoggedOn fetches the home service later.
                if (Proxy?.IsLoggedOn == true)
                {
                    InitializeHomeService();
                }

                await RefreshDataAsync(System.Guid.Empty);
                // Sorted only after the awaited load has filled Tasks; this overload also saves
                // the sort choice.
                ApplySort();
            }
        }

        /// <summary>
        /// The base version loads nothing; subclasses fill Tasks and AllTasks for the given folder.
        /// </summary>
        public virtual Task RefreshDataAsync(System.Guid folderToLoad)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Treated as a manual sort, so the preference is saved.
        /// </summary>
        protected void ApplySort()
        {
            ApplySort(true);
        }

        protected virtual bool CanMoveItems()
        {
            return true;
        }

        protected void ApplySort(bool isManualSort)
        {
            // CustomSort is only available on ListCollectionView, so a default view of any other
            // type leaves the list unsorted.
            ListCollectionView view = CollectionViewSource.GetDefaultView(Tasks) as ListCollectionView;
            SortDescriptionCollection sortDescriptionCollection = new SortDescriptionCollection();

            if (view != null)
            {
                //Must refresh to trigger the sort.
                view.SortDescriptions.Clear();
                // Clearing and refreshing first drops any earlier ordering before the new comparer
                // is set.
                view.Refresh();

                // Both orders group by HomeItemType first; with the same HomeItemType, task "B" of
                // TaskType 1 and task "A" of TaskType 2 sort as B, A by type but A, B by name.
                if (IsSortedByType)
                {
                    sortDescriptionCollection.Add(new SortDescription("HomeItemType", ListSortDirection.Ascending));
                    sortDescriptionCollection.Add(new SortDescription("TaskType", ListSortDirection.Ascending));
                    sortDescriptionCollection.Add(new SortDescription("TaskSubType", ListSortDirection.Ascending));
                    sortDescriptionCollection.Add(new SortDescription("Name", ListSortDirection.Ascending));
                }
                else
                {
                    sortDescriptionCollection.Add(new SortDescription("HomeItemType", ListSortDirection.Ascending));
                    sortDescriptionCollection.Add(new SortDescription("Name", ListSortDirection.Ascending));
                    sortDescriptionCollection.Add(new SortDescription("TaskType", ListSortDirection.Ascending));
                    sortDescriptionCollection.Add(new SortDescription("TaskSubType", ListSortDirection.Ascending));
                }

                // Once CustomSort is set, the view ignores SortDescriptions, so the chosen order
                // reaches the view only through this comparer.
                view.CustomSort = new NaturalSortComparer(sortDescriptionCollection);
                view.Refresh();

                // The saved scope comes from the first item after sorting; scopes other than User
                // and Public save nothing, and non-manual sorts never save.
                if (Tasks.Count > 0 && Workspace.Services.Get<IHomeService>() is { } homeService && isManualSort)
                {
                    UserHomeItem item = Tasks[0];
                    UserTaskScope scope = m_taskHelper.GetScope(item.EntityGuid);

                    if (scope == UserTaskScope.User)
                    {
                        homeService.SaveSortByTasks(IsSortedByType, UserTaskScope.User);
                    }
                    else if (scope == UserTaskScope.Public)
                    {
                        homeService.SaveSortByTasks(IsSortedByType, UserTaskScope.Public);
                    }
                }
            }
        }

        protected void IsSortedByTypeChanged()
        {
            ApplySort();
        }

        protected virtual void RefreshAvailability()
        {
        }

        /// <summary>
        /// Each task is stamped with the category before registering it under the given priority;
        /// with no workspace or home service, nothing is registered.
        /// </summary>
        protected void RegisterTasks(List<UserHomeItem> tasks, string category, int categoryPriority)
        {
            if (Workspace == null)
            {
                return;
            }

            if (Workspace.Services.Get<IHomeService>() is { } homeService)
            {
                foreach (UserHomeItem task in tasks)
                {
                    task.HomeGroup = category;
                    homeService.Register(task, categoryPriority);
                }
            }
        }

        private void SubscribeHomeService()
        {
            if (HomeService != null)
            {
                HomeService.FolderModified += OnFolderModified;
            }
        }

        protected virtual void SubscribeProxyEvents()
        {
            if (Proxy != null)
            {
#pragma warning disable CS0618 // Type or member is obsolete
                Proxy.LoggedOn += OnProxyLoggedOn;
                Proxy.LoggingOff += OnProxyLoggingOff;
#pragma warning restore CS0618 // Type or member is obsolete
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        protected void UnregisterTasks()
        {
            // During logoff HomeService has already been set to null, so Refresh is skipped in
            // that path.
            if (AllTasks != null)
            {
                // Copied into a new list before unregistering.
                UnregisterTasks(AllTasks.Cast<UserHomeItem>().ToList());
                if (HomeService != null)
                {
                    HomeService.Refresh();
                }
            }
        }

        /// <summary>
        /// Looks up the home service through the workspace, not the HomeService property, so it
        /// still works after logoff has cleared that property.
        /// </summary>
        protected void UnregisterTasks(List<UserHomeItem> tasks)
        {
            if (Workspace == null)
            {
                return;
            }

            if (Workspace.Services.Get<IHomeService>() is { } homeService && tasks != null)
            {
                foreach (UserHomeItem task in tasks)
                {
                    homeService.UnRegister(task);
                }
            }
        }

        protected virtual void UnsubscribeProxyEvents()
        {
            if (Proxy != null)
            {
#pragma warning disable CS0618 // Type or member is obsolete
                Proxy.LoggedOn -= OnProxyLoggedOn;
                Proxy.LoggingOff -= OnProxyLoggingOff;
#pragma warning restore CS0618 // Type or member is obsolete
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }

        private void UnsubscribeHomeService()
        {
            if (HomeService != null)
            {
                HomeService.FolderModified -= OnFolderModified;
            }
        }

        /// <summary>
        /// These helpers lock on the list itself, so they only exclude other code that also locks
        /// that same list.
        /// </summary>
        protected static void SafeClear<T>(List<T> list)
        {
            lock (list)
            {
                list.Clear();
            }
        }

        /// <summary>
        /// Returns a snapshot, which the caller can enumerate without holding the lock.
        /// </summary>
        protected static List<T> SafeCopy<T>(List<T> list)
        {
            lock (list)
            {
                return list.ToList();
            }
        }
        protected static void SafeAdd<T>(List<T> list, T item)
        {
            lock (list)
            {
                list.Add(item);
            }
        }

        /// <summary>
        /// The null guard means the first successful lookup wins, so FolderModified is subscribed
        /// once; Workspace must already be set.
        /// </summary>
        private void InitializeHomeService()
        {
            if (HomeService == null)
            {
                HomeService = Workspace.Services.Get<IHomeService>();
                SubscribeHomeService();
                RefreshAvailability();
            }
        }
    }
}
