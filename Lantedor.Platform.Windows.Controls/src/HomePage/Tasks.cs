/*
 * Hosts a home page panel that switches between a welcome view of favorite and recently used items
 * and an all-tasks view, backed by the workspace's home service. Initialize stores the workspace
 * and calls RegisterTasks at once, or defers it to the workspace Initialized and modules Loaded
 * events. RegisterTasks subscribes to the service's refresh event, takes its two collections and
 * registers task extensions as home items. Drag and clear handlers forward edits to the service
 * and then call ValidateLayout, which turns the welcome view off once both collections are empty.
 * The Visuals option DisplayRecentsAndFavorites can force AreFavoritesDisplayed to false, and
 * Dispose undoes the subscriptions.
 */
namespace Lantedor.Platform.Windows.Controls.HomePage
{
    using Lantedor.Platform.Interfaces.Home;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Synergis.Common.Interfaces.Services;
    using Lantedor.Themes;
    using Lantedor.Windows.Controls;
    using Lantedor.Windows.Data.Application;
    using Lantedor.Workspace;
    using Lantedor.Workspace.Options;
    using System;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for Tasks.xaml
    /// </summary>
    public partial class Tasks : UserControl, IDisposable
    {
        #region Fields

        #region Dependency Properties

        /// <summary>
        /// Defaults to false; every set passes through the coerce callback first, and the changed
        /// callback then updates which panel is visible.
        /// </summary>
        public static readonly DependencyProperty AreFavoritesDisplayedProperty = DependencyProperty.Register("AreFavoritesDisplayed", typeof(bool), typeof(Tasks), new UIPropertyMetadata(false, OnPropertyAreFavoritesDisplayedChanged, OnPropertyAreFavoritesDisplayedCoerce));
        public static readonly DependencyProperty FavoritesItemsProperty = DependencyProperty.Register("FavoritesItems", typeof(ObservableCollection<IHomeItem>), typeof(Tasks));
        public static readonly DependencyProperty RecentlyUsedItemsProperty = DependencyProperty.Register("RecentlyUsedItems", typeof(ReadOnlyObservableCollection<IHomeItem>), typeof(Tasks));
        public static readonly DependencyProperty IsLocalConfigProperty = DependencyProperty.Register("IsLocalConfig", typeof(bool), typeof(Tasks), new PropertyMetadata(false));

        #endregion

        /// <summary>
        /// Set only by a user click, so only that switch is animated; it is cleared once an
        /// animation plays, so changes made in code (Reset, option changes, ValidateLayout) swap
        /// visibility at once.
        /// </summary>
        private bool m_isAnimationNeeded;
        /// <summary>
        /// RegisterTasks can run several times, so this flag keeps the refresh handler attached
        /// only once and tells Dispose whether to detach it.
        /// </summary>
        private bool m_isHomeServiceRegistered;
        /// <summary>
        /// The Visuals option set, once read; while it is non-null, the coerce callback consults
        /// it.
        /// </summary>
        private IOptionsExtension m_optionExtension;

        #endregion

        #region Properties

        public bool AreFavoritesDisplayed
        {
            get
            {
                return (bool)GetValue(AreFavoritesDisplayedProperty);
            }
            set
            {
                SetValue(AreFavoritesDisplayedProperty, value);
            }
        }

        public ObservableCollection<IHomeItem> FavoritesItems
        {
            get { return (ObservableCollection<IHomeItem>)GetValue(FavoritesItemsProperty); }
            set { SetValue(FavoritesItemsProperty, value); }
        }

        public ReadOnlyObservableCollection<IHomeItem> RecentlyUsedItems
        {
            get { return (ReadOnlyObservableCollection<IHomeItem>)GetValue(RecentlyUsedItemsProperty); }
            set { SetValue(RecentlyUsedItemsProperty, value); }
        }

        /// <summary>
        /// Assigned only by Initialize; the click and drag handlers dereference it, so they rely on
        /// Initialize having run.
        /// </summary>
        public Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

        public bool IsLocalConfig
        {
            get { return (bool)GetValue(IsLocalConfigProperty); }
            set { SetValue(IsLocalConfigProperty, value); }
        }

        #endregion

        #region Methods

        public Tasks()
        {
            InitializeComponent();
        }

        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.Uri.#ctor(System.String,System.UriKind)")]
        static Tasks()
        {
            try
            {
                // The dictionary is loaded once per type and merged only when an application
                // exists. Any exception is swallowed, so a failed load leaves the resources
                // unmerged instead of making the type fail to initialize.
                ResourceDictionary masterWindowResources  = Application.LoadComponent(new Uri("Lantedor.Platform.Windows.Controls;;;Component\\HomePage\\Resources\\HomePageResources.xaml", UriKind.Relative)) as ResourceDictionary;
                if (Application.Current != null)
                {
                    Application.Current.Resources.MergedDictionaries.Add(masterWindowResources);
                }
            }
            catch { }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The service unsubscription happens only if the service can still be found; otherwise the
        /// flag stays set. The collections are cleared last, dropping the control's references to
        /// the service-owned lists.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_isHomeServiceRegistered)
                {
                    IHomeService homeService = Workspace.Services.Get<IHomeService>();
                    if (homeService != null)
                    {
                        homeService.FavoritesAndRecentItemsRefreshed -= OnFavoritesAndRecentItemsRefreshed;
                        m_isHomeServiceRegistered = false;
                    }
                }

                if (Workspace != null)
                {
                    Workspace.Modules.Loaded -= OnModulesLoaded;
                }

                if (m_tools != null)
                {
                    m_tools.Dispose();
                    m_tools = null;
                }

                if (m_optionExtension != null)
                {
                    m_optionExtension.UnregisterPropertyChangedCallback("DisplayRecentsAndFavorites", OnOptionChanged);
                    m_optionExtension = null;
                }

                if (RecentlyUsedItems != null)
                {
                    RecentlyUsedItems = null;
                }

                if (FavoritesItems != null)
                {
                    FavoritesItems = null;
                }
            }
        }
        /// <summary>
        /// Static dependency property callback; it forwards to the instance so the panels can be
        /// updated.
        /// </summary>
        private static void OnPropertyAreFavoritesDisplayedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Tasks intro = d as Tasks;
            if (intro != null)
            {
                intro.OnAreFavoritesDisplayedChanged();
            }
        }

        private void OnAllTasksClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Marking the animation before toggling makes the change callback, which runs inside
            // this setter, play the transition.
            m_isAnimationNeeded = true;
            AreFavoritesDisplayed = !AreFavoritesDisplayed;

            // Handled stops the mouse event from bubbling to parent elements.
            e.Handled = true;
        }

        private void OnAreFavoritesDisplayedChanged()
        {
            // If either panel is still animating, the property still changes but the panels are
            // left as they are, so the visible view can differ from the property until its next
            // change.
            if (!Transition.GetIsAnimating(m_panelWelcome) && !Transition.GetIsAnimating(m_panelAllTasks))
            {
                // The welcome view also needs a connected workspace; when disconnected, a true
                // value still shows the all-tasks panel.
                if (AreFavoritesDisplayed && Workspace.IsConnected)
                {
                    if (m_isAnimationNeeded)
                    {
                        Transition.AnimateOnce(m_panelWelcome, EntranceTransitionType.FadeIn);
                        Transition.AnimateOnce(m_panelAllTasks, ExitTransitionType.FadeOut);
                        m_isAnimationNeeded = false;
                    }
                    else
                    {
                        m_panelWelcome.Visibility = Visibility.Visible;
                        m_panelAllTasks.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    if (m_isAnimationNeeded)
                    {
                        Transition.AnimateOnce(m_panelWelcome, ExitTransitionType.SlideOut);
                        Transition.AnimateOnce(m_panelAllTasks, EntranceTransitionType.SlideIn);
                        m_isAnimationNeeded = false;
                    }
                    else
                    {
                        m_panelWelcome.Visibility = Visibility.Collapsed;
                        m_panelAllTasks.Visibility = Visibility.Visible;
                    }
                }
            }
        }

        private void OnClearFavoritesClick(object sender, System.Windows.RoutedEventArgs e)
        {
            IHomeService homeService = Workspace.Services.Get<IHomeService>();
            if (homeService != null)
            {
                homeService.ClearFavorites();
            }

            // Clearing can leave both lists empty. For example, clearing favorites while the
            // recent list is already empty sets AreFavoritesDisplayed to false.
            ValidateLayout();
        }

        private void OnClearRecentClick(object sender, System.Windows.RoutedEventArgs e)
        {
            IHomeService homeService = Workspace.Services.Get<IHomeService>();
            if (homeService != null)
            {
                homeService.ClearRecentlyUsed();
            }

            ValidateLayout();
        }

        private void OnFavoriteItemAdded(object sender, System.Windows.RoutedEventArgs e)
        {
            IHomeItem homeItem = m_favorites.DragItem as IHomeItem;
            // A negative target index means the drop had no valid position, so the service is not
            // called.
            if (homeItem != null && m_favorites.DragTargetItemIndex >= 0)
            {
                IHomeService homeService = Workspace.Services.Get<IHomeService>();
                if (homeService != null)
                {
                    homeService.AddFavorite(homeItem, m_favorites.DragTargetItemIndex);
                }
            }

            ValidateLayout();
        }

        private void OnFavoriteItemRemoved(object sender, System.Windows.RoutedEventArgs e)
        {
            if (m_favorites.DragOriginalItemIndex >= 0)
            {
                IHomeService homeService = Workspace.Services.Get<IHomeService>();
                if (homeService != null)
                {
                    // The item is looked up in FavoritesItems by its original drag index before
                    // the service removes it.
                    homeService.RemoveFavorite(FavoritesItems[m_favorites.DragOriginalItemIndex]);
                }
            }

            ValidateLayout();
        }

        private void OnFavoriteItemsReordered(object sender, System.Windows.RoutedEventArgs e)
        {
            // Both indexes must be valid. ValidateLayout is not called here because a move leaves
            // the item counts unchanged.
            if (m_favorites.DragOriginalItemIndex >= 0 && m_favorites.DragTargetItemIndex >= 0)
            {
                IHomeService homeService = Workspace.Services.Get<IHomeService>();
                if (homeService != null)
                {
                    homeService.MoveFavorite(m_favorites.DragOriginalItemIndex, m_favorites.DragTargetItemIndex);
                }
            }
        }

        private void OnModulesLoaded(object sender, EventArgs e)
        {
            RegisterTasks();
        }

        private void OnOptionChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Reads the option again when it changes; only a false value acts, and turning it back
            // on does not show the favorites again.
            var displayRecentsAndFavorites = (bool)m_optionExtension["DisplayRecentsAndFavorites"];
            if (!displayRecentsAndFavorites)
                AreFavoritesDisplayed = false;
        }

        private void OnWorkspaceInitialized(object sender, InitializedEventArgs e)
        {
            Workspace.Initialized -= OnWorkspaceInitialized;
            RegisterTasks();

            // Runs once, because the handler detaches itself above; unlike the path in Initialize,
            // this one checks the option set for null.
            m_optionExtension = Workspace.Options["Visuals"];
            if (m_optionExtension != null)
            {
                m_optionExtension.RegisterPropertyChangedCallback("DisplayRecentsAndFavorites", OnOptionChanged);
            }
        }

        private void OnFavoritesAndRecentItemsRefreshed(object sender, EventArgs args)
        {
            ValidateLayout();
        }

        public void Initialize(IWorkspace workspace, ApplicationData data)
        {
            if (workspace == null)
            {
                throw new ArgumentNullException("workspace");
            }

            // The cast throws InvalidCastException if the workspace does not implement this
            // interface.
            Workspace = (Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace)workspace;
            m_tools.Initialize(Workspace);

            m_imgLogo.Source = data.Logo;
            m_imgLogo.ToolTip = data.Title;

            m_favorites.Initialize(typeof(IHomeItem));
            m_recentlyUsed.Initialize(typeof(IHomeItem));

            // Workspace initialization and module loading are checked separately, so RegisterTasks
            // can run up to twice here, or later from either event.
            if (Workspace.IsInitialized)
            {
                RegisterTasks();

                m_optionExtension = Workspace.Options["Visuals"];
                m_optionExtension.RegisterPropertyChangedCallback("DisplayRecentsAndFavorites", OnOptionChanged);
            }
            else
            {
                Workspace.Initialized += OnWorkspaceInitialized;
            }

            if (Workspace.Modules.IsLoaded)
            {
                RegisterTasks();
            }
            else
            {
                Workspace.Modules.Loaded += OnModulesLoaded;
            }
        }

        public void Reset()
        {
            // Welcome view only when connected and a list has items. For example, connected with 0
            // recent items and null favorites gives false, since a null count compares as false.
            AreFavoritesDisplayed = Workspace.IsConnected && ((RecentlyUsedItems?.Count > 0) || (FavoritesItems?.Count > 0));
            m_scrollAllTasks.ScrollToHome();
        }

        /// <summary>
        /// While the option is false, any requested value becomes false. Before the option set is
        /// read, the requested value passes through unchanged.
        /// </summary>
        private static object OnPropertyAreFavoritesDisplayedCoerce(DependencyObject d, object basevalue)
        {
            var tasks = d as Tasks;
            if (tasks != null && tasks.m_optionExtension != null)
            {
                var displayRecentsAndFavorites = (bool)tasks.m_optionExtension["DisplayRecentsAndFavorites"];
                if (!displayRecentsAndFavorites)
                    return false;
            }

            return basevalue;
        }

        private void RegisterTasks()
        {
            var homeService = Workspace.Services.Get<IHomeService>();
            if (homeService != null)
            {
                if (!m_isHomeServiceRegistered)
                {
                    homeService.FavoritesAndRecentItemsRefreshed += OnFavoritesAndRecentItemsRefreshed;
                    m_isHomeServiceRegistered = true;
                }

                // Assigned only while unset, so later calls keep the first collections taken from
                // the service.
                if (RecentlyUsedItems == null)
                {
                    RecentlyUsedItems = homeService.RecentlyUsedItems;
                }

                if (FavoritesItems == null)
                {
                    FavoritesItems = homeService.FavoritesItems;
                }

                // Each task extension that also implements IHomeItem gets a localized group name
                // and is registered with the service at Tasks priority; other extensions are
                // skipped.
                var taskExtensions = Workspace.TaskExtensions.GetAllTasks();
                foreach (var taskExtension in taskExtensions)
                {
                    var homeItem = taskExtension as IHomeItem;
                    if (homeItem != null)
                    {
                        homeItem.HomeGroup = TLanguage.GetString(1729);
                        homeService.Register(homeItem, HomeGroupPriorities.Tasks);
                    }
                }
            }
        }

        private void ValidateLayout()
        {
            // Relies on RegisterTasks having assigned both collections; the welcome view is turned
            // off only when both are empty.
            if (RecentlyUsedItems.Count == 0 && FavoritesItems.Count == 0)
                AreFavoritesDisplayed = false;
        }

        #endregion
    }
}
