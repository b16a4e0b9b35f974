/*
 * Shows the configuration pages of one entity as stacked sections in a scroll viewer, with a side
 * segment list that selects a section and also follows the section in view. Initialize must run
 * first: it stores the workspace and its proxy, registers the Commit and Rollback handlers,
 * fetches the configuration service and subscribes to load, proxy and service events. LoadConfig
 * then resolves the entity to display and gathers its service and plugin pages. It gives each page
 * the entity, fills the page collection and chooses the tab to show. Changes the service reports
 * are recorded in a list that the Apply and Undo buttons commit or roll back before raising
 * Closed.
 */
using Lantedor;
using Lantedor.Data;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Net;
using Lantedor.Platform.Common.Core;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Windows.Controls.ScrollViewers;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Sentinel.DSProxy.Helpers;
using Lantedor.Sentinel.Resources;
using Lantedor.Sentinel.Windows.Data;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Commands;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Reporting;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Commands;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Synergis.Windows.Data.Services;
using Lantedor.Windows.Controls;
using Lantedor.Windows.Forms;
using Lantedor.Workspace;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
using Lantedor.Workspace.Commands;
using Lantedor.Platform.Interfaces.UI.Pages;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using Lantedor.Platform.Windows.Controls.DisplayHelper;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
  public partial class SimpleEntityConfigurationPageView : UserControl
  {
    /// <summary>
    /// Backing store for ConfigPages. The service is told to AddRef these pages once they are
    /// filled, and to Release them before they are cleared on each reload and in Dispose.
    /// </summary>
    private readonly ObservableCollection<IConfigurationTabPage> m_configPages = new ObservableCollection<IConfigurationTabPage>();
    /// <summary>
    /// Custom pages grouped by entity type. In this code the dictionary is only disposed and
    /// emptied, in Dispose.
    /// </summary>
    private readonly Dictionary<EntityType, List<ICustomConfigPage>> m_dicEntityTypePluginPages = new Dictionary<EntityType, List<ICustomConfigPage>>();
    /// <summary>
    /// Containers built by InsertPluginPages, one for each additional page the service supplies.
    /// Each is subscribed to the service, then unsubscribed and disposed by DisposePlugins before
    /// the next load or on Dispose.
    /// </summary>
    private readonly List<IConfigurationTabPage> m_pluginPages = new List<IConfigurationTabPage>();
    private IConfigurationService m_configurationService;
    private bool m_disposed;
    /// <summary>
    /// Selects the default page and the source of pages. It holds the resolved entity's type, or a
    /// TaskCustomItem passed to LoadConfig, in which case GetEntityPages asks the service by task
    /// item instead of by entity guid. GetViewableEntity resets it to Default.
    /// </summary>
    private Enum m_expandedType = EntityType.Default;
    /// <summary>
    /// Identifier of the page ShowSelectedTab prefers. It comes from the service's default page for
    /// m_expandedType, unless a page that supports the requested sub-entity replaces it.
    /// </summary>
    private Guid m_guidDefaultPage = Guid.Empty;
    /// <summary>
    /// Stops OnTabControlSelectionChanged from re-entering while it applies a selection.
    /// </summary>
    private bool m_handleSelection = true;
    /// <summary>
    /// The entity actually shown, which can differ from the id passed to LoadConfig; see
    /// GetViewableEntity.
    /// </summary>
    private IBOEntity m_entity;
    /// <summary>
    /// True while pages are being gathered or given their entity. Selection changes are ignored
    /// then, so CurrentTabPage is never set to a page that is still loading.
    /// </summary>
    private bool m_isLoadingPages;
    /// <summary>
    /// Raised while a programmatic scroll or segment change is running, so OnScrollChanged and
    /// OnTabsListBoxSelectionChanged do not trigger each other. It is cleared synchronously or when
    /// the scroll animation completes.
    /// </summary>
    private bool m_isScrolling;
    /// <summary>
    /// Pages to commit or roll back. OnTabConfigurationChanged adds to it without duplicates, and
    /// it is emptied after every commit or rollback.
    /// </summary>
    private List<IConfigurationTabPage> m_modifiedTabPages = new List<IConfigurationTabPage>();
    /// <summary>
    /// Holds the Commit and Rollback handlers. ExecuteCommand runs commands through this collection
    /// and Dispose clears it.
    /// </summary>
    private readonly CommandHandlerCollection m_commandHandlerCollection = new CommandHandlerCollection();
    public static readonly DependencyProperty CompactTabModeProperty = DependencyProperty.Register("CompactTabMode", typeof (bool), typeof (SimpleEntityConfigurationPageView), new PropertyMetadata(false, new PropertyChangedCallback(OnPropertyCompactTabModeChanged)));
    public static readonly DependencyProperty CurrentTabPageProperty = DependencyProperty.Register("CurrentTabPage", typeof (object), typeof (SimpleEntityConfigurationPageView), new PropertyMetadata(null, new PropertyChangedCallback(OnCurrentTabPageChanged)));
    public static readonly DependencyProperty EntityDescriptionProperty = DependencyProperty.Register("EntityDescription", typeof (string), typeof (SimpleEntityConfigurationPageView), new PropertyMetadata(string.Empty));
    public static readonly DependencyProperty EntityNameProperty = DependencyProperty.Register("EntityName", typeof (string), typeof (SimpleEntityConfigurationPageView), new PropertyMetadata(string.Empty));
    public static readonly DependencyProperty HasLoadConfigurationSuccessfullyProperty = DependencyProperty.Register("HasLoadConfigurationSuccessfully", typeof (bool), typeof (SimpleEntityConfigurationPageView), new UIPropertyMetadata(true));
    /// <summary>
    /// Registered under the name HasSufficientPrivileges, which is also the CLR wrapper's name.
    /// LoadConfig sets it to false when a resolved entity ends up with no pages.
    /// </summary>
    public static readonly DependencyProperty IsContentRestrictedProperty = DependencyProperty.Register("HasSufficientPrivileges", typeof (bool), typeof (SimpleEntityConfigurationPageView), new PropertyMetadata(true));
    /// <summary>
    /// Only this class can set Entity, through this key. EntityProperty is the public identifier
    /// that bindings use.
    /// </summary>
    private static readonly DependencyPropertyKey EntityPropertyKey = DependencyProperty.RegisterReadOnly("Entity", typeof (Guid), typeof (SimpleEntityConfigurationPageView), new PropertyMetadata());
    public static readonly DependencyProperty EntityProperty = SimpleEntityConfigurationPageView.EntityPropertyKey.DependencyProperty;

    public SimpleEntityConfigurationPageView()
    {
      // The read-only wrapper exposes m_configPages to bindings, and changes to the backing
      // collection show through it.
      this.ConfigPages = new ReadOnlyObservableCollection<IConfigurationTabPage>(this.m_configPages);
      this.InitializeComponent();
      this.FlowDirection = TLanguage.CultureFlowDirection;
      if (FeatureAvailabilityManager.IsSecurityCenterCompact)
        this.m_watermark.Visibility = Visibility.Collapsed;
    }

    public bool CompactTabMode
    {
      get => (bool) this.GetValue(SimpleEntityConfigurationPageView.CompactTabModeProperty);
      set => this.SetValue(SimpleEntityConfigurationPageView.CompactTabModeProperty, value);
    }

    public object CurrentTabPage
    {
      get => this.GetValue(SimpleEntityConfigurationPageView.CurrentTabPageProperty);
      set => this.SetValue(SimpleEntityConfigurationPageView.CurrentTabPageProperty, value);
    }

    public ReadOnlyObservableCollection<IConfigurationTabPage> ConfigPages { get; }

    /// <summary>
    /// Guid of the resolved entity, which is not always the requested one, or Guid.Empty. It can
    /// only be written inside the class, through the private key.
    /// </summary>
    public Guid Entity
    {
      get => (Guid) this.GetValue(SimpleEntityConfigurationPageView.EntityProperty);
      set => this.SetValue(SimpleEntityConfigurationPageView.EntityPropertyKey, value);
    }

    public string EntityDescription
    {
      get => (string) this.GetValue(SimpleEntityConfigurationPageView.EntityDescriptionProperty);
      set => this.SetValue(SimpleEntityConfigurationPageView.EntityDescriptionProperty, value);
    }

    public string EntityName
    {
      get => (string) this.GetValue(SimpleEntityConfigurationPageView.EntityNameProperty);
      set => this.SetValue(SimpleEntityConfigurationPageView.EntityNameProperty, value);
    }

    public bool HasLoadConfigurationSuccessfully
    {
      get => (bool) this.GetValue(SimpleEntityConfigurationPageView.HasLoadConfigurationSuccessfullyProperty);
      set => this.SetValue(SimpleEntityConfigurationPageView.HasLoadConfigurationSuccessfullyProperty, value);
    }

    public bool HasSufficientPrivileges
    {
      get => (bool) this.GetValue(SimpleEntityConfigurationPageView.IsContentRestrictedProperty);
      set => this.SetValue(SimpleEntityConfigurationPageView.IsContentRestrictedProperty, value);
    }

    /// <summary>
    /// Set from the workspace in Initialize. It is null before that call, and then LoadConfig
    /// returns false.
    /// </summary>
    public IDatastoreProxy Proxy { get; private set; }

    public IWorkspace Workspace { get; private set; }

    public event EventHandler Closed;

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Pages, plugins and handlers are released only on the first call with disposing true. The
    /// unsubscribe steps run on every call, and removing a handler that is not attached does
    /// nothing.
    /// </summary>
    protected void Dispose(bool disposing)
    {
      if (!this.m_disposed && disposing)
      {
        // The service is still null if Dispose runs before Initialize.
        if (this.m_configurationService != null)
          this.m_configurationService.Release((IList<IConfigurationTabPage>) this.m_configPages);
        this.m_configPages.Clear();
        this.m_statusBar.Dispose();
        this.DisposePlugins();
        this.DisposeEntityTypePluginPages();
        this.m_commandHandlerCollection.Clear();
      }
      this.UnsubscribeLoaded();
      this.UnsubscribeScrollViewer();
      this.UnsubscribeProxy();
      this.UnsubscribeConfigToolService();
      this.m_disposed = true;
    }

    /// <summary>
    /// Undo rolls back every recorded page and then raises Closed. Apply below does the same
    /// through Commit.
    /// </summary>
    private void OnBtnUndoClick(object sender, RoutedEventArgs e)
    {
      this.ExecuteCommand(WorkspaceCommands.Rollback);
      this.FireClosed();
    }

    private void OnBtnApplyClick(object sender, RoutedEventArgs e)
    {
      this.ExecuteCommand(WorkspaceCommands.Commit);
      this.FireClosed();
    }

    /// <summary>
    /// The static callbacks forward to the instance, and the type check drops any other owner.
    /// </summary>
    private static void OnCurrentTabPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is SimpleEntityConfigurationPageView configurationPageView))
        return;
      configurationPageView.OnPageCurrentTabPageChanged(d, new CurrentTabPageChangedEventArgs(e.OldValue, e.NewValue));
    }

    private static void OnPropertyCompactTabModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      if (!(d is SimpleEntityConfigurationPageView configurationPageView))
        return;
      configurationPageView.OnCompactTabModeChanged();
    }

    private void OnCompactTabModeChanged()
    {
    }

    private void OnPageCurrentTabPageChanged(object sender, CurrentTabPageChangedEventArgs e)
    {
    }

    /// <summary>
    /// A page asks to show another entity, and the view reloads with the default type.
    /// </summary>
    private void OnPageLoadConfiguration(object sender, LoadConfigurationEventArgs e)
    {
      this.LoadConfig(e.Entity);
    }

    /// <summary>
    /// The watermark is refreshed when an update for the displayed entity reports a picture change,
    /// or a name change on a SecurityCenterUserOptions entity. The scan stops at the first match,
    /// and updates for other entities are ignored.
    /// </summary>
    private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
    {
      bool watermarkChanged = false;
      foreach (EventUpdateData update in e.Updates)
      {
        if (update.EntityGuid == this.Entity)
        {
          if (update.ValidFlag.HasFlag(ValidFlags.Picture))
          {
            watermarkChanged = true;
            break;
          }
          if (update.EntityType == EntityType.SecurityCenterUserOptions && update.ValidFlag.HasFlag(ValidFlags.Name))
          {
            watermarkChanged = true;
            break;
          }
        }
      }
      if (!watermarkChanged)
        return;
      this.UpdateWatermark();
    }

    /// <summary>
    /// On log-off the view is emptied: no current page, no entity and no pages.
    /// </summary>
    private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
    {
      this.CurrentTabPage = null;
      this.Entity = Guid.Empty;
      this.m_configPages.Clear();
    }

    /// <summary>
    /// Keeps the segment list in step with scrolling done by hand. While m_isScrolling is set, the
    /// scroll comes from OnTabsListBoxSelectionChanged and is ignored. Otherwise the section that
    /// spans the offset is selected, and -1 clears the selection. The flag is raised around that
    /// assignment so the resulting selection event does not scroll back.
    /// </summary>
    private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
    {
      if (this.m_isScrolling)
        return;
      this.m_scrollViewer.UpdateInternalVerticalOffset();
      int firstVisibleSection = this.GetFirstVisibleSection();
      if (this.m_segment.SelectedIndex == firstVisibleSection)
        return;
      this.m_isScrolling = true;
      this.m_segment.SelectedIndex = firstVisibleSection;
      this.m_isScrolling = false;
    }

    /// <summary>
    /// Sums the full heights of every presenter section before sectionIndex, giving the top offset
    /// of that section for comparison with VerticalOffset. Items that are not
    /// ConfigurationSubPagePresenter add nothing. Example: sections 200 and 350 high give index 2
    /// an offset of 550.
    /// </summary>
    private double GetSectionScrollOffset(int sectionIndex)
    {
      double sectionScrollOffset = 0.0;
      for (int index = 0; index < sectionIndex; ++index)
      {
        if (this.m_segment.Items[index] is ConfigurationSubPagePresenter subPagePresenter)
          sectionScrollOffset += this.GetSectionFullHeight(subPagePresenter.SpecificPage);
      }
      return sectionScrollOffset;
    }

    /// <summary>
    /// Returns the first presenter section whose half-open range from its top to its top plus its
    /// height holds the vertical offset, or -1. With heights 200 and 350, offset 200 lands in
    /// section 1, and offset 600 returns -1 if no section follows. Each step recomputes the prefix
    /// sum, so the work grows with the square of the section count.
    /// </summary>
    private int GetFirstVisibleSection()
    {
      for (int index = 0; index < this.m_segment.Items.Count; ++index)
      {
        if (this.m_segment.Items[index] is ConfigurationSubPagePresenter subPagePresenter)
        {
          double sectionScrollOffset = this.GetSectionScrollOffset(index);
          double sectionFullHeight = this.GetSectionFullHeight(subPagePresenter.SpecificPage);
          if (this.m_scrollViewer.VerticalOffset >= sectionScrollOffset && this.m_scrollViewer.VerticalOffset < sectionScrollOffset + sectionFullHeight)
            return index;
        }
      }
      return -1;
    }

    /// <summary>
    /// Climbs the visual tree from the page's parent to the first ancestor named itemBody and
    /// returns that ancestor's ActualHeight. The element itself is never tested. It returns 0 when
    /// no such ancestor exists, for example before the page is in the visual tree.
    /// </summary>
    private double GetSectionFullHeight(FrameworkElement element)
    {
      while (element != null)
      {
        element = VisualTreeHelper.GetParent((DependencyObject) element) as FrameworkElement;
        if (element != null && element.Name.Equals("itemBody"))
          return element.ActualHeight;
      }
      return 0.0;
    }

    /// <summary>
    /// The service raises this for any edited page. Commit and Rollback are re-evaluated, and the
    /// page selected in the side list and every page holding changes (all sections show at once,
    /// so the edited one need not be selected) are recorded once for the next commit or rollback.
    /// </summary>
    private void OnTabConfigurationChanged(object sender, EventArgs e)
    {
      this.Workspace.CommandManager.InvalidateCommands(new Guid[2]
      {
        WorkspaceCommands.Commit,
        WorkspaceCommands.Rollback
      }, (object) null);
      if (this.m_segment.SelectedItem is IConfigurationTabPage selectedItem && !this.m_modifiedTabPages.Contains(selectedItem))
        this.m_modifiedTabPages.Add(selectedItem);
      // The foreach casts each item to IConfigurationTabPage, so every item in the segment must
      // implement it or an InvalidCastException is thrown.
      foreach (IConfigurationTabPage configurationTabPage in (IEnumerable) this.m_segment.Items)
      {
        if (configurationTabPage.HasConfigurationChanged && !this.m_modifiedTabPages.Contains(configurationTabPage))
          this.m_modifiedTabPages.Add(configurationTabPage);
      }
    }

    /// <summary>
    /// Only refreshes command state. Pages already in m_modifiedTabPages stay recorded.
    /// </summary>
    private void OnTabConfigurationUnChanged(object sender, EventArgs e)
    {
      this.Workspace.CommandManager.InvalidateCommands(new Guid[2]
      {
        WorkspaceCommands.Commit,
        WorkspaceCommands.Rollback
      }, (object) null);
    }

    /// <summary>
    /// Ignored while pages load or while a selection is already being handled. The flag is restored
    /// in finally even if focusing or applying throws.
    /// </summary>
    private void OnTabControlSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (this.m_isLoadingPages || !this.m_handleSelection)
        return;
      this.m_handleSelection = false;
      try
      {
        SegmentToolbar segmentToolbar = (SegmentToolbar) sender;
        if (segmentToolbar.Focusable)
          segmentToolbar.Focus();
        this.ApplyCurrentPage();
      }
      finally
      {
        this.m_handleSelection = true;
      }
    }

    private void OnTabPreviewMouseButtonDown(object sender, MouseButtonEventArgs e)
    {
    }

    /// <summary>
    /// Commit and Rollback can always execute while these handlers are registered, even when no
    /// page is recorded.
    /// </summary>
    private void OnCommitCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
    {
      args.CanExecute = true;
      args.Handled = true;
    }

    /// <summary>
    /// Commits the recorded pages in the order they were recorded. Each page must implement
    /// ICommittableControl, otherwise the cast throws and the general catch shows the message as a
    /// warning. Proxy exceptions go to the helper together with the failing page. One failure does
    /// not stop the others, and the list is cleared in every case.
    /// </summary>
    private void OnCommitCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
    {
      foreach (IConfigurationTabPage modifiedTabPage in this.m_modifiedTabPages)
      {
        try
        {
          ((ICommittableControl) modifiedTabPage).CommitConfiguration();
        }
        catch (DirectoryProxyException ex)
        {
          EntityConfigurationHelper.HandleProxyException(ex, modifiedTabPage);
        }
        catch (Exception ex)
        {
          EmoMessageBox.Show(ex.Message, string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Warning);
        }
      }
      this.m_modifiedTabPages.Clear();
    }

    /// <summary>
    /// Same pattern as commit, calling RollbackConfiguration on each recorded page.
    /// </summary>
    private void OnRollbackCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
    {
      foreach (IConfigurationTabPage modifiedTabPage in this.m_modifiedTabPages)
      {
        try
        {
          ((ICommittableControl) modifiedTabPage).RollbackConfiguration();
        }
        catch (DirectoryProxyException ex)
        {
          EntityConfigurationHelper.HandleProxyException(ex, modifiedTabPage);
        }
        catch (Exception ex)
        {
          EmoMessageBox.Show(ex.Message, string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Warning);
        }
      }
      this.m_modifiedTabPages.Clear();
    }

    private void OnRollbackCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
    {
      args.CanExecute = true;
      args.Handled = true;
    }

    /// <summary>
    /// Must run before LoadConfig, which uses Workspace, Proxy and the configuration service.
    /// Calling it again registers the command handlers and event subscriptions a second time.
    /// </summary>
    public void Initialize(IWorkspace workspace)
    {
      if (workspace == null)
        throw new ArgumentNullException();
      this.Workspace = workspace;
      this.Proxy = workspace.Proxy;
      this.m_statusBar.Initialize(workspace);
      this.AddCommandHandler(WorkspaceCommands.Rollback, new Action<IWorkspaceCommand, EvaluateCommandEventArgs>(this.OnRollbackCommandEvaluated), new Action<IWorkspaceCommand, ExecuteCommandEventArgs>(this.OnRollbackCommandExecuted));
      this.AddCommandHandler(WorkspaceCommands.Commit, new Action<IWorkspaceCommand, EvaluateCommandEventArgs>(this.OnCommitCommandEvaluated), new Action<IWorkspaceCommand, ExecuteCommandEventArgs>(this.OnCommitCommandExecuted));
      // The subscription helpers and Dispose accept a null service here.
      this.m_configurationService = this.Workspace.Services.Get<IConfigurationService>();
      this.SubscribeLoaded();
      this.SubscribeProxy();
      this.SubscribeConfigToolService();
    }

    /// <summary>
    /// Uses the default type, so the page set comes from the resolved entity.
    /// </summary>
    public bool LoadConfig(Guid desiredEntityId) => this.LoadConfig(desiredEntityId, EntityType.Default);

    /// <summary>
    /// If the id names an agent, the agent's role is loaded instead and the agent becomes the
    /// sub-entity, so a page that supports it can open on it. Returns false only when Proxy is
    /// null, that is, before Initialize.
    /// </summary>
    public bool LoadConfig(Guid desiredEntityId, Enum @enum)
    {
      if (this.Proxy == null)
        return false;
      Guid subEntityId = Guid.Empty;
      IBOAgent entity1 = this.Proxy.EntityManager.GetEntity<IBOAgent>(desiredEntityId);
      if (entity1 != null)
      {
        subEntityId = entity1.EntityGuid;
        desiredEntityId = entity1.RoleId;
      }
      return this.LoadConfig(desiredEntityId, @enum, subEntityId);
    }

    public bool LoadConfig(Guid desiredEntityId, Enum @enum, Guid subEntityId)
    {
      this.HasSufficientPrivileges = true;
      if (@enum is TaskCustomItem)
      {
        // GetViewableEntity resets m_expandedType, so the task item has to be stored after the
        // call.
        this.m_entity = this.GetViewableEntity(Guids.SystemConfiguration);
        this.m_expandedType = @enum;
      }
      else
        this.m_entity = this.GetViewableEntity(desiredEntityId);
      Guid guid = Guid.Empty;
      if (this.m_entity != null)
        guid = this.m_entity.EntityGuid;
      this.Entity = guid;
      // Records the displayed entity in the Diagnostic options when that section exists.
      var diagnosticOptions = this.Workspace.Options["Diagnostic"];
      if (diagnosticOptions != null)
        diagnosticOptions["LastEntityDisplayed"] = (object) this.Entity;
      // this.Cursor is saved here and assigned back to Mouse.OverrideCursor in finally. This ends
      // the busy cursor even on the early return or on an exception.
      Cursor cursor = this.Cursor;
      try
      {
        Mouse.OverrideCursor = Cursors.AppStarting;
        // Old pages are released before clearing and new ones get AddRef once added, so the
        // service's references follow the page set on display.
        this.m_configurationService.Release((IList<IConfigurationTabPage>) this.m_configPages);
        this.m_configPages.Clear();
        // GetEntityPages always returns a list. It is sorted by Priority with nulls removed, and
        // it is empty when the entity is null or lacks privilege.
        IEnumerable<IConfigurationTabPage> entityPages = this.GetEntityPages(this.m_entity);
        // Set after GetEntityPages, whose own finally clears the flag. This keeps selection events
        // suppressed while pages receive the entity and enter the collection.
        this.m_isLoadingPages = true;
        if (this.m_configPages.Count > 0)
        {
          foreach (IConfigurationTabPage page in (IEnumerable<IConfigurationTabPage>)this.m_configPages.ToList<IConfigurationTabPage>())
            page.Entity = (IBOEntity) null;
          this.CurrentTabPage = null;
        }
        if (entityPages != null)
        {
          if (entityPages.Any<IConfigurationTabPage>())
          {
            // Every page receives the entity before any page is added. A page that throws is
            // traced and is still added afterwards.
            foreach (IConfigurationTabPage configurationTabPage in entityPages)
            {
              try
              {
                configurationTabPage.Entity = this.m_entity;
                // If assigning a page's entity changed this view's Entity, such as through a
                // nested LoadConfig raised by a page, this load stops here with success and leaves
                // the page set to the newer load.
                if (this.Entity != guid)
                {
                  this.HasLoadConfigurationSuccessfully = true;
                  return true;
                }
              }
              catch (Exception ex)
              {
                this.Workspace?.Services.Get<IDiagnosticService>()?.Trace(string.Format("Error occurred while initializing page {0}", (object) configurationTabPage), ex);
              }
            }
            foreach (IConfigurationTabPage page in entityPages)
              this.m_configPages.Add(page);
            // With a sub-entity, the first page that supports it becomes the default page and
            // receives the sub-entity. Any later page that supports it is ignored.
            if (subEntityId != Guid.Empty)
            {
              foreach (IConfigurationTabPage configPage in (Collection<IConfigurationTabPage>) this.m_configPages)
              {
                if (configPage is ISubConfigurationTabPage subConfigurationTabPage && subConfigurationTabPage.IsSubEntitySupported(subEntityId))
                {
                  this.m_guidDefaultPage = subConfigurationTabPage.Identifier;
                  subConfigurationTabPage.SubEntity = this.Proxy.EntityManager.GetEntity<IBOEntity>(subEntityId);
                  break;
                }
              }
            }
            this.m_configurationService.AddRef((IList<IConfigurationTabPage>) this.m_configPages);
          }
          // An embedded reader pane with no pages is not treated as lacking privileges. Any other
          // resolved entity that ends with no pages sets HasSufficientPrivileges to false.
          bool isEmptyReaderPane = this.m_entity != null && this.m_entity.Type == EntityType.EmbeddedReaderPane && !entityPages.Any<IConfigurationTabPage>();
          if (this.m_configPages.Count == 0 && this.Entity != Guid.Empty && !isEmptyReaderPane)
            this.HasSufficientPrivileges = false;
        }
      }
      finally
      {
        this.m_isLoadingPages = false;
        Mouse.OverrideCursor = cursor;
      }
      // Runs after the finally, once the loading flag is clear. The selection that ShowSelectedTab
      // makes therefore reaches OnTabControlSelectionChanged and sets CurrentTabPage.
      this.m_statusBar.LoadEntity(this.m_entity);
      this.ShowSelectedTab();
      this.UpdateWatermark();
      this.SetEntityBindings();
      this.HasLoadConfigurationSuccessfully = true;
      return true;
    }

    /// <summary>
    /// Does nothing until Initialize sets Proxy. UnsubscribeProxy removes these handlers by
    /// building new delegates, which compare equal for the same method and target.
    /// </summary>
    protected virtual void SubscribeProxy()
    {
      if (this.Proxy == null)
        return;
      this.Proxy.LoggedOff += new EventHandler<LoggedOffEventArgs>(this.OnProxyLoggedOff);
      this.Proxy.EntityManager.EntityInvalidated += new EventHandler<EntityInvalidatedEventArgs>(this.OnProxyEntityInvalidated);
    }

    protected virtual void UnsubscribeProxy()
    {
      if (this.Proxy == null)
        return;
      this.Proxy.LoggedOff -= new EventHandler<LoggedOffEventArgs>(this.OnProxyLoggedOff);
      this.Proxy.EntityManager.EntityInvalidated -= new EventHandler<EntityInvalidatedEventArgs>(this.OnProxyEntityInvalidated);
    }

    protected void AddCommandHandler(Guid commandId, Action<IWorkspaceCommand, EvaluateCommandEventArgs> evaluateCommand, Action<IWorkspaceCommand, ExecuteCommandEventArgs> executeCommand) => this.m_commandHandlerCollection.Add((ICommandHandler) new CommandHandler(commandId, evaluateCommand, executeCommand));

    /// <summary>
    /// CurrentTabPage follows the segment selection, except while pages load.
    /// </summary>
    private void ApplyCurrentPage()
    {
      if (this.m_isLoadingPages)
        return;
      this.CurrentTabPage = this.m_segment.SelectedItem;
    }

    private void DisposeEntityTypePluginPages()
    {
      foreach (List<ICustomConfigPage> customConfigPageList in this.m_dicEntityTypePluginPages.Values)
      {
        foreach (ICustomConfigPage customConfigPage in customConfigPageList)
          customConfigPage.Dispose();
      }
      this.m_dicEntityTypePluginPages.Clear();
    }

    /// <summary>
    /// Called at the start of every InsertPluginPages and in Dispose. Containers from the previous
    /// entity are unsubscribed from the service and disposed before new ones are created.
    /// </summary>
    private void DisposePlugins()
    {
      foreach (IConfigurationTabPage pluginPage in this.m_pluginPages)
      {
        if (this.m_configurationService != null)
          this.m_configurationService.UnsubscribePage(pluginPage);
        pluginPage.Dispose();
      }
      this.m_pluginPages.Clear();
    }

    /// <summary>
    /// Runs the workspace command object for that guid through this view's own handler collection,
    /// with no parameter or input event. Does nothing when the workspace or its proxy is missing.
    /// </summary>
    private void ExecuteCommand(Guid commandGuid)
    {
      if (this.Workspace?.Proxy == null)
        return;
      this.m_commandHandlerCollection.ExecuteCommand(this.Workspace.CommandManager[commandGuid], new ExecuteCommandEventArgs((object) null, (InputEventArgs) null));
    }

    /// <summary>
    /// The delegate is copied to a local so that a handler removed between the null check and the
    /// call cannot lead to a call on null.
    /// </summary>
    private void FireClosed()
    {
      EventHandler closed = this.Closed;
      if (closed == null)
        return;
      closed(this, EventArgs.Empty);
    }

    /// <summary>
    /// Gathers service pages for the task item or the entity guid, then plugin containers inserted
    /// from index 1. Nothing is gathered without privilege on the entity. Errors while getting
    /// pages are swallowed and leave whatever was already gathered, while errors in the privilege
    /// check appear in a message box. The result drops nulls and is sorted by Priority with a
    /// stable sort, so insertion order only decides ties.
    /// </summary>
    private IList<IConfigurationTabPage> GetEntityPages(IBOEntity entity)
    {
      List<IConfigurationTabPage> source = new List<IConfigurationTabPage>();
      if (entity != null)
      {
        // The default page is chosen from the expanded type before the pages load. LoadConfig can
        // replace it with a sub-entity page.
        this.m_guidDefaultPage = this.m_configurationService.GetDefaultPage((object) this.m_expandedType);
        try
        {
          if (this.Workspace.Privileges.HasPrivilege(entity.EntityGuid))
          {
            try
            {
              try
              {
                this.m_isLoadingPages = true;
                IList<IConfigurationTabPage> pages;
                if (this.m_expandedType is TaskCustomItem)
                  pages = this.m_configurationService.GetPages((TaskCustomItem) this.m_expandedType);
                else
                  pages = this.m_configurationService.GetPages(entity.EntityGuid);
                if (pages != null)
                {
                  foreach (IConfigurationTabPage configurationTabPage in (IEnumerable<IConfigurationTabPage>) pages)
                    source.Add(configurationTabPage);
                }
                // source is passed by ref, and the containers are inserted into that same list.
                this.InsertPluginPages(entity, ref source);
              }
              catch (Exception)
              {
              }
            }
            finally
            {
              this.m_isLoadingPages = false;
            }
          }
        }
        catch (Exception ex)
        {
          EmoMessageBox.ShowException(ex);
        }
      }
      return (IList<IConfigurationTabPage>) source.Where<IConfigurationTabPage>((Func<IConfigurationTabPage, bool>) (c => c != null)).OrderBy<IConfigurationTabPage, int>((Func<IConfigurationTabPage, int>) (c => c.Priority)).ToList<IConfigurationTabPage>();
    }

    /// <summary>
    /// Maps the requested entity to the one whose configuration is shown. An APGInput access point
    /// maps to its parent APG, a Unit device to its physical parent, and a federated-directory area
    /// to its master role owner, or to null in a multi-level federation. m_expandedType ends as the
    /// resolved type, or Default when nothing resolves. A failed lookup at any step yields null.
    /// </summary>
    private IBOEntity GetViewableEntity(Guid guidEntity)
    {
      this.m_expandedType = (Enum) EntityType.Default;
      IBOEntity entity = this.Proxy.EntityManager.GetEntity<IBOEntity>(guidEntity, true);
      if (entity != null)
      {
        if (entity.Type == EntityType.Access)
        {
          if (entity is IBOAccessPoint iboAccessPoint && iboAccessPoint.AccessPointType == AccessPointType.APGInput)
          {
            Guid parentApg = iboAccessPoint.GetParentAPG();
            entity = this.Proxy.EntityManager.GetEntity<IBOEntity>(parentApg);
          }
        }
        if (entity != null && entity.Type == EntityType.Unit)
        {
          if (entity is IBODevice iboDevice)
          {
            Guid guid = iboDevice.PhysicalParent;
            entity = this.Proxy.EntityManager.GetEntity<IBOEntity>(guid);
          }
        }
        else if (entity != null && entity.Type == EntityType.Area && entity is IBOArea iboArea && iboArea.IsFederatedDirectory)
        {
          entity = this.Proxy.EntityManager.GetEntity<IBOEntity>(entity.Owners.MasterRole);
          if (entity != null && FederationHierarchyHelper.IsMultiLevelFederation(iboArea, this.Proxy))
            entity = (IBOEntity) null;
        }
      }
      if (entity != null)
        this.m_expandedType = (Enum) entity.Type;
      return entity;
    }

    /// <summary>
    /// Wraps each additional page the service offers in a PluginContainerPagePresenter and
    /// registers it with the service and in m_pluginPages. The containers are inserted in order
    /// from index 1. With service pages [A, B] and plugins P1 and P2, the list becomes [A, P1, P2,
    /// B] before the Priority sort.
    /// </summary>
    private void InsertPluginPages(
      IBOEntity boEntity,
      ref List<IConfigurationTabPage> pages)
    {
      this.DisposePlugins();
      int index = 1;
      IConfigurationService service = this.Workspace.Services.Get<IConfigurationService>();
      if (service == null)
        return;
      IList<IEntityConfigurationPage> configurationPages = service.AddAdditionnalConfigurationPages(boEntity, this.Workspace);
      if (configurationPages == null || configurationPages.Count <= 0)
        return;
      foreach (IEntityConfigurationPage page in (IEnumerable<IEntityConfigurationPage>) configurationPages)
      {
        PluginContainerPagePresenter containerPagePresenter = new PluginContainerPagePresenter();
        containerPagePresenter.Initialize(this.Workspace);
        this.m_pluginPages.Add((IConfigurationTabPage) containerPagePresenter);
        this.m_configurationService.SubscribePage((IConfigurationTabPage) containerPagePresenter);
        containerPagePresenter.SetContent(page);
        pages.Insert(index++, (IConfigurationTabPage) containerPagePresenter);
      }
    }

    /// <summary>
    /// Binds EntityName and EntityDescription two-way to the first item when it is a
    /// ConfigurationSubPagePresenter, so edits to either one reach that page and the reverse. Any
    /// other first item leaves the earlier bindings in place.
    /// </summary>
    private void SetEntityBindings()
    {
      if (this.m_segment == null || this.m_segment.Items.Count == 0)
        return;
      if (this.m_segment.Items[0] is ConfigurationSubPagePresenter dataContext)
      {
        Binding binding1 = new Binding()
        {
          Source = (object) dataContext,
          Path = new PropertyPath("EntityName"),
          Mode = BindingMode.TwoWay
        };
        Binding binding2 = new Binding()
        {
          Source = (object) dataContext,
          Path = new PropertyPath("Description"),
          Mode = BindingMode.TwoWay
        };
        this.SetBinding(SimpleEntityConfigurationPageView.EntityNameProperty, (BindingBase) binding1);
        this.SetBinding(SimpleEntityConfigurationPageView.EntityDescriptionProperty, (BindingBase) binding2);
      }
    }

    /// <summary>
    /// Chooses the tab to show: the default page if it is visible, otherwise the first visible page
    /// that was active. All pages are then deactivated and the chosen one is reactivated. Selecting
    /// it raises the selection handler, which sets CurrentTabPage, while a page already selected is
    /// applied directly. With no choice, the current selection is reactivated, or for a task item
    /// with exactly one page, that page is selected.
    /// </summary>
    private void ShowSelectedTab()
    {
      IConfigurationTabPage configurationTabPage1 = (IConfigurationTabPage) null;
      foreach (IConfigurationTabPage configurationTabPage2 in (IEnumerable) this.m_segment.Items)
      {
        if (this.m_guidDefaultPage.Equals(configurationTabPage2.Identifier))
        {
          if (!configurationTabPage2.IsTabVisible)
            break;
          configurationTabPage1 = configurationTabPage2;
          break;
        }
      }
      foreach (IConfigurationTabPage configurationTabPage2 in (IEnumerable) this.m_segment.Items)
      {
        if (configurationTabPage2.IsTabVisible && configurationTabPage1 == null && configurationTabPage2.IsActive)
          configurationTabPage1 = configurationTabPage2;
        configurationTabPage2.IsActive = false;
      }
      if (configurationTabPage1 != null)
      {
        configurationTabPage1.ForceReactivation();
        if (this.m_segment.SelectedItem == configurationTabPage1)
        {
          this.ApplyCurrentPage();
        }
        else
        {
          this.m_segment.SelectedItem = (object) configurationTabPage1;
          return;
        }
      }
      else
      {
        if (this.m_segment.SelectedItem != null)
        {
          if (!(this.m_segment.SelectedItem is IConfigurationTabPage selectedItem))
            return;
          selectedItem.ForceReactivation();
          this.ApplyCurrentPage();
        }
        else
        {
          if (!(this.m_expandedType is TaskCustomItem) || this.m_configPages.Count != 1)
            return;
          this.m_segment.SelectedItem = (object) this.m_configPages[0];
        }
      }
    }

    private void SubscribeConfigToolService()
    {
      if (this.m_configurationService == null)
        return;
      this.m_configurationService.ConfigurationChanged += new EventHandler(this.OnTabConfigurationChanged);
      this.m_configurationService.ConfigurationUnchanged += new EventHandler(this.OnTabConfigurationUnChanged);
    }

    private void SubscribeLoaded() => this.Loaded += new RoutedEventHandler(this.OnLoaded);

    private void SubscribeScrollViewer() => this.m_scrollViewer.AnimationCompleted += new EventHandler(this.OnScrollAnimationCompleted);

    /// <summary>
    /// The scroll viewer's animation event is hooked here, and every presenter section is
    /// activated.
    /// </summary>
    private void OnLoaded(object sender, RoutedEventArgs e)
    {
      this.SubscribeScrollViewer();
      foreach (object obj in (IEnumerable) this.m_segment.Items)
      {
        if (obj is ConfigurationSubPagePresenter subPagePresenter)
          subPagePresenter.IsActive = true;
      }
    }

    private void UnsubscribeLoaded() => this.Loaded -= new RoutedEventHandler(this.OnLoaded);

    private void UnsubscribeScrollViewer() => this.m_scrollViewer.AnimationCompleted -= new EventHandler(this.OnScrollAnimationCompleted);

    private void UnsubscribeConfigToolService()
    {
      if (this.m_configurationService == null)
        return;
      this.m_configurationService.ConfigurationChanged -= new EventHandler(this.OnTabConfigurationChanged);
      this.m_configurationService.ConfigurationUnchanged -= new EventHandler(this.OnTabConfigurationUnChanged);
    }

    /// <summary>
    /// Large image of the current Entity. It also runs when the proxy reports a picture or name
    /// change.
    /// </summary>
    private void UpdateWatermark() => this.m_watermark.Source = EntityImage.GetLargeImage(this.Proxy, this.Entity, true);

    private void SectionListItemPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
    }

    /// <summary>
    /// Scrolls to the selected section. m_isScrolling is raised only when the control is loaded and
    /// the target differs from the current offset, so OnScrollChanged ignores the scroll until
    /// OnScrollAnimationCompleted clears the flag. Otherwise the flag stays clear.
    /// </summary>
    private void OnTabsListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      if (this.m_isScrolling)
        return;
      IConfigurationTabPage selectedItem = this.m_segment.SelectedItem as IConfigurationTabPage;
      for (int index = 0; index < this.m_segment.Items.Count; ++index)
      {
        if (this.m_segment.Items[index] == selectedItem)
        {
          double sectionScrollOffset = this.GetSectionScrollOffset(index);
          this.m_isScrolling = this.IsLoaded && sectionScrollOffset != this.m_scrollViewer.VerticalOffset;
          this.m_scrollViewer.ScrollToPosition(sectionScrollOffset);
          break;
        }
      }
    }

    private void OnScrollAnimationCompleted(object sender, EventArgs e) => this.m_isScrolling = false;
  }
}
