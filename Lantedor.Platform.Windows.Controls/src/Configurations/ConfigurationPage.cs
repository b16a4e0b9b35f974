using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Epsilon.Common.Interfaces.Tasks;
using Lantedor.Sentinel.Common.Interfaces.Pages;
using Lantedor.IO;
using Lantedor.Platform.Windows.Controls.Maps;
using Lantedor.Platform.Windows.Data.Actions;
using Lantedor.Platform.Windows.Data.Tasks;
using Lantedor.Sentinel;
using Lantedor.Sentinel.Common.Config;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.EntityBrowser;
using Lantedor.Synergis.Common.Interfaces.Pages;
using Lantedor.Synergis.Common.Interfaces.Tasks;
using Lantedor.Synergis.Windows;
using Lantedor.Synergis.Windows.Data.Application;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Synergis.Windows.Data.Layouts;
using Lantedor.Synergis.Windows.Data.Pages;
using Lantedor.VideoSurveillance.Interfaces.Controls;
using Lantedor.Windows.Controls;
using Lantedor.Workspace;
using Lantedor.Workspace.Commands;
using Lantedor.Threading;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// Interaction logic for ConfigurationPage
    /// </summary>
    [SupportedApplicationType(ApplicationType.Main, ApplicationType.MinimalMain)]
    [TaskConfiguration(RemotelyAvailable = true)]
    public abstract class ConfigurationPage : PageLayoutBase, IConfigurationPage
    {
        #region Serialization Class

        [DataContract(Name = "ConfigurationPageSerializationData")]
        [KnownType(typeof(EntityType))]
        [KnownType(typeof(SubTask))]
        protected class ConfigurationPageSerializationData : PageLayoutBaseSerializationData
        {
            [DataMember(Name = "SelectedSubTask")]
            public object SelectedSubTask { get; set; }
        }

        #endregion

        #region Members

        private static readonly DependencyPropertyKey ActiveViewTypePropertyKey = DependencyProperty.RegisterReadOnly(nameof(ActiveViewType), typeof(Type), typeof(ConfigurationPage), new PropertyMetadata(null, OnPropertyActiveViewTypeChanged));
        public static readonly DependencyProperty CurrentTabPageProperty = DependencyProperty.Register(nameof(CurrentTabPage), typeof(IConfigurationTabPage), typeof(ConfigurationPage), new PropertyMetadata(null, OnPropertyCurrentTabPageChanged));
        public static readonly DependencyProperty CustomItemProperty = DependencyProperty.Register(nameof(CustomItem), typeof(NavigationBarItem), typeof(ConfigurationPage), new PropertyMetadata(null, OnPropertyCustomItemChanged));

        private static readonly DependencyPropertyKey DefaultViewTypePropertyKey = DependencyProperty.RegisterReadOnly(nameof(DefaultViewType), typeof(Type), typeof(ConfigurationPage), new PropertyMetadata(null, OnPropertyDefaultViewTypeChanged));
        public static readonly DependencyProperty DisplayedEntityProperty = DependencyProperty.Register(nameof(DisplayedEntity), typeof(Guid), typeof(ConfigurationPage), new PropertyMetadata(OnPropertyDisplayedEntityChanged));

        public static readonly DependencyProperty EntityBrowserContextMenuProviderProperty =
            DependencyProperty.Register(nameof(EntityBrowserContextMenuProvider), typeof(IEntityBrowserMenuProvider), typeof(ConfigurationPage), new PropertyMetadata());
        public static readonly DependencyProperty IsShowPartitionsEnabledProperty = DependencyProperty.Register(nameof(IsShowPartitionsEnabled), typeof(bool), typeof(ConfigurationPage), new PropertyMetadata(false, OnPropertyIsShowPartitionsEnabledChanged));
        public static readonly DependencyProperty NavigationBarItemProperty = DependencyProperty.Register(nameof(NavigationBarItem), typeof(ConfigToolNavigationBarItem), typeof(ConfigurationPage), new PropertyMetadata(null, OnPropertyNavigationBarItemChanged, OnPropertyNavigationBarItemCoerceValue));

        private static readonly DependencyPropertyKey PartitionViewTypePropertyKey = DependencyProperty.RegisterReadOnly(nameof(PartitionViewType), typeof(Type), typeof(ConfigurationPage), new PropertyMetadata(null, OnPropertyPartitionViewTypeChanged));
        public static readonly DependencyProperty ShowLeftPaneProperty = DependencyProperty.Register(nameof(ShowLeftPane), typeof(bool), typeof(ConfigurationPage), new PropertyMetadata(true, OnPropertyShowLeftPaneChanged, OnPropertyShowLeftPaneCoerceValue));

        protected readonly ObservableCollection<NavigationBarItem> m_customItems = new ObservableCollection<NavigationBarItem>();
        protected readonly ObservableCollection<ConfigToolNavigationBarItem> m_navigationItems = new ObservableCollection<ConfigToolNavigationBarItem>();

        private readonly EntityTypeCollection m_entityTypes = new EntityTypeCollection();
        private readonly List<Guid> m_roleTypes = new List<Guid>();
        private readonly List<Guid> m_selectedEntities = new List<Guid>();
        private readonly List<BrowserItem> m_selectedItems = new List<BrowserItem>();
        private readonly List<MovedPageAttribute> m_movedItems = new List<MovedPageAttribute>();
        private readonly List<MovedPageAttribute> m_deletedItems = new List<MovedPageAttribute>();
        private EntityDeleter m_entityDeleter;
        private bool m_isSelectingNavigationBarItem;
        private bool m_isInPreviewVideoMode;
        private object m_taskToSelect;
        protected System.Windows.Controls.UserControl m_view;
        private string m_defaultName;
        private bool m_isUpadatingDisplayedEntity;
        private MovedPagePresenter m_movedPagePresenter;
        #endregion

        #region Properties
        public Type ActiveViewType
        {
            get { return (Type)GetValue(ActiveViewTypePropertyKey.DependencyProperty); }
            protected set { this.SetValue(ActiveViewTypePropertyKey, value); }
        }

        public virtual bool AutoSelectFirstEntity => false;

        public bool CanExecuteSaveAsTask => false;

        public IConfigurationTabPage CurrentTabPage
        {
            get { return (IConfigurationTabPage)GetValue(CurrentTabPageProperty); }
            set { SetValue(CurrentTabPageProperty, value); }
        }

        public NavigationBarItem CustomItem
        {
            get { return (NavigationBarItem)GetValue(CustomItemProperty); }
            set { SetValue(CustomItemProperty, value); }
        }

        public ReadOnlyObservableCollection<NavigationBarItem> CustomItems { get; }

        public Type DefaultViewType
        {
            get { return (Type)GetValue(DefaultViewTypePropertyKey.DependencyProperty); }
            protected set { this.SetValue(DefaultViewTypePropertyKey, value); }
        }

        public Guid DisplayedEntity
        {
            get { return (Guid)GetValue(DisplayedEntityProperty); }
            set { SetValue(DisplayedEntityProperty, value); }
        }

        public IEntityBrowserMenuProvider EntityBrowserContextMenuProvider
        {
            get { return (IEntityBrowserMenuProvider)GetValue(EntityBrowserContextMenuProviderProperty); }
            set { SetValue(EntityBrowserContextMenuProviderProperty, value); }
        }

        public IEntityTypeCollection EntityTypes => m_entityTypes;

        public bool IsConfigurationDirty { get; set; }

        public bool IsDeleting { get; private set; }

        public override bool IsRenamable => false;

        public override bool IsSerializable => true;

        public bool IsShowPartitionsEnabled
        {
            get { return (bool)GetValue(IsShowPartitionsEnabledProperty); }
            set { SetValue(IsShowPartitionsEnabledProperty, value); }
        }

        public ConfigToolNavigationBarItem NavigationBarItem
        {
            get { return (ConfigToolNavigationBarItem)GetValue(NavigationBarItemProperty); }
            set { SetValue(NavigationBarItemProperty, value); }
        }

        public ReadOnlyObservableCollection<ConfigToolNavigationBarItem> NavigationBarItems { get; }

        public Type PartitionViewType
        {
            get { return (Type)GetValue(PartitionViewTypePropertyKey.DependencyProperty); }
            protected set { this.SetValue(PartitionViewTypePropertyKey, value); }
        }

        private IEntityPreviewControl PreviewControl
        {
            get
            {
                var supp = this.m_view as IVideoPreviewSupport;
                return supp != null ? supp.VideoPreviewControl : default(IEntityPreviewControl);
            }
            set
            {
                var supp = this.m_view as IVideoPreviewSupport;
                if (supp != null)
                {
                    supp.VideoPreviewControl = value;
                }
            }
        }

        public IDatastoreProxy Proxy => base.Workspace.Proxy;

        public IList<Guid> RoleTypes => m_roleTypes;

        /// <summary>
        /// Gets or sets the list of the selected entities
        /// </summary>
        public IList<Guid> SelectedEntities
        {
            get { return m_selectedEntities; }
            set { SetSelectedEntities(value); }
        }

        /// <summary>
        /// Gets or sets the list of the selected items
        /// </summary>
        public IList<BrowserItem> SelectedItems
        {
            get { return m_selectedItems; }
            set { SetSelectedItems(value); }
        }

        public bool ShowLeftPane
        {
            get { return (bool)GetValue(ShowLeftPaneProperty); }
            private set { SetValue(ShowLeftPaneProperty, value); }
        }

        public bool SupportsPartitions
        {
            get
            {
                return (DefaultViewType != null && (DefaultViewType.IsSubclassOf(typeof(EntityBrowserPartitionView)) || (DefaultViewType == typeof(EntityBrowserPartitionView)))) ||
                       (PartitionViewType != null && (PartitionViewType.IsSubclassOf(typeof(EntityBrowserPartitionView)) || (PartitionViewType == typeof(EntityBrowserPartitionView))));
            }
        }

        public Type TaskType => GetType();

        public Guid UserTask { get; set; }

        public List<string> TaskRoleCategories { get; set; }

        protected virtual bool ShowBottomPane => true;

        protected virtual bool ShowTopPane => true;

        protected IEntityTypeCollection SupportedEntityTypes
        {
            get
            {
                var configPageAttribute = GetConfigurationPageAttribute();
                return configPageAttribute == null
                    ? new EntityTypeCollection()
                    : new EntityTypeCollection(configPageAttribute.SupportedEntityTypes);
            }
        }

        protected IList<ExternalSystemType> SupportedRoleTypes
        {
            get
            {
                var configPageAttribute = GetConfigurationPageAttribute();
                return configPageAttribute == null
                    ? new List<ExternalSystemType>()
                    : new List<ExternalSystemType>(configPageAttribute.SupportedRoleTypes);
            }
        }

        protected IList<Guid> SupportedRoleSubTypes
        {
            get
            {
                var configPageAttribute = GetConfigurationPageAttribute();
                return configPageAttribute == null
                    ? new List<Guid>()
                    : new List<Guid>(configPageAttribute.SupportedRoleSubTypes);
            }
        }

        object IConfigurationPage.CurrentTabPage
        {
            get { return CurrentTabPage; }
            set { CurrentTabPage = value as IConfigurationTabPage; }
        }

        IList IConfigurationPage.CustomItems => CustomItems;

        private EntityDeleter Deleter
        {
            get
            {
                if (m_entityDeleter == null)
                {
                    m_entityDeleter = new EntityDeleter(Array.Empty<IDeletionPolicy>());
                    m_entityDeleter.Initialize(base.Workspace);
                    m_entityDeleter.DeleteCompleted += OnDeleteCompleted;
                    m_entityDeleter.LogicalDeleteCompleted += OnLogicalDeleteCompleted;
                    m_entityDeleter.ProxyEntityUpdateFailed += OnDeleterUpdateFailed;
                }

                return m_entityDeleter;
            }
        }

        IList IConfigurationPage.NavigationBarItems => NavigationBarItems;

        IEnumerable IConfigurationPage.SelectedItems
        {
            get { return SelectedItems; }
            set { SetSelectedItems(value as IList<BrowserItem>); }
        }

        public virtual bool HidePartitionCreation => true;

        public virtual bool HideCustomItemsPaneWhenSingle => true;
        #endregion

        #region Events
        public event EventHandler ActiveViewTypeChanged;
        public event EventHandler<CurrentTabPageChangedEventArgs> CurrentTabPageChanged;
        public event EventHandler<CurrentTabPageChangedEventArgs> CurrentCustomItemTabPageChanged;
        public event EventHandler<DeleteCompletedEventArgs> DeleteCompleted;
        public event EventHandler DisplayedEntityChanged;
        public event EventHandler<LoadConfigurationEventArgs> LoadConfiguration;
        public event EventHandler<RefreshRequiredEventArgs> RefreshRequired;
        public event EventHandler RenameSelectedEntityRequested;
        public event EventHandler SelectedEntitiesChanged;
        public event EventHandler IsShowPartitionsEnabledChanged;
        #endregion

        #region Constructors

        protected ConfigurationPage()
        {
            this.CustomItems = new ReadOnlyObservableCollection<NavigationBarItem>(m_customItems);
            this.NavigationBarItems = new ReadOnlyObservableCollection<ConfigToolNavigationBarItem>(m_navigationItems);
            this.TaskRoleCategories = new List<string>();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                UnsubscribeProxy();
                ClosePreviewControl();
                if (m_view != null)
                {
                    if (FeatureAvailabilityManager.IsSecurityCenterCompact)
                    {
                        ((SimpleConfigurationPageView)m_view).Dispose(true);
                    }
                    else
                    {
                        if (m_view is ConfigurationPageView configurationPageView)
						{
							configurationPageView.Dispose(true);
						}
					}

                    m_view = null;
				}

                if (m_entityDeleter != null)
                {
                    m_entityDeleter.LogicalDeleteCompleted -= OnLogicalDeleteCompleted;
                    m_entityDeleter.DeleteCompleted -= OnDeleteCompleted;
                    m_entityDeleter.ProxyEntityUpdateFailed -= OnDeleterUpdateFailed;
                    m_entityDeleter.Dispose();
                    m_entityDeleter = null;
                }
            }

            base.Dispose(disposing);
        }

        #region Handlers

        #region Private Handlers
        private static void OnPropertyActiveViewTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigurationPage configuration)
            {
                configuration.OnActiveViewTypeChanged();
            }
        }

        private static void OnPropertyCurrentTabPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigurationPage configuration)
            {
                configuration.OnCurrentTabPageChanged(e.OldValue, e.NewValue);
            }
        }

        private static void OnPropertyCustomItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigurationPage configuration)
            {
                configuration.OnCurrentCustomItemTabPageChanged(e.OldValue, e.NewValue);
            }
        }

        private static void OnPropertyDefaultViewTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigurationPage configuration)
            {
                configuration.OnDefaultViewTypeChanged();
            }
        }

        private static void OnPropertyDisplayedEntityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigurationPage configuration)
            {
                configuration.OnDisplayedEntityChanged();
            }
        }

        private static void OnPropertyIsShowPartitionsEnabledChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigurationPage configuration)
            {
                configuration.OnIsShowPartitionsEnabledChanged();
            }
        }

        private static void OnPropertyNavigationBarItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigurationPage configuration)
            {
                configuration.OnNavigationBarItemChanged();
            }
        }

        private static void OnPropertyPartitionViewTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ConfigurationPage configuration)
            {
                configuration.OnPartitionViewTypeChanged();
            }
        }

        private static void OnPropertyShowLeftPaneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        private void OnActiveViewTypeChanged()
        {
            ActiveViewTypeChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnCurrentTabPageChanged(object oldPage, object newPage)
        {
            bool isCoreTask = true;

            if (newPage is IConfigurationTabPage tabPage)
            {
                isCoreTask = tabPage.SupportCommonTasks;

                GlogFile.AddExtraInformation("WorkspaceMonitor_LatestConfigPage", "Last selected subpage", tabPage.GetDebugSummary(), "UI");
            }

            if (m_view is ConfigurationPageView configView)
            {
                // Enable or disable all core tasks depending on the selected subpage
                configView.SupportCommonTasks = isCoreTask;
            }

            CurrentTabPageChanged?.Invoke(this, new CurrentTabPageChangedEventArgs(oldPage, newPage));
        }

        protected virtual void OnCurrentCustomItemTabPageChanged(object oldPage, object newPage)
        {
            CoerceValue(ShowLeftPaneProperty);
            CurrentCustomItemTabPageChanged?.Invoke(this, new CurrentTabPageChangedEventArgs(oldPage, newPage));
        }

        protected virtual void OnDisplayedEntityChanged()
        {
            if (!m_isSelectingNavigationBarItem)
            {
                var entity = this.Proxy.EntityManager.GetEntity<IBOEntity>(this.DisplayedEntity);
                if (entity != null)
                {
                    var navigationItem = this.GetNavigationBarItem(entity.Type);
                    if (navigationItem != null)
                    {
                        this.InternallySelectNavigationBarItem(navigationItem);
                    }
                }
            }

            if (!m_isSelectingNavigationBarItem || this.DisplayedEntity == Guid.Empty)
            {
                DisplayedEntityChanged?.Invoke(null, EventArgs.Empty);
            }

            if (this.DisplayedEntity == Guid.Empty && this.IsConfigurationDirty)
            {
                this.IsConfigurationDirty = false;
                // Must update commit and rollback button.
                this.Workspace.CommandManager.InvalidateCommands(new[] { WorkspaceCommands.Commit, WorkspaceCommands.Rollback }, null);
            }

            if (this.PreviewControl != null)
            {
                // The preview control is closed when it cannot preview the displayed entity.
                if (this.PreviewControl.CanPreview(this.DisplayedEntity))
                {
                    this.PreviewControl.Preview(this.DisplayedEntity);
                }
                else
                {
                    this.ClosePreviewControl();
                }
            }
        }

        private void OnDefaultViewTypeChanged()
        {
            if (!IsShowPartitionsEnabled)
            {
                ActiveViewType = DefaultViewType;
            }
        }

        protected override void OnIsActiveChanged()
        {
            base.OnIsActiveChanged();

            if (CurrentTabPage != null)
            {
                CurrentTabPage.IsActive = IsActive;
            }
        }

        private void OnIsShowPartitionsEnabledChanged()
        {
            IsShowPartitionsEnabledChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnNavigationBarItemChanged()
        {
            this.CustomItem = null;
            this.m_customItems.Clear();
            this.RoleTypes.Clear();

            var navigationBarItem = this.NavigationBarItem;
            if (navigationBarItem != null)
            {
                this.CurrentTabPage = null;

                if (navigationBarItem.EntityTypes.Count == 1)
                {
                    var entityType = navigationBarItem.EntityTypes.FirstOrDefault();
                    if (HasMoved(entityType, out var attr))
                    {
                        this.CurrentTabPage = this.RetrieveMovedPage(entityType, attr);
                        this.ShowLeftPane = false;
                        return;
                    }
                }

                this.ShowLeftPane = true;
                this.m_entityTypes.Clear();
                if (navigationBarItem.EntityTypes != null)
                {
                    this.m_entityTypes.AddRange(navigationBarItem.EntityTypes);
                }

                if (navigationBarItem.SubItems != null)
                {
                    foreach (var customItem in navigationBarItem.SubItems)
                    {
                        this.m_customItems.Add(customItem);
                    }
                }

                this.m_roleTypes.Clear();
                if (navigationBarItem.Roles != null)
                {
                    this.m_roleTypes.AddRange(navigationBarItem.Roles);
                }

                this.DefaultViewType = navigationBarItem.DefaultViewType;
                this.PartitionViewType = navigationBarItem.PartitionViewType;
                this.RefreshBrowser();

                if (this.m_customItems.Count == 1)
                {
                    this.CustomItem = this.m_customItems[0];
                }

                if (this.IsInitialized)
                {
                    if (Workspace?.ActiveMonitor != null)
                    {
                        Workspace.ActiveMonitor.IsDirty = true;
                    }
                }
            }
        }

        private void OnPartitionViewTypeChanged()
        {
            if (IsShowPartitionsEnabled)
            {
                ActiveViewType = PartitionViewType;
            }
        }

        protected void OnRefreshRequired(RefreshRequiredEventArgs e)
        {
            RefreshRequired?.Invoke(this, e);
        }

        #region Command Handlers
        private void OnCommitCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            args.CanExecute = IsConfigurationDirty;
            args.Handled = true;
        }

        private void OnCommitCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            Commit();
            args.Handled = true;
        }

        private void OnLogicalDeleteCompleted(object sender, RefreshRequiredEventArgs e)
        {
            RefreshRequired?.Invoke(this, e);
        }

        private void OnDeleteCompleted(object sender, DeleteCompletedEventArgs e)
        {
            DeleteCompleted?.Invoke(this, e);
        }

        private void OnDeleterUpdateFailed(object sender, EventArgs e)
        {
            this.DisplayEntity(Guid.Empty);
            this.Rollback();
            this.SelectedEntitiesChanged?.Invoke(this, null);
        }
        #endregion

        #region Proxy Handlers
        private void OnProxyLoggingOff(object sender, LoggingOffEventArgs e)
        {
            Action action = () =>
            {
                if (!e.Cancel)
                {
                    bool? result = this.EndModifications();
                    e.Cancel = result.HasValue && !result.Value;
                }
            };
            this.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// Event triggered when the user logs off a server
        /// </summary>
        /// <param name="sender">object sending the event</param>
        /// <param name="e">Event arguments</param>
        private void OnProxyLogOff(object sender, LoggedOffEventArgs e)
        {
            Action action = () => { this.DisplayEntity(Guid.Empty); };
            this.Dispatcher.BeginInvoke(action);
        }
        #endregion

        private void OnCommandCloseVideoEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            if (this.PreviewControl != null)
            {
                args.CanExecute = true;
                args.Handled = true;
                this.m_isInPreviewVideoMode = false;
            }
        }

        private void OnPreviewControlClosed(object sender, EventArgs e)
        {
            this.ClosePreviewControl();
        }

        private void OnCommandShowVideoExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            IBOCamera camera = null;
            if (this.DisplayedEntity != Guid.Empty)
            {
                camera = this.Proxy.EntityManager.GetEntity<IBOCamera>(this.DisplayedEntity);
            }
            else
            {
                if (args.Parameter is Guid guid)
                {
                    camera = this.Proxy.EntityManager.GetEntity<IBOCamera>(guid);
                }
            }

            if (camera != null)
            {
                if (this.PreviewControl == null)
                {
                    var videoService = Workspace.Services.Get<VideoSurveillance.Interfaces.Services.IVideoService>();
                    if (videoService != null)
                    {
                        if (videoService.GetPreviewControl() is FrameworkElement element)
                        {
                            this.PreviewControl = (IEntityPreviewControl)element;
                            this.PreviewControl.Initialize(Workspace);
                            this.PreviewControl.Closed += this.OnPreviewControlClosed;
                        }
                    }
                }

                if (this.PreviewControl is FrameworkElement previewControl)
                {
                    this.PreviewControl.Preview(camera.EntityGuid);
                }

                args.Handled = true;
            }
        }

        private void OnRollbackCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            args.CanExecute = IsConfigurationDirty;
            args.Handled = true;
        }

        private void OnRollbackCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            Rollback();
            args.Handled = true;
        }
        #endregion

        #region Public Methods

        public void BuildConfigurationPageContextMenu(IList items, IList<Guid> selectedEntities)
        {
            if (PartitionViewType != null)
            {
                var hasPartitions = Proxy.EntityManager.SystemConfiguration.RootPartitions.Count > 0
                                    && FeatureAvailabilityManager.Instance.IsAvailable(new[] { "9260e773-4d06-4778-99e6-a638b2e4e6e1" });

                if (hasPartitions)
                {
                    var isShowPartitionsCheckBox = new MenuItem();
                    isShowPartitionsCheckBox.Header = TLanguage.GetString(10864);
                    isShowPartitionsCheckBox.IsCheckable = true;
                    isShowPartitionsCheckBox.InputGestureText = "F4";

                    Binding isCheckedPropertyBinding = new Binding
                    {
                        Source = this,
                        Mode = BindingMode.TwoWay,
                        Path = new PropertyPath(ConfigurationPage.IsShowPartitionsEnabledProperty.Name)
                    };
                    isShowPartitionsCheckBox.SetBinding(MenuItem.IsCheckedProperty, isCheckedPropertyBinding); ;
                    items.Add(isShowPartitionsCheckBox);
                    var contextMenuSeparator = new Separator { Style = (Style)System.Windows.Application.Current.Resources["PianoGlassMenuSeparator"] };
                    items.Add(contextMenuSeparator);
                }
            }
        }

        public bool CanAlterEntitiesInPartition(Guid currentUserGuid, IList<IBOEntity> entities, IBOPartition partition, bool insert)
        {
            var partitionWarningAlreadySent = false;
            var currentUserHasPrivilegeToEditPartitionsHisMembership =
                this.Proxy.SecurityManager.IsPrivilegeGranted(Privilege.EditPartitionMemberships, currentUserGuid);

            foreach (var item in entities)
            {
                if (currentUserHasPrivilegeToEditPartitionsHisMembership ||
                    this.Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.Configure, item.EntityGuid))
                {
                    if (partition.Shared && !partitionWarningAlreadySent)
                    {
                        var message = TLanguage.GetString(7819);
                        if (insert)
                        {
                            if (item.Type == EntityType.Area)
                            {
                                message = TLanguage.GetString(10827);
                            }
                            else
                            {
                                message = TLanguage.GetString(7818);
                            }
                        }

                        if (EmoMessageBox.Show(message, string.Empty, TLanguage.GetString(3381),
                                TLanguage.GetString(18), EmoMessageBoxImage.Warning,
                                EmoMessageBoxInput.Yes).Input == EmoMessageBoxInput.No)
                        {
                            return false;
                        }

                        partitionWarningAlreadySent = true;
                    }
                }
                else
                {
                    EmoMessageBox.Show(TLanguage.GetString(2338), string.Empty, TLanguage.GetString(19),
                        EmoMessageBoxImage.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check if there are some items selected that can be deleted
        /// </summary>
        /// <returns></returns>
        public bool CanDeleteSelectedEntities()
        {
            return this.Proxy != null && this.Proxy.Login.IsLoggedOn && this.Deleter.CanDeleteEntities(new List<EntityItem>(this.SelectedItems), this.IsShowPartitionsEnabled);
        }

        /// <summary>
        /// Commit configuration page modifications
        /// </summary>
        public void Commit()
        {
            var tabPage = this.CurrentTabPage;
            if (tabPage != null)
            {
                try
                {
                    tabPage.CommitConfiguration();
                }
                catch (DirectoryProxyException ex)
                {
                    EntityConfigurationHelper.HandleProxyException(ex, tabPage);
                }
                catch (Exception ex)
                {
                    EmoMessageBox.Show(ex.Message, string.Empty, TLanguage.GetString(25),
                            EmoMessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Determines if the specified item is contained in this configuration page
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool Contains(Enum item)
        {
            if (item is EntityType)
            {
                var entityType = (EntityType)item;
                foreach (var navigationBarItem in this.NavigationBarItems)
                {
                    if (navigationBarItem.EntityTypes.Contains(entityType))
                    {
                        return true;
                    }
                }
            }
            else if (item is TaskCustomItem)
            {
                var customItem = (TaskCustomItem)item;
                foreach (var navigationBarItem in this.NavigationBarItems)
                {
                    if (navigationBarItem.SubItems != null)
                    {
                        foreach (var navigationBarItemCandidate in navigationBarItem.SubItems)
                        {
                            if (navigationBarItemCandidate.Content is TaskCustomItem customItem2)
                            {
                                if (customItem2 == customItem)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if the specified item has moved to one or many new place.
        /// New place can be the page itself with a different entity requested.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public bool HasMoved(Enum item) => HasMoved(item, out _);

        /// <summary>
        /// Determines if the specified item has moved to one or many new place.
        /// New place can be the page itself with a different entity requested.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="attr"></param>
        /// <returns></returns>
        public bool HasMoved(Enum item, out MovedPageAttribute attr)
        {
            // Check if item was moved
            attr = null;
            if (item is TaskCustomItem customItem)
            {
                attr = m_movedItems.FirstOrDefault(x => x.Item == customItem);
            }
            else if (item is EntityType entityType)
            {
                attr = m_movedItems.FirstOrDefault(x => x.EntityType == entityType);
            }

            return attr != null;
        }

        /// <summary>
        /// Delete all selected items
        /// </summary>
        public bool DeleteSelectedEntities()
        {
            if (SelectedItems == null)
            {
                return false;
            }

            var result = this.EndModifications();
            if (result.GetValueOrDefault())
            {
                return this.Deleter.DeleteEntities(new List<EntityItem>(SelectedItems), this.IsShowPartitionsEnabled);
            }

            return result ?? true;
        }

        /// <summary>
        /// Show a configuration page previously added with AddPage method
        /// </summary>
        /// <param name="item"></param>
        /// <returns>True if Success</returns>
        public bool DisplayItem(Enum item)
        {
            CustomItem = null;
            if (item is EntityType)
            {
                var entityType = (EntityType)item;
                foreach (var navigationBarItem in NavigationBarItems)
                {
                    if (navigationBarItem.EntityTypes.Contains(entityType))
                    {
                        NavigationBarItem = navigationBarItem;
                        return true;
                    }
                }
            }
            else if (item is TaskCustomItem)
            {
                var customItem = (TaskCustomItem)item;
                foreach (var navigationBarItem in NavigationBarItems)
                {
                    if (navigationBarItem.SubItems != null)
                    {
                        foreach (var navigationBarItemCandidate in navigationBarItem.SubItems)
                        {
                            if (navigationBarItemCandidate.Content is TaskCustomItem customItem2)
                            {
                                if (customItem2 == customItem)
                                {
                                    NavigationBarItem = navigationBarItem;
                                    CustomItem = navigationBarItemCandidate;
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Informs the configuration page to select a specific entity
        /// </summary>
        /// <param name="entity">Entity to select</param>
        public virtual void DisplayEntity(Guid entity)
        {
            if (this.m_isUpadatingDisplayedEntity)
            {
                return;
            }

            this.m_isUpadatingDisplayedEntity = true;

            try
            {
                this.DisplayedEntity = entity;

                var item = Proxy.EntityManager.GetEntity<IBOPartition>(entity);
                if (item != null)
                {
                    SwitchToPartitionView();
                }
            }
            finally
            {
                this.m_isUpadatingDisplayedEntity = false;
            }
        }

        /// <summary>
        /// Ends any uncommited configuration in the current tab
        /// </summary>
        public virtual bool? EndModifications()
        {
            var currentTabPage = this.CurrentTabPage;

            return currentTabPage?.EndModifications() ?? true;
        }

        /// <summary>
        /// Get the navigation bar item that contains a given entity type
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        public ConfigToolNavigationBarItem GetNavigationBarItem(EntityType entityType)
        {
            if (NavigationBarItem != null)
            {
                if (NavigationBarItem.EntityTypes.Contains(entityType) ||
                    (entityType == EntityType.Partition && NavigationBarItem.SupportsPartitions))
                {
                    return NavigationBarItem;
                }
            }

            foreach (var item in m_navigationItems)
            {
                if (item.EntityTypes.Contains(entityType) ||
                    (entityType == EntityType.Partition && item.SupportsPartitions))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Get the navigation bar item that contains a given sub-task
        /// </summary>
        /// <param name="subTask"></param>
        /// <returns></returns>
        public ConfigToolNavigationBarItem GetNavigationBarItem(SubTask subTask)
        {
            ConfigToolNavigationBarItem item = null;
            foreach (var candidate in m_navigationItems)
            {
                if (candidate.SubTask is SubTask && ((SubTask)candidate.SubTask) == subTask)
                {
                    item = candidate;
                    break;
                }
            }

            return item;
        }

        /// <summary>
        /// Initialize the ConfigurationPage and create the Commands and the NavigationBarItems
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            SubscribeProxy();

            BuildNavigationBarItems();
        }

        /// <summary>
        /// Determines whether the specified entity type is accepted for creation by this instance of configuration page.
        /// </summary>
        public virtual bool IsCreateEntityAllowed(EntityType entityType, bool showAll)
        {
            // Definition table entities can't be created.
            if (entityType == EntityType.GeoHotspot)
            {
                return false;
            }

            if (showAll)
            {
                return true;
            }

            return EntityTypes.Contains(entityType);

        }

        public bool IsEntitySupported(Guid entityGuid)
        {
            return this.IsEntitySupported(Proxy.EntityManager.GetEntity<IBOEntity>(entityGuid));
        }

        public bool IsEntitySupported(IBOEntity entity)
        {
            if (entity != null)
            {
                // handle filtering based on page features.
                if (entity.Type == EntityType.Partition && this.SupportsPartitions)
                {
                    // If we got a partition, and we support partitions, skip the rest
                    return true;
                }

                if (entity.Type == EntityType.Role)
                {
                    // Check against configured role types.
                    if (this.SupportedRoleTypes.Count > 0 && this.SupportedRoleTypes.Contains(entity.Owners.MasterRoleType))
                    {
                        return true;
                    }

                    // Check against configured role subtypes.
                    IBORole role = entity as IBORole;
                    if (role != null && this.SupportedRoleSubTypes.Count > 0 && this.SupportedRoleSubTypes.Contains(role.RoleSubType))
                    {
                        return true;
                    }

                    return false;
                }

                var configPageAttribute = this.GetConfigurationPageAttribute();
                if (configPageAttribute != null)
                {
                    return configPageAttribute.Supports(entity);
                }
                return false;
            }

            return false;
        }

        public bool IsEntityTypeSupported(EntityType entityType)
        {
            // Partitions are pseudo entites.  It does not provide an entity type definition, but we have to support it
            // Some page don't have configuration mean to handle partitions so the Page will not & should not implement all the known type.
            // Partitions entity type support is configured by the "SupportsPartitions" methods. 
            return this.SupportedEntityTypes.Contains(entityType) || (entityType == EntityType.Partition && this.SupportsPartitions);
        }

        public bool IsRoleTypeSupported(Guid roleType)
        {
            ExternalSystemType externalSystemType = Lantedor.Sentinel.Common.Config.Define.RoleGuids.GetExternalSystemType(roleType);

            return this.SupportedRoleTypes.Contains(externalSystemType) && (this.SupportedRoleSubTypes.Count == 0 || this.SupportedRoleSubTypes.Contains(roleType));
        }

        public void RefreshBrowser(bool clearSelection = true, bool clearFilter = true)
        {
            this.OnRefreshRequired(new RefreshRequiredEventArgs(clearSelection, clearFilter));
        }

        public void ReloadEntity()
        {
            this.LoadConfig(this.DisplayedEntity);
        }

        public void RenameSelectedEntity()
        {
            RenameSelectedEntityRequested?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Removes any uncommited configuration in the current tab
        /// </summary>
        public void Rollback()
        {
            var tabPage = this.CurrentTabPage;
            if (tabPage != null)
            {
                try
                {
                    tabPage.RollbackConfiguration();
                }
                catch (Exception e)
                {
                    var message = $"Exception occurred while reverting the changes: {e.Message}";
#if DEBUG
                    GlogFile.Current.LogError(message);
#endif
                }
            }
        }

        /// <summary>
        /// Display the user interface that corresponds to the specified entity type.
        /// </summary>
        /// <param name="entityType"></param>
        public void SelectSubTask(EntityType entityType)
        {
            var item = GetNavigationBarItem(entityType);
            if (item != null)
            {
                InternallySelectNavigationBarItem(item);
            }
        }

        public void SelectSubTask(ISubTaskExtension subTaskExtension)
        {
            if (subTaskExtension.Tag is SubTask)
            {
                this.SelectSubTask((SubTask)subTaskExtension.Tag);
            }
            else if (subTaskExtension.Tag is EntityType)
            {
                this.SelectSubTask((EntityType)subTaskExtension.Tag);
            }
        }

        /// <summary>
        /// Display the user interface that corresponds to the specified sub-task.
        /// </summary>
        /// <param name="subTask"></param>
        public void SelectSubTask(SubTask subTask)
        {
            var item = GetNavigationBarItem(subTask);
            if (item != null)
            {
                InternallySelectNavigationBarItem(item);
            }
        }

        /// <summary>
        /// Update the active view according to the current value of IsShowPartitionsEnabled
        /// </summary>
        public void UpdateActiveView()
        {
            ActiveViewType = IsShowPartitionsEnabled ? PartitionViewType : DefaultViewType;
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// Add Commands CommandsHandlers
        /// </summary>
        protected override void AddCommandHandlers()
        {
            base.AddCommandHandler(WorkspaceCommands.Commit, OnCommitCommandEvaluated, OnCommitCommandExecuted);
            base.AddCommandHandler(WorkspaceCommands.Rollback, OnRollbackCommandEvaluated, OnRollbackCommandExecuted);
            base.AddCommandHandler(WorkspaceCommands.ShowVideoPreview, ShowVideoPreviewCommandEvaluated, ShowVideoPreviewCommandExecuted);
        }

        /// <summary>
        /// Add a specialized navigation bar item to the collection.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected void AddNavigationBarItem(ConfigToolNavigationBarItem item)
        {
            // For custom items, we must have a specific set of privilege for the current user.
            bool add = true;
            if (!this.Proxy.IsAdministrator)
            {
                var e = item.SubTask as Enum;
                if (e != null)
                {
                    // Check for access level
                    add = this.IsCustomItemAvailable(e);
                    if (add && item.EntityTypes.Count > 0 &&
                        !item.EntityTypes.Any(
                            entityType =>
                            this.Proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(EntityAccessLevel.View, entityType)))
                    {
                        // Must have view for at least one custom item entity
                        add = false;
                    }
                }
            }

            if (add)
            {
                m_navigationItems.Add(item);
            }
        }

        /// <summary>
        /// Add a specialized navigation bar item to the collection.
        /// </summary>
        /// <param name="entityType"></param>
        /// <returns></returns>
        protected ConfigToolNavigationBarItem AddNavigationBarItem(EntityType entityType)
        {
            ConfigToolNavigationBarItem item = null;
            // Remove it from the Compact UI if it was moved to another task.
            if (!Platform.Windows.Data.Tasks.MovedTasksHelper.IsDeleted(entityType, m_deletedItems))
            {
                item = new ConfigToolNavigationBarItem(entityType);
                AddNavigationBarItem(item);
            }

            return item;
        }

        private void ClosePreviewControl()
        {
            if (this.PreviewControl != null)
            {
                this.PreviewControl.Closed -= this.OnPreviewControlClosed;
                this.PreviewControl.Dispose();
                this.PreviewControl = null;
                this.m_isInPreviewVideoMode = false;
            }
        }

        /// <summary>
        /// Adds a navigation bar item for a specific role type.
        /// </summary>
        /// <param name="configPageAttribute"></param>
        /// <param name="subTask"></param>
        /// <returns></returns>
        protected ConfigToolNavigationBarItem AddNavigationBarItem(ConfigurationPageAttribute configPageAttribute, SubTask subTask)
        {
            ConfigToolNavigationBarItem item = null;

            var configAttributes = subTask.GetFieldAttributes<SubTaskEntitiesAttribute>()?.Where(attribute => attribute != null).ToArray();
            if (configAttributes != null && configAttributes.Any())
            {
                // Found new attributes
                var roles = new List<Guid>();
                foreach (var sa in configAttributes.OfType<SubTaskRoleAttribute>())
                {
                    foreach (var t in sa.RoleTypes)
                    {
                        roles.Add(Sentinel.Common.Config.Define.RoleGuids.GetRoleType(t));
                    }

                    foreach (var cat in this.TaskRoleCategories)
                    {
                        foreach (var catRoleType in Lantedor.RoleManagement.RolesProvider.GetRolesForTaskCategory(cat))
                        {
                            if (!roles.Contains(catRoleType))
                            {
                                roles.Add(catRoleType);
                            }
                        }
                    }
                }

                foreach (var sa in configAttributes.OfType<SubTaskRoleSubTypeAttribute>())
                {
                    foreach (var guid in sa.RoleSubTypes)
                    {
                        roles.Add(guid);
                    }
                }

                // find all entity types declared for the item.
                var entityTypes = SubTaskEntitiesAttribute.MergeSubTaskEntitiesAttribute(configAttributes);

                // Use the merged attributes to create new items.
                item = new ConfigToolNavigationBarItem(entityTypes, roles,
                    this.GetDefaultViewType(subTask) ?? typeof(EntityBrowserRoleView),
                    this.GetPartitionViewType(subTask) ?? typeof(EntityBrowserRolePartitionView),
                    subTask);
            }

            if (item == null)
            {
                var customItems = subTask.GetFieldAttributes<SubTaskCustomItemAttribute>();
                if (customItems.Length == 1)
                {
                    // use custom item if found.
                    var children = new List<NavigationBarItem>();

                    var cia = customItems[0];
                    if (cia != null)
                    {
                        foreach (var customItem in cia.CustomItems)
                        {
                            var add = true;
                            if (this.IsSupported(customItem))
                            {
                                // Remove it from the Compact UI if it was moved to another task.
                                if (Platform.Windows.Data.Tasks.MovedTasksHelper.IsDeleted(customItem, m_deletedItems))
                                {
                                    add = false;
                                }

                                // If we have dedicated support for a given custom item that required administrative privilege, verify it.
                                var adminAttribute = customItem.GetFieldAttributes<AccessReservedToAdminAttribute>()?.FirstOrDefault();

                                if (adminAttribute != null)
                                {
                                    add &= this.Proxy.IsAdministrator;
                                }

                                if (add)
                                {
                                    var featureFlags = customItem.GetFieldAttributes<FeatureAvailabilityAttribute>();
                                    foreach (var fa in featureFlags)
                                    {
                                        if (!FeatureAvailabilityManager.Instance.IsAvailable(fa.Features))
                                        {
                                            add = false;
                                            break;
                                        }
                                    }

                                    if (add)
                                    {
                                        // Check minimal privileges for existing page.
                                        // disable navigation item for this page if user lacks one of the privileges.
                                        var flags = customItem.GetFieldAttributes<Lantedor.FeatureManagement.AssociatedFeatureFlagAttribute>();

                                        foreach (var av in flags)
                                        {
                                            if (!FeatureAvailabilityManager.Instance.IsFeatureFlagEnabled(av))
                                            {
                                                add = false;
                                                break;
                                            }
                                        }

                                        if (add)
                                        {
                                            add &= customItem.CheckEnumFieldPrivilege(Proxy);
                                        }
                                    }
                                }

                                if (add)
                                {
                                    children.Add(new ConfigToolNavigationBarItem(customItem));
                                }
                            }
                        }

                        item = new ConfigToolNavigationBarItem(subTask, children);
                    }
                }
            }

            if (item == null)
            {
                // well-known item. Use config attribute to define formatting.
                var roles = new List<Guid>();
                foreach (var t in configPageAttribute.SupportedRoleTypes)
                {
                    roles.Add(Lantedor.Sentinel.Common.Config.Define.RoleGuids.GetRoleType(t));
                }

                foreach (var t in configPageAttribute.SupportedRoleSubTypes)
                {
                    roles.Add(t);
                }

                foreach (var cat in this.TaskRoleCategories)
                {
                    foreach (var catRoleType in Lantedor.RoleManagement.RolesProvider.GetRolesForTaskCategory(cat))
                    {
                        if (!roles.Contains(catRoleType))
                        {
                            roles.Add(catRoleType);
                        }
                    }
                }

                item = new ConfigToolNavigationBarItem(configPageAttribute.SupportedEntityTypes, roles,
                    typeof(EntityBrowserRoleView),
                    typeof(EntityBrowserRolePartitionView),
                    subTask);
            }

            if (item != null)
            {
                AddNavigationBarItem(item);
            }

            return item;
        }
        #endregion

        #region PageLayoutBase Members

        /// <summary>
        /// Apply the resources
        /// </summary>
        protected override void ApplyDefaultResources()
        {
            base.ApplyDefaultResources();
            this.m_defaultName = base.Name;
        }

        /// <summary>
        /// Apply the serialized data
        /// </summary>
        protected override void ApplySerializationData(PageLayoutBaseSerializationData data)
        {
            base.ApplySerializationData(data);
            var configurationPageData = data as ConfigurationPageSerializationData;
            if (configurationPageData != null)
            {
                this.m_taskToSelect = configurationPageData.SelectedSubTask;
            }
        }

        protected virtual void BuildNavigationBarItems()
        {
            var ownerType = this.GetType();
            bool foundConfigTaskAttribute = false;

            var attributes = ownerType.GetCustomAttributes(typeof(ConfigurationPageAttribute), true);

            foreach (var attribute in attributes)
            {
                // Create a navigation bar item for each supported entity type
                var configPageAttribute = attribute as ConfigurationPageAttribute;
                // Page can only have one ConfigurationPageAttribute.
                // If the attribute is not enabled, look for another one we might support.
                if (configPageAttribute != null && configPageAttribute.IsEnabledFromAssociatedFeatureFlag())
                {
                    if (foundConfigTaskAttribute)
                    {
                        break;
                    }
                    foundConfigTaskAttribute = true;

                    if (configPageAttribute.TaskRoleCategories != null)
                    {
                        this.TaskRoleCategories.AddRange(configPageAttribute.TaskRoleCategories);
                    }

                    IList<MovedPageAttribute> movedItemsAttributes;
                    IList<MovedPageAttribute> deletedItemsAttributes;
                    // Check if the current page is moved/deleted
                    if (Lantedor.Platform.Windows.Data.Tasks.MovedTasksHelper.ExtractMovedAttributes(this.Workspace, ownerType, out movedItemsAttributes, out deletedItemsAttributes))
                    {
                        m_movedItems.AddRange(movedItemsAttributes);
                        m_deletedItems.AddRange(deletedItemsAttributes);
                    }

                    var items = configPageAttribute.GetAvailableSubTasks(Proxy);
                    foreach (var entityCandiate in items)
                    {
                        if (entityCandiate is EntityType)
                        {
                            EntityType entityType = (EntityType)entityCandiate;

                            if (entityType == EntityType.Role)
                            {
                                var buildEntityType = new List<EntityType>();
                                buildEntityType.Add(EntityType.Role);
                                var navigationBarConfigToolItem = new ConfigToolNavigationBarItem(buildEntityType, Lantedor.RoleManagement.RolesProvider.DisplayableRoles, typeof(EntityBrowserVirtualView), typeof(EntityBrowserPartitionMembersView), EntityType.Role);
                                AddNavigationBarItem(navigationBarConfigToolItem);
                            }
                            else
                            {
                                AddNavigationBarItem(entityType);
                            }
                        }
                        else if (entityCandiate is SubTask)
                        {
                            SubTask subTask = (SubTask)entityCandiate;

                            // Remove it from the Compact UI if it was moved to another task.
                            if (!Platform.Windows.Data.Tasks.MovedTasksHelper.IsDeleted(subTask, m_deletedItems))
                            {
                                this.NavigationBarItem = AddNavigationBarItem(configPageAttribute, subTask);
                            }
                        }
                    }
                }
            }

            if (this.NavigationBarItems.Count > 0)
            {
                if (m_taskToSelect != null)
                {
                    // update the selection from state.
                    object state = m_taskToSelect;
                    if (state is EntityType entityType)
                    {
                        this.SelectSubTask(entityType);
                    }
                    else if (state is SubTask subTask)
                    {
                        this.SelectSubTask(subTask);
                    }
                    m_taskToSelect = null;
                }
                else
                {
                    this.NavigationBarItem = this.NavigationBarItems[0];
                }
            }
        }

        protected Lantedor.Windows.Controls.NavigationBarItem CreateNavigationBarItem(object content, ImageSource image, string text)
        {
            return new Lantedor.Windows.Controls.NavigationBarItem
            {
                Content = content,
                Header = text,
                Image = image
            };
        }

        protected override UIElement CreateView()
        {
            if (m_view != null)
            {
                return m_view;
            }

            if (FeatureAvailabilityManager.IsSecurityCenterCompact)
            {
                var simpleConfigView = new SimpleConfigurationPageView();
                simpleConfigView.Initialize(base.Workspace, this);
                simpleConfigView.ShowTopPane = this.ShowTopPane;
                m_view = simpleConfigView;
            }
            else
            {
                var configView = new ConfigurationPageView();
                configView.Initialize(base.Workspace, this);
                configView.ShowBottomPane = ShowBottomPane;
                configView.ShowTopPane = ShowTopPane;
                m_view = configView;
            }

            return m_view;
        }

        protected override void FillSerializationData(PageLayoutBaseSerializationData data)
        {
            base.FillSerializationData(data);
            var configurationPageData = data as ConfigurationPageSerializationData;
            if (configurationPageData != null && this.NavigationBarItem != null)
            {
                configurationPageData.SelectedSubTask = this.NavigationBarItem.SubTask;
            }
        }

        protected BitmapImage GetEntityTypeImage(EntityType type)
        {
            var attribute = type.GetEnumerationAttribute();
            if (attribute == null)
            {
                return null;
            }

            return ImageProvider.GetImageSource(attribute.LargeImage) as BitmapImage;
        }

        protected string GetEntityTypeText(EntityType type)
        {
            return TLanguage.GetString(Sentinel.Common.Config.Define.GlobalTypes.GetEntityDefinition(type).PluralNameUpperCaseResourceID);
        }

        protected virtual Type GetDefaultViewType(SubTask subTask)
        {
            return null;
        }

        protected virtual Type GetPartitionViewType(SubTask subTask)
        {
            return null;
        }

        protected virtual bool IsSupported(TaskCustomItem customItem)
        {
            return true;
        }

        protected override bool OnClosing()
        {
            var isCurrentTabPageinEditMode = this.CurrentTabPage?.HasConfigurationChanged ?? false;
            if (isCurrentTabPageinEditMode)
            {
                bool? endModificationResult = this.EndModifications();
                return endModificationResult.HasValue && !endModificationResult.Value;
            }
            return base.OnClosing();
        }

        protected override string OnNameCoerceValue(string proposedName)
        {
            if (!string.IsNullOrEmpty(m_defaultName))
            {
                return m_defaultName;
            }
            return proposedName;
        }

        protected bool RemoveNavigationBarItem(ConfigToolNavigationBarItem item)
        {
            return m_navigationItems.Remove(item);
        }

        protected bool RemoveNavigationBarItem(EntityType entityType)
        {
            ConfigToolNavigationBarItem itemToRemove = null;

            foreach (var candidate in m_navigationItems)
            {
                foreach (var current in candidate.EntityTypes)
                {
                    if (current == entityType)
                    {
                        itemToRemove = candidate;
                        break;
                    }
                }

                if (itemToRemove != null)
                {
                    break;
                }
            }

            return itemToRemove != null && m_navigationItems.Remove(itemToRemove);
        }
        #endregion Protected Methods

        #region Internal

        internal IConfigurationTabPage RetrieveMovedPage(Enum item, MovedPageAttribute movedAttribute)
        {
            if (m_movedPagePresenter == null)
            {
                m_movedPagePresenter = new MovedPagePresenter();
                m_movedPagePresenter.Initialize(this.Workspace);
            }

            m_movedPagePresenter.Setup(item, this, movedAttribute);

            return m_movedPagePresenter;
        }

        #endregion Internal
        #region Private
        private void ShowVideoPreviewCommandExecuted(IWorkspaceCommand command, ExecuteCommandEventArgs args)
        {
            var camera = this.Proxy.EntityManager.GetEntity<IBOCamera>(this.DisplayedEntity);
            if (camera != null)
            {
                m_isInPreviewVideoMode = true;
                var videoService = Workspace.Services.Get<VideoSurveillance.Interfaces.Services.IVideoService>();
                if (videoService != null)
                {
                    // Create a preview control for our entity.
                    var ctl = videoService.GetPreviewControl();
                    if (ctl != null)
                    {
                        ctl.Initialize(Workspace);
                        ctl.Closed += this.OnPreviewControlClosed;
                        ctl.Preview(this.DisplayedEntity);
                        this.ClosePreviewControl(); // Make sure we close any existing one.
                        this.PreviewControl = ctl;
                        args.Handled = true;
                    }
                }
            }
        }

        private void ShowVideoPreviewCommandEvaluated(IWorkspaceCommand command, EvaluateCommandEventArgs args)
        {
            var camera = this.Proxy.EntityManager.GetEntity<IBOCamera>(this.DisplayedEntity);
            if (camera != null)
            {
                var isPreviewVisible = this.Workspace.Options["Diagnostic"] != null &&
                    (bool)this.Workspace.Options["Diagnostic"]["ShowCameraPreview"];
                var isAllowVideoGranted =
                    this.Workspace.Privileges.HasPrivilege(this.DisplayedEntity, Privilege.AllowVideo);

                if (isPreviewVisible && isAllowVideoGranted)
                {
                    args.CanExecute = true;
                    args.Handled = true;
                }
            }
        }

        private void ShowPreviewVideo()
        {
            if (this.Workspace.Privileges.HasPrivilege(this.DisplayedEntity, Privilege.AllowVideo) && this.DisplayedEntity != Guid.Empty)
            {
                var camera = this.Proxy.EntityManager.GetEntity<IBOCamera>(this.DisplayedEntity);
                if (camera != null)
                {
                    m_isInPreviewVideoMode = true;
                    if (this.PreviewControl == null)
                    {
                        var videoService = Workspace.Services.Get<VideoSurveillance.Interfaces.Services.IVideoService>();
                        if (videoService != null)
                        {
                            var ctl = videoService.GetPreviewControl();
                            if (ctl != null)
                            {
                                ctl.Initialize(Workspace);
                                ctl.Closed += this.OnPreviewControlClosed;
                                ctl.Preview(this.DisplayedEntity);
                                this.PreviewControl = ctl;
                            }
                        }
                    }
                }
            }
        }
        #endregion
        #region Handlers
        private static object OnPropertyNavigationBarItemCoerceValue(DependencyObject d, object baseValue)
        {
            if (d is ConfigurationPage configuration)
            {
                if (baseValue is ConfigToolNavigationBarItem value)
                {
                    return configuration.OnNavigationBarItemCoerceValue(value);
                }
            }
            return baseValue;
        }

        private static object OnPropertyShowLeftPaneCoerceValue(DependencyObject d, object baseValue)
        {
            if (d is ConfigurationPage configuration && baseValue is bool value)
            {
                return configuration.OnShowLeftPaneCoerceValue(value);
            }

            return baseValue;
        }

        #endregion

        #region Private
        private ConfigurationPageAttribute GetConfigurationPageAttribute()
        {
            var configPageAttributes = (this.GetType().GetCustomAttributes(typeof(ConfigurationPageAttribute), true)).OfType<ConfigurationPageAttribute>().Where(a => a.IsEnabledFromAssociatedFeatureFlag()).ToArray();
            if (configPageAttributes.Length == 1)
            {
                return configPageAttributes[0];
            }
            return null;
        }

        private void InternallySelectNavigationBarItem(ConfigToolNavigationBarItem item)
        {
            try
            {
                m_isSelectingNavigationBarItem = true;
                NavigationBarItem = item;
            }
            finally
            {
                m_isSelectingNavigationBarItem = false;
            }
        }

        private bool IsCustomItemAvailable(Enum e)
        {
            var isAdmin = true;
            if (!this.Proxy.IsAdministrator)
            {
                // Check for access level
                var attrs = e.GetFieldAttributes<AccessReservedToAdminAttribute>();
                if (attrs.Length > 0)
                {
                    var adminAttribute = attrs[0];
                    if (adminAttribute != null)
                    {
                        // Not administrator
                        isAdmin = false;
                    }
                }
            }

            if (isAdmin)
            {
                // Check FeatureAvailability from attribute
                var featureAttributes = e.GetFieldAttributes<FeatureAvailabilityAttribute>();
                foreach (var fa in featureAttributes)
                {
                    if (!FeatureAvailabilityManager.Instance.IsAvailable(fa.Features))
                    {
                        isAdmin = false;
                        break;
                    }
                }
            }
            return isAdmin;
        }

        private void LoadConfig(Guid entity)
        {
            LoadConfiguration?.Invoke(this, new LoadConfigurationEventArgs(entity));
        }

        private ConfigToolNavigationBarItem OnNavigationBarItemCoerceValue(ConfigToolNavigationBarItem newValue)
        {
            if (!EndModifications().GetValueOrDefault())
            {
                return this.NavigationBarItem;
            }

            return newValue;
        }

        private bool OnShowLeftPaneCoerceValue(bool newValue)
        {
            if (this.HideCustomItemsPaneWhenSingle && this.CustomItems.Count == 1)
            {
                return false;
            }

            return newValue;
        }

        private void SetSelectedItems(IEnumerable<BrowserItem> items)
        {
            m_selectedEntities.Clear();
            m_selectedItems.Clear();

            if (items != null)
            {
                foreach (var item in items)
                {
                    this.m_selectedEntities.Add(item.Guid);
                    this.m_selectedItems.Add(item);
                }
            }

            this.SelectedEntitiesChanged?.Invoke(this, EventArgs.Empty);

            if (!m_isSelectingNavigationBarItem)
            {
                var displayEntity = Guid.Empty;
                foreach (var item in this.m_selectedEntities)
                {
                    if (displayEntity == Guid.Empty)
                    {
                        displayEntity = item;
                    }
                    else
                    {
                        if (item != displayEntity)
                        {
                            // more than one entity is selected so we don't know what to display.
                            displayEntity = Guid.Empty;
                            break;
                        }
                    }
                }

                DisplayEntity(displayEntity);
                var camera = this.Proxy.EntityManager.GetEntity<IBOCamera>(displayEntity);
                if (camera != null && this.m_isInPreviewVideoMode)
                {
                    ShowPreviewVideo();
                }
                else
                {
                    this.m_isInPreviewVideoMode = false;
                    if (this.PreviewControl != null)
                    {
                        ClosePreviewControl();
                    }
                }
            }
            else
            {
                if (items == null || items.Count() == 0)
                {
                    DisplayEntity(Guid.Empty);
                    ShowPreviewVideo();
                }
            }
        }

        private void SetSelectedEntities(IEnumerable<Guid> entities)
        {
            m_selectedEntities.Clear();
            m_selectedItems.Clear();
            if (entities != null)
            {
                m_selectedEntities.AddRange(entities);
            }
            this.SelectedEntitiesChanged?.Invoke(this, EventArgs.Empty);
        }

        private void SubscribeProxy()
        {
            if (this.Proxy != null)
            {
                this.Proxy.LoggingOff += this.OnProxyLoggingOff;
                this.Proxy.LoggedOff += this.OnProxyLogOff;
            }
        }

        private void SwitchToPartitionView()
        {
            // The current view is a partition view.
            if (this.IsShowPartitionsEnabled)
            {
                return;
            }

            // The default view already shows partitions, so there is no need to switch view mode.
            if (DefaultViewType.IsSubclassOf(typeof(EntityBrowserPartitionView)) || DefaultViewType == typeof(EntityBrowserPartitionView))
            {
                return;
            }

            // This particular entity is in a partition, so switch view mode.
            IsShowPartitionsEnabled = true;
        }

        private void UnsubscribeProxy()
        {
            if (this.Proxy != null)
            {
                this.Proxy.LoggingOff -= this.OnProxyLoggingOff;
                this.Proxy.LoggedOff -= this.OnProxyLogOff;
            }
        }

        #endregion
        #endregion
    }
}
