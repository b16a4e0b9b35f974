using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Windows.Data;
using DataModel = Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Arguments for the ItemsAdded event
    /// </summary>
    public sealed class ItemsAddedEventArgs : EventArgs
    {
        /// <summary>
        /// Items added
        /// </summary>
        public IList<BrowserItem> Items { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ItemsAddedEventArgs(IList<BrowserItem> items)
        {
            // The list is stored as given, without copying.
            Items = items;
        }
    }

    /// <summary>
    /// Entity Selection Dialog
    /// </summary>
    public partial class EntityBrowserDlg
    {
        #region Fields
        private bool m_disposed;
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the text to show on the ok button.
        /// Type: <see cref="string"/>
        /// </summary>
        public string ActionText
        {
            get { return (string)GetValue(ActionTextProperty); }
            set { SetValue(ActionTextProperty, value); }
        }

        /// <summary>Internal use only.</summary>
        public bool AllowSynchronizedEntities
        {
            get { return m_entityBrowser.Browser.AllowSynchronizedEntities; }
            set { m_entityBrowser.Browser.AllowSynchronizedEntities = value; }
        }

        /// <summary>Internal use only.</summary>
        public List<ApplicationType> ApplicationTypes => m_entityBrowser.ApplicationTypes;

        /// <summary>
        /// Gets or sets a value indicating whether the user can select the type of entity.
        /// </summary>
        public bool CanSelectEntityType
        {
            get { return m_entityBrowser.CanSelectEntityType; }
            set { m_entityBrowser.CanSelectEntityType = value; }
        }

        /// <summary>
        /// Gets/Sets the default entity type.  The default type will be the
        /// first type who's DeviceType matches the passed type.  If no type
        /// who's DeviceType matches the passed entity type is the active this
        /// value is ignored an the first active type is used.
        /// </summary>
        public EntityType DefaultEntityType
        {
            get { return m_entityBrowser.DefaultEntityType; }
            set { m_entityBrowser.DefaultEntityType = value; }
        }

        /// <summary>
        /// Gets the entity types.
        /// </summary>
        /// <remarks>
        /// Internal use only
        /// </remarks>
        public IEntityTypeCollectionData EntityTypes => m_entityBrowser.EntityTypes;

        /// <summary>Internal use only.</summary>
        public List<Guid> ExcludedEntities => m_entityBrowser.ExcludedEntities;

        /// <summary>
        /// Indicates whether the selection is valid if the caller needs
        /// to show a warning in such cases (e.g. Selection is disabled on offline servers)
        /// </summary>
        public bool IsSelectionValid
        {
            get { return (bool)GetValue(IsSelectionValidProperty); }
            set { SetValue(IsSelectionValidProperty, value); }
        }

        /// <summary>
        /// Gets or sets the maximum number of entities that can be selected.
        /// </summary>
        public int MaximumSelectionCount
        {
            get { return (int)GetValue(MaximumSelectionCountProperty); }
            set { SetValue(MaximumSelectionCountProperty, value); }
        }

        /// <summary>Internal use only.</summary>
        public bool PreferAreaView
        {
            get { return m_entityBrowser.PreferAreaView; }
            set { m_entityBrowser.PreferAreaView = value; }
        }

        /// <summary>
        /// Gets the selectable entity types.
        /// </summary>
        /// <remarks>
        /// Internal use only
        /// </remarks>
        public IEntityTypeCollectionData SelectableEntityTypes => m_entityBrowser.SelectableEntityTypes;

        /// <summary>
        /// Returns the selected entities.
        /// </summary>
        public List<Guid> SelectedEntities => m_entityBrowser.SelectedEntities;

        /// <summary>
        /// Gets or sets the selection mode.
        /// </summary>
        public SelectionMode SelectionMode
        {
            get { return m_entityBrowser.Browser.SelectionMode; }
            set { m_entityBrowser.Browser.SelectionMode = value; }
        }

        /// <summary>Enables or disables the InTileOnDoubleClick feature</summary>
        public bool ShowInTileOnDoubleClick
        {
            get { return m_entityBrowser.Browser.ShowInTileOnDoubleClick; }
            set { m_entityBrowser.Browser.ShowInTileOnDoubleClick = value; }
        }
        #endregion

        #region Events
        /// <summary>Event raised before a query is launched.</summary>
        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeQueryLaunched;

        /// <summary>
        /// Event raised before a query is launched.
        /// Does not affect the normal browser objects.
        /// </summary>
        public event EventHandler<BeforeQueryLaunchedEventArgs> BeforeSearchQueryLaunched;

        /// <summary>Event raised when the device browser receives the result set.</summary>
        public event EventHandler<EntityQueryCompletedEventArgs> FilterSearchResults;

        /// <summary>
        /// Raised when the selection is changed in order to allow the caller to validate the selection.
        /// </summary>
        public event EventHandler<BoolEventArgs> ValidateSelection;
        #endregion

        #region Dependency properties
        /// <summary>Dependency property for ActionText.</summary>
        public static readonly DependencyProperty ActionTextProperty = DependencyProperty.Register(
            "ActionText", typeof(string), typeof(EntityBrowserDlg),
            new PropertyMetadata(TLanguage.GetString(25)));

        /// <summary>Dependency property for IsSelectionValid.</summary>
        public static readonly DependencyProperty IsSelectionValidProperty = DependencyProperty.Register(
            "IsSelectionValid", typeof(bool), typeof(EntityBrowserDlg), new PropertyMetadata(false));

        /// <summary>Dependency property for MaximumSelectionCount.</summary>
        public static readonly DependencyProperty MaximumSelectionCountProperty = DependencyProperty.Register(
            "MaximumSelectionCount", typeof(int), typeof(EntityBrowserDlg), new PropertyMetadata(int.MaxValue));
        #endregion

        #region Construction and de-construction
        /// <summary>
        /// Constructor.
        /// </summary>
        public EntityBrowserDlg()
        {
            InitializeComponent();
            m_entityBrowser.SelectionChanged += OnEntityBrowserSelectionChanged;
            m_entityBrowser.ItemDoubleClick += OnEntityBrowserItemDoubleClick;
            m_entityBrowser.BeforeQueryLaunched += OnEntityBrowserBeforeQueryLaunched;
            m_entityBrowser.BeforeSearchQueryLaunched += OnEntityBrowserBeforeSearchQueryLaunched;
            m_entityBrowser.FilterSearchResults += OnEntityBrowserFilterSearchResults;
            // The layout direction follows the UI culture, so right-to-left languages mirror the
            // dialog.
            FlowDirection = TLanguage.CultureFlowDirection;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first. Repeated calls, and calls from the finalizer path,
            // return before touching the child browser.
            base.Dispose(disposing);

            if (!disposing || m_disposed)
            {
                return;
            }

            if (m_entityBrowser != null)
            {
                // Handlers are detached before the browser is disposed so it no longer holds
                // references back into this dialog.
                m_entityBrowser.SelectionChanged -= OnEntityBrowserSelectionChanged;
                m_entityBrowser.ItemDoubleClick -= OnEntityBrowserItemDoubleClick;
                m_entityBrowser.BeforeQueryLaunched -= OnEntityBrowserBeforeQueryLaunched;
                m_entityBrowser.BeforeSearchQueryLaunched -= OnEntityBrowserBeforeSearchQueryLaunched;
                m_entityBrowser.FilterSearchResults -= OnEntityBrowserFilterSearchResults;
                m_entityBrowser.Dispose();
                // Clearing the field makes a later Dispose skip the browser block, because
                // m_disposed also guards it.
                m_entityBrowser = null;
            }

            m_disposed = true;
        }

        #region UI events handlers
        /// <summary>Handle a click on the OK button.</summary>
        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            // In this dialog OK is clickable only while IsSelectionValid is true, through the XAML
            // binding.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Raise the Event BeforeQueryLaunched as an event from the EntityBrowserDlg and not the internal MultiViewEntityBrowser .
        /// </summary>
        private void OnEntityBrowserBeforeQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
        {
            // The original sender is passed through, so subscribers see the inner browser, not
            // this dialog, as the sender.
            BeforeQueryLaunched?.Invoke(sender, e);
        }

        /// <summary>
        /// Raise the Event BeforeSearchQueryLaunched as an event from the EntityBrowserDlg and not the internal MultiViewEntityBrowser .
        /// </summary>
        private void OnEntityBrowserBeforeSearchQueryLaunched(object sender, BeforeQueryLaunchedEventArgs e)
        {
            BeforeSearchQueryLaunched?.Invoke(sender, e);
        }

        /// <summary>Handle filter search result event.</summary>
        private void OnEntityBrowserFilterSearchResults(object sender, EntityQueryCompletedEventArgs e)
        {
            FilterSearchResults?.Invoke(sender, e);
        }

        /// <summary>Handle a double click on an item.</summary>
        private void OnEntityBrowserItemDoubleClick(object sender, EntityBrowser.ItemDoubleClickEventArgs e)
        {
            // A double-click follows the same validity rule as the OK button, whose IsEnabled is
            // bound to IsSelectionValid. When the selection is invalid the event is left unhandled
            // and the browser's own double-click behaviour still applies.
            if (!IsSelectionValid)
            {
                return;
            }

            // Marking the event handled stops the inner browser from also acting on this
            // double-click, since the dialog is about to close.
            e.Handled = true;

            // WPF throws when DialogResult is set on a window that is not showing as a dialog, so
            // it is set only while visible. Close still runs either way.
            if (IsVisible)
            {
                DialogResult = true;
            }

            Close();
        }

        /// <summary>Handles change in entity browser item selection.</summary>
        private void OnEntityBrowserSelectionChanged(object sender, EventArgs e)
        {
            // Empty selections are never valid, and neither are selections larger than
            // MaximumSelectionCount. With the default of int.MaxValue there is effectively no
            // upper bound. For example, with a maximum of 3, picking 4 entities disables OK even
            // if ValidateSelection would accept them.
            IsSelectionValid = (SelectedEntities.Count != 0) && (SelectedEntities.Count <= MaximumSelectionCount);

            // Callers are asked to validate only after the count check passes, so a
            // ValidateSelection handler can reject a selection but never rescue one that failed
            // the count rule.
            if (IsSelectionValid && ValidateSelection != null)
            {
                // The args start at true and all subscribers share the same instance, so the final
                // Value is whatever the last handler left in it.
                var args = new BoolEventArgs(true);
                ValidateSelection(this, args);
                IsSelectionValid = args.Value;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Prepares the dialog for use.
        /// </summary>
        /// <param name="workspace">The application's workspace.</param>
        public override void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);
            // The base must be initialized before the inner browser, which receives the same
            // workspace.
            m_entityBrowser.Initialize(workspace);
        }

        /// <summary>Internal use only.</summary>
        public void InsertEntities(IList<Guid> lst)
        {
            m_entityBrowser.InsertEntities(lst);
        }

        /// <summary>
        /// Replaces the data retrieval provider used by the browser to populate
        /// the tree for the specified <see cref="EntityType"/>.
        /// </summary>
        /// <param name="entityType">Entity type</param>
        /// <param name="providerType">
        /// Type of provider to create. This specified type must inherit
        /// from ItemBrowserDataProvider.
        /// </param>
        public void OverrideProvider(EntityType entityType, Type providerType)
        {
            m_entityBrowser.OverrideProvider(entityType, providerType);
        }

        /// <summary>Automatically sets the view depending on the currently selected type.</summary>
        public void AutoDetermineMode()
        {
            m_entityBrowser.AutoDetermineMode();
        }
        #endregion
        #endregion
    }

    /// <summary>
    /// Server Selection Dialog
    /// </summary>
    public partial class ServerBrowserDlg
    {
        #region Fields
        /// <summary>
        /// Both lists are read-only references that are created once, so callers change their
        /// contents rather than replace them.
        /// </summary>
        private readonly List<ApplicationType> m_excludedAppTypes = new List<ApplicationType>();
        private readonly List<Guid> m_excludedEntities = new List<Guid>();
        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the text to show on the ok button.
        /// Type: <see cref="string"/>
        /// </summary>
        public string ActionText
        {
            get { return GetValue(ActionTextProperty).ToString(); }
            set { SetValue(ActionTextProperty, value); }
        }

        /// <summary>Internal use only</summary>
        public bool AllowSynchronizedEntities { get; set; }

        /// <summary>Internal use only</summary>
        public List<ApplicationType> ExcludedAppTypes => m_excludedAppTypes;

        /// <summary>Internal use only.</summary>
        public List<Guid> ExcludedEntities => m_excludedEntities;

        /// <summary>
        /// Indicates whether the selection is valid if the caller needs
        /// to show a warning in such cases (e.g. Selection is disabled on offline servers)
        /// </summary>
        public bool IsSelectionValid
        {
            get { return (bool)GetValue(IsSelectionValidProperty); }
            set { SetValue(IsSelectionValidProperty, value); }
        }

        /// <summary>
        /// Returns the selected entity.
        /// </summary>
        public List<Guid> SelectedEntities
        {
            get
            {
                // The result is rebuilt on every read and queries the entity manager for each
                // selected id, so repeated reads cost a lookup per id each time.
                var list = new List<Guid>();
                var item = new EntityTypeItem(EntityType.Server);

                if (item != null)
                {
                    foreach (var guid in m_entityBrowser.SelectedEntities)
                    {
                        // Ids the caller excluded are dropped even if the browser still lets the
                        // user select them.
                        if ((ExcludedEntities != null) && ExcludedEntities.Contains(guid))
                        {
                            continue;
                        }

                        // The application-type filter applies only when the id resolves to an
                        // application. Other ids fall through to the entity check below.
                        var application = Proxy.EntityManager.GetEntity<IBOApplication>(guid);

                        if ((application != null) && m_excludedAppTypes.Contains(application.AppType))
                        {
                            continue;
                        }

                        var entity = Proxy.EntityManager.GetEntity<IBOEntity>(guid);

                        // An id is kept only if it resolves to an entity of the server type and
                        // has not been added already, so the list has no duplicates.
                        if (entity == null ||
                            entity.Type != item.Type ||
                            list.Contains(guid))
                        {
                            continue;
                        }

                        list.Add(guid);
                    }
                }

                return list;
            }
        }
        #endregion

        #region Statics
        /// <summary>Dependency property for ActionText.</summary>
        public static readonly DependencyProperty ActionTextProperty = DependencyProperty.Register(
            "ActionText", typeof(string), typeof(ServerBrowserDlg),
            new UIPropertyMetadata(TLanguage.GetString(25)));

        /// <summary>Dependency property for IsSelectionValid</summary>
        public static readonly DependencyProperty IsSelectionValidProperty = DependencyProperty.Register(
            "IsSelectionValid", typeof(bool), typeof(ServerBrowserDlg), new UIPropertyMetadata(false));
        #endregion

        #region Constructors/Destructor
        /// <summary>
        /// Constructor
        /// </summary>
        public ServerBrowserDlg()
        {
            // Synchronized entities are allowed by default; callers may turn this off before
            // showing the dialog.
            AllowSynchronizedEntities = true;
            InitializeComponent();
            Loaded += OnLoad;
            FlowDirection = TLanguage.CultureFlowDirection;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The base class is disposed first. Clearing the field makes a second call skip
            // disposing the browser again.
            base.Dispose(disposing);

            if (disposing)
            {
                if (m_entityBrowser != null)
                {
                    m_entityBrowser.Dispose();
                    m_entityBrowser = null;
                }
            }
        }

        #region UI events handlers

        /// <summary>Handle a click on the OK button.</summary>
        private void OnButtonOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        /// <summary>Handle a double click on an item.</summary>
        private void OnEntityBrowserItemDoubleClick(object sender, EntityBrowser.ItemDoubleClickEventArgs e)
        {
            if (!IsSelectionValid)
            {
                return;
            }

            // The same rule as the OK path: a double-click closes the dialog only when the
            // selection is valid.
            e.Handled = true;
            DialogResult = true;
            Close();
        }

        /// <summary>Handles change in entity browser item selection.</summary>
        private void OnEntityBrowserSelectionChanged(object sender, EventArgs e)
        {
            // The dialog accepts exactly one server left after the exclusions above. A selection
            // made only of excluded servers counts as invalid.
            IsSelectionValid = (SelectedEntities.Count == 1);
        }

        /// <summary>
        /// Filter the entities.
        /// </summary>
        private void OnLoad(object sender, RoutedEventArgs e)
        {
            // Exclusions are pushed to the browser only at load time, so callers can fill
            // ExcludedEntities after construction and Initialize but before the window is shown.
            // The refresh then repopulates the list without them.
            m_entityBrowser.ExcludedEntities = ExcludedEntities;
            m_entityBrowser.Refresh(null, false);
        }
        #endregion

        #region Public methods
        /// <summary>Initialize the dialog.</summary>
        /// <param name="workspace">
        /// The application's workspace. The caller is responsible of ensuring
        /// that the workspace inherits from Workspace.
        /// </param>
        public override void Initialize(Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace workspace)
        {
            base.Initialize(workspace);
            // The button text set here replaces the dependency-property default whenever
            // Initialize is called.
            ActionText = TLanguage.GetString(15);
            m_entityBrowser.Initialize(workspace);
            // The view and selection mode are set before the type lists are configured, so the
            // refresh at the end builds a flat, single-select list.
            m_entityBrowser.ViewType = typeof(EntityBrowserFlatView);
            m_entityBrowser.SelectionMode = SelectionMode.Single;

            //Configures the entityBrowser to display the server only
            m_entityBrowser.EntityTypes.Clear();
            // Both lists are cleared before the server type is added, so servers are the only type
            // shown and the only type selectable.
            m_entityBrowser.SelectableEntityTypes.Clear();
            m_entityBrowser.EntityTypes.Add(EntityType.Server);
            m_entityBrowser.SelectableEntityTypes.Add(EntityType.Server);
            m_entityBrowser.IsCustomFilterEnabled = true;
            // Offline servers are hidden from the list, so they cannot be picked here.
            m_entityBrowser.AreOfflineEntitiesShown = false;
            // The refresh makes the settings above take effect now. The load handler refreshes
            // again once exclusions are known.
            m_entityBrowser.Refresh(null, false);
        }
        #endregion
        #endregion
    }
}
