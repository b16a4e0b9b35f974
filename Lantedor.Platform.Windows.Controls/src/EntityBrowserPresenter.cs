/*
 * Coordinates a WPF entity browser with an interchangeable EntityBrowserProvider that loads and
 * holds the BrowserItem tree, and keeps a selection made of explicitly checked and explicitly
 * excluded Guids in step with every item instance that carries those Guids. A refresh builds a
 * filter from the data source, text filter and entity types and hands it to the provider. The
 * provider's Refreshing event starts a 30 second timeout and sets IsQuerying. Its Refreshed event
 * reapplies a snapshot of the checks and then clears the query state. Initialize must supply a
 * workspace and proxy before any query runs, and providers are created once per view type and
 * reused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Lantedor.Platform.Common.Core;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls
{
    public sealed class EntityBrowserPresenter : DependencyObject, IEntityBrowserPresenter, IEventLauncherSynchronize, IDisposable
    {
        #region Private Members

        /// <summary>
        /// Interval for the timeout timer in milliseconds. If the provider has not raised Refreshed
        /// within 30000 ms, the timer tick cancels the provider and reports
        /// EntityBrowserError.Timeout.
        /// </summary>
        private const int QueryTimeout = 30000; // in ms
        /// <summary>
        /// Has a single slot, so SetCheckedItemsAsync calls run one at a time across their awaits.
        /// Without it, a refresh's reapplication and an outside call could clear and refill the
        /// check collections in an interleaved way.
        /// </summary>
        private readonly SemaphoreSlim m_checkItemsSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Guids the user or caller checked explicitly. Outside edits to this collection are pushed
        /// onto the matching browser items unless m_isCheckingInternal is set.
        /// </summary>
        private readonly GuidObservableCollection m_colCheckedItems = new GuidObservableCollection();
        /// <summary>
        /// Guids explicitly unchecked, typically under a checked ancestor. They are filled only
        /// when the provider reports IsExcludedCheckedItemsSupported, and the same instance is
        /// exposed as both ExcludedCheckedItems and UncheckedItems.
        /// </summary>
        private readonly GuidObservableCollection m_colExcludedCheckedItems = new GuidObservableCollection();
        private bool m_allowSharedEntities = true;
        private bool m_allowSynchronizedEntities = true;
        /// <summary>
        /// When it has entries, it limits which types IsSelectable accepts and which types
        /// GetQueryableEntityTypes passes to the provider. An empty collection means every type is
        /// selectable.
        /// </summary>
        private IEntityTypeCollectionData m_colSelectableEntityTypes = new EntityTypeCollectionData();
        private IList<Guid> m_colSource;
        /// <summary>
        /// Signalled on each query completion when it is present. Dispose closes it and drops it.
        /// </summary>
        private AutoResetEvent m_eventSync;
        /// <summary>
        /// While true, SetCheck skips DoUpdateParentCheck, so a bulk check pass can recompute
        /// parent state once at the end instead of once per item.
        /// </summary>
        private bool m_ignoreUpdateParentCheck;
        /// <summary>
        /// While true, the collection-changed handlers ignore changes, so the presenter's own edits
        /// to the check collections do not loop back into item checks.
        /// </summary>
        private bool m_isCheckingInternal;
        private bool m_isFiltered;
        private bool m_isInEditMode;
        /// <summary>
        /// Set when RefreshAsync starts. It is cleared when the query concludes, when the provider
        /// is switched, when a DataSource assignment cancels the query, or when the refresh
        /// finishes normally.
        /// </summary>
        private bool m_isRefreshing;
        /// <summary>
        /// Records a RefreshView request made during edit mode. The request is carried out when
        /// IsInEditMode returns to false.
        /// </summary>
        private bool m_isRefreshViewDelayed;
        private EntityBrowserProvider m_provider;
        private IDatastoreProxy m_proxy;
        private EntityBrowserSorting m_sorting;
        /// <summary>
        /// When true, RefreshAsync returns before issuing any query.
        /// </summary>
        private bool m_suspendQueries;
        /// <summary>
        /// Types used to build the query filter and to filter items. It is seeded from the provider
        /// defaults, extended by the selectable types, and replaced by a new instance in
        /// ExpandEntityTypes on every refresh.
        /// </summary>
        private EntityTypeCollectionData m_entityTypes = new EntityTypeCollectionData();
        private string m_textFilter;
        private DispatcherTimer m_timerTimeout = new DispatcherTimer();
        /// <summary>
        /// Kept so that items arriving later through ItemsAdded are also shown bold.
        /// </summary>
        private readonly List<Guid> m_highlightedItems = new List<Guid>();
        /// <summary>
        /// Provider cache keyed by view type. Each provider is created once in GetProvider, reused
        /// on later switches, and disposed in Dispose.
        /// </summary>
        private Dictionary<Type, EntityBrowserProvider> m_providers = new Dictionary<Type, EntityBrowserProvider>();
        private Type m_viewType;
        /// <summary>
        /// Token source of the most recent parameterless RefreshAsync. Starting a newer refresh
        /// cancels it.
        /// </summary>
        private CancellationTokenSource m_refreshCancellationToken;

        /// <summary>
        /// Its change callback rebinds ItemsCount to the Count of the new collection.
        /// </summary>
        internal static readonly DependencyProperty ItemsProperty = DependencyProperty.Register(nameof(Items), typeof(IEnumerable<BrowserItem>), typeof(EntityBrowserPresenter), new PropertyMetadata(null, OnPropertyItemsChanged));
        private static readonly DependencyProperty ItemsCountProperty = DependencyProperty.Register(nameof(ItemsCount), typeof(int), typeof(EntityBrowserPresenter), new PropertyMetadata(0));
        public static readonly DependencyProperty IsQueryingProperty = DependencyProperty.Register(nameof(IsQuerying), typeof(bool), typeof(EntityBrowserPresenter), new PropertyMetadata(false, OnIsQueryingPropertyChanged));
        /// <summary>
        /// Read-only dependency property that mirrors the current provider's RequiresRefresh value.
        /// </summary>
        private static readonly DependencyPropertyKey RequiresRefreshPropertyKey = DependencyProperty.RegisterReadOnly(nameof(RequiresRefresh), typeof(bool), typeof(EntityBrowserPresenter), new PropertyMetadata(false));

        #endregion Private Members

        #region Public Properties

        public bool AllowSharedEntities { get => m_allowSharedEntities; set => m_allowSharedEntities = value; }

        public bool AllowSynchronizedEntities { get => m_allowSynchronizedEntities; set => m_allowSynchronizedEntities = value; }

        public bool AreFederatedEntitiesShown { get; set; }

        public bool AreOfflineEntitiesShown { get; set; }

        public bool AutoCheckChildren { get; set; }

        public bool AutoCheckParent { get; set; }

        public bool CanFilterOfflineEntities => m_provider?.CanFilterOfflineEntities == true;

        public ObservableCollection<Guid> CheckedItems => m_colCheckedItems;

        /// <summary>
        /// DataSource and TextFilter exclude each other. A non-null list clears the text filter,
        /// and assigning non-null text nulls this list.
        /// </summary>
        public IList<Guid> DataSource
        {
            get => m_colSource;
            set
            {
                // Assigned before TextFilter is cleared, so the UpdateIsFiltered call from the
                // TextFilter setter already sees the custom source and IsFiltered stays true.
                m_colSource = value;
                if (value != null)
                {
                    TextFilter = null;
                    // A query still running for the old filter is cancelled and concluded right
                    // away, so listeners get QueryCompleted and IsQuerying returns to false
                    // without waiting for the provider.
                    if (m_isRefreshing || IsQuerying)
                    {
                        m_provider.Cancel();
                        StopTimeoutTimer();
                        m_isRefreshing = false;
                        IsQuerying = false;
                        OnQueryCompleted();
                    }
                }
                UpdateIsFiltered();
            }
        }

        /// <summary>
        /// Forwarded to the current provider. The value is dropped when no provider is set, and the
        /// getter then returns null.
        /// </summary>
        public List<ExternalSystemType> EntityOwnerTypes
        {
            get => m_provider?.EntityOwnerTypes;
            set
            {
                if (m_provider != null)
                {
                    m_provider.EntityOwnerTypes = value;
                }
            }
        }

        public IEntityTypeCollectionData EntityTypes => m_entityTypes;

        public ObservableCollection<Guid> ExcludedCheckedItems => m_colExcludedCheckedItems;

        public List<Guid> ExcludedEntities
        {
            get => m_provider?.ExcludedEntities;
            set
            {
                if (m_provider != null)
                {
                    m_provider.ExcludedEntities = value;
                }
            }
        }

        public UserControl ExpansionSite => m_provider?.ExpansionSite;

        public DataTemplate ExtendedInfoTemplate => m_provider?.ExtendedInfoTemplate;

        public bool IsClearingFilter { get; set; }

        public bool IsCustomFiltered => DataSource != null;

        public bool IsDisposed { get; private set; }

        public bool IsFiltered
        {
            get => m_isFiltered;
            private set
            {
                if (value != m_isFiltered)
                {
                    m_isFiltered = value;
                    OnIsFilteredChanged();
                }
            }
        }

        /// <summary>
        /// Becomes true once Initialize has taken the workspace proxy. RefreshAsync does nothing
        /// until then.
        /// </summary>
        public bool IsInitialized => m_proxy != null;

        public bool IsQuerying
        {
            get => (bool)GetValue(IsQueryingProperty);
            set => SetValue(IsQueryingProperty, value);
        }

        public bool IsTextFiltered => !string.IsNullOrEmpty(TextFilter);

        public IEnumerable<BrowserItem> Items
        {
            get => (IEnumerable<BrowserItem>)GetValue(ItemsProperty);
            private set => SetValue(ItemsProperty, value);
        }

        public int ItemsCount
        {
            get => (int)GetValue(ItemsCountProperty);
            private set => SetValue(ItemsCountProperty, value);
        }

        public bool IsReadOnly { get; set; }

        /// <summary>
        /// The switch steps run in order. Events move from the old provider to the new one, pending
        /// refresh state is reset, and the entity types are cleared. The new provider's default
        /// types are then loaded and its items connected before ProviderChanged is raised.
        /// </summary>
        public EntityBrowserProvider Provider
        {
            get => m_provider;
            set
            {
                if (m_provider != value)
                {
                    UnsubscribeProvider(m_provider);
                    m_provider = value;
                    SubscribeProvider(m_provider);

                    StopTimeoutTimer();
                    m_isRefreshing = false;
                    UnsubscribeEntityTypesCollection();
                    m_entityTypes.Clear();
                    // A fresh selectable-types collection replaces the old one. The unsubscribe
                    // call before it and the subscribe call after it move the change handler to
                    // the new instance.
                    m_colSelectableEntityTypes = new EntityTypeCollectionData();
                    SubscribeEntityTypesCollection();

                    if (m_provider != null)
                    {
                        m_entityTypes.AddRange(m_provider.DefaultEntityTypes);
                        ConnectItemsSource();

                        ProviderChanged?.Invoke(this, EventArgs.Empty);

                        // Providers that came from GetProvider are already cached and were
                        // initialized there when a workspace existed. A provider assigned directly
                        // from outside is initialized here instead, and Workspace may still be
                        // null at that point.
                        if (!m_providers.Values.Contains(m_provider))
                        {
                            m_provider.Initialize(Workspace, this);
                        }

                        RequiresRefresh = m_provider.RequiresRefresh;
                    }
                }
            }
        }

        public bool RequiresRefresh
        {
            get => (bool)GetValue(RequiresRefreshPropertyKey.DependencyProperty);
            private set => SetValue(RequiresRefreshPropertyKey, value);
        }

        public IEntityTypeCollectionData SelectableEntityTypes => m_colSelectableEntityTypes;

        public bool ShowOnlyCheckedEntities { get; set; }

        /// <summary>
        /// Each change starts a non-user refresh that is not awaited. Any earlier parameterless
        /// refresh is cancelled by RefreshAsync.
        /// </summary>
        public EntityBrowserSorting Sorting
        {
            get => m_sorting;
            set
            {
                if (value != m_sorting)
                {
                    m_sorting = value;
                    RefreshAsync(isUserAction: false).FireAndForget();
                }
            }
        }

        public bool SupportSorting
        {
            get
            {
                bool result = false;
                if (m_provider != null)
                {
                    result = m_provider.SupportSorting;
                }
                return result;
            }
        }

        public bool Synchronize => false;

        /// <summary>
        /// Non-null text drops DataSource, while null leaves it as is. For example, setting "abc"
        /// while a DataSource is set nulls the source, and IsFiltered stays true through the text
        /// filter.
        /// </summary>
        public string TextFilter
        {
            get => m_textFilter;
            set
            {
                if (value != m_textFilter)
                {
                    m_textFilter = value;
                    if (value != null)
                    {
                        DataSource = null;
                    }
                    UpdateIsFiltered();
                }
            }
        }

        public ObservableCollection<Guid> UncheckedItems => m_colExcludedCheckedItems;

        /// <summary>
        /// Returns the provider's own view when it has one, otherwise the raw Items collection.
        /// </summary>
        public IEnumerable View
        {
            get
            {
                if (m_provider != null && m_provider.View != null)
                {
                    return m_provider.View;
                }

                return Items;
            }
        }

        /// <summary>
        /// The null check lets a first assignment of null still create a provider, which
        /// GetProvider maps to EntityBrowserLogicalView. The Provider is swapped before m_viewType
        /// is stored.
        /// </summary>
        public Type ViewType
        {
            get => m_viewType;
            set
            {
                if (value != m_viewType || m_viewType == null)
                {
                    Provider = GetProvider(value);
                    m_viewType = value;
                }
            }
        }

        internal bool IsCheckingInternal
        {
            get => m_isCheckingInternal;
            set => m_isCheckingInternal = value;
        }

        /// <summary>
        /// Leaving edit mode runs a view refresh that was requested while editing and then clears
        /// the pending flag.
        /// </summary>
        internal bool IsInEditMode
        {
            get => m_isInEditMode;
            set
            {
                m_isInEditMode = value;
                if (m_isRefreshViewDelayed && !m_isInEditMode)
                {
                    m_isRefreshViewDelayed = false;
                    RefreshProviderView();
                }
            }
        }

        internal bool IsRefreshing => m_isRefreshing;

        internal Dictionary<Type, EntityBrowserProvider> Providers => m_providers;

        internal bool SuspendEvents { get; set; }

        private IDatastoreProxy Proxy => m_proxy;

        private IWorkspace Workspace { get; set; }

        #endregion Public Properties

        #region Public Events

        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;
        public event EventHandler<EntityBrowserErrorEventArgs> Error;
        public event EventHandler IsFilteredChanged;
        /// <summary>
        /// Raised from the IsQuerying change callback with the new value.
        /// </summary>
        public EventHandler<EventArgs<bool>> IsQueryingChanged;
        public event EventHandler ProviderChanged;
        public event EventHandler QueryCompleted;
        public event EventHandler QueryLaunched;
        internal event EventHandler ScrollToTop;

        #endregion Public Events

        #region Public Method

        /// <summary>
        /// Hooks the timeout tick and the collection handlers. Federated entities are shown by
        /// default.
        /// </summary>
        public EntityBrowserPresenter()
        {
            InitializeTimers();
            AreFederatedEntitiesShown = true;
            SubscribeEntityTypesCollection();
            SubscribeCheckedItemsCollection();
        }

        /// <summary>
        /// Disposes every cached provider, which normally includes the current one. Afterwards the
        /// timer, the provider cache and the proxy are null, so the presenter cannot be reused.
        /// </summary>
        public void Dispose()
        {
            if (m_eventSync != null)
            {
                m_eventSync.Close();
                m_eventSync = null;
            }

            if (m_timerTimeout != null)
            {
                m_timerTimeout.Stop();
                m_timerTimeout.Tick -= OnTimerTimeoutTick;
                m_timerTimeout = null;
            }

            UnsubscribeProvider(m_provider);
            m_provider = null;
            if (m_providers != null)
            {
                foreach (EntityBrowserProvider provider in m_providers.Values)
                {
                    provider.Dispose();
                }
                m_providers = null;
            }

            UnsubscribeProxy();
            m_proxy = null;
            UnsubscribeEntityTypesCollection();
            UnsubscribeCheckedItemsCollection();
            IsDisposed = true;
        }

        #endregion Public Method

        #region Private methods

        private static void OnIsQueryingPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EntityBrowserPresenter browserPresenter)
            {
                browserPresenter.OnIsQueryingPropertyChanged(e);
            }
        }

        private void OnIsQueryingPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            IsQueryingChanged?.Invoke(this, new EventArgs<bool>(IsQuerying));
        }

        private static void OnPropertyItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is EntityBrowserPresenter browserPresenter)
            {
                browserPresenter.OnItemsChanged();
            }
        }

        /// <summary>
        /// Mirrors outside edits of CheckedItems onto every browser item instance with the same
        /// Guid. Reset unchecks every item the provider holds, and Move and Replace are ignored.
        /// </summary>
        private void OnCollectionCheckedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (m_isCheckingInternal)
            {
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    foreach (Guid guid in e.NewItems)
                    {
                        CheckBrowserItems(guid, value: true);
                    }
                    break;
                }
                case NotifyCollectionChangedAction.Remove:
                {
                    foreach (Guid guid in e.OldItems)
                    {
                        CheckBrowserItems(guid, value: false);
                    }
                    break;
                }
                case NotifyCollectionChangedAction.Reset:
                {
                    if (m_provider != null)
                    {
                        foreach (BrowserItem item in m_provider.Items)
                        {
                            item?.InheritCheck(value: false, notify: true);
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Only additions are handled: newly excluded Guids are unchecked on their items. Removing
        /// a Guid from the exclusions does not check anything again.
        /// </summary>
        private void OnCollectionExcludedCheckedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (m_isCheckingInternal)
            {
                return;
            }

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                {
                    foreach (Guid guid in e.NewItems)
                    {
                        CheckBrowserItems(guid, value: false);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// On any change, all selectable types are appended to m_entityTypes.
        /// </summary>
        private void OnCollectionSelectableEntityTypesCollectionChanged(object sender, EventArgs e)
        {
            m_entityTypes.AddRange(SelectableEntityTypes);
        }

        /// <summary>
        /// After raising Error it runs the same completion path as a finished refresh. Checks are
        /// reapplied, the timer stops and IsQuerying is cleared.
        /// </summary>
        private void OnError(EntityBrowserError error)
        {
            Error?.Invoke(this, new EntityBrowserErrorEventArgs(error));
            OnProviderRefreshed(this, EventArgs.Empty);
        }

        private void OnIsFilteredChanged()
        {
            IsFilteredChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A one-way binding to the collection's Count keeps ItemsCount current as items are added
        /// or removed. With no collection, the count is set to 0.
        /// </summary>
        private void OnItemsChanged()
        {
            IEnumerable<BrowserItem> items = Items;
            if (items != null)
            {
                Binding binding = new Binding();
                binding.Source = items;
                binding.Path = new PropertyPath("Count", new object[0]);
                binding.Mode = BindingMode.OneWay;

                BindingOperations.SetBinding(this, ItemsCountProperty, binding);
            }
            else
            {
                ItemsCount = 0;
            }
        }

        private void OnProviderBeforeQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
        {
            BeforeQueryLaunched?.Invoke(sender, e);
        }

        private void OnProviderError(object sender, EntityBrowserErrorEventArgs e)
        {
            OnError(e.Error);
        }

        /// <summary>
        /// Items loaded by the provider get their persisted checked and bold state.
        /// m_ignoreUpdateParentCheck is held for the duration, so SetCheck skips its parent
        /// recomputation during the pass.
        /// </summary>
        private void OnProviderItemsAdded(object sender, ItemsAddedEventArgs e)
        {
            try
            {
                m_ignoreUpdateParentCheck = true;

                foreach (BrowserItem item in e.Items)
                {
                    if (m_colCheckedItems.Contains(item.Guid))
                    {
                        item.IsChecked = true;
                    }

                    if (m_highlightedItems.Contains(item.Guid))
                    {
                        item.IsBold = true;
                    }
                }
            }
            finally
            {
                m_ignoreUpdateParentCheck = false;
            }
        }

        /// <summary>
        /// Arrays are snapshotted because SetCheckedItemsAsync clears and refills the live
        /// collections. Any exception is written to the console, and the query is concluded either
        /// way. With nothing checked, exclusions are not reapplied.
        /// </summary>
        private async void OnProviderRefreshed(object sender, EventArgs e)
        {
            if (m_colCheckedItems.Count > 0)
            {
                var checkedItemsSnapshot = m_colCheckedItems.ToArray();
                var uncheckedItemsSnapshot = m_colExcludedCheckedItems.ToArray();
                try
                {
                    await SetCheckedItemsAsync(checkedItemsSnapshot, uncheckedItemsSnapshot);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                OnQueryCompletedConcluded();
            }
            else
            {
                OnQueryCompletedConcluded();
            }
        }

        /// <summary>
        /// Restarting the timer resets the 30 second countdown for each new query.
        /// </summary>
        private void OnProviderRefreshing(object sender, EventArgs e)
        {
            StartTimeoutTimer();
            IsQuerying = true;
            OnQueryLaunched();
        }

        /// <summary>
        /// Queued on the dispatcher because a dependency property must be set on its owning thread.
        /// The IsDisposed check covers an action that runs after Dispose, and m_provider is read
        /// when the action runs, not when the event fired.
        /// </summary>
        private void OnProviderRequiresRefreshChanged(object sender, EventArgs e)
        {
            Action action = () =>
            {
                if (!IsDisposed)
                {
                    RequiresRefresh = m_provider.RequiresRefresh;
                }
            };

            Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Clears both filters on the UI thread when the proxy logs off. The call is made directly
        /// when already on that thread.
        /// </summary>
        private void OnProxyLogOff(object sender, LoggedOffEventArgs args)
        {
            Action action = () =>
            {
                DataSource = null;
                TextFilter = null;
            };

            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
            }
        }

        private void OnQueryCompleted()
        {
            m_eventSync?.Set();
            QueryCompleted?.Invoke(this, EventArgs.Empty);
        }

        private void OnQueryLaunched()
        {
            QueryLaunched?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Cancels the provider and routes through OnError, which reaches the same completion path
        /// as OnProviderRefreshed. That path stops the repeating DispatcherTimer and clears
        /// IsQuerying.
        /// </summary>
        private void OnTimeout()
        {
            m_provider.Cancel();
            OnError(EntityBrowserError.Timeout);
            OnQueryCompleted();
        }

        private void OnTimerTimeoutTick(object sender, EventArgs e)
        {
            OnTimeout();
        }

        /// <summary>
        /// Shared end of every query. It stops the timer, clears both refresh flags and raises
        /// QueryCompleted.
        /// </summary>
        private void OnQueryCompletedConcluded()
        {
            StopTimeoutTimer();
            m_isRefreshing = false;
            IsQuerying = false;
            OnQueryCompleted();
        }

        #endregion Private methods

        #region Internal methods

        /// <summary>
        /// Requires a provider to be set.
        /// </summary>
        public void CheckAll()
        {
            m_provider.CheckAll();
        }

        /// <summary>
        /// With data virtualization, the view is scrolled to the top before a non-empty list is
        /// cleared.
        /// </summary>
        public void Clear()
        {
            if (m_provider == null)
            {
                return;
            }

            if (m_provider.UseDataVirtualization && m_provider.Items.Any())
            {
                ScrollToTop?.Invoke(this, EventArgs.Empty);
            }

            m_provider.ClearItems();
        }

        public void ClearChecks()
        {
            m_colCheckedItems.Clear();
            m_colExcludedCheckedItems.Clear();
        }

        /// <summary>
        /// One Guid can appear several times in a hierarchy, for example under two parents. An item
        /// counts as present only if an instance with the same PathHierarchy already exists.
        /// </summary>
        public bool ContainsMember(BrowserItem item)
        {
            if (m_provider.TryGetValue(item.Guid, out IList<BrowserItem> members))
            {
                foreach (BrowserItem member in members)
                {
                    if (member.PathHierarchy == item.PathHierarchy)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the selectable types when any are defined, otherwise the full EntityTypes. Requires
        /// a provider.
        /// </summary>
        public IEntityTypeCollectionData GetQueryableEntityTypes()
        {
            return m_colSelectableEntityTypes.Count > 0 ? Provider.GetQueryableEntityTypes(SelectableEntityTypes) : Provider.GetQueryableEntityTypes(EntityTypes);
        }

        /// <summary>
        /// Replaces the remembered highlight list. When clear is true, every item the provider
        /// holds is unbolded first. Each instance of each listed Guid is made bold and stays
        /// remembered for items loaded later.
        /// </summary>
        public void HighlightItems(IList<Guid> items, bool clear)
        {
            m_highlightedItems.Clear();
            if (clear)
            {
                foreach (BrowserItem item in m_provider.Items)
                {
                    item.IsBold = false;
                }
            }

            if (items != null)
            {
                m_highlightedItems.AddRange(items);

                foreach (Guid guid in items)
                {
                    if (m_provider.TryGetValue(guid, out IList<BrowserItem> members))
                    {
                        foreach (BrowserItem member in members)
                        {
                            member.IsBold = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must run before queries can start. Only the current provider is initialized here; cached
        /// providers created before a workspace existed are not.
        /// </summary>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            m_proxy = workspace.Proxy;
            SubscribeProxy();
            if (m_provider != null)
            {
                m_provider.Initialize(Workspace, this);
            }
        }

        /// <summary>
        /// Checks run in order: read-only, the show-more placeholder, entity type, and finally the
        /// provider's own rule. When the item is shown as a type that differs from its entity's
        /// type data, only that displayed type is matched; otherwise the entity's full type data
        /// is. No provider means not selectable.
        /// </summary>
        public bool IsSelectable(BrowserItem item)
        {
            if (IsReadOnly)
            {
                return false;
            }

            if (item.IsShowMore)
            {
                return false;
            }

            bool isTypeValid;
            if (m_colSelectableEntityTypes.Count == 0)
            {
                isTypeValid = true;
            }
            else
            {
                if (item.Entity.EntityTypeData.Type != item.Type)
                {
                    isTypeValid = m_colSelectableEntityTypes.Contains(item.Type);
                }
                else
                {
                    isTypeValid = m_colSelectableEntityTypes.Contains(item.Entity.EntityTypeData);
                }
            }

            if (!isTypeValid)
            {
                return false;
            }

            return Provider?.IsSelectable(item) ?? false;
        }

        /// <summary>
        /// Cancels the previous parameterless refresh and swallows its own cancellation, so a
        /// superseded refresh ends quietly.
        /// </summary>
        public async Task RefreshAsync(bool isUserAction)
        {
            m_refreshCancellationToken?.Cancel();
            var cts = new CancellationTokenSource();
            m_refreshCancellationToken = cts;
            try
            {
                await RefreshAsync(isUserAction, null, cts.Token);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                // The field is cleared only if no newer refresh has replaced it, so the newer
                // token source keeps its reference until it completes.
                if (m_refreshCancellationToken == cts)
                {
                    m_refreshCancellationToken = null;
                }
                cts.Dispose();
            }
        }

        /// <summary>
        /// Returns without querying when there is no proxy, queries are suspended, or no entity
        /// types are set. Requires a provider. If cancelled, m_isRefreshing stays true until a
        /// completion path clears it.
        /// </summary>
        public async Task RefreshAsync(bool isUserAction, IEnumerable<BrowserItemContext> selection, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            if (m_proxy == null || m_suspendQueries || m_entityTypes.Count == 0)
            {
                return;
            }

            m_isRefreshing = true;
            // Items are cleared before the types are expanded, and the filter captures DataSource,
            // the expanded types and TextFilter as they are at this point.
            Clear();
            ExpandEntityTypes();

            var filter = new EntityBrowserFilter()
            {
                DataSource = DataSource,
                EntityTypes = EntityTypes,
                TextFilter = TextFilter,
                Selection = selection,
            };

            await Provider.RefreshAsync(filter, ct);
            ct.ThrowIfCancellationRequested();

            m_isRefreshing = false;
        }

        /// <summary>
        /// Deferred during edit mode so the view is not rebuilt under an item being edited.
        /// </summary>
        public void RefreshView()
        {
            if (m_isInEditMode)
            {
                m_isRefreshViewDelayed = true;
            }
            else
            {
                RefreshProviderView();
            }
        }

        /// <summary>
        /// Applies a new selection in stages. The inputs are copied and prefetched, and Guids the
        /// provider does not return are dropped. The check collections are then replaced without
        /// echoing to the handlers, and the provider applies the selection. If the provider reports
        /// success, the browser items are updated, and the parent state is recomputed once at the
        /// end.
        /// </summary>
        public async Task SetCheckedItemsAsync(IEnumerable<Guid> checkedItems, IEnumerable<Guid> uncheckedItems, CancellationToken ct = default)
        {
            await m_checkItemsSemaphore.WaitAsync(ct);
            try
            {
                ct.ThrowIfCancellationRequested();
                // A null argument leaves the matching collection untouched, while an empty list
                // clears it.
                var checkedItemsCopy = checkedItems?.ToList();
                var uncheckedItemsCopy = uncheckedItems?.ToList();

                List<Guid> newUncheckedItems = new List<Guid>();
                if (checkedItemsCopy != null)
                {
                    newUncheckedItems.AddRange(checkedItemsCopy);
                }
                if (uncheckedItemsCopy != null)
                {
                    newUncheckedItems.AddRange(uncheckedItemsCopy);
                }

                // Both lists are prefetched together. If results is null, every Guid is filtered
                // out. For example, checked {A,B} and unchecked {C} with results {A,C} leave
                // checked {A} and excluded {C}.
                var results = await Provider.PrefetchEntitiesAsync(newUncheckedItems, ct);
                ct.ThrowIfCancellationRequested();

                checkedItemsCopy = checkedItemsCopy?.Where(i => results?.Contains(i) == true).ToList();
                uncheckedItemsCopy = uncheckedItemsCopy?.Where(i => results?.Contains(i) == true).ToList();
                var previouslyCheckedItems = m_colCheckedItems.ToList();
                try
                {
                    m_isCheckingInternal = true;
                    if (checkedItemsCopy != null)
                    {
                        m_colCheckedItems.Clear();
                        foreach (Guid guid in checkedItemsCopy)
                        {
                            m_colCheckedItems.Add(guid);
                        }
                    }

                    if (uncheckedItemsCopy != null && Provider.IsExcludedCheckedItemsSupported)
                    {
                        m_colExcludedCheckedItems.Clear();
                        foreach (Guid guid in uncheckedItemsCopy)
                        {
                            m_colExcludedCheckedItems.Add(guid);
                        }
                    }
                }
                finally
                {
                    m_isCheckingInternal = false;
                }
                // CancellationToken.None means that once the collections are replaced, cancelling
                // ct does not stop the provider from applying them.
                var wasSet = await Provider.SetCheckedItemsAsync(checkedItemsCopy, uncheckedItemsCopy, CancellationToken.None);
                try
                {
                    if (wasSet)
                    {
                        m_isCheckingInternal = true;
                        m_ignoreUpdateParentCheck = true;
                        if (checkedItemsCopy != null)
                        {
                            // Previously checked Guids are unchecked first, so items dropped from
                            // the new selection lose their check before the new ones are set.
                            foreach (Guid previouslyCheckedItem in previouslyCheckedItems)
                            {
                                CheckBrowserItems(previouslyCheckedItem, value: false);
                            }
                            foreach (Guid guid in checkedItemsCopy)
                            {
                                CheckBrowserItems(guid, value: true);
                            }
                        }

                        if (uncheckedItemsCopy != null && Provider.IsExcludedCheckedItemsSupported)
                        {
                            foreach (Guid guid in uncheckedItemsCopy)
                            {
                                CheckBrowserItems(guid, value: false);
                            }
                        }
                    }
                }
                finally
                {
                    m_isCheckingInternal = false;
                    m_ignoreUpdateParentCheck = false;
                }
                DoUpdateParentCheck();
            }
            finally
            {
                m_checkItemsSemaphore.Release();
            }
        }

        /// <summary>
        /// Unchecks the provider's items, then clears both collections, which raises a Reset that
        /// unchecks every item again.
        /// </summary>
        public void UncheckAll()
        {
            if (m_provider != null)
            {
                m_provider.UncheckAll();
            }

            ClearChecks();
        }

        /// <summary>
        /// Applies the value to every loaded instance of the Guid. Unknown Guids are ignored.
        /// </summary>
        internal void CheckBrowserItems(Guid guid, bool value)
        {
            void check(BrowserItem item)
            {
                item.InheritCheck(value, notify: true);
            }

            ExecuteOnEntity(check, guid);
        }

        /// <summary>
        /// Computes the state once from the collections and parents, then gives it to this item and
        /// to every other instance of the same Guid.
        /// </summary>
        internal void CheckItemIfNeeded(BrowserItem item)
        {
            bool check = ShouldItemBeChecked(item);
            item.InheritCheck(check, notify: true);
            ExecuteOnEntity(member =>
            {
                if (member != item)
                {
                    member.InheritCheck(check, notify: true);
                }
            }, item.Guid);
        }

        /// <summary>
        /// Walks from the item up through its ancestors, itself included.
        /// </summary>
        internal static bool IsUnderSearchResult(BrowserItem item)
        {
            for (BrowserItem parent = item; parent != null; parent = parent.Parent)
            {
                if (parent.IsSearchResult)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Skips empty placeholders, instances already present at the same path, excluded Guids and
        /// items without an entity.
        /// </summary>
        internal void AddMember(BrowserItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException();
            }

            if (item.IsEmpty)
            {
                return;
            }

            if (ContainsMember(item))
            {
                return;
            }

            if (ExcludedEntities != null && ExcludedEntities.Contains(item.Guid))
            {
                return;
            }

            if (item.Entity != null)
            {
                m_provider.AddItem(item);
            }
        }

        internal void ConnectItemsSource()
        {
            SetItemsSources(m_provider.Items);
        }

        internal void DisconnectItemsSource()
        {
            SetItemsSources(null);
        }

        /// <summary>
        /// The root items are copied first because expanding them can add items while the loop
        /// runs.
        /// </summary>
        internal void ExpandAll()
        {
            BrowserItem[] items = m_provider.Items.ToArray();
            foreach (BrowserItem item in items)
            {
                ExpandAll(item);
            }
        }

        /// <summary>
        /// Predicate for the collection view. Placeholder items always pass and deleted items never
        /// do. A type filter holding only EntityType.None disables type and subtype checks. For
        /// example, with types {Camera: [2]}, a camera with subtype 5 is hidden.
        /// </summary>
        internal bool FilterEntity(object obj)
        {
            if (obj is BrowserItem item)
            {
                // Show more (dummy child item for loading indicator)
                if (item is ShowMoreBrowserItem)
                {
                    return true;
                }

                // Empty (dummy child item)
                if (item == BrowserItem.Empty)
                {
                    return true;
                }

                // Item was removed
                if (item.Entity == null || item.Entity.Deleted)
                {
                    return false;
                }

                bool result = true;

                if (!AreOfflineEntitiesShown && m_provider.CanFilterOfflineEntities)
                {
                    result &= !item.IsOffline && item.IsActive;
                }

                if (item.IsHiddenFromUI)
                {
                    result = false;
                }

                if (!AreFederatedEntitiesShown && item.IsFederated)
                {
                    result = false;
                }

                // A lone EntityType.None means no type restriction, so only the offline, hidden
                // and federated rules apply.
                if (m_entityTypes.Count == 1 && m_entityTypes[0] == EntityType.None)
                {
                    return result;
                }

                EntityType itemType = item.Type;
                result &= m_entityTypes.Contains(itemType);

                var entity = item.Entity;
                if (entity != null && m_entityTypes.Count > 0 && m_entityTypes.Contains(itemType))
                {
                    // A role passes only if the role types are empty or include its RoleType.
                    // Other non-user types are checked against the subtype byte list stored for
                    // their type.
                    if (entity.Type == EntityType.Role)
                    {
                        // SubType filter for roles
                        if (entity is not IBORole role || EntityTypes.RoleTypes.Count > 0 && !EntityTypes.Contains(EntityType.Role, role.RoleType))
                        {
                            result = false;
                        }
                    }
                    else if (entity.Type != EntityType.User && m_entityTypes[itemType] is IList<byte> subTypes && subTypes.Count > 0)
                    {
                        result &= subTypes.Contains((byte)entity.SubType);
                    }
                }

                return result;
            }

            return true;
        }

        /// <summary>
        /// Children are copied first because removing an item changes its parent's Children.
        /// </summary>
        internal void RemoveChildren(BrowserItem parentItem, bool isHidden)
        {
            List<BrowserItem> children = new List<BrowserItem>();
            foreach (BrowserItem child in parentItem.Children)
            {
                if (child != null)
                {
                    children.Add(child);
                }
            }

            foreach (BrowserItem child in children)
            {
                RemoveItem(child, isHidden);
            }
        }

        /// <summary>
        /// Parent check state is recomputed afterwards unless the caller asks to skip it, for
        /// example to batch several removals.
        /// </summary>
        internal void RemoveMember(BrowserItem item, bool isHidden, bool updateParentCheck = true)
        {
            if (item == null)
            {
                throw new ArgumentNullException();
            }

            if (item.Entity != null)
            {
                RemoveItem(item, isHidden);
            }

            if (updateParentCheck)
            {
                DoUpdateParentCheck();
            }
        }

        /// <summary>
        /// Turns an item's new IsChecked value into collection entries. A checked item is recorded
        /// only when no checked parent already covers it, and its exclusion is dropped. An
        /// unchecked item loses its check entry and is excluded only when a checked parent would
        /// otherwise include it. The SystemConfiguration Guid is never excluded.
        /// </summary>
        internal void SetCheck(BrowserItem item)
        {
            if (!item.IsCheckable)
            {
                return;
            }
            bool referencesChanged = false;

            Guid guid = item.Guid;
            CheckBrowserItems(guid, item.IsChecked);
            if (item.IsChecked)
            {
                if (!m_colCheckedItems.Contains(guid) && !IsCheckedByParent(item))
                {
                    m_colCheckedItems.Add(guid);
                    referencesChanged = true;
                }
                if (m_colExcludedCheckedItems.Contains(guid))
                {
                    m_colExcludedCheckedItems.Remove(guid);
                    referencesChanged = true;
                }
            }
            else
            {
                if (m_colCheckedItems.Contains(guid))
                {
                    m_colCheckedItems.Remove(guid);
                    referencesChanged = true;
                }
                if (!m_colExcludedCheckedItems.Contains(guid) && !IsUncheckedByParent(item) && Provider.IsExcludedCheckedItemsSupported && guid != Guids.SystemConfiguration)
                {
                    m_colExcludedCheckedItems.Add(guid);
                    referencesChanged = true;
                }
            }

            // Once an item's own entry changes, its descendants' explicit entries are dropped so
            // the item's state governs them. The internal flag keeps those removals from
            // unchecking the items again.
            if (referencesChanged && AutoCheckChildren)
            {
                try
                {
                    m_isCheckingInternal = true;
                    ExcludeChildrenCheck(item);
                }
                finally
                {
                    m_isCheckingInternal = false;
                }
            }

            if (!m_ignoreUpdateParentCheck)
            {
                DoUpdateParentCheck();
            }
        }

        /// <summary>
        /// Does nothing unless AutoCheckParent is on, no filter is active and the provider is
        /// hierarchical. It stops at the first parent it changes. For example, an expanded
        /// unchecked parent with 3 visible children becomes checked when all 3 are checked, and
        /// partial when only 1 is.
        /// </summary>
        internal void DoUpdateParentCheck()
        {
            if (!AutoCheckParent || IsFiltered || !m_provider.IsHierarchical)
            {
                return;
            }

            foreach (BrowserItem item in m_provider.Items)
            {
                if (item != null)
                {
                    int childrenCount = 0;
                    // Children are counted only when VisibleChildren is a ListCollectionView.
                    // Otherwise the count stays 0 and the item is skipped.
                    if (item.VisibleChildren is ListCollectionView collection)
                    {
                        childrenCount = collection.Count;
                    }

                    if (childrenCount > 0 && item.IsExpanded)
                    {
                        int checkedChildrenCount = GetCheckedChildrenCount(item, isRecursive: true);

                        if (item.IsChecked || item.IsPartialChecked)
                        {
                            if (checkedChildrenCount == 0)
                            {
                                item.IsChecked = false;
                                item.IsPartialChecked = false;
                                return;
                            }
                        }

                        int directCheckedChildrenCount = GetCheckedChildrenCount(item);
                        if (!item.IsChecked && checkedChildrenCount > 0 && item.IsSelectable)
                        {
                            if (directCheckedChildrenCount == childrenCount)
                            {
                                item.IsChecked = true;
                                return;
                            }
                            else
                            {
                                item.IsPartialChecked = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each child list is read only after its parent has finished expanding. The chain of tasks
        /// is not awaited.
        /// </summary>
        private static void ExpandAll(BrowserItem item)
        {
            item.ExpandAsync()
                .ContinueWithCapture(_ =>
                {
                    BrowserItem[] children = item.Children.ToArray();
                    foreach (BrowserItem child in children)
                    {
                        ExpandAll(child);
                    }
                })
                .FireAndForget();
        }

        private static int GetCheckedChildrenCount(BrowserItem item)
        {
            return GetCheckedChildrenCount(item, false);
        }

        /// <summary>
        /// Counts checked, non-empty visible children, plus all checked descendants when recursive.
        /// For example, a checked child with two checked grandchildren counts as 3.
        /// </summary>
        private static int GetCheckedChildrenCount(BrowserItem item, bool isRecursive)
        {
            int count = 0;
            var children = item.VisibleChildren;
            if (children != null)
            {
                foreach (BrowserItem child in children)
                {
                    if (child.IsChecked && !child.IsEmpty)
                    {
                        count++;
                    }

                    if (isRecursive)
                    {
                        count += GetCheckedChildrenCount(child, isRecursive);
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Descendants lose explicit check entries. An exclusion is dropped only when the child is
        /// already unchecked by its parent, which makes the exclusion redundant.
        /// </summary>
        private void ExcludeChildrenCheck(BrowserItem item)
        {
            foreach (BrowserItem child in item.Children)
            {
                Guid guid = child.Guid;
                if (m_colCheckedItems.Contains(guid))
                {
                    m_colCheckedItems.Remove(guid);
                }

                if (IsUncheckedByParent(child) && m_colExcludedCheckedItems.Contains(guid))
                {
                    m_colExcludedCheckedItems.Remove(guid);
                }

                ExcludeChildrenCheck(child);
            }
        }

        /// <summary>
        /// Does nothing when no provider is set or the Guid has no loaded instances.
        /// </summary>
        private void ExecuteOnEntity(Action<BrowserItem> action, Guid guid)
        {
            if (m_provider == null)
            {
                return;
            }

            if (m_provider.TryGetValue(guid, out IList<BrowserItem> members))
            {
                foreach (BrowserItem member in members)
                {
                    action(member);
                }
            }
        }

        /// <summary>
        /// Replaces the collection instance, so EntityTypes returns the new object after a refresh.
        /// </summary>
        private void ExpandEntityTypes()
        {
            if (m_provider != null)
            {
                m_entityTypes = new EntityTypeCollectionData(m_provider.ExpandEntityTypes(m_entityTypes));
            }
        }

        /// <summary>
        /// Providers are built with Activator, so the type needs a parameterless constructor and
        /// must derive from EntityBrowserProvider, or the cast throws. A provider is initialized
        /// now only if a workspace exists.
        /// </summary>
        private EntityBrowserProvider GetProvider(Type type)
        {
            if (type == null)
            {
                type = typeof(EntityBrowserLogicalView);
            }

            if (!m_providers.TryGetValue(type, out EntityBrowserProvider provider))
            {
                provider = (EntityBrowserProvider)Activator.CreateInstance(type);
                if (Workspace != null)
                {
                    provider.Initialize(Workspace, this);
                }
                m_providers.Add(type, provider);
            }
            return provider;
        }

        private void InitializeTimers()
        {
            m_timerTimeout.Tick += OnTimerTimeoutTick;
        }

        /// <summary>
        /// Looks only at the direct parent, and only when AutoCheckChildren is on.
        /// </summary>
        private bool IsCheckedByParent(BrowserItem item)
        {
            return item.Parent != null && AutoCheckChildren && item.Parent.IsChecked;
        }

        /// <summary>
        /// With a provider, every loaded instance must be unchecked by its parent according to the
        /// provider, and a Guid with no instances gives false. The parent-based fallback runs only
        /// without a provider.
        /// </summary>
        private bool IsUncheckedByParent(BrowserItem item)
        {
            if (Provider != null)
            {
                if (m_provider.TryGetValue(item.Guid, out IList<BrowserItem> instances))
                {
                    return instances.All(instance => Provider.IsUncheckedByParent(instance));
                }
            }
            else if (item.GetParents() != null)
            {
                return item.Parent == null || !item.Parent.IsChecked;
            }
            return false;
        }

        private void RefreshProviderView()
        {
            if (m_provider != null)
            {
                m_provider.RefreshView();
            }
        }

        /// <summary>
        /// Removes descendants first. When isHidden is true, the check entries are kept so the
        /// state returns if the item is shown again.
        /// </summary>
        private void RemoveItem(BrowserItem item, bool isHidden)
        {
            RemoveChildren(item, isHidden);

            if (!isHidden)
            {
                Guid guid = item.Guid;

                if (m_colCheckedItems.Contains(guid))
                {
                    m_colCheckedItems.Remove(guid);
                }

                if (m_colExcludedCheckedItems.Contains(guid))
                {
                    m_colExcludedCheckedItems.Remove(guid);
                }
            }

            m_provider.RemoveItem(item);
        }

        /// <summary>
        /// Invoke blocks the calling thread until the UI thread has set Items.
        /// </summary>
        private void SetItemsSources(IEnumerable<BrowserItem> items)
        {
            Action action = () => { Items = items; };
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// An explicit check wins, and an explicit exclusion or AutoCheckChildren being off gives
        /// false. Otherwise the item is checked if any parent of any of its instances is fully
        /// checked. For example, an instance under a partially checked parent alone stays
        /// unchecked.
        /// </summary>
        private bool ShouldItemBeChecked(BrowserItem item)
        {
            if (m_provider == null)
            {
                return false;
            }

            Guid guid = item.Guid;

            if (m_colCheckedItems.Contains(guid))
            {
                return true;
            }

            if (!m_colExcludedCheckedItems.Contains(guid) && AutoCheckChildren)
            {
                List<BrowserItem> parents;
                if (m_provider.TryGetValue(guid, out IList<BrowserItem> instances))
                {
                    parents = instances.Select(m => m.Parent).Where(p => p != null).ToList();
                }
                else
                {
                    parents = new List<BrowserItem>();
                }

                BrowserItem directParent = item.Parent;
                if (directParent != null && !parents.Contains(directParent))
                {
                    parents.Add(directParent);
                }

                return parents.Any(p => p.IsChecked && !p.IsPartialChecked);
            }

            return false;
        }

        private void StartTimeoutTimer()
        {
            StopTimeoutTimer();
            m_timerTimeout.Interval = new TimeSpan(0, 0, 0, 0, QueryTimeout);
            m_timerTimeout.Start();
        }

        private void StopTimeoutTimer()
        {
            m_timerTimeout?.Stop();
        }

        private void SubscribeCheckedItemsCollection()
        {
            m_colCheckedItems.CollectionChanged += OnCollectionCheckedItemsCollectionChanged;
            m_colExcludedCheckedItems.CollectionChanged += OnCollectionExcludedCheckedItemsCollectionChanged;
        }

        private void SubscribeEntityTypesCollection()
        {
            m_colSelectableEntityTypes.CollectionChanged += OnCollectionSelectableEntityTypesCollectionChanged;
        }

        /// <summary>
        /// Provider.Subscribe is called after the handlers are attached, so events it raises reach
        /// this presenter.
        /// </summary>
        private void SubscribeProvider(EntityBrowserProvider provider)
        {
            if (provider != null)
            {
                provider.Error += OnProviderError;
                provider.Refreshing += OnProviderRefreshing;
                provider.Refreshed += OnProviderRefreshed;
                provider.RequiresRefreshChanged += OnProviderRequiresRefreshChanged;
                provider.BeforeQueryLaunched += OnProviderBeforeQueryLaunched;
                provider.ItemsAdded += OnProviderItemsAdded;
                provider.Subscribe();
            }
        }

        private void SubscribeProxy()
        {
            if (m_proxy != null)
            {
                m_proxy.LoggedOff += OnProxyLogOff;
            }
        }

        private void UnsubscribeCheckedItemsCollection()
        {
            m_colCheckedItems.CollectionChanged -= OnCollectionCheckedItemsCollectionChanged;
            m_colExcludedCheckedItems.CollectionChanged -= OnCollectionExcludedCheckedItemsCollectionChanged;
        }

        private void UnsubscribeEntityTypesCollection()
        {
            m_colSelectableEntityTypes.CollectionChanged -= OnCollectionSelectableEntityTypesCollectionChanged;
        }

        private void UnsubscribeProvider(EntityBrowserProvider provider)
        {
            if (provider != null)
            {
                provider.Error -= OnProviderError;
                provider.Refreshing -= OnProviderRefreshing;
                provider.Refreshed -= OnProviderRefreshed;
                provider.RequiresRefreshChanged -= OnProviderRequiresRefreshChanged;
                provider.BeforeQueryLaunched -= OnProviderBeforeQueryLaunched;
                provider.ItemsAdded -= OnProviderItemsAdded;
                provider.Unsubscribe();
            }
        }

        private void UnsubscribeProxy()
        {
            if (m_proxy != null)
            {
                m_proxy.LoggedOff -= OnProxyLogOff;
            }
        }

        /// <summary>
        /// A filter is active when either a custom data source or non-empty text is set.
        /// </summary>
        private void UpdateIsFiltered()
        {
            IsFiltered = IsCustomFiltered || IsTextFiltered;
        }
        #endregion Internal methods
    }
}
