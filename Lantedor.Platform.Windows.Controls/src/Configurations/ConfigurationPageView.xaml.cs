namespace Lantedor.Platform.Windows.Controls.Configurations
{
  using System;
  using System.Windows;
  using System.Windows.Controls;
  using Lantedor.Epsilon.Common.Interfaces.Workspace;
  using Lantedor.Platform.Common.Enumerations;
  using Lantedor.Synergis.Common.Enumerations;
  using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
  using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
  using Lantedor.Synergis.Common.Interfaces.Pages;
  using Lantedor.Synergis.Windows.Data.FeatureManager;
  using Lantedor.VideoSurveillance.Interfaces.Controls;

  public partial class ConfigurationPageView : UserControl, IDisposable, IVideoPreviewSupport
  {
    /// <summary>
    /// Page DependencyProperty
    /// </summary>
    public static readonly DependencyProperty PageProperty =
        DependencyProperty.Register("Page", typeof(IConfigurationPage), typeof(ConfigurationPageView), new PropertyMetadata(null, OnPropertyPageChanged));

    public static readonly DependencyProperty ShowBottomPaneProperty =
        DependencyProperty.Register("ShowBottomPane", typeof(bool), typeof(ConfigurationPageView), new PropertyMetadata(true));

    /// <summary>
    /// Dependency Property for ShowTopPane
		/// Item(s) can be hidden by setting this attribute to false.
    /// </summary>
    public static readonly DependencyProperty ShowTopPaneProperty =
        DependencyProperty.Register("ShowTopPane", typeof(bool), typeof(ConfigurationPageView), new PropertyMetadata(true));

    /// <summary>
    /// Dependency Property for SupportCommonTasks
		/// Item(s) can be hidden by setting this attribute to false.
    /// </summary>
    public static readonly DependencyProperty SupportCommonTasksProperty =
        DependencyProperty.Register("SupportCommonTasks", typeof(bool), typeof(ConfigurationPageView), new PropertyMetadata(true));

    public ConfigurationPageView()
    {
      InitializeComponent();
      // Subscribed in the constructor and removed in Dispose, so the handler lives as long as the
      // view.
      m_leftPane.OptionListSelectionChanged += OnLeftPaneOptionListSelectionChanged;
    }

    /// <summary>
    /// Gets the Page.
    /// </summary>
    /// <value>The page.</value>
    public IConfigurationPage Page
    {
      get { return (IConfigurationPage)GetValue(PageProperty); }
      private set { SetValue(PageProperty, value); }
    }

    /// <summary>
    /// Gets the taskbar dock position.
    /// </summary>
    /// <value>The taskbar dock position.</value>
    public Dock TaskbarDockPosition
    {
      // The taskbar is always docked at the top.
      get { return Dock.Top; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show pane].
    /// </summary>
    /// <value><c>true</c> if [show pane]; otherwise, <c>false</c>.</value>
    public bool ShowBottomPane
    {
      get { return (bool)GetValue(ShowBottomPaneProperty); }
      set { SetValue(ShowBottomPaneProperty, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [show top pane].
    /// </summary>
    /// <value><c>true</c> if [show top pane]; otherwise, <c>false</c>.</value>
    public bool ShowTopPane
    {
      get { return (bool)GetValue(ShowTopPaneProperty); }
      set { SetValue(ShowTopPaneProperty, value); }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [support common tasks].
    /// </summary>
    /// <value><c>true</c> if [support common tasks]; otherwise, <c>false</c>.</value>
    public bool SupportCommonTasks
    {
      get { return (bool)GetValue(SupportCommonTasksProperty); }
      internal set { SetValue(SupportCommonTasksProperty, value); }
    }
    #region IVideoPreviewSupport Membres

    /// <summary>
    /// Gets or sets the video preview control.
    /// </summary>
    /// <value>The video preview control.</value>
    public IEntityPreviewControl VideoPreviewControl
    {
      get { return m_videoPreviewContent.Content as IEntityPreviewControl; }
      set { m_videoPreviewContent.Content = value; }
    }

    #endregion

    #region IDatastore Membres

    public IDatastoreProxy Proxy { get; private set; }

    #endregion

    #region IWorkspaceControl Membres

    public IWorkspace Workspace { get; private set; }

    /// <summary>
    /// Initializes the specified workspace.
    /// </summary>
    /// <param name="workspace">The epsilon workspace.</param>
    /// <param name="page">The page.</param>
    public void Initialize(IWorkspace workspace, IConfigurationPage page)
    {
      Workspace = workspace;
      Page = page;

      // Proxy is taken from the workspace once, so a workspace must be given here; a null
      // workspace throws before any pane is initialized.
      Proxy = Workspace.Proxy;

      // Page is set before the panes are initialized, so its events are already subscribed when
      // they start.
      m_topPane.Initialize(workspace, page);
      m_bottomPane.Initialize(Workspace, page);
      m_rightPane.Initialize(Workspace, page);
      m_leftPane.Initialize(Workspace, page);
			
      // In the compact edition the top pane and its shade border are hidden.
      if (FeatureAvailabilityManager.IsSecurityCenterCompact)
      {
        this.m_topPane.Visibility = Visibility.Collapsed;
        this.m_borderBottomShade.Visibility = Visibility.Collapsed;
      }
    }

    #endregion

    /// <summary>
    /// Subscribes to the page modifications.
    /// </summary>
    /// <param name="page">The page to subscribe to.</param>
    private void SubscribePage(IConfigurationPage page)
    {
      if (page != null)
      {
        page.DisplayedEntityChanged += OnPageDisplayedEntityChanged;
        page.RefreshRequired += OnPageRefreshRequired;
      }
    }

    /// <summary>
    /// Unsubscribes from the page modifications.
    /// </summary>
    /// <param name="page">The page to unsubscribe from.</param>
    private void UnsubscribePage(IConfigurationPage page)
    {
      if (page != null)
      {
        page.DisplayedEntityChanged -= OnPageDisplayedEntityChanged;
        page.RefreshRequired -= OnPageRefreshRequired;
      }
    }

    /// <summary>
    /// Called when [property page changed].
    /// </summary>
    /// <param name="d">The d.</param>
    /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
    private static void OnPropertyPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      var view = d as ConfigurationPageView;

      if (view != null)
      {
        // Unsubscribe from the old page before subscribing to the new one so only one page at a
        // time can drive the navigation bar; either value may be null.
        view.UnsubscribePage(e.OldValue as IConfigurationPage);
        view.SubscribePage(e.NewValue as IConfigurationPage);
      }
    }

    /// <summary>
    /// Called when [displayed entity changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnPageDisplayedEntityChanged(object sender, EventArgs e)
    {
      // Page and Proxy are set in Initialize, so this handler expects Initialize to have run
      // before the page raises DisplayedEntityChanged.
      Guid guidEntity = Page.DisplayedEntity;
      IBOEntity entity = Proxy.EntityManager.GetEntity<IBOEntity>(guidEntity);
      // An entity the proxy cannot resolve leaves the navigation bar on its current item instead
      // of clearing it.
      if (entity != null)
      {
        // The cast assumes the page is a ConfigurationPage; any other IConfigurationPage throws
        // here.
        m_navigationBar.SelectedItem = ((ConfigurationPage)Page).GetNavigationBarItem(entity.Type);
      }
    }

    /// <summary>
    /// Called when [refresh required].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="RefreshRequiredEventArgs"/> instance containing the event data.</param>
    private void OnPageRefreshRequired(object sender, RefreshRequiredEventArgs e)
    {
    }

    /// <summary>
    /// Called when the option list selection of the left pane changed.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The selected option.</param>
    private void OnLeftPaneOptionListSelectionChanged(object sender, EventArgs<Enum> e)
    {
      if (m_rightPane != null)
      {
        // An Unknown entity type loads the right pane with an empty guid; every other option,
        // including non-EntityType values, loads against the system configuration entity.
        if (e.Data is EntityType && (EntityType)e.Data == EntityType.Unknown)
        {
          this.m_rightPane.LoadConfig(Guid.Empty, EntityType.Unknown);
        }
        else
        {
          this.m_rightPane.LoadConfig(Lantedor.Synergis.Common.Guids.SystemConfiguration, e.Data);
        }
      }
      // Common tasks are refreshed only when the chosen option is a TaskCustomItem.
      if (m_bottomPane != null && e.Data is TaskCustomItem)
      {
        m_bottomPane.UpdateCommonTasks();
      }
    }

    #region IDisposable Membres

    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Only the disposing path does work; calling with false does nothing.
    /// </summary>
    public void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Clearing Page runs OnPropertyPageChanged, which unsubscribes from the old page's events
        // so the page no longer holds this view through its handlers.
        Page = null;
        this.m_leftPane.OptionListSelectionChanged -= OnLeftPaneOptionListSelectionChanged;
        this.m_topPane.Dispose();
        this.m_leftPane.Dispose();
        this.m_bottomPane.Dispose();
        this.m_rightPane.Dispose();
        this.m_dockablePane.Dispose();
      }
    }

    #endregion
  }
}
