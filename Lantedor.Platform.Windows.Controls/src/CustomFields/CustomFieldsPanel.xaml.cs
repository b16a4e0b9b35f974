namespace Lantedor.Platform.Windows.Controls.CustomFields
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;
    using Extensions = Lantedor.Sentinel.Common.Extensions;
    using Lantedor.Configuration;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using Lantedor.Platform.Windows.Controls.TypedFields.TypedFieldItems;
    using Lantedor.Sentinel.Common.Config.Define;
    using Lantedor.Synergis.Configuration.Settings.Sections;
    using Lantedor.Synergis.Windows.Data.Converters;
    using WorkspaceConverter = Lantedor.Synergis.Windows.Data.WorkspaceConverter;

    /// <summary>
    /// Interaction logic for CustomFieldsPanel.xaml
    /// </summary>
    public partial class CustomFieldsPanel
    {
        #region Dependency Properties

        /// <summary>
        /// <see cref="DependencyProperty"/> for the AreCustomFieldSet property.
        /// </summary>
        public static readonly DependencyProperty AreCustomFieldSetProperty =
            DependencyProperty.Register(
                "AreCustomFieldSet",
                typeof(bool),
                typeof(CustomFieldsPanel),
                new UIPropertyMetadata(true));

        /// <summary>
        /// <see cref="DependencyProperty"/> for the GroupedView property.
        /// </summary>
        public static readonly DependencyProperty GroupedViewProperty =
            DependencyProperty.Register("GroupedView", typeof(ICollectionView), typeof(CustomFieldsPanel));

        /// <summary>
        /// <see cref="DependencyPropertyKey"/> for the HasMandatoryFields property.
        /// </summary>
        public static readonly DependencyPropertyKey HasMandatoryFieldsPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "HasMandatoryFields",
                typeof(bool),
                typeof(CustomFieldsPanel),
                new PropertyMetadata(false));

        /// <summary>
        /// <see cref="DependencyProperty"/> for the IsReadOnly property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(CustomFieldsPanel), new PropertyMetadata(false));

        /// <summary>
        /// Identifies the <see cref="CustomFieldItemsProperty"/> dependency property.
        /// </summary>
        public static DependencyProperty CustomFieldItemsProperty =
            DependencyProperty.Register(
                "CustomFieldItems",
                typeof(ObservableCollection<TypedFields.TypedFieldItems.TypedFieldItemValueBase>),
                typeof(CustomFieldsPanel),
                new PropertyMetadata(OnPropertyCustomFieldItemsChanged));

        #endregion

        #region Fields

        /// <summary>
        /// Merges the typed field item templates into the application resources once per process,
        /// so the panel's items can find their styles.
        /// </summary>
        static CustomFieldsPanel()
       {
            try
            {
                var resourceDictionary =
                    Application.LoadComponent(
                        new Uri(
                            "Lantedor.Platform.Windows.Controls;;;Component/TypedFields/TypedFieldItems/TypedFieldItem.xaml",
                            UriKind.Relative)) as ResourceDictionary;
                // A failed load is swallowed so the panel still opens, only without those styles.
                Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
            }
            catch
            {
                // The 'Lantedor.Platform.Windows.Controls' assembly could not be loaded from its ASCII name 'Lantedor.Platform.Windows.Controls'. Some pages in this application could not be opened.
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Holds disposable controls found in the generated visual tree; they are disposed when the
        /// items are replaced or reset.
        /// </summary>
        private HashSet<IDisposable> m_disposables = new HashSet<IDisposable>();

        private List<Expander> m_groupExpanders = new List<Expander>();

        /// <summary>
        /// Remembers each group's expanded state by group name, so it survives rebuilding the
        /// grouped view.
        /// </summary>
        private readonly Dictionary<string, bool> m_groupsExpandState = new Dictionary<string, bool>();
        
        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when the creation of custom fields is requested.
        /// </summary>
        public event EventHandler CustomFieldsCreationRequested;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomFieldsPanel"/> class.
        /// </summary>
        public CustomFieldsPanel()
        {
            InitializeComponent();

            m_list.ItemContainerGenerator.StatusChanged += OnItemContainerGeneratorStatusChanged;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the AreCustomFieldSet property.
        /// </summary>
        public bool AreCustomFieldSet
        {
            get
            {
                return (bool)GetValue(AreCustomFieldSetProperty);
            }

            set
            {
                SetValue(AreCustomFieldSetProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the EntityTypedFields property.
        /// </summary>
        public ObservableCollection<TypedFieldItemValueBase> CustomFieldItems
        {
            get
            {
                return (ObservableCollection<TypedFieldItemValueBase>)GetValue(CustomFieldItemsProperty);
            }

            set
            {
                SetValue(CustomFieldItemsProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the ExpandGroups property.
        /// </summary>
        public bool ExpandGroups { get; private set; }

        /// <summary>
        /// Gets the view for the custom fields grouped by group name.
        /// </summary>
        public ICollectionView GroupedView
        {
            get
            {
                return (ICollectionView)GetValue(GroupedViewProperty);
            }

            private set
            {
                SetValue(GroupedViewProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the HasMandatoryFields property.
        /// </summary>
        public bool HasMandatoryFields
        {
            get
            {
                return (bool)GetValue(HasMandatoryFieldsPropertyKey.DependencyProperty);
            }

            private set
            {
                SetValue(HasMandatoryFieldsPropertyKey, value);
            }
        }

        /// <summary>
        /// Gets or sets the IsReadOnly property.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return (bool)GetValue(IsReadOnlyProperty);
            }

            set
            {
                SetValue(IsReadOnlyProperty, value);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Called when [property typed field items changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        protected static void OnPropertyCustomFieldItemsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var ctl = sender as CustomFieldsPanel;
            if (ctl != null)
            {
                // Detach from the old list before building the new view so the old list's events
                // no longer reach this panel.
                ctl.UnsubscribeCustomFieldItems(e.OldValue as INotifyCollectionChanged);
                ctl.UpdateGroupCollection();
                ctl.SubscribeCustomFieldItems(e.NewValue as INotifyCollectionChanged);
                if (ctl.CustomFieldItems != null)
                {
                    ctl.SetReadOnlyCustomFields();
                }

                ctl.HasMandatoryFields = ctl.CustomFieldItems != null && ctl.CustomFieldItems.Any(field => field.IsMandatory);
            }
        }

        #endregion

        #region Private Methods

        private void OnButtonSetCustomFieldsClick(object sender, RoutedEventArgs e)
        {
            AreCustomFieldSet = true;
            if (CustomFieldsCreationRequested != null)
            {
                CustomFieldsCreationRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the list of typed field items changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void OnCustomFieldItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                // A reset replaces all items, so the controls built for the old ones are disposed
                // first.
                PerformCleanup();
            }

            SetReadOnlyCustomFields();
            // Recomputed on every collection change, not only when the collection is replaced.
            HasMandatoryFields = CustomFieldItems != null && CustomFieldItems.Any(field => field.IsMandatory);
        }

        private void OnHandleMouseWheel(object sender, RoutedEventArgs e)
        {
            MouseWheelEventArgs mouseWheelArgs = (MouseWheelEventArgs)e;
            double delta = mouseWheelArgs.Delta;
            double verticalOffset = m_scrollViewer.VerticalOffset;
            // Forwards wheel scrolling to the outer scroll viewer even when an inner control
            // already handled the event.
            m_scrollViewer.ScrollToVerticalOffset(verticalOffset - delta);
        }

        /// <summary>
        /// Called when the item container generator status changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnItemContainerGeneratorStatusChanged(object sender, EventArgs e)
        {
            ItemContainerGenerator generator = (ItemContainerGenerator)sender;
            if (generator.Status == GeneratorStatus.ContainersGenerated)
            {
                // Here we need to be async because when status is generated, the visual tree is not ready yet.
                Dispatcher.BeginInvoke(DispatcherPriority.Input, (Action)RetrieveDisposableItems);
            }
        }

        private void OnScrollViewerLoaded(object sender, RoutedEventArgs e)
        {
            // Registered with handledEventsToo so wheel events swallowed by child controls still
            // scroll the panel.
            m_list.RemoveHandler(MouseWheelEvent, new RoutedEventHandler(OnHandleMouseWheel));
            m_list.AddHandler(MouseWheelEvent, new RoutedEventHandler(OnHandleMouseWheel), true);
        }

        private void SetReadOnlyCustomFields()
        {
            // Names listed in the global read-only set are forced read-only; a field is never made
            // editable here.
            foreach (TypedFieldItemValueBase typedFieldItem in CustomFieldItems)
            {
                if (GlobalDefinitions.ReadOnlyCustomFields.Contains(typedFieldItem.Name))
                {
                    typedFieldItem.IsReadOnly = true;
                }
            }
        }

        /// <summary>
        /// Initializes the custom field panel given a workspace.
        /// </summary>
        /// <param name="workspace">The workspace to initialize with.</param>
        public void Initialize(IWorkspace workspace)
        {
            var resourceConverter = Resources["EntityToNameConverter"] as WorkspaceConverter;
            if (resourceConverter != null)
            {
                resourceConverter.Initialize(workspace);
            }

            resourceConverter = Resources["EntityToImageConverter"] as WorkspaceConverter;
            if (resourceConverter != null)
            {
                resourceConverter.Initialize(workspace);
            }
        }

        /// <summary>
        /// Look for disposable items in the visual tree to dispose
        /// them when there is a new collection set.
        /// </summary>
        /// <param name="parent">The parent.</param>
        private void ParseVisualTree(DependencyObject parent)
        {
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);

                if (child is Expander expander)
                {
                    if (expander.DataContext is CollectionViewGroup collectionViewGroup)
                    {
                        var groupName = collectionViewGroup.Name?.ToString();
                        if (!string.IsNullOrEmpty(groupName))
                        {
                            m_groupExpanders.Add(expander);

                            // Update expander state based on existing state
                            if (m_groupsExpandState.TryGetValue(groupName, out bool groupExpanded))
                            {
                                expander.IsExpanded = groupExpanded;
                            }
                        }
                    }
                }

                // The search does not descend into disposable elements; disposing them is assumed
                // to cover their children.
                if (child is IDisposable)
                {
                    m_disposables.Add((IDisposable)child);
                }
                else
                {
                    ParseVisualTree(child);
                }
            }
        }

        /// <summary>
        /// Disposes of previous items in the grid.
        /// </summary>
        private void PerformCleanup()
        {
            foreach (IDisposable item in m_disposables)
            {
                item.Dispose();
            }

            m_disposables.Clear();
        }

        /// <summary>
        /// Retrieves all disposable items in the visual tree.
        /// </summary>
        private void RetrieveDisposableItems()
        {
            // Only the list is emptied, not disposed, because these are the controls of the
            // current items.
            m_disposables.Clear();
            ParseVisualTree(this);
        }

        private void SaveExpandState()
        {
            foreach (var group in m_groupExpanders)
            {
                if (group.DataContext is CollectionViewGroup collectionViewGroup)
                {
                    var groupName = collectionViewGroup.Name?.ToString();
                    if (!string.IsNullOrEmpty(groupName))
                    {
                        // Stores the latest state whether or not the group was already known.
                        Extensions.AddOrUpdate(m_groupsExpandState, groupName, group.IsExpanded, (previousValue) => group.IsExpanded);
                    }
                }
            }

            // Expanders belong to the view being replaced, so they are dropped and collected again
            // after the next generation.
            m_groupExpanders.Clear();
        }

        /// <summary>
        /// Subscribes to the collection changed event for providing a custom sorting behaviour for items.
        /// </summary>
        /// <param name="list">The list.</param>
        private void SubscribeCustomFieldItems(INotifyCollectionChanged list)
        {
            if (list != null)
            {
                list.CollectionChanged += OnCustomFieldItemsCollectionChanged;
            }
        }

        /// <summary>
        /// Unsubscribes from the collection changed event for providing a custom sorting behaviour for items..
        /// </summary>
        /// <param name="list">The list.</param>
        private void UnsubscribeCustomFieldItems(INotifyCollectionChanged list)
        {
            if (list != null)
            {
                list.CollectionChanged -= OnCustomFieldItemsCollectionChanged;
            }
        }

        /// <summary>
        /// Updates the collection displayed in the itemContainerGeneratorGrid.
        /// </summary>
        private void UpdateGroupCollection()
        {
            // Order matters: old controls are disposed and expand states saved before GroupedView
            // is replaced.
            PerformCleanup();
            UpdateGroupExpandState();

            // A null source becomes an empty collection so the bound view is never null.
            var view = new ListCollectionView(CustomFieldItems ?? new ObservableCollection<TypedFieldItemValueBase>());
            view.GroupDescriptions.Add(new PropertyGroupDescription(TypedFieldItemValueBase.GroupNameProperty.Name));
            // Sorting first by group name keeps group members together; priority then name orders
            // fields within a group.
            view.SortDescriptions.Add(new SortDescription(TypedFieldItemValueBase.GroupNameProperty.Name, ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription(TypedFieldItemValueBase.GroupPriorityProperty.Name, ListSortDirection.Ascending));
            view.SortDescriptions.Add(new SortDescription(TypedFieldItemValueBase.NameProperty.Name, ListSortDirection.Ascending));
            GroupedView = view;
        }

        private void UpdateGroupExpandState()
        {
            SaveExpandState();

            var customFieldSection = GlobalConfigurationManager.GetConfigurationSection<CustomFieldsSection>("GeneralSettings");
            if (customFieldSection != null && CustomFieldItems != null)
            {
                if (customFieldSection.CollapseGroups)
                {
                    ExpandGroups = false;
                }
                else
                {
                    var maxForCollapsedGroups = customFieldSection.CollapseGroupsIfMoreThanXTotalFields;
                    // Groups start expanded only when the total field count is at most the limit,
                    // e.g. 12 fields with a limit of 10 start collapsed.
                    ExpandGroups = CustomFieldItems.Count <= maxForCollapsedGroups;
                }
            }
            else
            {
                // Without the settings section or any items, every group starts expanded.
                ExpandGroups = true;
            }
        }

        #endregion
    }
}
