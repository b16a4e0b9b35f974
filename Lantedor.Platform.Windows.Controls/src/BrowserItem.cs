using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Threading;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Common.Extensions;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// One node of the entity browser tree: it wraps an entity, holds its children (loaded when the node is expanded)
    /// and its check, expansion and display state. Subclasses named by <c>EntityBrowserItem</c> attributes refine how
    /// an entity type expands and is named.
    /// </summary>
    public class BrowserItem : EntityItem, IEntityBrowserItem, IDisposable
    {
        #region Dependency properties

        public static readonly DependencyProperty ToolTipTextProperty =
            DependencyProperty.Register(nameof(ToolTipText), typeof(string), typeof(BrowserItem), new PropertyMetadata(null));

        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register(nameof(IsExpanded), typeof(bool), typeof(BrowserItem), new PropertyMetadata(false, OnIsExpandedPropertyChanged));

        public static readonly DependencyProperty IsExpandingProperty =
            DependencyProperty.Register(nameof(IsExpanding), typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));

        public static readonly DependencyProperty IsCheckedProperty =
            DependencyProperty.Register(nameof(IsChecked), typeof(bool), typeof(BrowserItem), new PropertyMetadata(false, OnIsCheckedPropertyChanged));

        public static readonly DependencyProperty IsPartialCheckedProperty =
            DependencyProperty.Register(nameof(IsPartialChecked), typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));

        public static readonly DependencyProperty IsCheckableProperty =
            DependencyProperty.Register(nameof(IsCheckable), typeof(bool), typeof(BrowserItem), new PropertyMetadata(true));

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register(nameof(IsActive), typeof(bool), typeof(BrowserItem), new PropertyMetadata(true));

        public static readonly DependencyProperty IsBoldProperty =
            DependencyProperty.Register(nameof(IsBold), typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));

        public static readonly DependencyProperty IsHighlightedProperty =
            DependencyProperty.Register(nameof(IsHighlighted), typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));

        public static readonly DependencyProperty IsLackingPrivilegeToDropProperty =
            DependencyProperty.Register(nameof(IsLackingPrivilegeToDrop), typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));

        public static readonly DependencyProperty IsSelectableProperty =
            DependencyProperty.Register(nameof(IsSelectable), typeof(bool), typeof(BrowserItem), new PropertyMetadata(true));

        public static readonly DependencyProperty IsSearchResultProperty =
            DependencyProperty.Register(nameof(IsSearchResult), typeof(bool), typeof(BrowserItem), new PropertyMetadata(false));

        #endregion

        #region Fields

        /// <summary>
        /// The placeholder child that makes a node show as expandable before its children are loaded.
        /// </summary>
        public static readonly BrowserItem Empty = new BrowserItem();

        protected readonly IWorkspace m_workspace;

        /// <summary>
        /// Shows the busy state only when an expansion lasts longer than a moment.
        /// </summary>
        protected readonly DispatcherTimer m_isExpandingTimer;

        private readonly ObservableCollection<BrowserItem> m_children = new ObservableCollection<BrowserItem>();
        private ListCollectionView m_visibleChildren;
        private CancellationTokenSource m_expandCancellation;
        private bool m_isLoaded;
        private bool m_isDisposed;
        private int? m_logicalId;

        #endregion

        #region Constructors

        private BrowserItem()
        {
        }

        public BrowserItem(IWorkspace workspace, IEntityBrowserPresenter presenter, IBOEntity entity)
            : base(workspace?.Proxy, entity)
        {
            m_workspace = workspace;
            Presenter = presenter as EntityBrowserPresenter;

            m_isExpandingTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(300) };
            m_isExpandingTimer.Tick += OnIsExpandingTimerTick;

            if (entity != null)
            {
                m_logicalId = entity.LogicalID;
                Name = RetrieveName();
                UpdateIcon();
            }
        }

        #endregion

        #region Properties

        public IWorkspace Workspace => m_workspace;

        protected IDatastoreProxy Proxy => m_proxy;

        public EntityBrowserPresenter Presenter { get; }

        public BrowserItem Parent { get; set; }

        /// <summary>
        /// The partition under which the item is shown (empty when it is not shown under one).
        /// </summary>
        public Guid SpecificPartition { get; set; }

        public ObservableCollection<BrowserItem> Children => m_children;

        /// <summary>
        /// The children that pass the presenter's filter.
        /// </summary>
        public ListCollectionView VisibleChildren
        {
            get
            {
                if (m_visibleChildren == null)
                {
                    m_visibleChildren = new ListCollectionView(m_children);
                    if (Presenter != null)
                    {
                        m_visibleChildren.Filter = Presenter.FilterEntity;
                    }
                }

                return m_visibleChildren;
            }
        }

        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public bool IsExpanding
        {
            get { return (bool)GetValue(IsExpandingProperty); }
            set { SetValue(IsExpandingProperty, value); }
        }

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public bool IsPartialChecked
        {
            get { return (bool)GetValue(IsPartialCheckedProperty); }
            set { SetValue(IsPartialCheckedProperty, value); }
        }

        public bool IsCheckable
        {
            get { return (bool)GetValue(IsCheckableProperty); }
            set { SetValue(IsCheckableProperty, value); }
        }

        public bool IsActive
        {
            get { return (bool)GetValue(IsActiveProperty); }
            set { SetValue(IsActiveProperty, value); }
        }

        public bool IsBold
        {
            get { return (bool)GetValue(IsBoldProperty); }
            set { SetValue(IsBoldProperty, value); }
        }

        public bool IsHighlighted
        {
            get { return (bool)GetValue(IsHighlightedProperty); }
            set { SetValue(IsHighlightedProperty, value); }
        }

        public bool IsLackingPrivilegeToDrop
        {
            get { return (bool)GetValue(IsLackingPrivilegeToDropProperty); }
            set { SetValue(IsLackingPrivilegeToDropProperty, value); }
        }

        public bool IsSearchResult
        {
            get { return (bool)GetValue(IsSearchResultProperty); }
            set { SetValue(IsSearchResultProperty, value); }
        }

        /// <summary>
        /// Whether the node may be expanded (a provider may restrict expansion, e.g. to partitions).
        /// </summary>
        public bool CanExpand { get; set; } = true;

        /// <summary>
        /// True for a node whose children were added by the provider rather than loaded by expanding it.
        /// </summary>
        public bool IsVirtual { get; set; }

        /// <summary>
        /// True for the placeholder child.
        /// </summary>
        public bool IsEmpty => ReferenceEquals(this, Empty);

        public bool IsOffline => m_boEntity != null && m_boEntity.RunningState == RunningState.Offline;

        public bool IsFederated => m_boEntity != null && m_boEntity.IsFederated;

        public virtual bool IsHiddenFromUI => false;

        public virtual bool IsPartition => false;

        public virtual bool IsShowMore => false;

        /// <summary>
        /// Whether the item may be selected; a provider sets it from its rules.
        /// </summary>
        public bool IsSelectable
        {
            get { return (bool)GetValue(IsSelectableProperty); }
            set { SetValue(IsSelectableProperty, value); }
        }

        public virtual int? LogicalId
        {
            get { return m_logicalId; }
            set { m_logicalId = value; }
        }

        /// <summary>
        /// The entity changes the item reacts to.
        /// </summary>
        public virtual ValidFlags MonitoredValidFlags => ValidFlags.Name | ValidFlags.Icon | ValidFlags.Config | ValidFlags.RunningState;

        /// <summary>
        /// The GUIDs from the root to this item, which tell apart two instances of one entity under other parents.
        /// </summary>
        public string PathHierarchy
        {
            get
            {
                var path = Guid.ToString();
                for (var parent = Parent; parent != null; parent = parent.Parent)
                {
                    path = parent.Guid + "/" + path;
                }

                return path;
            }
        }

        /// <summary>
        /// The key by which siblings are sorted.
        /// </summary>
        protected virtual string UniqueIdentifier => (Name ?? string.Empty) + " " + Guid;

        /// <summary>
        /// Items sort by their <see cref="UniqueIdentifier"/>, which lets some types come first.
        /// </summary>
        public override string SortName => UniqueIdentifier;

        #endregion

        #region Public methods

        /// <summary>
        /// Adds a child below this item and registers it with the presenter.
        /// </summary>
        public virtual void AddChild(BrowserItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            m_children.Remove(Empty);
            item.Parent = this;
            if (item.SpecificPartition == Guid.Empty)
            {
                item.SpecificPartition = IsPartition ? Guid : SpecificPartition;
            }

            m_children.Add(item);
            if (!item.IsEmpty && !item.IsShowMore)
            {
                Presenter?.AddMember(item);
            }
        }

        /// <summary>
        /// Whether a direct child of this item stands for the entity.
        /// </summary>
        public bool Contains(Guid entityGuid)
        {
            return m_children.Any(child => child.Guid == entityGuid);
        }

        /// <summary>
        /// Removes a child from this item and from the presenter.
        /// </summary>
        public virtual void RemoveChild(BrowserItem item)
        {
            if (item == null)
            {
                return;
            }

            if (m_children.Remove(item) && !item.IsEmpty && !item.IsShowMore)
            {
                Presenter?.RemoveMember(item, isHidden: false, updateParentCheck: false);
            }
        }

        /// <summary>
        /// The ancestors of the item, from its parent up to the root.
        /// </summary>
        public IList<BrowserItem> GetParents()
        {
            var parents = new List<BrowserItem>();
            for (var parent = Parent; parent != null; parent = parent.Parent)
            {
                parents.Add(parent);
            }

            return parents;
        }

        public bool TryGetChild(Guid guid, out BrowserItem child)
        {
            child = m_children.FirstOrDefault(c => c != null && !c.IsEmpty && c.Guid == guid);
            return child != null;
        }

        /// <summary>
        /// Sets the check state coming from a parent or from the presenter; the presenter is told only when asked.
        /// </summary>
        public void InheritCheck(bool value, bool notify)
        {
            if (!IsCheckable)
            {
                return;
            }

            m_notifyCheck = notify;
            try
            {
                IsPartialChecked = false;
                IsChecked = value;
            }
            finally
            {
                m_notifyCheck = true;
            }
        }

        /// <summary>
        /// Loads the children once; later calls return at once.
        /// </summary>
        public Task ExpandAsync(CancellationToken ct = default(CancellationToken))
        {
            if (m_isLoaded || IsEmpty || !CanExpand)
            {
                return Task.CompletedTask;
            }

            return CompleteExpandAsync(null, ct);
        }

        public void BeginExpand()
        {
            IsExpanded = true;
            _ = ExpandAsync();
        }

        public void BeginCompleteExpand()
        {
            _ = CompleteExpandAsync();
        }

        /// <summary>
        /// Loads the children again; children no longer returned are removed, new ones added.
        /// </summary>
        public Task CompleteExpandAsync()
        {
            return CompleteExpandAsync(null, CancellationToken.None);
        }

        /// <summary>
        /// Loads the children again and makes sure the given ones are among them (used to reveal an item below this one).
        /// </summary>
        public async Task CompleteExpandAsync(IEnumerable<Guid> includedChildren, CancellationToken ct)
        {
            if (IsEmpty || m_isDisposed)
            {
                return;
            }

            m_expandCancellation?.Cancel();
            var cts = CancellationTokenSource.CreateLinkedTokenSource(ct);
            m_expandCancellation = cts;

            m_isExpandingTimer?.Start();
            try
            {
                var childrenGuids = await InternalExpandAsync(cts.Token);
                cts.Token.ThrowIfCancellationRequested();
                SanitizeChildren(childrenGuids);
                if (includedChildren != null)
                {
                    childrenGuids.UnionWith(includedChildren);
                }

                // Children not returned any more are removed before the new ones are inserted.
                foreach (var child in m_children.ToList())
                {
                    if (child.IsEmpty || child.IsShowMore || !childrenGuids.Contains(child.Guid))
                    {
                        RemoveChild(child);
                    }
                }

                await InsertChildrenAsync(childrenGuids, cts.Token);
                m_isLoaded = true;
            }
            catch (OperationCanceledException) when (!ct.IsCancellationRequested)
            {
                // Superseded by a newer expansion of this item.
            }
            finally
            {
                if (ReferenceEquals(m_expandCancellation, cts))
                {
                    m_expandCancellation = null;
                    m_isExpandingTimer?.Stop();
                    IsExpanding = false;
                }
            }
        }

        /// <summary>
        /// Collapses the item and drops its children; they load again on the next expansion.
        /// </summary>
        public virtual void Collapse()
        {
            m_expandCancellation?.Cancel();
            IsExpanded = false;
            foreach (var child in m_children.ToList())
            {
                RemoveChild(child);
                child.Dispose();
            }

            m_isLoaded = false;
            m_children.Add(Empty);
        }

        /// <summary>
        /// Reads name, icon and tooltip from the entity again.
        /// </summary>
        public override void Update()
        {
            if (m_boEntity == null)
            {
                return;
            }

            Name = RetrieveName();
            UpdateIcon();
            _ = UpdateToolTipTextAsync();
        }

        public virtual Task UpdateToolTipTextAsync()
        {
            ToolTipText = m_boEntity == null || string.IsNullOrEmpty(m_boEntity.Description)
                ? Name
                : Name + Environment.NewLine + m_boEntity.Description;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Called when the entity changed; <paramref name="flags"/> tells what changed.
        /// </summary>
        public void Invalidate(ValidFlags flags)
        {
            if ((flags & MonitoredValidFlags) != 0)
            {
                OnInvalidated(flags);
            }
        }

        public void Dispose()
        {
            if (m_isDisposed)
            {
                return;
            }

            m_isDisposed = true;
            m_expandCancellation?.Cancel();
            if (m_isExpandingTimer != null)
            {
                m_isExpandingTimer.Stop();
                m_isExpandingTimer.Tick -= OnIsExpandingTimerTick;
            }

            foreach (var child in m_children.Where(c => !c.IsEmpty))
            {
                child.Dispose();
            }
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Returns the GUIDs of the children; by default the entity's hierarchical children.
        /// </summary>
        protected virtual Task<HashSet<Guid>> InternalExpandAsync(CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            var children = new HashSet<Guid>(FairGuidComparer.Default);
            if (m_boEntity?.HierarchicalChildren != null)
            {
                children.UnionWith(m_boEntity.HierarchicalChildren);
            }

            return Task.FromResult(children);
        }

        /// <summary>
        /// Lets a subclass drop GUIDs before the children are created.
        /// </summary>
        protected virtual void SanitizeChildren(HashSet<Guid> childrenGuids)
        {
        }

        /// <summary>
        /// Creates the items of the given children that are not shown yet, through the provider of the presenter.
        /// </summary>
        protected virtual async Task InsertChildrenAsync(IEnumerable<Guid> includedChildren, CancellationToken ct)
        {
            var guids = includedChildren.Where(g => !TryGetChild(g, out _)).ToList();
            if (guids.Count == 0)
            {
                return;
            }

            await PrefetchEntitiesAsync(guids, ct);
            ct.ThrowIfCancellationRequested();

            var provider = Presenter?.Provider;
            foreach (var guid in guids)
            {
                var entity = m_proxy?.EntityManager.GetEntity<IBOEntity>(guid);
                if (entity == null)
                {
                    continue;
                }

                var item = provider != null ? provider.CreateBrowserItem(entity) : new BrowserItem(m_workspace, Presenter, entity);
                if (item != null)
                {
                    item.SpecificPartition = IsPartition ? Guid : SpecificPartition;
                    AddChild(item);
                    Presenter?.CheckItemIfNeeded(item);
                }
            }
        }

        /// <summary>
        /// Loads into the proxy's cache the entities that are not there yet; returns the GUIDs it asked for.
        /// </summary>
        protected Task<IList<Guid>> PrefetchEntitiesAsync(IEnumerable<Guid> guids, CancellationToken ct)
        {
            var provider = Presenter?.Provider;
            if (provider != null)
            {
                return provider.PrefetchEntitiesAsync(guids, ct);
            }

            return EntityBrowserProvider.PrefetchEntitiesAsync(m_proxy, guids, ct);
        }

        protected virtual string RetrieveName()
        {
            return m_boEntity?.Name ?? string.Empty;
        }

        /// <summary>
        /// The name of a system entity; for a tooltip the description follows on a second line.
        /// </summary>
        protected string RetrieveSystemName(bool generateRootTooltip)
        {
            var name = m_boEntity?.Name ?? string.Empty;
            if (generateRootTooltip && m_boEntity != null && !string.IsNullOrEmpty(m_boEntity.Description))
            {
                return name + Environment.NewLine + m_boEntity.Description;
            }

            return name;
        }

        public virtual void UpdateIcon()
        {
            if (m_proxy != null && Guid != Guid.Empty)
            {
                Icon = EntityImage.GetSmallImage(m_proxy, Guid, true);
            }
        }

        protected virtual void OnInvalidated(ValidFlags flags)
        {
            if (flags.HasFlag(ValidFlags.Name))
            {
                Name = RetrieveName();
                _ = UpdateToolTipTextAsync();
            }

            if (flags.HasFlag(ValidFlags.Icon) || flags.HasFlag(ValidFlags.RunningState))
            {
                UpdateIcon();
            }

            if (flags.HasFlag(ValidFlags.Config) && m_boEntity != null)
            {
                m_logicalId = m_boEntity.LogicalID;
            }
        }

        protected virtual void OnIsExpandedChanged()
        {
        }

        #endregion

        #region Private

        private bool m_notifyCheck = true;

        private void OnIsExpandingTimerTick(object sender, EventArgs e)
        {
            m_isExpandingTimer.Stop();
            IsExpanding = true;
        }

        private static void OnIsExpandedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BrowserItem item)
            {
                if ((bool)e.NewValue)
                {
                    _ = item.ExpandAsync();
                }

                item.OnIsExpandedChanged();
            }
        }

        private static void OnIsCheckedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BrowserItem item && item.m_notifyCheck && item.Presenter != null && !item.IsEmpty)
            {
                item.Presenter.SetCheck(item);
            }
        }

        #endregion
    }
}
