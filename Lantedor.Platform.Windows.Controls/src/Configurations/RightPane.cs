/*
 * Shows the configuration tabs for one selected entity and keeps an external configuration page,
 * the workspace proxy and the configuration service in step with it. Initialize stores the
 * workspace and page and then subscribes to their events. LoadConfig resolves which entity is
 * really shown, asks the configuration service and plug-ins for its tab pages, and publishes them
 * through ConfigPages. It then chooses which tab to select. Tab selection, the page's current tab
 * and the hosted WPF or Windows Forms content are kept in sync through ApplyPage and
 * ApplyCurrentPage, while proxy events refresh the watermark or clear everything on logoff. Pages
 * taken with AddRef are handed back with Release before each reload and on Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using Lantedor.Configuration;
using Lantedor.Configuration.Core;
using Lantedor.Diagnostics.Dump;
using Lantedor.Diagnostics.Logging;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.IO;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces.Services;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Windows.Controls;
using Lantedor.Platform.Interfaces.UI.Pages;
using Lantedor.Platform.Windows.Controls.DisplayHelper;

namespace Lantedor.Platform.Windows.Controls.Configurations;

/// <summary>
/// Interaction logic for RightPane.xaml
/// </summary>
public partial class RightPane : UserControl, IDisposable
{
    /// <summary>
    /// Settings section for this pane, bound to the "GeneralSettings" container of the global
    /// configuration manager.
    /// </summary>
    [ConfigurationClass(DefaultName = "configToolRightPane")]
    public class RightPaneConfigSection
    {
        /// <summary>
        /// Created once by the static constructor; Default reads the current section through it.
        /// </summary>
        private static readonly SectionContainer<RightPaneConfigSection> m_section;

        public static RightPaneConfigSection Default => m_section.Section;

        /// <summary>
        /// When true, FilterPageLoadException writes a crash dump whenever loading tab pages
        /// throws; it is off unless configured.
        /// </summary>
        [ConfigurationProperty(DefaultValue = false)]
        public bool DumpOnRightPaneLoadFailure { get; set; }

        static RightPaneConfigSection()
        {
            m_section = GlobalConfigurationManager.Instance.GetSectionContainer<RightPaneConfigSection>("GeneralSettings");
        }
    }

    /// <summary>
    /// Changing CompactTabMode invalidates the tab control's measure so its layout is recomputed.
    /// </summary>
    public static readonly DependencyProperty CompactTabModeProperty = DependencyProperty.Register("CompactTabMode", typeof(bool), typeof(RightPane), new PropertyMetadata(false, OnPropertyCompactTabModeChanged));
    public static readonly DependencyProperty HasLoadConfigurationSuccessfullyProperty = DependencyProperty.Register("HasLoadConfigurationSuccessfully", typeof(bool), typeof(RightPane), new UIPropertyMetadata(true));
    /// <summary>
    /// Backs the HasSufficientPrivileges wrapper below; the field name and the registered name
    /// differ, so bindings go by the registered name.
    /// </summary>
    public static readonly DependencyProperty IsContentRestrictedProperty = DependencyProperty.Register("HasSufficientPrivileges", typeof(bool), typeof(RightPane), new PropertyMetadata(true));

    /// <summary>
    /// Entity is registered as a read-only dependency property, so it can only be written through
    /// this key, which the CLR setter below uses.
    /// </summary>
    private static readonly DependencyPropertyKey EntityPropertyKey = DependencyProperty.RegisterReadOnly("Entity", typeof(Guid), typeof(RightPane), new PropertyMetadata());

    public static readonly DependencyProperty EntityProperty = EntityPropertyKey.DependencyProperty;

    /// <summary>
    /// Pages currently displayed; exposed read-only through ConfigPages, so any change here is
    /// observed by bindings on ConfigPages.
    /// </summary>
    private readonly ObservableCollection<IConfigurationTabPage> m_configPages = new ObservableCollection<IConfigurationTabPage>();

    /// <summary>
    /// Custom pages kept per entity type; they are only disposed and cleared on Dispose.
    /// </summary>
    private readonly Dictionary<EntityType, List<ICustomConfigPage>> m_dicEntityTypePluginPages = new Dictionary<EntityType, List<ICustomConfigPage>>();

    /// <summary>
    /// Plug-in container pages made by InsertPluginPages; they are disposed and unsubscribed before
    /// every rebuild and on Dispose.
    /// </summary>
    private readonly List<IConfigurationTabPage> m_pluginPages = new List<IConfigurationTabPage>();

    private IConfigurationService m_configurationService;

    private bool m_disposed;

    /// <summary>
    /// Custom icon captured by the last UpdateWatermark, compared against on invalidation so the
    /// watermark is only reloaded when the icon really changed.
    /// </summary>
    private Guid m_customIcon = Guid.Empty;

    private IBOEntity m_entity;

    /// <summary>
    /// Holds either an EntityType or a TaskCustomItem; it is the key for the remembered default tab
    /// and selects how GetEntityPages finds pages.
    /// </summary>
    private Enum m_expandedType = EntityType.Unknown;

    /// <summary>
    /// Identifier of the tab ShowSelectedTab should try to select first; read from the service per
    /// m_expandedType and overridden when a sub-entity matches a tab.
    /// </summary>
    private Guid m_guidDefaultPage = Guid.Empty;

    /// <summary>
    /// Cleared while OnTabControlSelectionChanged runs so that the selection changes it makes
    /// itself are not handled again.
    /// </summary>
    private bool m_handleSelection = true;

    /// <summary>
    /// Set while pages are being rebuilt, so selection changes during the rebuild do not push a tab
    /// to the page.
    /// </summary>
    private bool m_isLoadingPages;

    private IConfigurationPage m_page;

    /// <summary>
    /// The single container page whose events are currently hooked; it is unhooked before another
    /// one is hooked.
    /// </summary>
    private IMultipleEntitiesContainerPagePresenter m_subscribedMultipleEntitiesContainerPagePresenter;

    public bool CompactTabMode
    {
        get
        {
            return (bool)GetValue(CompactTabModeProperty);
        }
        set
        {
            SetValue(CompactTabModeProperty, value);
        }
    }

    public ReadOnlyObservableCollection<IConfigurationTabPage> ConfigPages { get; }

    public Guid Entity
    {
        get
        {
            return (Guid)GetValue(EntityProperty);
        }
        set
        {
            SetValue(EntityPropertyKey, value);
        }
    }

    public bool HasLoadConfigurationSuccessfully
    {
        get
        {
            return (bool)GetValue(HasLoadConfigurationSuccessfullyProperty);
        }
        set
        {
            SetValue(HasLoadConfigurationSuccessfullyProperty, value);
        }
    }

    public bool HasSufficientPrivileges
    {
        get
        {
            return (bool)GetValue(IsContentRestrictedProperty);
        }
        set
        {
            SetValue(IsContentRestrictedProperty, value);
        }
    }

    public IDatastoreProxy Proxy { get; private set; }

    public Epsilon.Common.Interfaces.Workspace.IWorkspace Workspace { get; private set; }

    public RightPane()
    {
        // The wrapper is built before InitializeComponent, so XAML bindings to ConfigPages find a
        // collection.
        ConfigPages = new ReadOnlyObservableCollection<IConfigurationTabPage>(m_configPages);
        InitializeComponent();
        FlowDirection = TLanguage.CultureFlowDirection;
        // In compact mode the entity watermark image is not shown at all.
        if (FeatureAvailabilityManager.IsSecurityCenterCompact)
        {
            m_watermark.Visibility = Visibility.Collapsed;
        }
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    protected void Dispose(bool disposing)
    {
        // The resource cleanup below runs only once, and only when called from Dispose().
        if (!m_disposed)
        {
            if (disposing)
            {
                // Removes the diagnostic entry that LoadConfig records under the
                // "PlatformRightPane_" key prefix.
                GlogFile.ClearExtraInformationByKeyPrefix("PlatformRightPane_");
                // Hands back the pages taken with AddRef in LoadConfig before the collection is
                // emptied.
                m_configurationService?.Release(m_configPages);
                m_configPages.Clear();
                m_tabControl.Dispose();
                m_statusBar.Dispose();
                if (m_wfhost != null)
                {
                    m_wfhost.Dispose();
                    m_wfhost.Child = null;
                }
                DisposePlugins();
                DisposeEntityTypePluginPages();
            }
        }
        // The event unsubscriptions and the disposed flag run on every call, including repeat
        // calls.
        UnsubscribePage();
        UnsubscribeProxy();
        UnsubscribeConfigToolService();
        UnsubscribeMultipleEntitiesContainerPagePresenter();
        m_page = null;
        m_disposed = true;
    }

    private static void OnPropertyCompactTabModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is RightPane rightPane)
        {
            rightPane.OnCompactTabModeChanged();
        }
    }

    private void OnCompactTabModeChanged()
    {
        m_tabControl.InvalidateMeasure();
    }

    private void OnPageCurrentTabPageChanged(object sender, CurrentTabPageChangedEventArgs e)
    {
        // The page raises old and new tabs as a general type; anything that is not an
        // IConfigurationTabPage arrives as null and is skipped by ApplyPage.
        ApplyPage(e.OldPage as IConfigurationTabPage, e.NewPage as IConfigurationTabPage);
    }

    private void OnPageDisplayedEntityChanged(object sender, EventArgs e)
    {
        if (m_page == null)
        {
            return;
        }

        Guid displayedEntity = m_page.DisplayedEntity;
        // An empty displayed entity means the page has no entity of its own; for a task item the
        // system configuration is reloaded under that task item.
        if (displayedEntity.CompareTo(Guid.Empty) == 0)
        {
            if (m_expandedType is TaskCustomItem && LoadConfig(Guids.SystemConfiguration, m_expandedType))
            {
                HasLoadConfigurationSuccessfully = true;
            }
            else if (LoadConfig(displayedEntity))
            {
                HasLoadConfigurationSuccessfully = false;
            }
            else
            {
                // The load was refused, so the page is set back to the entity this pane still
                // shows.
                m_page.DisplayEntity(Entity);
            }
        }
        else if (displayedEntity != Entity || !IsVisible)
        {
            if (LoadConfig(displayedEntity))
            {
                HasLoadConfigurationSuccessfully = true;
            }
            else
            {
                m_page.DisplayEntity(Entity);
            }
        }
    }

    private void OnPageLoadConfiguration(object sender, LoadConfigurationEventArgs e)
    {
        LoadConfig(e.Entity);
    }

    private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
    {
        // Only updates for the displayed entity count, and the first qualifying one is enough to
        // refresh the watermark once.
        bool updateWatermark = false;
        foreach (EventUpdateData update in e.Updates)
        {
            if (update.EntityGuid == Entity)
            {
                if (update.ValidFlag.HasFlag(ValidFlags.Name))
                {
                    updateWatermark = true;
                    break;
                }
                // Icon updates only matter when the entity's icon differs from the one cached by
                // UpdateWatermark.
                if (update.ValidFlag.HasFlag(ValidFlags.CustomIcon) && m_entity != null && m_entity.CustomIcon != m_customIcon)
                {
                    updateWatermark = true;
                    break;
                }
                if (update.EntityType == EntityType.AreaView && update.ValidFlag.HasFlag(ValidFlags.MapImage))
                {
                    updateWatermark = true;
                    break;
                }
                // Maintenance changes only matter for entities that support maintenance.
                if (m_entity != null && m_entity.Maintenance.IsSupported && update.ValidFlag.HasFlag(ValidFlags.Maintenance))
                {
                    updateWatermark = true;
                    break;
                }
            }
        }
        if (updateWatermark)
        {
            UpdateWatermark();
        }
    }

    private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
    {
        // Clears the page's tab before the entity and pages are emptied, so the page no longer
        // refers to a discarded tab.
        if (m_page != null)
        {
            m_page.CurrentTabPage = null;
        }
        Entity = Guid.Empty;
        m_configPages.Clear();
    }

    private void OnTabConfigurationChanged(object sender, EventArgs e)
    {
        // Passing the negated dirty flag means the change is applied only when the page is not
        // already dirty; it then becomes dirty.
        ProcessTabConfigurationChange(isConfigDirty: !m_page.IsConfigurationDirty, isDirty: true);
    }

    private void OnTabConfigurationUnChanged(object sender, EventArgs e)
    {
        // Applied only when the page is currently dirty; it then becomes clean.
        ProcessTabConfigurationChange(m_page.IsConfigurationDirty, isDirty: false);
    }

    private void ProcessTabConfigurationChange(bool isConfigDirty, bool isDirty)
    {
        if (m_page != null && isConfigDirty)
        {
            m_page.IsConfigurationDirty = isDirty;
            // Commit and Rollback are asked to re-evaluate their state because their availability
            // follows the dirty flag.
            Workspace.CommandManager.InvalidateCommands(new Guid[2]
            {
                WorkspaceCommands.Commit,
                WorkspaceCommands.Rollback
            });
        }
    }

    private void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Ignores selection changes made during a page rebuild and those raised by this handler's
        // own selection changes.
        if (m_isLoadingPages || !m_handleSelection)
        {
            return;
        }
        m_handleSelection = false;
        try
        {
            // Leaving the current tab needs EndModifications to return true; otherwise the
            // previous tab is selected again and keeps focus.
            if (m_page != null && m_page.EndModifications() != true)
            {
                SegmentToolbar segmentToolbar = (SegmentToolbar)sender;
                // Assumes exactly one removed item, the tab that was being left.
                segmentToolbar.SelectedItem = e.RemovedItems[0];
                if (segmentToolbar.Focusable)
                {
                    segmentToolbar.Focus();
                }
            }
            else if (e.AddedItems.Count == 1 && e.AddedItems[0] != m_tabControl.SelectedItem)
            {
                // Copies a selection made elsewhere onto the tab control when it differs.
                m_tabControl.SelectedItem = e.AddedItems[0];
            }
            // Runs in both branches so the page's current tab always matches the tab control
            // afterwards.
            ApplyCurrentPage();
        }
        finally
        {
            // Restored in finally so an exception cannot leave selection handling switched off.
            m_handleSelection = true;
        }
    }

    private void OnTabPreviewMouseButtonDown(object sender, MouseButtonEventArgs e)
    {
        m_tabControl.Focus();
    }

    public void Initialize(Epsilon.Common.Interfaces.Workspace.IWorkspace workspace, IConfigurationPage page)
    {
        // Only a missing workspace is rejected; page is used as given.
        if (workspace == null)
        {
            throw new ArgumentNullException();
        }
        // Workspace, Proxy and m_page must be set before subscribing, since the subscribe methods
        // skip work when these are null.
        Workspace = workspace;
        Proxy = workspace.Proxy;
        m_page = page;
        m_statusBar.Initialize(workspace);
        // The service is fetched before SubscribeConfigToolService, which only hooks it when
        // present.
        m_configurationService = Workspace.Services.Get<IConfigurationService>();
        SubscribePage();
        SubscribeProxy();
        SubscribeConfigToolService();
        // Syncs the hosted content with whatever tab the page already shows, with no previous tab
        // to deactivate.
        ApplyPage(null, m_page.CurrentTabPage as IConfigurationTabPage);
    }

    public bool LoadConfig(Guid desiredEntityId)
    {
        return LoadConfig(desiredEntityId, EntityType.Unknown);
    }

    public bool LoadConfig(Guid desiredEntityId, Enum @enum)
    {
        // Without a proxy nothing can be resolved, so the load fails without touching the page.
        if (Proxy == null)
        {
            return false;
        }
        Guid subEntityId = Guid.Empty;
        // An agent is configured through its role: the role becomes the entity to load and the
        // agent is kept as the sub-entity whose tab gets selected.
        IBOAgent agent = Proxy.EntityManager.GetEntity<IBOAgent>(desiredEntityId);
        if (agent != null)
        {
            subEntityId = agent.EntityGuid;
            desiredEntityId = agent.RoleId;
        }
        return LoadConfig(desiredEntityId, @enum, subEntityId);
    }

    public bool LoadConfig(Guid desiredEntityId, Enum @enum, Guid subEntityId)
    {
        if (m_page == null)
        {
            return false;
        }
        // Privilege and icon state are reset for every attempt; the privilege flag is lowered
        // again further down if no pages are found.
        HasSufficientPrivileges = true;
        m_customIcon = Guid.Empty;
        // Pending edits on the current page must be ended first; any result other than true
        // (refused or unknown) aborts the load and marks it unsuccessful.
        bool? endModificationsResult = m_page.EndModifications();
        if (endModificationsResult != true)
        {
            HasLoadConfigurationSuccessfully = false;
            return false;
        }
        // Task items are configured on the system configuration entity.
        if (@enum is TaskCustomItem)
        {
            m_entity = GetViewableEntity(Guids.SystemConfiguration);
            // Assigned after GetViewableEntity because that call overwrites m_expandedType with
            // the entity's type.
            m_expandedType = @enum;
        }
        else
        {
            m_entity = GetViewableEntity(desiredEntityId);
        }
        Guid entityGuid = Guid.Empty;
        if (m_entity != null)
        {
            entityGuid = m_entity.EntityGuid;
        }
        // Entity becomes empty when the entity could not be resolved or was hidden by
        // GetViewableEntity.
        Entity = entityGuid;
        var extensionOption = Workspace.Options["Diagnostic"];
        if (extensionOption != null)
        {
            // Stores the last displayed entity in the workspace's "Diagnostic" options when that
            // group exists.
            extensionOption["LastEntityDisplayed"] = Entity;
        }
        if (m_entity != null)
        {
            // Kept as extra information in the log file under a key Dispose clears by prefix.
            GlogFile.AddExtraInformation("PlatformRightPane_LastSelectedEntity", "Last selected entity", m_entity.DebugDisplay.ToString(), "UI");
        }
        Cursor cursor = Cursor;
        try
        {
            // The busy cursor is restored in finally, whatever path the load takes.
            Mouse.OverrideCursor = Cursors.AppStarting;
            m_configurationService.Release(m_configPages);
            m_configPages.Clear();
            // Pages are fetched before the load flag is set; GetEntityPages sets and clears the
            // same flag itself.
            IEnumerable<IConfigurationTabPage> entityPages = GetEntityPages(m_entity);
            m_isLoadingPages = true;
            if (m_configPages.Count > 0)
            {
                foreach (IConfigurationTabPage configPage in m_configPages.ToList())
                {
                    configPage.Entity = null;
                }
                m_page.CurrentTabPage = null;
            }
            if (entityPages != null)
            {
                if (entityPages.Any())
                {
                    foreach (IConfigurationTabPage item in entityPages)
                    {
                        try
                        {
                            // Each page receives the entity before any is added to m_configPages;
                            // a failure on one page is traced and the loop continues with the
                            // next.
                            item.Entity = m_entity;
                            if (item is IMultipleEntitiesContainerPagePresenter multipleEntitiesContainerPagePresenter)
                            {
                                // Only one container page stays hooked at a time, so the previous
                                // one is unhooked first.
                                UnsubscribeMultipleEntitiesContainerPagePresenter();
                                m_subscribedMultipleEntitiesContainerPagePresenter = multipleEntitiesContainerPagePresenter;
                                multipleEntitiesContainerPagePresenter.InternalEntityChanged += OnSubPageEntityChanged;
                                multipleEntitiesContainerPagePresenter.ContextMenuRequested += OnModuleRightButtonDown;
                            }
                            // Entity was set to entityGuid above; if it differs now, assigning the
                            // page started another load or a logoff, so this call returns at once
                            // and leaves that newer state in place.
                            if (Entity != entityGuid)
                            {
                                HasLoadConfigurationSuccessfully = true;
                                return true;
                            }
                        }
                        catch (Exception ex)
                        {
                            Workspace?.Services.Get<IDiagnosticService>()?.Trace($"Error occurred while initializing page {item}", ex);
                        }
                    }
                    foreach (IConfigurationTabPage page in entityPages)
                    {
                        m_configPages.Add(page);
                    }
                    // With a sub-entity (for example an agent), the first sub-tab that supports it
                    // becomes the default tab and receives the sub-entity.
                    if (subEntityId != Guid.Empty)
                    {
                        foreach (IConfigurationTabPage tabPage in m_configPages)
                        {
                            if (tabPage is ISubConfigurationTabPage subPage && subPage.IsSubEntitySupported(subEntityId))
                            {
                                m_guidDefaultPage = subPage.Identifier;
                                subPage.SubEntity = Proxy.EntityManager.GetEntity<IBOEntity>(subEntityId);
                                break;
                            }
                        }
                    }
                    // Pairs with the Release at the next reload and on Dispose.
                    m_configurationService.AddRef(m_configPages);
                }
                // A directory with no pages is a normal case; any other resolved entity with no
                // pages is treated as lacking privileges.
                bool isDirectoryWithoutPages = m_entity != null && m_entity.Type == EntityType.Directory && !entityPages.Any();
                if (m_configPages.Count == 0 && Entity != Guid.Empty && !isDirectoryWithoutPages)
                {
                    HasSufficientPrivileges = false;
                }
            }
        }
        finally
        {
            m_isLoadingPages = false;
            Mouse.OverrideCursor = cursor;
        }
        m_statusBar.LoadEntity(m_entity);
        // The tab strip is hidden for the system configuration when it shows at most one page.
        m_tabSet.Visibility = ((m_entity is IBOSystemConfiguration && m_configPages.Count <= 1) ? Visibility.Collapsed : Visibility.Visible);
        UpdateWatermark();
        // Selection is chosen after the pages are in place and the load flag is cleared, so
        // ApplyCurrentPage is not blocked.
        ShowSelectedTab();
        HasLoadConfigurationSuccessfully = true;
        return true;
    }

    protected virtual void SubscribePage()
    {
        if (m_page != null)
        {
            m_page.CurrentTabPageChanged += OnPageCurrentTabPageChanged;
            m_page.LoadConfiguration += OnPageLoadConfiguration;
            m_page.DisplayedEntityChanged += OnPageDisplayedEntityChanged;
        }
    }

    protected virtual void SubscribeProxy()
    {
        if (Proxy != null)
        {
            Proxy.LoggedOff += OnProxyLoggedOff;
            Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
        }
    }

    protected virtual void UnsubscribePage()
    {
        if (m_page != null)
        {
            m_page.CurrentTabPageChanged -= OnPageCurrentTabPageChanged;
            m_page.LoadConfiguration -= OnPageLoadConfiguration;
            m_page.DisplayedEntityChanged -= OnPageDisplayedEntityChanged;
        }
    }

    protected virtual void UnsubscribeProxy()
    {
        if (Proxy != null)
        {
            Proxy.LoggedOff -= OnProxyLoggedOff;
            Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
        }
    }

    private void ApplyCurrentPage()
    {
        // Skipped during a rebuild; ShowSelectedTab applies the selection once loading ends.
        if (m_isLoadingPages)
        {
            return;
        }
        if (m_page != null)
        {
            m_page.CurrentTabPage = m_tabControl.SelectedItem;
        }
    }

    private void ApplyPage(IConfigurationTabPage oldPage, IConfigurationTabPage newPage)
    {
        if (m_page == null)
        {
            return;
        }
        ConfigurationSubPagePresenter configurationSubPagePresenter = newPage as ConfigurationSubPagePresenter;
        bool isSubPage = configurationSubPagePresenter != null;
        // The Windows Forms check reads the page's current tab rather than newPage.
        bool isFormsControl = m_page.CurrentTabPage is System.Windows.Forms.Control;
        if (isSubPage)
        {
            // Sub-page presenters show their specific page in the WPF host; a moved page counts as
            // a successful load.
            m_host.Content = configurationSubPagePresenter.SpecificPage;
            if (configurationSubPagePresenter.SpecificPage is MovedPage)
            {
                HasLoadConfigurationSuccessfully = true;
            }
        }
        else if (isFormsControl)
        {
            if (m_page.CurrentTabPage is System.Windows.Forms.Control control)
            {
                // Windows Forms pages are docked to fill the interop host on a fixed opaque gray
                // background.
                control.Dock = System.Windows.Forms.DockStyle.Fill;
                control.BackColor = System.Drawing.Color.FromArgb(255, 51, 51, 51);
                m_wfhost.Child = control;
                m_wfhost.InvalidateArrange();
            }
        }
        else
        {
            // Any other tab clears both hosts so no stale content stays visible.
            m_host.Content = null;
            m_wfhost.Child = null;
        }
        if (oldPage != null)
        {
            oldPage.IsActive = false;
        }
        if (newPage != null)
        {
            newPage.IsActive = true;
            // The selected tab is remembered per expanded type; GetEntityPages reads it back as
            // the default for the next load of that type.
            m_configurationService.SetDefaultPage(m_expandedType, newPage.Identifier);
        }
    }

    private void DisposeEntityTypePluginPages()
    {
        foreach (List<ICustomConfigPage> pluginPages in m_dicEntityTypePluginPages.Values)
        {
            foreach (ICustomConfigPage page in pluginPages)
            {
                page.Dispose();
            }
        }
        m_dicEntityTypePluginPages.Clear();
    }

    private void DisposePlugins()
    {
        foreach (IConfigurationTabPage pluginPage in m_pluginPages)
        {
            if (m_configurationService != null)
            {
                m_configurationService.UnsubscribePage(pluginPage);
            }
            pluginPage.Dispose();
        }
        m_pluginPages.Clear();
    }

    private IList<IConfigurationTabPage> GetEntityPages(IBOEntity entity)
    {
        List<IConfigurationTabPage> result = new List<IConfigurationTabPage>();
        // A null entity yields an empty list.
        if (entity != null)
        {
            m_guidDefaultPage = m_configurationService.GetDefaultPage(m_expandedType);
            try
            {
                // Without Open access no pages are gathered and the result stays empty.
                if (Workspace.Privileges.HasPrivilege(entity.EntityGuid, EntityAccessLevel.Open))
                {
                    try
                    {
                        m_isLoadingPages = true;
                        IList<IConfigurationTabPage> pages;
                        if (m_expandedType is TaskCustomItem taskCustomItem)
                        {
                            // A task item whose page has moved is shown through the single page
                            // the page object retrieves; if m_page is not a ConfigurationPage that
                            // entry is null and is filtered out below.
                            if (m_page.HasMoved(taskCustomItem, out var movedPageAttribute))
                            {
                                IConfigurationTabPage movedPage = (m_page as ConfigurationPage)?.RetrieveMovedPage(taskCustomItem, movedPageAttribute);
                                pages = new List<IConfigurationTabPage> { movedPage };
                            }
                            else
                            {
                                pages = m_configurationService.GetPages(taskCustomItem);
                            }
                        }
                        else
                        {
                            pages = m_configurationService.GetPages(entity.EntityGuid);
                        }
                        if (pages != null)
                        {
                            foreach (IConfigurationTabPage page in pages)
                            {
                                result.Add(page);
                            }
                        }
                        // Plug-in pages are added after the service pages, before the sort below.
                        InsertPluginPages(entity, ref result);
                    }
                    catch (Exception ex) when (FilterPageLoadException(ex))
                    {
                    }
                    finally
                    {
                        m_isLoadingPages = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the inner block, such as the privilege check, are shown to the
                // user and yield no pages.
                EmoMessageBox.ShowException(ex);
            }
        }
        // Null entries are dropped and pages are ordered by Priority; OrderBy is stable, so pages
        // with equal priority keep their insertion order.
        return (from c in result
                where c != null
                orderby c.Priority
                select c).ToList();
    }

    /// <summary>
    /// Maps a selected entity to the entity whose configuration is actually shown, and records its
    /// type in m_expandedType (Unknown when nothing results).
    /// </summary>
    private IBOEntity GetViewableEntity(Guid guidEntity)
    {
        m_expandedType = EntityType.Unknown;
        IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(guidEntity, toLoad: true);
        if (entity != null)
        {
            if (entity.Type == EntityType.Door)
            {
                // A dual-mode door is configured through its parent access point group.
                if (entity is IBOAccessPoint accessPoint && accessPoint.AccessPointType == AccessPointType.DualMode)
                {
                    Guid parentAPG = accessPoint.GetParentAPG();
                    entity = Proxy.EntityManager.GetEntity<IBOEntity>(parentAPG);
                }
            }
            if (entity?.Type == EntityType.Unit)
            {
                // A unit device is configured through its physical parent.
                if (entity is IBODevice device)
                {
                    Guid physicalParent = device.PhysicalParent;
                    entity = Proxy.EntityManager.GetEntity<IBOEntity>(physicalParent);
                }
            }
            else if (entity?.Type == EntityType.Area && entity is IBOArea { IsFederatedDirectory: true } area)
            {
                // A federated directory area shows its owner's master role, except in a
                // multi-level federation, where nothing is shown.
                entity = Proxy.EntityManager.GetEntity<IBOEntity>(((IBOEntity)area).Owners.MasterRole);
                if (entity != null && FederationHierarchyHelper.IsMultiLevelFederation(area, Proxy))
                {
                    entity = null;
                }
            }
        }
        if (entity != null)
        {
            m_expandedType = entity.Type;
        }
        return entity;
    }

    private void InsertPluginPages(IBOEntity boEntity, ref List<IConfigurationTabPage> pages)
    {
        // Plug-in pages from the previous entity are released before new ones are made.
        DisposePlugins();
        // Plug-in pages go right after the first page. Example: with 3 pages and 2 plug-ins they
        // land at indices 1 and 2 and the old second page moves to 3; with 0 pages they start at
        // 0.
        int insertIndex = Math.Min(1, pages.Count);
        if (Workspace.Services.Get<IConfigurationService>() is { } configurationService)
        {
            IList<IEntityConfigurationPage> additionalPages = configurationService.AddAdditionnalConfigurationPages(boEntity, Workspace);
            if (additionalPages != null && additionalPages.Count > 0)
            {
                foreach (IEntityConfigurationPage item in additionalPages)
                {
                    PluginContainerPagePresenter pluginContainerPagePresenter = new PluginContainerPagePresenter();
                    pluginContainerPagePresenter.Initialize(Workspace);
                    m_pluginPages.Add(pluginContainerPagePresenter);
                    // Registered with the service so DisposePlugins can unsubscribe it later.
                    m_configurationService.SubscribePage(pluginContainerPagePresenter);
                    pluginContainerPagePresenter.SetContent(item);
                    // The index is increased after each insert so plug-ins keep their own order.
                    pages.Insert(insertIndex++, pluginContainerPagePresenter);
                }
            }
        }
    }

    private void ShowSelectedTab()
    {
        IConfigurationTabPage selectedPage = null;
        // The remembered default tab wins only if it is visible; a hidden match stops the search
        // without choosing it.
        foreach (IConfigurationTabPage page in m_tabControl.Items)
        {
            if (m_guidDefaultPage.Equals(page.Identifier))
            {
                if (page.IsTabVisible)
                {
                    selectedPage = page;
                }
                break;
            }
        }
        // Otherwise the first visible tab that was active is kept; all tabs are then marked
        // inactive so that only the selected one is activated again.
        foreach (IConfigurationTabPage page in m_tabControl.Items)
        {
            if (page.IsTabVisible && selectedPage == null && page.IsActive)
            {
                selectedPage = page;
            }
            page.IsActive = false;
        }
        if (selectedPage != null)
        {
            // The chosen page is reactivated even if it was already the selected one.
            selectedPage.ForceReactivation();
            // Setting SelectedItem to the item already selected changes nothing, so the page is
            // applied directly instead.
            if (m_tabControl.SelectedItem == selectedPage)
            {
                ApplyCurrentPage();
            }
            else
            {
                m_tabControl.SelectedItem = selectedPage;
            }
            return;
        }
        if (m_tabControl.SelectedItem != null)
        {
            if (m_tabControl.SelectedItem is IConfigurationTabPage currentPage)
            {
                currentPage.ForceReactivation();
                ApplyCurrentPage();
            }
            return;
        }
        // As a last resort the first page is selected when any pages exist; with no pages the
        // page's current tab is cleared.
        if ((m_expandedType is TaskCustomItem && m_configPages.Count == 1) || (m_page != null && m_configPages.Count > 0))
        {
            m_tabControl.SelectedItem = m_configPages[0];
        }
        else if (m_page != null)
        {
            m_page.CurrentTabPage = null;
        }
    }

    private void SubscribeConfigToolService()
    {
        if (m_configurationService != null)
        {
            m_configurationService.ConfigurationChanged += OnTabConfigurationChanged;
            m_configurationService.ConfigurationUnchanged += OnTabConfigurationUnChanged;
        }
    }

    private void UnsubscribeConfigToolService()
    {
        if (m_configurationService != null)
        {
            m_configurationService.ConfigurationChanged -= OnTabConfigurationChanged;
            m_configurationService.ConfigurationUnchanged -= OnTabConfigurationUnChanged;
        }
    }

    private void UnsubscribeMultipleEntitiesContainerPagePresenter()
    {
        if (m_subscribedMultipleEntitiesContainerPagePresenter != null)
        {
            m_subscribedMultipleEntitiesContainerPagePresenter.InternalEntityChanged -= OnSubPageEntityChanged;
            m_subscribedMultipleEntitiesContainerPagePresenter.ContextMenuRequested -= OnModuleRightButtonDown;
        }
    }

    private void UpdateWatermark()
    {
        if (m_entity != null)
        {
            // Caches the icon so OnProxyEntityInvalidated can tell a real icon change apart.
            m_customIcon = m_entity.CustomIcon;
        }
        m_watermark.Source = EntityImage.GetLargeImage(Proxy, Entity, true);
    }

    private void OnSubPageEntityChanged(object sender, EventArgs e)
    {
        // Status bar, watermark and the page's selection follow the entity chosen inside the
        // container page; an empty guid leaves the selection empty.
        if (sender is ConfigurationSubPagePresenter configurationSubPagePresenter)
        {
            List<Guid> selectedEntities = new List<Guid>();
            m_statusBar.LoadEntity(configurationSubPagePresenter.Entity);
            if (configurationSubPagePresenter.EntityGuid != Guid.Empty)
            {
                selectedEntities.Add(configurationSubPagePresenter.EntityGuid);
            }
            m_watermark.Source = EntityImage.GetLargeImage(Proxy, configurationSubPagePresenter.EntityGuid, true);
            m_page.SelectedEntities = selectedEntities;
        }
    }

    private void OnModuleRightButtonDown(object sender, EventArgs e)
    {
        if (!(sender is ConfigurationSubPagePresenter configurationSubPagePresenter))
        {
            return;
        }
        // Builds a context menu from the Maintenance group of contextual actions for the
        // container's current entity.
        ContextMenu contextMenu = new ContextMenu();
        contextMenu.FlowDirection = TLanguage.CultureFlowDirection;
        List<Guid> entityGuids = new List<Guid>();
        if (configurationSubPagePresenter.EntityGuid != Guid.Empty)
        {
            entityGuids.Add(configurationSubPagePresenter.EntityGuid);
        }
        Platform.Windows.Controls.ContextualActions.ConfigurationContextualActionContext actionContext = new Platform.Windows.Controls.ContextualActions.ConfigurationContextualActionContext(configurationSubPagePresenter.SpecificPage, m_page, entityGuids);
        IContextualActionsService contextualActionsService = Workspace.Services.Get<IContextualActionsService>();
        IList<Platform.Interfaces.ContextualActions.IContextualActionBase> actionItems = contextualActionsService?.GetActionItems(Platform.Interfaces.ContextualActions.ContextualActionGroups.Maintenance, actionContext);
        IList<MenuItem> menuItems = contextualActionsService?.BuildMenuItems(actionItems, actionContext);
        if (menuItems != null)
        {
            foreach (MenuItem item in menuItems)
            {
                contextMenu.Items.Add(item);
            }
        }
        // The menu is opened only when at least one action was produced.
        if (contextMenu.Items.Count > 0)
        {
            contextMenu.IsOpen = true;
        }
    }

    /// <summary>
    /// Runs as an exception filter, so logging and the optional dump happen before the stack
    /// unwinds.
    /// </summary>
    private static bool FilterPageLoadException(Exception ex)
    {
        try
        {
            GlobalLogManager.GetClassLogger(typeof(RightPane)).Fail(ex.ToString());
            if (RightPaneConfigSection.Default.DumpOnRightPaneLoadFailure)
            {
                MemoryDumpManager.CreateCrashDump(ex);
            }
        }
        catch
        {
        }
        // Always true: every page load failure is caught by the handler this filter guards.
        return true;
    }
}
