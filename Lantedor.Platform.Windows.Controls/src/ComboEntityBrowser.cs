namespace Lantedor.Platform.Windows.Controls
{
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
    using Lantedor.Synergis.Routables.Events;
    using Lantedor.Synergis.Windows.Data;
    using Lantedor.Synergis.Windows.Data.Converters;
    using Lantedor.Threading.Tasks;
    using Lantedor.Themes;
    using Lantedor.Windows;
    using Lantedor.Windows.Data.Converters;
    using Lantedor.Epsilon.Common.Interfaces.Workspace;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using Lantedor.Platform.Windows.Controls;
    using Lantedor.Platform.Windows.Controls.Search.Providers;
    using Lantedor.Sentinel.Resources;
    using Lantedor.Platform.Common.Core;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Events;

    /// <summary>
    /// Wraps a browser into a combo control which can then be used to select an entity
    /// </summary>
    public class ComboEntityBrowser : ContentControl
    {
        /// <summary>
        /// Defines the CanConfigure dependency property
        /// </summary>
        public static readonly DependencyProperty CanConfigureProperty = DependencyProperty.Register(nameof(CanConfigure), typeof(bool),
            typeof(ComboEntityBrowser),
            new PropertyMetadata(false, OnPropertyCanConfigureChanged));

        /// <summary>
        /// Defines the CanFilterEntityType dependency property.
        /// </summary>
        public static readonly DependencyProperty CanFilterEntityTypeProperty = DependencyProperty.Register(nameof(CanFilterEntityType), typeof(bool),
            typeof(ComboEntityBrowser),
            new PropertyMetadata(false, OnPropertyCanFilterEntityTypeChanged));

        /// <summary>
        /// Defines the CanSelectEntityType dependency property.
        /// </summary>
        public static readonly DependencyProperty CanSelectEntityTypeProperty = DependencyProperty.Register(nameof(CanSelectEntityType), typeof(bool),
            typeof(ComboEntityBrowser),
            new PropertyMetadata(false));

        /// <summary>
        /// Defines the EmptySelectionMessage dependency property.
        /// </summary>
        public static readonly DependencyProperty EmptySelectionMessageProperty = DependencyProperty.Register(nameof(EmptySelectionMessage), typeof(string),
            typeof(ComboEntityBrowser),
            new PropertyMetadata(TLanguage.GetString(494), OnPropertyEmptySelectionMessageChanged));

        /// <summary>
        /// Defines the IsCustomFilterEnabled dependency property.
        /// </summary>
        public static readonly DependencyProperty IsCustomFilterEnabledProperty = DependencyProperty.Register(nameof(IsCustomFilterEnabled), typeof(bool),
            typeof(ComboEntityBrowser),
            new PropertyMetadata(true, OnPropertyIsCustomFilterEnabledChanged));

        /// <summary>
        /// Defines the SelectedEntity dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedEntityProperty = DependencyProperty.Register(nameof(SelectedEntity), typeof(Guid),
            typeof(ComboEntityBrowser),
            new PropertyMetadata(OnPropertySelectedEntityChanged));

        /// <summary>
        /// The resource dictionary containing the specialized datatemplates and style.
        /// </summary>
        private static readonly ResourceDictionary ResourcesProvider;

        /// <summary>
        /// The style for the scroll viewer.
        /// </summary>
        private static readonly Style s_scrollViewerStyle;

        /// <summary>
        /// Defines the SupportsTransparency dependency property
        /// </summary>
        private static readonly DependencyProperty SupportsTransparencyProperty = DependencyProperty.Register("SupportsTransparency", typeof(bool),
            typeof(ComboEntityBrowser),
            new PropertyMetadata(true, OnPropertySupportsTransparencyChanged));

        /// <summary>
        /// This is the selection waiting for the next RefreshBrowser. RefreshBrowser clears it as
        /// soon as the refresh starts.
        /// </summary>
        private BrowserItemContext m_entityToSelect;
        /// <summary>
        /// This is true only while a change that came from the browser or the user is being
        /// applied. It keeps OnSelectedEntityChanged from sending the value back to the browser.
        /// </summary>
        private bool m_isUserSelection;
        private BrowserItemContext m_selectedEntityContext;
        /// <summary>
        /// This is set by SelectFirstEntity when no refresh was pending. It makes the next Refresh
        /// call run immediately.
        /// </summary>
        private bool m_selectFirstEntityRequested;
        /// <summary>
        /// This is set when a refresh was postponed. It is consumed when the drop-down opens or by
        /// SelectFirstEntity.
        /// </summary>
        private bool m_wasRefreshDelayed;

        private readonly ContainerComboBox m_combo = new ContainerComboBox();
        private readonly MultiViewEntityBrowserPresenter m_presenter = new MultiViewEntityBrowserPresenter();
        /// <summary>
        /// Holds the datastore's entity browser.
        /// </summary>
        protected EntityBrowser m_browser = new EntityBrowser();
        /// <summary>
        /// Extra string of text displayed with the entity name.
        /// </summary>
        private string m_extraTextTag = string.Empty;
        /// <summary>
        /// The entity types combo box.
        /// </summary>
        private ComboBox m_typesCombo = new ComboBox();

        /// <summary>
        /// The instance constructor indexes ResourcesProvider, so every instance depends on this
        /// load succeeding. The scroll viewer style is built only when the application defines the
        /// base style.
        /// </summary>
        static ComboEntityBrowser()
        {
            if (Application.LoadComponent(new Uri("Lantedor.Platform.Windows.Controls;;;Component\\EntityBrowser/Resources.xaml", UriKind.Relative)) is ResourceDictionary resourcesProvider)
            {
                ResourcesProvider = resourcesProvider;

                if (Application.Current.Resources["PianoGlassScrollViewerStyle"] is Style scrollViewerStyle)
                {
                    // The derived style is the base style with FixScrollingProperty set to false.
                    // It becomes the implicit ScrollViewer style inside this control.
                    s_scrollViewerStyle = new Style { TargetType = typeof(ScrollViewer), BasedOn = scrollViewerStyle };
                    s_scrollViewerStyle.Setters.Add(new Setter(ScrollViewerBehavior.FixScrollingProperty, false));
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComboEntityBrowser"/> class.
        /// </summary>
        public ComboEntityBrowser()
        {
            // SelectedEntity is registered by name as this control's value property with
            // ControlBehavior. Initialize later attaches the matching value converter.
            ControlBehavior.SetValueProperty(this, SelectedEntityProperty.Name);

            m_browser.IsInsideCombo = true;
            // Auto update starts off, and the AutoUpdate property turns it on. The browser fixes
            // its own Height, and the drop-down height is bound to it in ApplyBindings.
            m_browser.AutoUpdate = false;
            m_browser.Height = 300;
            m_browser.MinWidth = 200;
            m_browser.ViewType = typeof(EntityBrowserLogicalView);
            m_browser.SelectionMode = SelectionMode.Single;
            // User is added to the browser's selectable types by default. Callers change that set
            // through SelectableEntityTypes.
            m_browser.SelectableEntityTypes.Add(EntityType.User);
            m_browser.HorizontalAlignment = HorizontalAlignment.Stretch;
            m_browser.AdvanceSearchAllowMultipleSelection = false;
            m_browser.IsSearchFocused = false;

            // Initialize subscriptions.
            SubscribeEntityBrowser();

            m_typesCombo.ItemTemplate = ResourcesProvider["EntityTypeTemplate"] as DataTemplate;
            TextSearch.SetTextPath(m_typesCombo, nameof(EntityTypeItem.Name));

            m_typesCombo.Width = 40;
            m_typesCombo.Margin = new Thickness(0, 0, 24, 0);
            m_typesCombo.Style = Application.Current.Resources["PianoGlassFramelessComboBox"] as Style;
            m_typesCombo.HorizontalAlignment = HorizontalAlignment.Right;
            m_typesCombo.VerticalAlignment = VerticalAlignment.Top;
            m_typesCombo.ToolTip = TLanguage.GetString(230);

            // Visibility follows the private CanSelectEntityType, which only UpdateEntityTypes
            // sets.
            var binding = new Binding(nameof(CanSelectEntityType))
            {
                Converter = new BoolToVisibilityConverter(),
                Source = this
            };
            m_typesCombo.SetBinding(UIElement.VisibilityProperty, binding);

            // Initialize subscriptions.
            SubscribeEntityTypes();
            SubscribeTypesCombo();

            // Both children share the single grid cell, so the type selector lies over the
            // browser's top-right corner.
            var grid = new Grid();
            grid.Children.Add(m_browser);
            grid.Children.Add(m_typesCombo);

            // Initialize combo.
            m_combo.Items.Add(grid);
            Content = m_combo;
            m_combo.StaysOpenOnEdit = true;
            // A theme-level style takes precedence, and the dictionary's style is used only when
            // the application defines none.
            m_combo.Style = Application.Current.TryFindResource("ThemedComboEntityBrowserStyle") as Style ?? ResourcesProvider["ComboEntityBrowserStyle"] as Style;

            // Initialize subscriptions.
            SubscribeComboBox();

            // Apply custom scrollviewer style.
            Resources.Add(typeof(ScrollViewer), s_scrollViewerStyle);

            ApplyBindings();

            // The text set here is shown until Initialize and the first selection update replace
            // it.
            m_combo.DisplayedText = EmptySelectionMessage;
        }

        /// <summary>
        /// The event raised when the BeforeQueryLaunched raised on the browser
        /// </summary>
        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;

        /// <summary>
        /// The event raised when the BeforeSearchQueryLaunched raised on the browser.
        /// </summary>
        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeSearchQueryLaunched;

        /// <summary>
        /// Inheritable owner event raised when the drop-down is closed.
        /// </summary>
        public event EventHandler DropDownClosed;

        /// <summary>
        /// Inheritable owner event raised when the drop-down is oppened.
        /// </summary>
        public event EventHandler DropDownOpened;

        /// <summary>
        /// The event raised when the selection in the combo box has changed.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Raised when the associated browser is refreshed
        /// </summary>
        public event EventHandler Refreshed;

        /// <summary>
        /// Gets or sets a value indicating whether to allow shared entities to be returned by the browser.
        /// </summary>
        /// <value>
        /// <c>true</c> if the entities shared from federations are an option and have to be returned by this implementation of the <see cref="EntityBrowser"/>; otherwise, <c>false</c>.
        /// </value>
        public bool AllowSharedEntities
        {
            get => m_browser.AllowSharedEntities;
            set => m_browser.AllowSharedEntities = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether to allow synchronized entities to be returned by the browser.
        /// </summary>
        /// <value>
        ///   <c>true</c> if synchronized entities is an option and have to be returned by this implementation of the
        ///   <see cref="EntityBrowser"/>; otherwise, <c>false</c>.
        /// </value>
        public bool AllowSynchronizedEntities
        {
            get => m_browser.AllowSynchronizedEntities;
            set => m_browser.AllowSynchronizedEntities = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the offline entities are shown.
        /// </summary>
        public bool AreOfflineEntitiesShown
        {
            get => m_browser.AreOfflineEntitiesShown;
            set => m_browser.AreOfflineEntitiesShown = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the auto update is currently enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the browser automatically refreshes itself when data changes; otherwise, <c>false</c>.
        /// </value>
        public bool AutoUpdate
        {
            get => m_browser.AutoUpdate;
            set => m_browser.AutoUpdate = value;
        }

        /// <summary>
        /// Setter than can be used to invert the default state of the quick filter (the checkbox state).
        /// </summary>
        public bool CannotCancelFilter
        {
            get => m_browser.CannotCancelFilter;

            set => m_browser.CannotCancelFilter = value;
        }

        /// <summary>
        /// Gets or sets if the user can request to configure the view (instead of selecting).
        /// </summary>
        public bool CanConfigure
        {
            get => (bool)GetValue(CanConfigureProperty);
            set => SetValue(CanConfigureProperty, value);
        }

        /// <summary>
        /// Gets or instance if the user can request to change the filter type.
        /// </summary>
        public bool CanFilterEntityType
        {
            get => (bool)GetValue(CanFilterEntityTypeProperty);

            set => SetValue(CanFilterEntityTypeProperty, value);
        }

        /// <summary>
        /// Gets or instance if the user can request to select the filter type.
        /// </summary>
        private bool CanSelectEntityType
        {
            get => (bool)GetValue(CanSelectEntityTypeProperty);

            set => SetValue(CanSelectEntityTypeProperty, value);
        }

        /// <summary>
        /// Gets or sets if the user can request to show the map.
        /// </summary>
        public bool CanShowMap
        {
            get => m_browser.CanShowMap;
            set => m_browser.CanShowMap = value;
        }

        /// <summary>
        /// Gets or sets if the user can request to show the partition nodes.
        /// </summary>
        public bool CanShowPartitions
        {
            get => m_browser.CanShowPartitions;

            set => m_browser.CanShowPartitions = value;
        }

        /// <summary>
        /// Gets or sets the default entity type.
        /// This is the initial entity logical group view selected in the browser.
        /// </summary>
        public EntityType DefaultEntityType { get; set; }

        /// <summary>
        /// Gets or sets the Empty Selection Message. i.e. "Click to select".
        /// </summary>
        public string EmptySelectionMessage
        {
            get => (string)GetValue(EmptySelectionMessageProperty);

            set => SetValue(EmptySelectionMessageProperty, value);
        }

        /// <summary>
        /// Gets the list of entity owner types (local system, remote federation, and archiving system).
        /// </summary>
        public List<ExternalSystemType> EntityOwnerTypes
        {
            get => m_browser.EntityOwnerTypes;
            set => m_browser.EntityOwnerTypes = value;
        }

        /// <summary>
        /// Gets the entity types.
        /// </summary>
        public IEntityTypeCollectionData EntityTypes => CanFilterEntityType ? m_presenter.EntityTypes : m_browser.EntityTypes;

        /// <summary>
        /// Gets or sets a <see cref="List{T}"/> of entity which should not be returned by the EntityBrowser.
        /// </summary>
        /// <remarks>This does not link to filtering capability of EntityDataGrid since there is no way to filter efficiently in Memory on the client side.
        /// The filtering in the EntityDataGrid can only happen when the data is extracted from the database, hence which is painfull for browsing behaviours at the moment.
        /// This could be improved for certain type of entity. For example, we could only extract a certain type of entity from the DB.</remarks>
        public List<Guid> ExcludedEntities
        {
            get => m_browser.ExcludedEntities;
            set => m_browser.ExcludedEntities = value;
        }

        /// <summary>
        /// Gets or sets an extra string used in the combo displayed text.
        /// </summary>
        public string ExtraTextTag
        {
            // A null value reads back as an empty string. Setting a value redraws the text at
            // once, which does nothing before Initialize.
            get => m_extraTextTag ?? string.Empty;

            set
            {
                m_extraTextTag = value;
                RefreshDisplayedText();
            }
        }

        /// <summary>
        /// Gets or sets if the advanced search is available.
        /// </summary>
        public bool IsAdvancedSearchAvailable
        {
            get => m_browser.IsAdvancedSearchAvailable;
            set => m_browser.IsAdvancedSearchAvailable = value;
        }

        /// <summary>
        /// True if the control has been configured and at least one type of entity can be shown.
        /// </summary>
        public bool IsConfigured => Proxy != null && EntityTypes.Count > 0;

        /// <summary>
        /// Gets or sets a value indicating whether the custom filter are enabled.
        /// </summary>
        public bool IsCustomFilterEnabled
        {
            get => (bool)GetValue(IsCustomFilterEnabledProperty);

            set => SetValue(IsCustomFilterEnabledProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether "empty Guid" could be returned by the browser.
        /// </summary>
        public bool IsEmptyGuidAllowed
        {
            get => m_browser.IsEmptyGuidAllowed;

            set => m_browser.IsEmptyGuidAllowed = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the search is allowed.
        /// </summary>
        /// <example>
        /// In certain instance, we want to replace the search mechanism by our own while
        /// keeping the grid and the containment container map.
        /// </example>
        public bool IsSearchAllowed
        {
            get => m_browser.IsSearchAllowed;

            set => m_browser.IsSearchAllowed = value;
        }

        /// <summary>
        /// True to select an area instead of its first child device when selecting a device, leave False to select a device.
        /// </summary>
        public bool PreferAreaView
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the provider.
        /// </summary>
        public EntityBrowserProvider Provider => m_browser.Provider;

        /// <summary>
        /// Gets or sets the types of entity to be searched by default when performing a quick search (search box)
        /// </summary>
        public IEntityTypeCollectionData SearchableEntityTypes
        {
            get => m_browser.SearchableEntityTypes;
            set => m_browser.SearchableEntityTypes = value;
        }

        /// <summary>
        /// Gets or sets the cross server search provider.
        /// </summary>
        public SearchProviderBase SearchProvider
        {
            get => m_browser.SearchProvider;
            set => m_browser.SearchProvider = value;
        }

        /// <summary>
        /// Gets the selectable entity types.
        /// </summary>
        public IEntityTypeCollectionData SelectableEntityTypes => CanFilterEntityType ? m_presenter.SelectableEntityTypes : m_browser.SelectableEntityTypes;

        /// <summary>
        /// Gets or sets the entities that are selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if the entity is selected; otherwise, <c>false</c>.
        /// </value>
        public IList<Guid> SelectedEntities
        {
            get => m_browser.SelectedEntities;

            set => m_browser.SelectedEntities = value;
        }

        /// <summary>
        /// Gets or sets the selected entity.
        /// </summary>
        public Guid SelectedEntity
        {
            get => (Guid)GetValue(SelectedEntityProperty);

            set => SetValue(SelectedEntityProperty, value);
        }

        /// <summary>
        /// Gets the selected entity visual item.
        /// </summary>
        public BrowserItem SelectedItem => m_browser.SelectedEntityItems.FirstOrDefault();

        /// <summary>
        /// Gets or sets if the user is forced to show the partition nodes.
        /// </summary>
        public bool ShowPartitions
        {
            get => m_browser.ShowPartitions;

            set => m_browser.ShowPartitions = value;
        }

        /// <summary>
        /// Gets or sets whether the combo supports a background with transparency
        /// To use when the background is in glass and the child window have WindowSTyle="None" and AllowTransparency="True"
        /// </summary>
        public string SupportsTransparency
        {
            get => ((bool)GetValue(SupportsTransparencyProperty)).ToString();

            set => SetValue(SupportsTransparencyProperty, bool.Parse(value));
        }

        /// <summary>
        /// Gets or sets the default view.
        /// </summary>
        public Type ViewType
        {
            get => m_browser.ViewType;
            set => m_browser.ViewType = value;
        }

        /// <summary>
        /// Gets the workspace.
        /// </summary>
        public IWorkspace Workspace
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the proxy.
        /// </summary>
        protected IDatastoreProxy Proxy
        {
            get;
            private set;
        }
        /// <summary>
        /// Return a value indicating whether the user selectd an entity a(agaisnt the type of selection performed programmatically).
        /// </summary>
        public bool IsUserSelectionChanged => m_browser != null && (m_isUserSelection || m_browser.IsUserSelectionChanged);

        /// <summary>
        /// Disposes the control.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the control.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // Managed objects are released only when disposing is true. The finalizer path touches
            // nothing. m_browser is null afterwards, and the null checks in SelectEntity,
            // GetProvider, UpdateSelection and RefreshDisplayedText rely on that.
            if (disposing != false)
            {
                UnsubscribeProxy();
                UnsubscribeComboBox();
                UnsubscribeEntityTypes();
                UnsubscribeTypesCombo();

                if (m_browser != null)
                {
                    UnsubscribeEntityBrowser();
                    m_browser.Dispose();
                    m_browser = null;
                }
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="ComboEntityBrowser"/> class.
        /// </summary>
        ~ComboEntityBrowser()
        {
            Dispose(false);
        }

        /// <summary>
        /// Event handler for the mouse left button down
        /// </summary>
        /// <param name="sender">The object raising the event</param>
        /// <param name="e">The event arguments</param>
        private static void OnBrowserMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the browser's mouse events as handled stops them from bubbling out of the
            // drop-down. The empty overrides on this control depend on that.
            e.Handled = true;
        }

        /// <summary>
        /// Event handler for the mouse Left button up
        /// </summary>
        /// <param name="sender">The object raising the event</param>
        /// <param name="e">The event arguments</param>
        private static void OnBrowserMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private static void OnPropertyCanConfigureChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var entityBrowser = d as ComboEntityBrowser;
            entityBrowser?.OnCanConfigureChanged();
        }

        private static void OnPropertyCanFilterEntityTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var entityBrowser = d as ComboEntityBrowser;
            entityBrowser?.OnCanFilterEntityTypeChanged();
        }

        /// <summary>
        /// Called when empty selection message has changed.
        /// </summary>
        private static void OnPropertyEmptySelectionMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var entityBrowser = d as ComboEntityBrowser;
            entityBrowser?.OnEmptySelectionMessageChanged();
        }

        private static void OnPropertyIsCustomFilterEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var entityBrowser = d as ComboEntityBrowser;
            entityBrowser?.OnIsCustomFilterEnabledChanged((bool)e.NewValue);
        }

        private static void OnPropertySelectedEntityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var entityBrowser = d as ComboEntityBrowser;
            entityBrowser?.OnSelectedEntityChanged();
        }

        private static void OnPropertySupportsTransparencyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var entityBrowser = d as ComboEntityBrowser;
            entityBrowser?.OnSupportsTransparencyChanged((bool)e.NewValue);
        }

        protected virtual void OnBrowserRefreshed() => Refreshed?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Called when the browser selection is cleared.
        /// </summary>
        protected virtual void OnBrowserSelectionCleared(object sender, EventArgs e)
        {
            // The browser's now empty selection is copied into SelectedEntity and the drop-down
            // closes. The finally block resets the user flag even if closing throws.
            try
            {
                SelectedEntity = m_browser.SelectedEntity;
                m_isUserSelection = true;
                m_combo.IsDropDownOpen = false;
            }
            finally
            {
                m_isUserSelection = false;
            }
        }

        /// <summary>
        /// Called when the browser close button is pressed.
        /// </summary>
        protected virtual void OnBrowserCloseRequested(object sender, EventArgs e)
        {
            m_combo.IsDropDownOpen = false;
        }

        /// <summary>
        /// Called when the CanConfigure dependency property has changed.
        /// </summary>
        private void OnCanConfigureChanged()
        {
            m_browser.CanConfigure = CanConfigure;
        }

        /// <summary>
        /// Called when the CanFilterEntityType dependency property has changed.
        /// </summary>
        private void OnCanFilterEntityTypeChanged()
        {
            // The browser's type lists are copied into the presenter only when filtering is
            // switched on. Later changes to the browser's lists are not copied. Clearing both the
            // items and the subtype Guids keeps earlier entries from mixing in. The presenter's
            // CollectionChanged then rebuilds the type selector.
            if (CanFilterEntityType)
            {
                var filterable = m_browser.EntityTypes;
                m_presenter.EntityTypes.Clear();
                m_presenter.EntityTypes.ClearSubTypeGuids();
                m_presenter.EntityTypes.AddRange(filterable);

                var selectable = m_browser.SelectableEntityTypes;
                m_presenter.SelectableEntityTypes.Clear();
                m_presenter.SelectableEntityTypes.ClearSubTypeGuids();
                m_presenter.SelectableEntityTypes.AddRange(selectable);
            }
        }

        /// <summary>
        /// Called when the combo box drop down is opened.
        /// </summary>
        protected virtual void OnComboBoxDropDownOpened(object sender, EventArgs e)
        {
            // This runs the refresh that Refresh postponed, so the browser loads only when it
            // becomes visible. Focus moves to the search box before DropDownOpened is raised.
            if (m_wasRefreshDelayed)
            {
                RefreshBrowser();
            }

            // Focus on the search.
            m_browser.SearchFocus();
            DropDownOpened?.Invoke(sender, e);
        }

        /// <summary>
        /// Called when the IsCustomFilterEnabled dependency property has changed.
        /// </summary>
        /// <param name="newValue">If set to <c>true</c> the custom filter are enabled.</param>
        protected void OnIsCustomFilterEnabledChanged(bool newValue)
        {
            m_browser.IsCustomFilterEnabled = IsCustomFilterEnabled = newValue;
        }

        /// <summary>
        /// This event handler is invoked when a key is down on the control.
        /// </summary>
        /// e.g. Fire the drop down when hitting enter on the keyboard.
        /// <param name="e">The KeyDown event parameter.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Return is marked handled after the base call, so it does not bubble to ancestors of
            // this control.
            base.OnKeyDown(e);

            switch (e.Key)
            {
                case Key.Return:
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// This event handler is invoked when a key is up on the control.
        /// e.g. Fire the drop down when hitting enter on the keyboard.
        /// </summary>
        /// <param name="e">The KeyDown event parameter.</param>
        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (e.Key == Key.Return)
                e.Handled = true;
        }

        /// <summary>
        /// Called when the mouse left button is down.
        /// </summary>
        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Don't do anything, handled on the browser level so that the mouse down events do not bubble down the element tree.
        }

        /// <summary>
        /// Called when the mouse left button is up.
        /// </summary>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            // Don't do anything, handled on the browser level so that the mouse down events do not bubble down the element tree.
        }

        /// <summary>
        /// Called when the mouse whell is used.
        /// </summary>
        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            // Don't do anything, handled on the preview level instead so that we could let the scroll viewer in the background, scroll.
        }

        /// <summary>
        /// This event handler is invoked when a key is down preceeding the <see cref="OnKeyDown(KeyEventArgs)"/> in the elements tree.
        /// e.g. Fire the drop down when hitting enter on the keyboard.
        /// </summary>
        /// <param name="e">The KeyDown event parameter.</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // These keys are handled at the preview stage, so the inner combo and browser never
            // process them. Up and Down change the selection even while the drop-down is closed.
            base.OnPreviewKeyDown(e);

            switch (e.Key)
            {
                case Key.Escape:
                    m_combo.IsDropDownOpen = false;
                    e.Handled = true;
                    break;

                case Key.Up:
                    m_browser.SelectPreviousEntity();
                    e.Handled = true;
                    break;

                case Key.Down:
                    m_browser.SelectNextEntity();
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Called when the mouse whell is used.
        /// </summary>
        protected override void OnPreviewMouseWheel(MouseWheelEventArgs e)
        {
            base.OnPreviewMouseWheel(e);

            // The wheel changes the selection only while the drop-down is closed and the combo has
            // focus. A negative Delta (scrolling down) moves to the next entity. Handling the
            // event keeps outer scroll viewers from scrolling at the same time.
            if (e.Handled == false && m_combo.IsDropDownOpen == false && m_combo.IsFocused)
            {
                // Hitting the first time on Empty doesn't actually fire the selection changed as selecting the first item will fire.
                // Trick to avoid this is to select the first entity directly.
                if (m_browser.SelectedEntity == Guid.Empty)
                {
                    m_browser.SelectFirstEntity();
                }
                else if (e.Delta < 0)
                {
                    m_browser.SelectNextEntity();
                    m_isUserSelection = true;
                }
                else
                {
                    m_browser.SelectPreviousEntity();
                    m_isUserSelection = true;
                }

                e.Handled = true;
            }
        }

        /// <summary>
        /// Called when the drop down is closed.
        /// </summary>
        protected void OnComboDropDownClosed(object sender, EventArgs e)
        {
            // The display is updated from the final selection first. Refresh after clearing the
            // filter normally only marks a pending refresh, so the unfiltered list loads on the
            // next opening.
            UpdateSelection();

            // Clear must be done after OnSelectedEntityChanged (inside combo closed).
            // Do not clear the filter as a cancel filter is requested.
            if (m_browser.IsFiltered && !m_browser.CannotCancelFilter)
            {
                ClearFilter();
                Refresh(); // Clear does not refresh.
            }

            DropDownClosed?.Invoke(sender, e);
        }

        /// <summary>
        /// Called when the empty selection message has changed.
        /// </summary>
        private void OnEmptySelectionMessageChanged() => EnsureValidEmptyComboText(m_browser.SelectedEntity);

        private void OnEntityTypesCollectionChanged(object sender, EventArgs e)
        {
            UpdateEntityTypes();
        }

        /// <summary>
        /// Only updates for the selected Guid matter. The first match is enough to redraw text,
        /// icon and colour once, whatever else the batch holds.
        /// </summary>
        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            var invalidated = false;

            foreach (EventUpdateData item in e.Updates)
            {
                if (item.EntityGuid == SelectedEntity)
                {
                    invalidated = true;
                    break;
                }
            }

            if (invalidated)
            {
                UpdateSelection();
            }
        }

        /// <summary>
        /// Removing the selected entity resets SelectedEntity to Guid.Empty. This runs
        /// OnSelectedEntityChanged, so the combo shows the empty-selection message and
        /// SelectionChanged is raised.
        /// </summary>
        private void OnProxyEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            foreach (EventInsertData item in e.Updates)
            {
                if (item.EntityGuid == SelectedEntity)
                {
                    SelectedEntity = Guid.Empty;
                    return;
                }
            }
        }

        /// <summary>
        /// SelectedItem is null when nothing is selected. The filter call is not awaited, so it can
        /// still be running when this handler returns.
        /// </summary>
        private void OnTypesComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CanFilterEntityType)
                m_presenter.ApplyTypeFilterAsync(m_typesCombo.SelectedItem as EntityTypeItem, refresh: !m_isUpdatingTypes).FireAndForget();
        }

        /// <summary>
        /// Called when the selected entity has changed.
        /// </summary>
        protected void OnSelectedEntityChanged()
        {
            // The stored context is chosen in this order: the browser's own context, then a
            // selection still waiting for a refresh, then a bare context built from the Guid. The
            // browser's context can carry a partition that a bare Guid cannot.
            m_selectedEntityContext = m_browser.SelectedEntityContext ?? m_entityToSelect ?? new BrowserItemContext(SelectedEntity);

            // Before the browser's first refresh it has no items to select. The Guid is kept in
            // m_entityToSelect, and RefreshBrowser passes it to RefreshAsync.
            if (!m_browser.Refreshed)
            {
                // Upload the browser with the new provided selection.
                m_entityToSelect = new BrowserItemContext(SelectedEntity);
            }
            else if(!m_isUserSelection)
            {
                m_browser.SelectEntity(SelectedEntity);
            }

            // Text, icon and colour are updated before SelectionChanged is raised, so subscribers
            // see the combo already showing the new entity.
            UpdateSelection();
            OnSelectionChanged();
        }

        /// <summary>
        /// Called when the selection of the combo change.
        /// </summary>
        protected virtual void OnSelectionChanged()
        {
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when the support transparency property changed.
        /// </summary>
        protected void OnSupportsTransparencyChanged(bool newValue)
        {
            m_combo.SupportsTransparency = newValue;
        }

        protected virtual void OnQueryCompleted()
        {

        }
        /// <summary>
        /// Handler of BeforeQueryLaunched event from the browser.
        /// </summary>
        private void OnBrowserBeforeQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
        {
            if (BeforeQueryLaunched != null)
                BeforeQueryLaunched(sender, e);
        }
        private void OnBrowserQueryCompleted(object sender,EventArgs e)
        {
            OnQueryCompleted();
        }


        /// <summary>
        /// Handler of the BeforeSearchQueryLaunched event from the browser.
        /// </summary>
        private void OnBrowserBeforeSearchQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
        {
            if (BeforeSearchQueryLaunched != null)
                BeforeSearchQueryLaunched(sender, e);
        }

        /// <summary>
        /// Handler fired when an entity is selected.
        /// </summary>
        private void OnBrowserEntityItemClicked(object sender, EventArgs<Guid> e)
        {
            // While the drop-down closes, IsUserSelectionChanged reports true, so code that runs
            // during the close can tell that a click chose the entity.
            try
            {
                m_isUserSelection = true;
                m_combo.IsDropDownOpen = false;
            }
            finally
            {
                m_isUserSelection = false;
            }
        }

        private void OnBrowserIsEmptyGuidAllowedChanged(object sender, EventArgs e)
        {
            if (m_browser != null)
            {
                EnsureValidEmptyComboText(m_browser.SelectedEntity);
            }
        }

        /// <summary>
        /// Called when the popup is opened.
        /// </summary>
        private void OnBrowserPopupOpened(object sender, EventArgs eventArgs)
        {
            // The drop-down closes whenever the browser opens a popup of its own, so the two are
            // never open together.
            m_combo.IsDropDownOpen = false;
        }

        /// <summary>
        /// Changes the browser makes on its own are copied into SelectedEntity. m_isUserSelection
        /// stays true for the whole copy, so OnSelectedEntityChanged does not send the value back
        /// to the browser.
        /// </summary>
        private void OnBrowserSelectionChanged(object sender, EventArgs e)
        {
            // Avoid final none selection(selection change from an Entity to None).
            if (m_browser.SelectedEntity == Guid.Empty)
                return;

            try
            {
                m_isUserSelection = true;

                // Update the combo SelectedEntity.
                if (SelectedEntity != m_browser.SelectedEntity)
                {
                    // Setting the dependency property runs OnSelectedEntityChanged and raises
                    // SelectionChanged synchronously. A subscriber or a binding can replace the
                    // value during that call, so it is compared again afterwards.
                    SelectedEntity = m_browser.SelectedEntity;

                    // If the EntityIsn't Selected, force Browser Entity to be the one required by the combo
                    if (SelectedEntity != m_browser.SelectedEntity)
                        m_browser.SelectEntity(SelectedEntity);
                }
                else if (m_selectedEntityContext == null || !m_selectedEntityContext.Equals(m_browser.SelectedEntityContext))
                {
                    OnSelectedEntityChanged();
                }
            }
            finally
            {
                m_isUserSelection = false;
            }
        }

        /// <summary>
        /// Called when the control has a refresh.
        /// </summary>
        private void OnRefresh(object sender, EventArgs e)
        {
            OnBrowserRefreshed();
        }

        /// <summary>
        /// Lets the browser determine its mode when the entity type cannot be filtered.
        /// </summary>
        public void AutoDetermineMode()
        {
            // With type filtering on this does nothing.
            if (!CanFilterEntityType)
            {
                m_browser.AutoDetermineMode(null);
            }
        }

        /// <summary>
        /// Clears the browser filter.
        /// </summary>
        public void ClearFilter()
        {
            m_browser.ClearFilter();
        }

        /// <summary>
        /// Clears the overriden providers.
        /// </summary>
        public void ClearOverridenProviders()
        {
            m_presenter.ClearOverridenProviders();
        }

        /// <summary>
        /// Clears the browser value.
        /// </summary>
        public void ClearValue()
        {
            m_browser.ClearValue();
        }

        /// <summary>
        /// Gets the browser items for the given entity.
        /// </summary>
        /// <param name="id">The entity identifier.</param>
        /// <returns>The browser items, or null if none.</returns>
        public IList<BrowserItem> GetItem(Guid id)
        {
            m_browser.Provider.TryGetValue(id, out IList<BrowserItem> items);
            return items;
        }

        /// <summary>
        /// Gets the provider of the given type.
        /// </summary>
        public EntityBrowserProvider GetProvider(Type type)
        {
            // This returns null after Dispose.
            if (m_browser == null)
                return null;

            return m_browser.GetProvider(type);
        }

        /// <summary>
        /// Initializes the control with the given workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public virtual void Initialize(IWorkspace workspace)
        {
            // Proxy must be set before SubscribeProxy and before OnSelectedEntityChanged, because
            // UpdateSelection returns early without it. A SelectedEntity assigned before this
            // call, for example in XAML, is only displayed here.
            if (workspace == null)
                throw new ArgumentNullException(nameof(workspace));

            Workspace = workspace;
            Proxy = workspace.Proxy;
            SubscribeProxy();

            m_browser.Initialize(Workspace);
            m_presenter.Initialize(workspace, m_browser);

            if (SelectedEntity != Guid.Empty)
            {
                OnSelectedEntityChanged();
            }

            // The name converter needs the workspace, so it can only be attached here and not in
            // the constructor.
            var converter = new EntityToNameConverter();
            converter.Initialize(Workspace);
            ControlBehavior.SetValueConverterProperty(this, converter);
        }

        /// <summary>
        /// Inserts entities in the browser.
        /// </summary>
        public void InsertEntities(IList<Guid> entityIds)
        {
            m_browser.InsertEntities(entityIds);
        }

        /// <summary>
        /// Inserts entities in the browser asynchronously.
        /// </summary>
        public async Task InsertEntitiesAsync(IList<Guid> entityIds)
        {
            await m_browser.InsertEntitiesAsync(entityIds);
        }

        /// <summary>
        /// Overrides the provider.
        /// </summary>
        public void OverrideProvider(Type providerType)
        {
            m_presenter.OverrideProvider(providerType);
        }

        /// <summary>
        /// Overrides the provider for the given entity type.
        /// </summary>
        public void OverrideProvider(EntityType entityType, Type providerType)
        {
            m_presenter.OverrideProvider(entityType, providerType);
        }

        /// <summary>
        /// Requests a refresh of the browser; it is delayed until the drop down opens unless the first entity was requested.
        /// </summary>
        public void Refresh()
        {
            // A refresh normally waits until the drop-down opens, so a closed combo does not query
            // the browser. If SelectFirstEntity was called while no refresh was pending, the next
            // Refresh runs at once so the first entity can be chosen without opening the list.
            if (m_selectFirstEntityRequested)
            {
                m_selectFirstEntityRequested = false;
                RefreshBrowser();
                return;
            }

            m_wasRefreshDelayed = true;
        }

        /// <summary>
        /// Requests a refresh of the browser and selects the given entity.
        /// </summary>
        public void Refresh(Guid selectedEntity)
        {
            // Refresh runs first. If it runs immediately, RefreshBrowser clears m_entityToSelect,
            // so the pending entity is only set after it. Setting SelectedEntity to the value it
            // already holds raises no change callback.
            Refresh();
            m_entityToSelect = new BrowserItemContext(selectedEntity);
            SelectedEntity = selectedEntity;
        }

        /// <summary>
        /// Resets the browser.
        /// </summary>
        public void Reset()
        {
            m_browser.Reset();
        }

        /// <summary>
        /// Selects the given entity.
        /// </summary>
        public void SelectEntity(Guid guidEntity)
        {
            SelectEntity(guidEntity, Guid.Empty);
        }

        /// <summary>
        /// Selects the given entity within a specific partition.
        /// </summary>
        public void SelectEntity(Guid guidEntity, Guid specificPartition)
        {
            // Excluded entities, and synchronised entities when they are not allowed, are ignored
            // without an error. Proxy is dereferenced below, so Initialize must have run. An
            // entity the manager does not know is not filtered out.
            if (m_browser == null)
                return;

            if (ExcludedEntities != null && ExcludedEntities.Contains(guidEntity))
                return;

            var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guidEntity);
            if (entity != null && entity.Synchronised && !m_browser.AllowSynchronizedEntities)
                return;

            // Before the first refresh the partition-aware context is stored for RefreshBrowser.
            // SelectedEntity is still set, so the displayed value changes at once.
            if (!m_browser.Refreshed)
            {
                m_entityToSelect = new BrowserItemContext(guidEntity, specificPartition, default(Guid));
                SelectedEntity = guidEntity;
                return;
            }

            m_browser.SelectEntity(new BrowserItemContext(guidEntity, specificPartition, default(Guid)));
            SelectedEntity = guidEntity;
            // This only acts when guidEntity is Guid.Empty, which can occur when
            // IsEmptyGuidAllowed lets the browser hold an empty selection.
            EnsureValidEmptyComboText(guidEntity);
        }

        /// <summary>
        /// Selects the first entity of the browser.
        /// </summary>
        public void SelectFirstEntity()
        {
            // If a refresh is already pending it runs now. Otherwise a flag is set so the next
            // Refresh call runs immediately instead of waiting.
            m_browser.SelectFirstEntity();

            if (m_wasRefreshDelayed)
            {
                RefreshBrowser();
                return;
            }

            m_selectFirstEntityRequested = true;
        }

        /// <summary>
        /// Waits for the first refresh of the browser.
        /// </summary>
        public bool WaitForFirstRefresh()
        {
            return m_browser.WaitForFirstRefresh();
        }

        /// <summary>
        /// Resets the combo text if required.
        /// </summary>
        private void EnsureValidEmptyComboText(Guid guidEntity)
        {
            // Only an empty Guid is handled here. The message appears when empty is a valid
            // choice, and the text is blank otherwise. Non-empty values are left to
            // RefreshDisplayedText.
            if (guidEntity == Guid.Empty)
            {
                if (IsEmptyGuidAllowed)
                {
                    m_combo.DisplayedText = EmptySelectionMessage;
                }
                else
                {
                    m_combo.DisplayedText = string.Empty;
                }
            }
        }

        private void RefreshBrowser()
        {
            // The flag is cleared before the asynchronous refresh starts. A Refresh call made
            // while it is running therefore marks a new pending refresh instead of being lost.
            m_wasRefreshDelayed = false;

            // The pending selection is passed only when it names a real entity. Otherwise null is
            // passed. The call is not awaited, and Refreshed is raised from the continuation once
            // the browser finishes.
            m_browser.RefreshAsync(
                m_entityToSelect != null && m_entityToSelect.EntityGuid != Guid.Empty ? new List<BrowserItemContext> { m_entityToSelect } : default(List<BrowserItemContext>))
                .ContinueWithCapture(task => OnBrowserRefreshed())
                .FireAndForget();

            // The list passed above already holds the context, so it can be cleared here even
            // though the refresh is still running.
            m_entityToSelect = null;
        }

        /// <summary>
        /// Refresh the displayed text according to the selected entity.
        /// </summary>
        private void RefreshDisplayedText()
        {
            if (m_browser == null || Proxy == null)
                return;

            var guidEntity = SelectedEntity;
            EntityItem item = null;
            var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guidEntity);
            if (entity != null)
            {
                item = Provider.CreateBrowserItem(entity);

                if (entity is IBODevice device)
                {
                    // Always return the full path of the device including its area path.
                    m_combo.DisplayedText = device.GetDeviceFullName(Proxy);
                }
                else
                {
                    // ExtraTextTag is appended only for non-device entities. Devices show their
                    // full name with the area path and no tag.
                    m_combo.DisplayedText = GetSelectedEntityName(item) + ExtraTextTag;
                }
            }

            // Later checks override the text set above. An empty Guid always shows the
            // empty-selection message. An entity the browser cannot name shows a placeholder
            // string if it still exists, and the empty-selection message otherwise.
            if (guidEntity == Guid.Empty)
            {
                m_combo.DisplayedText = EmptySelectionMessage;
            }
            else if (item == null || item.Name == null)
            {
                if (guidEntity != Guid.Empty)
                {
                    if (Proxy.EntityManager.EntityExist(guidEntity))
                    {
                        m_combo.DisplayedText = TLanguage.GetString(1745);
                    }
                    else
                    {
                        m_combo.DisplayedText = EmptySelectionMessage;
                    }
                }
            }

            // Tooltips for textbox that may be full of ellipses
            m_combo.ToolTip = m_combo.DisplayedText;
        }

        /// <summary>
        /// Subscribes to the entity browser events.
        /// </summary>
        protected virtual void SubscribeProxy()
        {
            if (Proxy != null && Proxy.EntityManager != null)
            {
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
                Proxy.EntityManager.EntityRemoved += OnProxyEntityRemoved;
            }
        }

        /// <summary>
        /// Unsubscribes to the entity browser events.
        /// </summary>
        protected virtual void UnsubscribeProxy()
        {
            if (Proxy != null && Proxy.EntityManager != null)
            {
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
                Proxy.EntityManager.EntityRemoved -= OnProxyEntityRemoved;
            }
        }

        /// <summary>
        /// Gets the name of the selected entity from the browser item.
        /// </summary>
        /// <param name="item">The entity browser item.</param>
        /// <returns></returns>
        protected virtual string GetSelectedEntityName(EntityItem item)
        {
            return EntityHelper.GetFullEntityName(Proxy, item.Entity);
        }

        private void ApplyBindings()
        {
            // The browser's width follows the control's actual width. The custom-filter flag stays
            // in sync in both directions. The drop-down's maximum height follows the browser's
            // actual height, so the list never exceeds it.
            var binding = new Binding
            {
                Source = this,
                Path = new PropertyPath(ActualWidthProperty),
                Mode = BindingMode.OneWay
            };
            m_browser.SetBinding(WidthProperty, binding);

            binding = new Binding
            {
                Source = this,
                Path = new PropertyPath(IsCustomFilterEnabledProperty),
                Mode = BindingMode.TwoWay
            };
            m_browser.SetBinding(EntityBrowser.IsCustomFilterEnabledProperty, binding);

            binding = new Binding
            {
                Source = m_browser,
                Path = new PropertyPath(ActualHeightProperty),
                Mode = BindingMode.OneWay
            };
            m_combo.SetBinding(ComboBox.MaxDropDownHeightProperty, binding);
        }

        private void SubscribeComboBox()
        {
            if (m_combo != null)
            {
                m_combo.DropDownClosed += OnComboDropDownClosed;
                m_combo.DropDownOpened += OnComboBoxDropDownOpened;
            }
        }

        private void SubscribeEntityBrowser()
        {
            if (m_browser != null)
            {
                m_browser.MouseLeftButtonDown += OnBrowserMouseLeftButtonDown;
                m_browser.MouseLeftButtonUp += OnBrowserMouseLeftButtonUp;
                m_browser.SelectionChanged += OnBrowserSelectionChanged;
                m_browser.EntityItemClicked += OnBrowserEntityItemClicked;

                m_browser.IsEmptyGuidAllowedChnaged += OnBrowserIsEmptyGuidAllowedChanged;
                m_browser.BeforeQueryLaunched += OnBrowserBeforeQueryLaunched;
                m_browser.QueryCompleted += OnBrowserQueryCompleted;
                m_browser.BeforeSearchQueryLaunched += OnBrowserBeforeSearchQueryLaunched;
                m_browser.PopupOpened += OnBrowserPopupOpened;
                m_browser.SelectionCleared += OnBrowserSelectionCleared;
                m_browser.CloseRequested += OnBrowserCloseRequested;
            }
        }

        private void SubscribeEntityTypes()
        {
            if (m_presenter.EntityTypes != null)
            {
                m_presenter.EntityTypes.CollectionChanged += OnEntityTypesCollectionChanged;
            }
        }

        private void SubscribeTypesCombo()
        {
            if (m_typesCombo != null)
            {
                m_typesCombo.SelectionChanged += OnTypesComboSelectionChanged;
            }
        }

        private void UnsubscribeComboBox()
        {
            if (m_combo != null)
            {
                m_combo.DropDownClosed -= OnComboDropDownClosed;
                m_combo.DropDownOpened -= OnComboBoxDropDownOpened;
            }
        }

        private void UnsubscribeEntityBrowser()
        {
            if (m_browser != null)
            {
                m_browser.MouseLeftButtonDown -= OnBrowserMouseLeftButtonDown;
                m_browser.MouseLeftButtonUp -= OnBrowserMouseLeftButtonUp;
                m_browser.SelectionChanged -= OnBrowserSelectionChanged;
                m_browser.EntityItemClicked -= OnBrowserEntityItemClicked;
                m_browser.IsEmptyGuidAllowedChnaged -= OnBrowserIsEmptyGuidAllowedChanged;
                m_browser.BeforeQueryLaunched -= OnBrowserBeforeQueryLaunched;
                m_browser.QueryCompleted -= OnBrowserQueryCompleted;
                m_browser.BeforeSearchQueryLaunched -= OnBrowserBeforeSearchQueryLaunched;
                m_browser.PopupOpened -= OnBrowserPopupOpened;
                m_browser.SelectionCleared -= OnBrowserSelectionCleared;
                m_browser.CloseRequested -= OnBrowserCloseRequested;
            }
        }

        private void UnsubscribeEntityTypes()
        {
            if (m_presenter.EntityTypes != null)
            {
                m_presenter.EntityTypes.CollectionChanged -= OnEntityTypesCollectionChanged;
            }
        }

        private void UnsubscribeTypesCombo()
        {
            if (m_typesCombo != null)
            {
                m_typesCombo.SelectionChanged -= OnTypesComboSelectionChanged;
            }
        }

        /// <summary>
        /// This is true while UpdateEntityTypes fills the type selector, so selection changes made
        /// then are not reported as user actions.
        /// </summary>
        private bool m_isUpdatingTypes;
        private void UpdateEntityTypes()
        {
            // m_isUpdatingTypes stays true while ItemsSource and SelectedItem are assigned. The
            // SelectionChanged these assignments raise then reaches the presenter with
            // userInteraction false. The finally block resets it even if the presenter throws.
            if (CanFilterEntityType && m_presenter.EntityTypes.Count >= 0)
            {
                try
                {
                    m_isUpdatingTypes = true;
                    var viewTypes = m_presenter.GetTypeItems(m_browser.SupportsHierarchicalViews);
                    m_typesCombo.ItemsSource = viewTypes;
                    // The initial view comes from the presenter, based on DefaultEntityType and
                    // PreferAreaView, so both must be set before the type list changes.
                    m_typesCombo.SelectedItem = m_presenter.GetInitialView(viewTypes, DefaultEntityType, PreferAreaView);
                    // The type selector is shown only when there are at least two views to choose
                    // from.
                    CanSelectEntityType = viewTypes.Count > 1;
                    m_presenter.IsLoaded = true;
                }
                finally
                {
                    m_isUpdatingTypes = false;
                }
            }
            else
            {
                CanSelectEntityType = false;
            }
        }

        /// <summary>
        /// This does nothing before Initialize (no Proxy) and after Dispose (no browser). For an
        /// entity the manager does not know, the icon is cleared and the foreground keeps its
        /// previous colour.
        /// </summary>
        private void UpdateSelection()
        {
            if (m_browser == null || Proxy == null)
                return;
            RefreshDisplayedText();
            // Update icon, foreground and text.
            var guidEntity = SelectedEntity;
            var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guidEntity);
            if (entity == null)
            {
                m_combo.DisplayedImage = null;
                return;
            }

            var item = Provider.CreateBrowserItem(entity);
            m_combo.DisplayedImage = item.Icon;

            // Running entities are drawn in black and others in red. SetCurrentValue changes the
            // effective Foreground without replacing a binding or local value the caller set.
            if (entity.Running)
            {
                this.SetCurrentValue(ForegroundProperty, Brushes.Black);
            }
            else
            {
                this.SetCurrentValue(ForegroundProperty, Brushes.Red);
            }
        }
    }
}
