/*
 * A collapsible map search box. A button widens a text box, and each keystroke restarts a 500 ms
 * timer. When the timer ticks with at least three characters typed, an asynchronous search runs
 * through the workspace's map service. Results go into an observable collection, which a sorted
 * view shows and which arrow keys navigate; Return or a mouse click raises Selected.
 * HandleSearchResult turns a chosen result into map host actions: browsing to a map, centering,
 * selecting or zooming. Initialize must run before searching or handling results, because the
 * workspace, proxy and map instance all come from it.
 */
using System;
using System.Collections.ObjectModel;
using System.Device.Location;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Data;
using Lantedor.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Threading;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Geometry;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Windows.Controls.HomePage;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Themes;
using ICollectionView = System.ComponentModel.ICollectionView;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Maps.Controls
{
    public partial class MapSearch : IDisposable
    {
        /// <summary>
        /// Defaults to true. A default value raises no change callback, so OnLoaded applies the
        /// transitions for the default case.
        /// </summary>
        public static readonly DependencyProperty AllowAnimationsProperty = DependencyProperty.Register(nameof(AllowAnimations), typeof(bool), typeof(MapSearch), new PropertyMetadata(true, OnPropertyAllowAnimationsChanged));
        public static readonly DependencyProperty IsRefreshingProperty = DependencyProperty.Register(nameof(IsRefreshing), typeof(bool), typeof(MapSearch), new PropertyMetadata(false));
        public static readonly DependencyProperty ResultProperty = DependencyProperty.Register(nameof(Result), typeof(MapSearcherResult), typeof(MapSearch), new PropertyMetadata(null));
        public static readonly DependencyProperty IsSearchLaunchedProperty = DependencyProperty.Register(nameof(IsSearchLaunched), typeof(bool), typeof(MapSearch), new PropertyMetadata(false));
        /// <summary>
        /// Set to the result count after each search. Reset to 0 when the expand animation
        /// completes.
        /// </summary>
        public static readonly DependencyProperty ResultCountProperty = DependencyProperty.Register(nameof(ResultCount), typeof(int), typeof(MapSearch), new PropertyMetadata(0));
        /// <summary>
        /// Target width of the text box when expanded. Collapsing targets m_button.Width instead.
        /// </summary>
        private const double ExpandedWidth = 250;
        /// <summary>
        /// Backing store for the results. SearchAsync clears and refills it on every non-empty
        /// search.
        /// </summary>
        private readonly ObservableCollection<MapSearcherResult> m_results = new ObservableCollection<MapSearcherResult>();

        private IWorkspace m_workspace;
        private IDatastoreProxy m_proxy;
        private IMapInstance m_mapInstance;

        /// <summary>
        /// Shared by expand and collapse. Its To value tells OnTextBoxAnimationCompleted which
        /// direction just finished. It is created lazily in OnAllowAnimationsChanged, so Clear and
        /// OnMapSearchClick rely on animations having been enabled first.
        /// </summary>
        private DoubleAnimation m_textBoxAnimation;

        /// <summary>
        /// Delays searching until typing pauses for 500 ms.
        /// </summary>
        private readonly DispatcherTimer m_queryTimer;
        /// <summary>
        /// Sorted view over m_results. Keyboard navigation uses indexes in this view's order, not
        /// in the collection's order.
        /// </summary>
        private readonly ListCollectionView m_resultsView;

        #region Properties

        public bool AllowAnimations
        {
            get { return (bool)GetValue(AllowAnimationsProperty); }
            set { SetValue(AllowAnimationsProperty, value); }
        }

        public bool IsRefreshing
        {
            get { return (bool)GetValue(IsRefreshingProperty); }
            set { SetValue(IsRefreshingProperty, value); }
        }

        public bool IsSearchLaunched
        {
            get { return (bool)(GetValue(IsSearchLaunchedProperty)); }
            set { SetValue(IsSearchLaunchedProperty, value); }
        }

        public int ResultCount
        {
            get { return (int)(GetValue(ResultCountProperty)); }
            set { SetValue(ResultCountProperty, value); }
        }

        public MapSearcherResult Result
        {
            get { return (MapSearcherResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        public ObservableCollection<MapSearcherResult> Results
        {
            get { return m_results; }
        }

        public ICollectionView ResultsView
        {
            get { return m_resultsView; }
        }

        #endregion

        #region Events

        public event EventHandler<MapSearchSelectionEventArgs> Selected;

        #endregion

        #region Constructors

        public MapSearch()
        {
            m_resultsView = new ListCollectionView(m_results);
            // A descending sort on a bool puts exact matches first. Ties are then broken by lower
            // Priority first, then by Title alphabetically. For example, a non-exact "Alpha" with
            // priority 0 lands after an exact "Zulu" with priority 5.
            m_resultsView.SortDescriptions.Add(new SortDescription(nameof(MapSearcherResult.IsExactMatch), ListSortDirection.Descending));
            m_resultsView.SortDescriptions.Add(new SortDescription(nameof(MapSearcherResult.Priority), ListSortDirection.Ascending));
            m_resultsView.SortDescriptions.Add(new SortDescription(nameof(MapSearcherResult.Title), ListSortDirection.Ascending));

            InitializeComponent();
            // The timer is bound to this control's Dispatcher, so ticks run on the UI thread. The
            // callback is wired to Tick, which is why Dispose detaches OnQueryTimerTick.
            m_queryTimer = new DispatcherTimer(TimeSpan.FromMilliseconds(500), DispatcherPriority.Background, OnQueryTimerTick, Dispatcher);
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Stops pending searches and detaches the timer and animation handlers. Dropping the map
        /// instance makes any later SearchAsync call do nothing, because it checks m_mapInstance.
        /// </summary>
        public void Dispose()
        {
            if (m_queryTimer != null)
            {
                m_queryTimer.Stop();
                m_queryTimer.Tick -= OnQueryTimerTick;
            }
            UnsubscribeAnimation();
            m_mapInstance = null;
        }

        public void Initialize(Lantedor.Workspace.IWorkspace workspace, IMapInstance host)
        {
            // A direct cast, so a workspace that doesn't implement the aliased interface throws
            // InvalidCastException. A null workspace leaves m_proxy unchanged.
            m_workspace = (IWorkspace)workspace;

            if (m_workspace != null)
            {
                m_proxy = m_workspace.Proxy;
            }

            m_mapInstance = host;
        }

        public void CloseSearch()
        {
            Clear();
        }

        /// <summary>
        /// Returns true only when some map action was taken. Entity results go through the proxy
        /// set by Initialize; other results only move the view. For an entity result with a
        /// non-empty id that has no map, the entity is centered or zoomed. A map entity is browsed
        /// to through selectMapCallback. An entity result with only an address centers on its
        /// Location.
        /// </summary>
        public bool HandleSearchResult(MapSearcherResult searchResult, IMapHost mapHost, Action<Guid> selectMapCallback)
        {
            var actionTaken = false;

            if (searchResult is EntityMapSearcherResult entityResult)
            {
                Guid entityId = entityResult.EntityId;
                var address = entityResult.Address;
                if (entityId != Guid.Empty)
                {
                    var mapId = Guid.Empty;
                    // The IBOMap lookup only runs when the entity isn't IBOSupportMaps. An
                    // IBOSupportMaps entity whose Map is empty leaves mapId empty, so it falls
                    // through to centering.
                    var supportMapEntity = m_proxy.EntityManager.GetEntity<IBOSupportMaps>(entityId);

                    if (supportMapEntity != null)
                    {
                        if (supportMapEntity.Map != Guid.Empty)
                        {
                            //It's an entity with a map
                            mapId = entityId;
                        }
                    }
                    else
                    {
                        var mapEntity = m_proxy.EntityManager.GetEntity<IBOMap>(entityId);
                        if (mapEntity != null)
                        {
                            //It's a map
                            mapId = mapEntity.EntityGuid;
                        }
                    }

                    if (mapId.Equals(Guid.Empty))
                    {
                        //No map found, we simply center the entity

                        if (mapHost.MapEngine == null || mapHost.MapEngine.LockDisplay)
                        {
                            //Map not displayed
                            var mapObject = searchResult.MapObject;
                            if (mapObject == null)
                            {
                                mapHost.FindAndSelectEntity(new RequestedEntityContext(entityId));
                            }
                            else
                            {
                                mapHost.SelectItem(mapObject.Guid, selectEntity: false, center: true);
                            }
                        }
                        else
                        {
                            var mapObject = searchResult.MapObject;
                            if (mapObject == null)
                            {
                                mapHost.FindAndZoomOnEntity(new RequestedEntityContext(entityId));
                            }
                            else
                            {
                                mapHost.ZoomOnEntity(new RequestedEntityContext(entityId, null, mapObject));
                            }
                        }

                        actionTaken = true;
                    }
                    else
                    {
                        //We have a map: browse to it.
                        if (mapId != mapHost.MapId)
                        {
                            CloseSearch();
                        }

                        // Without a callback the map is not browsed to and false is returned,
                        // although the search may already have been closed.
                        if (selectMapCallback != null)
                        {
                            selectMapCallback(mapId);
                            actionTaken = true;
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(address))
                {
                    mapHost.Center = entityResult.Location;
                    actionTaken = true;
                }
            }
            else if (searchResult != null)
            {
                Coordinate coords = searchResult.Location;
                var mapObject = searchResult.MapObject;

                if (mapObject != null)
                {
                    // A map object's own latitude and longitude take precedence over the result's
                    // Location.
                    coords = new Coordinate(mapObject.Latitude, mapObject.Longitude);
                }

                if (!coords.IsEmpty)
                {
                    mapHost.Center = coords;
                    actionTaken = true;
                }

                // Applied after centering, so a result with both a location and a view area sets
                // both, and ViewArea is the last to be set.
                if (searchResult.ViewArea.HasValue)
                {
                    mapHost.ViewArea = searchResult.ViewArea.Value;
                    actionTaken = true;
                }
            }

            return actionTaken;
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Each call adds another Completed handler. UnsubscribeAnimation removes one.
        /// </summary>
        private void SubscribeAnimation()
        {
            if (m_textBoxAnimation != null)
            {
                m_textBoxAnimation.Completed += OnTextBoxAnimationCompleted;
            }
        }

        private void UnsubscribeAnimation()
        {
            if (m_textBoxAnimation != null)
            {
                m_textBoxAnimation.Completed -= OnTextBoxAnimationCompleted;
            }
        }

        /// <summary>
        /// Enabling attaches slide-left-fade transitions to the text box and builds a 200 ms
        /// ease-in-out width animation. Its initial target of 150 is overwritten before every use.
        /// Disabling removes the handler and clears the attached values, so show and hide happen
        /// immediately.
        /// </summary>
        private void OnAllowAnimationsChanged()
        {
            if (AllowAnimations)
            {
                Transition.SetEntrance(m_textBox, EntranceTransitionType.SlideLeftFade);
                Transition.SetExit(m_textBox, ExitTransitionType.SlideLeftFade);
                Transition.SetEntranceCompleted(m_textBox, OnTextBoxEntranceCompleted);
                Transition.SetExitCompleted(m_textBox, OnTextBoxExitCompleted);
                Transition.SetCancelExitOnMouseOver(m_textBox, true);

                if (m_textBoxAnimation == null)
                {
                    m_textBoxAnimation = new DoubleAnimation(150, TimeSpan.FromMilliseconds(200))
                    {
                        EasingFunction = new PowerEase
                        {
                            EasingMode = EasingMode.EaseInOut,
                        },
                    };
                }

                SubscribeAnimation();
            }
            else
            {
                UnsubscribeAnimation();
                m_textBox.ClearValue(Transition.EntranceProperty);
                m_textBox.ClearValue(Transition.ExitProperty);
                Transition.SetEntranceCompleted(m_textBox, null);
                Transition.SetExitCompleted(m_textBox, null);
                m_textBox.ClearValue(Transition.CancelExitOnMouseOverProperty);
            }
        }

        /// <summary>
        /// Null results never reach Selected subscribers.
        /// </summary>
        private void OnSelected(MapSearcherResult result)
        {
            if (result != null)
            {
                Selected?.Invoke(this, new MapSearchSelectionEventArgs(result));
            }
        }

        /// <summary>
        /// Setting None first makes the following SlideLeftFade assignment a real value change on
        /// the attached property, rather than a repeat of the same value.
        /// </summary>
        private void ResetEntranceAndExit()
        {
            if (AllowAnimations && m_textBox != null)
            {
                Transition.SetEntrance(m_textBox, EntranceTransitionType.None);
                Transition.SetExit(m_textBox, ExitTransitionType.None);
                Transition.SetEntrance(m_textBox, EntranceTransitionType.SlideLeftFade);
                Transition.SetExit(m_textBox, ExitTransitionType.SlideLeftFade);
            }
        }

        /// <summary>
        /// Empties the text and results. It then either animates the text box down to the button's
        /// width, leaving the visibility swap to OnTextBoxAnimationCompleted, or swaps visibility
        /// at once when animations are off.
        /// </summary>
        private void Clear()
        {
            ResetEntranceAndExit();
            m_textBox.Text = string.Empty;
            Results.Clear();
            IsSearchLaunched = false;

            if (AllowAnimations)
            {
                m_textBoxAnimation.To = m_button.Width;
                m_textBox.BeginAnimation(WidthProperty, m_textBoxAnimation);
            }
            else
            {
                m_textBox.Width = m_button.Width;
                m_textBox.Visibility = Visibility.Collapsed;
                m_button.Visibility = Visibility.Visible;
                m_clearButton.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Does nothing without a map service or map instance. Empty text skips the query and
        /// leaves existing results in place. It still sets IsSearchLaunched to false and
        /// ResultCount to the current count.
        /// </summary>
        private async Task SearchAsync()
        {
            var mapService = m_workspace?.Services?.Get<IMapService>();

            if (mapService is not null && m_mapInstance is not null)
            {
                string searchText = m_textBox.Text;
                var map = m_mapInstance.GetMap();
                // A map that isn't an entity yields null, which becomes Guid.Empty in the context.
                Guid? mapGuid = ((IBOEntity)map)?.EntityGuid;
                var viewArea = m_mapInstance.ViewArea;

                if (!string.IsNullOrEmpty(searchText))
                {
                    var searcherContext = new MapSearcherContext(searchText, mapGuid.GetValueOrDefault(), viewArea);

                    var results = await mapService.SearchAsync(searcherContext);

                    // Runs after the await on the context captured at the call. Both callers are
                    // UI handlers, so the collection is changed on the UI thread.
                    m_results.Clear();

                    if (results != null && results.Count > 0)
                    {
                        foreach (var result in results)
                        {
                            m_results.Add(result);
                        }
                    }
                }

                IsSearchLaunched = !string.IsNullOrEmpty(searchText);
                ResultCount = m_results.Count;
            }
        }

        #endregion

        #region Handlers
        /// <summary>
        /// Static dependency property callback that forwards to the instance.
        /// </summary>
        private static void OnPropertyAllowAnimationsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapSearch)?.OnAllowAnimationsChanged();
        }

        /// <summary>
        /// Runs only when animations are enabled, so the default true value gets its transitions
        /// once m_textBox exists.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (AllowAnimations)
            {
                OnAllowAnimationsChanged();
            }
        }

        /// <summary>
        /// Expands the search. The right and bottom margins are changed here, and
        /// OnTextBoxExitCompleted restores the bottom margin to 0. Focus moves to the text box so
        /// typing goes there and a later focus loss can collapse it.
        /// </summary>
        private void OnMapSearchClick(object sender, RoutedEventArgs e)
        {
            ResetEntranceAndExit();
            m_textBox.Visibility = Visibility.Visible;
            m_button.Visibility = Visibility.Collapsed;
            m_clearButton.Visibility = Visibility.Visible;
            IsSearchLaunched = false;
            Margin = new Thickness(Margin.Left, Margin.Top, 0, -500);
            Keyboard.Focus(m_textBox);

            if (AllowAnimations)
            {
                m_textBoxAnimation.To = ExpandedWidth;
                m_textBox.BeginAnimation(WidthProperty, m_textBoxAnimation);
            }
            else
            {
                m_textBox.Width = ExpandedWidth;
            }
        }

        private void OnMapClearClick(object sender, RoutedEventArgs e)
        {
            Clear();
        }

        private void OnTextBoxEntranceCompleted(object sender, EventArgs eventArgs)
        {
        }

        /// <summary>
        /// Undoes the -500 bottom margin set when the search was expanded.
        /// </summary>
        private void OnTextBoxExitCompleted(object sender, EventArgs eventArgs)
        {
            Margin = new Thickness(Margin.Left, Margin.Top, 0, 0);
        }

        /// <summary>
        /// A To value equal to the button's width means the collapse finished, so the button is
        /// shown again. Any other value means the expand finished, and the count is reset.
        /// </summary>
        private void OnTextBoxAnimationCompleted(object sender, EventArgs eventArgs)
        {
            if (m_textBoxAnimation.To.Equals(m_button.Width))
            {
                m_textBox.Visibility = Visibility.Collapsed;
                m_button.Visibility = Visibility.Visible;
                m_clearButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                ResultCount = 0;
            }
        }

        private void OnSearchLaunched(object sender, QuickSearchEventArgs e)
        {
            // The search is started without awaiting it, so the key or timer handler returns at
            // once.
            TaskEx.FireAndForget(SearchAsync());
        }

        /// <summary>
        /// Up and Down wrap through the sorted view, and Ctrl jumps to the first or last item. With
        /// 5 results and index 0, Up gives -1, which wraps to 4; Down at 4 gives 5, which wraps to
        /// 0. With no current Result the index starts at 0, so Down selects index 1. Right enters
        /// this branch but neither moves the selection nor restarts the timer.
        /// </summary>
        private void OnTextBoxTextChanged(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Right)
            {
                var index = 0;

                if (m_resultList.Visibility == Visibility.Visible)
                {
                    //Adjust selection based on key pressed
                    if (Result != null)
                    {
                        index = m_resultsView.IndexOf(Result);
                    }

                    if (index == -1)
                    {
                        index = 0;
                    }

                    if (e.Key == Key.Up)
                    {
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            index = 0;
                        }
                        else
                        {
                            index--;
                        }

                        // On an empty view this gives -1, the bounds check skips selection, and
                        // the key is still marked handled.
                        if (index < 0)
                        {
                            index = m_resultsView.Count - 1;
                        }

                        if (index >= 0 && index < m_resultsView.Count)
                        {
                            Result = (MapSearcherResult)m_resultsView.GetItemAt(index);
                            m_resultList.ScrollIntoView(Result);
                        }

                        e.Handled = true;
                    }
                    else if (e.Key == Key.Down)
                    {
                        if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
                        {
                            index = m_resultsView.Count - 1;
                        }
                        else
                        {
                            index++;
                        }

                        if (index >= m_resultsView.Count)
                        {
                            index = 0;
                        }

                        if (index >= 0 && index < m_resultsView.Count)
                        {
                            Result = (MapSearcherResult)m_resultsView.GetItemAt(index);
                            m_resultList.ScrollIntoView(Result);
                        }

                        e.Handled = true;
                    }
                }
            }
            else if (e.Key == Key.Escape)
            {
                // The first Escape clears text and results. A second Escape on empty text
                // collapses the search.
                if (m_textBox.Text != string.Empty)
                {
                    m_textBox.Text = string.Empty;
                    m_results.Clear();
                    IsSearchLaunched = false;
                }
                else
                {
                    OnMapClearClick(sender, null);
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                // A missing selection, or a search still waiting on the timer, means Return
                // searches immediately instead of selecting.
                if (Result == null || m_queryTimer.IsEnabled)
                {
                    m_queryTimer.Stop();
                    TaskEx.FireAndForget(SearchAsync());
                }
                else
                {
                    m_queryTimer.Stop();
                    var handled = false;

                    if (Result != null)
                    {
                        // The current Result is used only when someone listens to Selected and the
                        // list is visible. Otherwise the first exact match in sorted order is
                        // selected and the search closes. If neither applies, the key stays
                        // unhandled.
                        if (Selected != null && m_resultList.Visibility == Visibility.Visible)
                        {
                            OnSelected(Result);
                            handled = true;
                        }
                    }

                    if (!handled)
                    {
                        foreach (MapSearcherResult result in m_resultsView)
                        {
                            if (result.IsExactMatch)
                            {
                                OnSelected(result);
                                CloseSearch();
                                handled = true;
                                break;
                            }
                        }
                    }

                    e.Handled = handled;
                }
            }
            else if (e.Key != Key.RightCtrl && e.Key != Key.LeftCtrl)
            {
                m_queryTimer.Stop();
                m_queryTimer.Start();
            }
        }

        /// <summary>
        /// Hovering marks the item as selected.
        /// </summary>
        private void OnResultItemMouseOver(object sender, MouseEventArgs e)
        {
            if (sender is ListBoxItem item)
            {
                item.IsSelected = true;
            }
        }

        private void OnResultItemPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Selection is raised on button-up from the item's data, since button-down is
            // swallowed below.
            if (sender is FrameworkElement ctrl && ctrl.DataContext is MapSearcherResult result)
            {
                OnSelected(result);
            }
        }

        private void OnResultItemPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //To preserve the result selected
            e.Handled = true;
        }

        /// <summary>
        /// Collapses on focus loss unless the pointer is over the control, so clicking a result
        /// doesn't close the search first.
        /// </summary>
        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            if (!IsMouseOver)
            {
                OnMapClearClick(sender, null);
            }
        }

        private void OnEntityBrowserLostFocus(object sender, RoutedEventArgs e)
        {
            // Collapses only if focus didn't move into the text box and the pointer isn't over the
            // control.
            if (!Equals(Keyboard.FocusedElement, m_textBox) && !IsMouseOver)
            {
                OnMapClearClick(sender, null);
            }
        }

        private void OnQueryTimerTick(object sender, EventArgs eventArgs)
        {
            // Three characters is the minimum. "ab" only clears IsSearchLaunched and leaves the
            // timer running, so it ticks again every 500 ms. "abc" starts a search and then stops
            // the timer.
            if (m_textBox?.Text?.Length >= 3)
            {
                OnSearchLaunched(this, null);
                m_queryTimer.Stop();

            }
            else
            {
                IsSearchLaunched = false;
            }
        }

        #endregion
    }
}
