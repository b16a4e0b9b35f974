using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Platform.EventFiltering;
using Lantedor.Windows.Controls;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls.Dialogs
{
    /// <summary>
    /// Dialog used to configure all filters for a specific door reader.
    /// </summary>
    public partial class EntityEventsFilterConfigSetDlg : WorkspaceWindow, IDisposable
    {
        #region Nested types

        /// <summary>
        /// Filter, hold associated TabItem and EntityEventsFilterCtl.
        /// </summary>
        private class Filter
        {
            public Filter(TabItem tab, EntityEventsFilterCtl control)
            {
                // Links a tab with the filter control it hosts, so that an event from a control
                // can be routed back to its tab by FilterPosition.
                Tab = tab;
                Control = control;
            }

            public TabItem Tab { get; set; }
            public EntityEventsFilterCtl Control { get; set; }
        }

        #endregion



        #region Constants
        /// <summary>
        /// Matches the three tabs declared in the XAML; m_filters and ForEachFilters rely on each
        /// slot being filled.
        /// </summary>
        private const int MaxFilterCount = 3;

        #endregion

        private readonly Filter[] m_filters = new Filter[MaxFilterCount];
        private Guid m_selectedEntityGuid = Guid.Empty;
        private IBOEntity m_selectedEntity;
        private EntityEventsFilterCtl m_activeTabCtl;
        #region Dependency Properties

        /// <summary>
        /// Define whether the dialog is opened from Security Desk.
        /// </summary>
        public static readonly DependencyProperty IsSecurityDeskProperty = DependencyProperty.Register(nameof(IsSecurityDesk), typeof(bool), typeof(EntityEventsFilterConfigSetDlg), new PropertyMetadata(false));

        /// <summary>
        /// Define whether the data on the screen has been changed.
        /// </summary>
        public static readonly DependencyProperty IsDirtyProperty = DependencyProperty.Register(nameof(IsDirty), typeof(bool), typeof(EntityEventsFilterConfigSetDlg), new PropertyMetadata(false));

        /// <summary>
        /// This is needed when show lable \"Cannot edit\" when open form from Config Tool.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyInfoProperty = DependencyProperty.Register(nameof(ReadOnlyInfo), typeof(string), typeof(EntityEventsFilterConfigSetDlg), new PropertyMetadata(string.Empty));

        #endregion

        #region Properties

        /// <summary>
        /// Whether the data on the screen has been changed.
        /// </summary>
        public bool IsDirty
        {
            get => (bool)GetValue(IsDirtyProperty);
            set => SetValue(IsDirtyProperty, value);
        }

        /// <summary>
        /// Whether the dialog is opened from Security Desk.
        /// </summary>
        public bool IsSecurityDesk
        {
            get => (bool)GetValue(IsSecurityDeskProperty);
            set => SetValue(IsSecurityDeskProperty, value);
        }

        /// <summary>
        /// Information displayed when the active filter cannot be edited.
        /// </summary>
        public string ReadOnlyInfo
        {
            get => (string)GetValue(ReadOnlyInfoProperty);
            set => SetValue(ReadOnlyInfoProperty, value);
        }

        #endregion
        #region Constructors

        /// <summary>
        /// Workspace dialogue constructor.
        /// </summary>
        /// <param name="workspace"></param>
        public EntityEventsFilterConfigSetDlg(IWorkspace workspace)
        {
            //Initialize with workspace
            Initialize(workspace);

            InitializeComponent();
        }
        #endregion

        #region Override methods and properties

        /// <summary>
        /// Centralize initialization code to be able to share with constructors.
        /// </summary>
        /// <param name="selectedEntity"></param>
        private void Initialize(IBOEntity selectedEntity)
        {
            // This also runs from the constructor with the workspace as the argument; the entity
            // is set again when ShowDialog calls Initialize a second time.
            Guard.ArgumentNotNull(selectedEntity, "selectedEntity");

            IsSecurityDesk = Workspace.ApplicationType == ApplicationType.SecurityDesk || Workspace.ApplicationType == ApplicationType.SecurityDeskPortable;

            m_selectedEntityGuid = selectedEntity.EntityGuid;
            m_selectedEntity = selectedEntity;

            // Create filters wrappers
            m_filters[0] = new Filter(tabItem1, ctl1);
            // Slot order must match FilterPosition and ConfigurationPosition, which are used as
            // indexes into this array.
            m_filters[1] = new Filter(tabItem2, ctl2);
            m_filters[2] = new Filter(tabItem3, ctl3);

            SetTitle();
            SetTabHeaders();

            // Subscribing happens again on each Initialize call, so the handlers can be attached
            // more than once.
            SubscribeFromProxy();
            SubscribeFromAllFilterChanges();

            // Filters are initialized before a tab is chosen, because the choice reads
            // IsCurrentlyActive and IsReadOnly from each control.
            InitializeFilters();
            SelectMostRelevantFilter();
        }

        private void InitializeFilters()
        {
            ForEachFilters(filter =>
            {
                // Initialize it first, if filter does not exist yet it will be created.
                filter.Control.Initialize(Workspace, m_selectedEntity);
            });
        }

        /// <summary>
        /// Priority is: first active filter, then first editable filter, otherwise the default tab
        /// at index 0.
        /// </summary>
        private void SelectMostRelevantFilter()
        {
            //First we try and find an active filter
            EntityEventsFilterCtl relevantFilter = null;
            ForEachFilters(filter =>
            {
                // Find the first active filter
                if (relevantFilter == null && filter.Control.IsCurrentlyActive)
                {
                    relevantFilter = filter.Control;
                }
            });

            if (relevantFilter != null)
            {
                tabCtl.SelectedIndex = relevantFilter.FilterPosition;
                return;
            }

            //Now we try and find the first non-read only filter
            ForEachFilters(filter =>
            {
                // Find the first non readonly filter
                if (relevantFilter == null && !filter.Control.IsReadOnly)
                {
                    relevantFilter = filter.Control;
                }
            });

            if (relevantFilter != null)
            {
                tabCtl.SelectedIndex = relevantFilter.FilterPosition;
                return;
            }

            //Finally, we don't do anything and the form appears with the first 
            //filter selected by default
        }

        private void SetTitle()
        {
            //Set title
            Title = $"{TLanguage.GetString(14272)} - {m_selectedEntity.Name}";
        }

        #endregion

        #region Event Handling

        /// <summary>
        ///  Method to dispose this object
        /// </summary>
        public void Dispose()
        {
            // Both the filter handlers and the proxy handlers are detached before the controls are
            // disposed, so late events do not reach disposed controls.
            UnsubscribeFromAllFilterChanges();
            UnsubscribeFromProxy();

            // Dispose all filters
            ForEachFilters(filter =>
            {
                filter?.Control?.Dispose();
            });


            base.Dispose();
        }

        /// <summary>
        /// Method to change the tab label foreground color depending of active state
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnActiveStateChanged(object sender, EventArgs e)
        {
            if (sender is EntityEventsFilterCtl filterCtl)
            {
                // Orange marks the tab of the filter that is currently active; the others go back
                // to white.
                m_filters[filterCtl.FilterPosition].Tab.Foreground = filterCtl.IsCurrentlyActive ? Brushes.Orange : Brushes.White;
            }
        }

        /// <summary>
        /// Method to set the tab label text to the filter name
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnFilterNameChanged(object sender, EventArgs e)
        {
            if (sender is EntityEventsFilterCtl filterCtl)
            {
                m_filters[filterCtl.FilterPosition].Tab.Header = filterCtl.FilterName;
            }
        }

        /// <summary>
        /// If an EventFilterConfiguration is added, load it in the matching filter
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProxyEntityAdded(object sender, EntityAddedEventArgs e)
        {
            // Changes made by this client are skipped because the controls already hold the local
            // state.
            if (m_selectedEntity == null || e.IsLocalUpdate)
            {
                return;
            }

            foreach (var eventInsertData in e.Updates)
            {
                if (eventInsertData.EntityType == EntityType.IBEventFilterConfiguration)
                {
                    IBOEventFilterConfiguration myFilter = Proxy.EntityManager.GetEntity<IBOEventFilterConfiguration>(eventInsertData.EntityGuid);
                    if (myFilter != null && myFilter.AssociatedEntity == m_selectedEntity.EntityGuid)
                    {
                        // ConfigurationPosition indexes m_filters directly, so it must lie between
                        // 0 and 2.
                        m_filters[myFilter.ConfigurationPosition].Control.FilterEntity = myFilter;
                        m_filters[myFilter.ConfigurationPosition].Control.InitializeData();
                    }
                }
            }
        }

        /// <summary>
        /// If the selected entity is removed close the form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProxyEntityRemoved(object sender, EntityRemovedEventArgs e)
        {
            if (m_selectedEntity == null || e.IsLocalUpdate)
            {
                return;
            }

            // Any removal event is checked against the selected entity's Deleted flag, not only
            // its own removal.
            if (m_selectedEntity.Deleted)
            {
                EmoMessageBox.Show(TLanguage.GetString(318), string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Exclamation, this);
                Close();
            }
        }

        /// <summary>
        /// If the EventFilterConfiguration is invalidated for the right schedule
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            if (m_selectedEntity == null || e.IsLocalUpdate)
            {
                return;
            }

            foreach (var update in e.Updates)
            {
                if (update.EntityType == EntityType.IBEventFilterConfiguration)
                {
                    ForEachFilters(filter =>
                    {
                        if (filter.Control.FilterEntity != null &&
                        filter.Control.FilterEntity.EntityGuid == update.EntityGuid &&
                        update.IsAnyFlagSet(ValidFlags.Name | ValidFlags.EntityEnabled))
                        {
                            filter.Control.ReevaluateAfterEntityInvalidated();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Method used to keep track of current page dirty state
        /// </summary>
        private void OnDirtyStateChanged(object sender, EventArgs e)
        {
            // The dirty state follows only the active tab; edits on other tabs do not enable Save
            // or Cancel.
            IsDirty = m_activeTabCtl?.IsDirty ?? false;
        }

        /// <summary>
        /// Save button event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnButtonSaveClick(object sender, RoutedEventArgs e)
        {
            if (m_activeTabCtl?.IsDirty ?? false)
            {
                m_activeTabCtl.Save();
            }
        }

        /// <summary>
        /// Cancel button event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnButtonCancelClick(object sender, RoutedEventArgs e)
        {
            if (m_activeTabCtl?.IsDirty ?? false)
            {
                // Cancel reloads the stored data into the control, dropping its unsaved edits.
                m_activeTabCtl.InitializeData();
            }
        }

        /// <summary>
        /// Closing event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnClosing(object sender, CancelEventArgs e)
        {
            // This handler never sets e.Cancel, so the window always closes, whether or not the
            // changes are saved.
            HandleUnsavedChanges();
        }

        /// <summary>
        /// Close button event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnButtonCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Show the filter configuration dialog for the given entity.
        /// </summary>
        /// <param name="workspace"></param>
        /// <param name="entityGuid"></param>
        public static void ShowDialog(IWorkspace workspace, Guid entityGuid)
        {
            IDatastoreProxy myProxy = workspace?.Proxy;
            // Without a logged-on proxy, no dialog is shown and the method returns silently.
            if (myProxy == null || !myProxy.IsLoggedOn)
            {
                return;
            }

            using (EntityEventsFilterConfigSetDlg selectionDlg = new EntityEventsFilterConfigSetDlg(workspace))
            {
                IBOEntity selectedEntity = myProxy.EntityManager.GetEntity<IBOEntity>(entityGuid);
                // An unknown GUID gives a null entity, and the Guard in Initialize rejects that.
                selectionDlg.Initialize(selectedEntity);
                selectionDlg.ShowDialog();
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Subscribe from all filter changes.
        /// </summary>
        private void SubscribeFromAllFilterChanges()
        {
            ForEachFilters(filter =>
            {
                SubscribeFromFilterChanges(filter.Control);
            });
        }

        /// <summary>
        /// Unsubscribe from changes from all filters
        /// </summary>
        private void UnsubscribeFromAllFilterChanges()
        {
            ForEachFilters(filter =>
            {
                UnsubscribeFromFilterChanges(filter.Control);
            });
        }

        /// <summary>
        /// Subscribe to filter changes
        /// </summary>
        /// <param name="filterCtl"></param>
        private void SubscribeFromFilterChanges(EntityEventsFilterCtl filterCtl)
        {
            // Make sure that the control is not null.
            if (filterCtl == null)
            {
                return;
            }

            filterCtl.OnDirtyStateChanged += OnDirtyStateChanged;
            filterCtl.OnFilterNameChanged += OnFilterNameChanged;
            filterCtl.OnActiveStateChanged += OnActiveStateChanged;
        }

        /// <summary>
        /// Unsubscribe from filter changes.
        /// </summary>
        /// <param name="filterCtl"></param>
        private void UnsubscribeFromFilterChanges(EntityEventsFilterCtl filterCtl)
        {
            if (filterCtl != null)
            {
                // OnActiveStateChanged is not detached here.
                filterCtl.OnDirtyStateChanged -= OnDirtyStateChanged;
                filterCtl.OnFilterNameChanged -= OnFilterNameChanged;
            }
        }

        /// <summary>
        /// Set the headers when the Configuration is first opened
        /// </summary>
        private void SetTabHeaders()
        {
            foreach (Guid myGuid in m_selectedEntity.EventFilters)
            {
                IBOEventFilterConfiguration myFilter = Proxy.EntityManager.GetEntity<IBOEventFilterConfiguration>(myGuid);

                if (myFilter != null)
                {
                    m_filters[myFilter.ConfigurationPosition].Tab.Header = myFilter.Name;
                }
            }

            ForEachFilters(filter =>
            {
                if (filter.Tab.Header == null)
                {
                    // Tabs without a stored configuration get a numbered default name, where
                    // position 0 is shown as 1.
                    filter.Tab.Header = string.Format(TLanguage.GetString(17974), filter.Control.FilterPosition + 1);
                }
            });
        }

        /// <summary>
        /// Subscribes to EntityAdded, EntityRemoved and EntityInvalidated proxy events.
        /// </summary>
        private void SubscribeFromProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityAdded += OnProxyEntityAdded;
                Proxy.EntityManager.EntityRemoved += OnProxyEntityRemoved;
                Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
            }
        }

        /// <summary>
        /// Unsubscribes from EntityAdded, EntityRemoved and EntityInvalidated proxy events.
        /// </summary>
        private void UnsubscribeFromProxy()
        {
            if (Proxy != null)
            {
                Proxy.EntityManager.EntityAdded -= OnProxyEntityAdded;
                Proxy.EntityManager.EntityRemoved -= OnProxyEntityRemoved;
                Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
            }
        }

        /// <summary>
        /// Simple helper method to perform a given action for each available filters
        /// </summary>
        /// <param name="action">Action to invoke on filter</param>
        private void ForEachFilters(Action<Filter> action)
        {
            for (int i = 0; i < MaxFilterCount; i++)
            {
                action(m_filters[i]);
            }
        }

        /// <summary>
        /// Method to change the data when the tab page is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectedConfigChange(object sender, SelectionChangedEventArgs e)
        {
            // we get event directly from both on TabControl and TabItem so we need to make sure that this is coming from TabControl to prevent exception
            if (!(sender is TabControl) || !(e.OriginalSource is TabControl))
            {
                return;
            }

            // Unsaved edits are settled before m_activeTabCtl moves to the new tab, so the prompt
            // refers to the tab being left.
            HandleUnsavedChanges();
            if (e.AddedItems.Count == 1)
            {
                if (e.AddedItems[0] is TabItem item && item.Content is EntityEventsFilterCtl filterCtl)
                {
                    m_activeTabCtl = filterCtl;
                    // The newly selected tab is reloaded from storage every time it is chosen.
                    m_activeTabCtl.InitializeData();
                    UpdateLblEditInfo();
                }
            }
        }

        private void HandleUnsavedChanges()
        {
            if (m_activeTabCtl != null && m_activeTabCtl.IsDirty)
            {
                // The parent is null here, so the prompt is not tied to this window.
                EmoMessageBoxResult result = EmoMessageBox.Show(string.Format(TLanguage.GetString(200), m_activeTabCtl.FilterName), string.Empty, TLanguage.GetString(17), TLanguage.GetString(11033), EmoMessageBoxImage.Question, EmoMessageBoxInput.YesNo, null);
                EmoMessageBoxInput input = result.Input;
                if (input == EmoMessageBoxInput.PrimaryAction)
                {
                    m_activeTabCtl.Save();
                }
            }
        }

        /// <summary>
        /// Hide/show the "Info Label" depends on ReadOnly property
        /// </summary>
        private void UpdateLblEditInfo()
        {
            // In Security Desk only read-only filters show the notice; elsewhere it is always
            // shown for the first two positions.
            if ((IsSecurityDesk && m_activeTabCtl.IsReadOnly) || (!IsSecurityDesk && (m_activeTabCtl.FilterPosition == 0 || m_activeTabCtl.FilterPosition == 1)))
            {
                ReadOnlyInfo = TLanguage.GetString(17973);
            }
            else
            {
                ReadOnlyInfo = string.Empty;
            }
        }
        #endregion
    }
}
