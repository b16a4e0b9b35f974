/*
 * Builds and keeps up to date the home page tools section: a fixed list of workspace command
 * items, plus external tool items fetched asynchronously. Initialize must be called first; it
 * hooks proxy log-on and log-off, builds the default list, then, either at once or when the
 * workspace raises Initialized, hooks the home service favorites, registers the tools and starts
 * the external fetch. RefreshTools rebuilds the visible list from m_tools and marks favorites; it
 * reruns on log-on, on favorites changes and on offline log-off. m_toolsOrigin keeps the defaults
 * so an emptied m_tools can be refilled.
 */
using Lantedor.Threading;
using Lantedor.Epsilon.Common.Interfaces.Commands;
using Lantedor.Platform.Common.PlatformFeatureFlags;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Windows.Data;
using Lantedor.Synergis.Windows.Data.Converters;
using Lantedor.Synergis.Windows.Data.Extensions;
using Lantedor.Synergis.Windows.Data.Interfaces;
using Lantedor.Windows.Data.Converters;
using Lantedor.Workspace;
using Lantedor.Workspace.Options;
using Lantedor.Synergis.Common.Interfaces.Export;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using IWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;

namespace Lantedor.Platform.Windows.Controls.HomePage{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    /// <summary>
    /// Interaction logic for Tools.xaml
    /// </summary>
    public partial class Tools : UserControl, IWorkspaceExtension,IDisposable
    {
        #region Public Properties
        /// <summary>
        /// External tool items viewable collection.
        /// </summary>
        public ObservableCollection<ToolsMenuExtensionItem> ExternalToolsView { get; private set; }

        /// <summary>
        /// Workspace reference
        /// </summary>
        public IWorkspace Workspace { get; private set; }
        #endregion

        #region Private Properties
        /// <summary>
        /// Working list behind m_toolsCtl; RefreshTools may clear it, append the export tool to it,
        /// or refill it from m_toolsOrigin.
        /// </summary>
        private readonly List<WorkspaceCommandHomeItem> m_tools = new List<WorkspaceCommandHomeItem>();
        /// <summary>
        /// Filled once at the end of InitializeTools and never cleared in this class, so it stays
        /// the source of the default tools.
        /// </summary>
        private readonly List<WorkspaceCommandHomeItem> m_toolsOrigin = new List<WorkspaceCommandHomeItem>();

        /// <summary>
        /// Created with the control but only given the workspace in BeginRetrieveExternalTools,
        /// right before each fetch starts.
        /// </summary>
        private readonly ToolsMenuExtensionsService m_toolsMenuExtensionsService = new ToolsMenuExtensionsService();
        #endregion


        #region Constructors
        /// <summary>
        /// Standard constructor
        /// </summary>
        public Tools()
        {
            // The collection exists from construction on; OnExtensionsLoaded only ever adds to it.
            ExternalToolsView = new ObservableCollection<ToolsMenuExtensionItem>();
            InitializeComponent();
        }
        #endregion


        #region IDispose
        /// <inheritdoc />
        public void Dispose()
        {
            // Removes the favorites and proxy handlers so those sources stop calling into this
            // control.
            Dispose(true);
        }

        /// <summary>
        /// Dispose overload.
        /// </summary>
        /// <param name="disposing">True to dispose managed resources. False to dispose unmanaged resources.</param>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Managed objects
                UnsubscribeHomeService();
                UnsubscribeProxy();
            }
        }
        #endregion

        #region Callbacks
        /// <summary>
        /// Callback on the extension loaded. Executed on worker thread.
        /// </summary>
        /// <param name="ar">Async result</param>
        private void OnExtensionsLoaded(IAsyncResult ar)
        {
            if (m_toolsMenuExtensionsService != null)
            {
                // EndRetrieve takes the same IAsyncResult to collect the list whose fetch
                // BeginRetrieveExternalTools started.
                var extensions = m_toolsMenuExtensionsService.EndRetrieve(ar);
                // A null or empty result stops here, leaving the home service and
                // ExternalToolsView unchanged.
                if (extensions != null && extensions.Count > 0)
                {
                    // Item creation, registration and collection changes are wrapped in one
                    // delegate so they run through the Dispatcher instead of on the callback
                    // thread.
                    Action updateUI = () =>
                    {
                        // Capacity is set to the extension count; each extension becomes exactly
                        // one item.
                        var items = new List<ToolsMenuExtensionItem>(extensions.Count);
                        foreach (var extension in extensions)
                        {
                            var item = new ToolsMenuExtensionItem(extension);
                            // Each item receives the workspace before it is registered or shown.
                            item.Initialize(Workspace);
                            items.Add(item);
                        }

                        // Registration with the home service comes before the items are added to
                        // ExternalToolsView.
                        RegisterExternalTools(items);

                        // Add Tasks to ExternalTools
                        foreach (var item in items)
                        {
                            ExternalToolsView.Add(item);
                        }
                    };

                    // Only this delegate is sent to the Dispatcher; EndRetrieve and the count
                    // check above ran on the callback thread.
                    Dispatcher.SafeInvoke(updateUI);
                }
            }
        }

        /// <summary>
        /// Handler for the FavoritesItems collection changed event.
        /// </summary>
        /// <param name="sender">HomeService object</param>
        /// <param name="e">Event arguments</param>
        private void OnHomeServiceFavoritesItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Any change to the favorites, of any kind, rebuilds the whole list so that every
            // item's IsFavorite is read again.
            RefreshTools();
        }

        /// <summary>
        /// Proxy logged off event callback.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LoggedOffEventArgs" /> instance containing the event data.</param>
        private void OnProxyLoggedOff(object sender, LoggedOffEventArgs e)
        {
            // Log-off is handled only for SecurityDesk; for other application types the list shown
            // stays as it is.
            if (Workspace != null)
            {
                if (Workspace.ApplicationType == ApplicationType.SecurityDesk)
                {
                    // With OfflineAccess on, the list is rebuilt and the current m_tools still
                    // shows while disconnected; with it off, both the shown items and m_tools are
                    // emptied.
                    if ((bool)((IDependencyPropertyContainer) Workspace.Options["Security"])["OfflineAccess"])
                    {
                        RefreshTools();
                    }
                    else
                    {
                        m_toolsCtl.Items.Clear();
                        // Emptying m_tools means the next RefreshTools run while connected finds
                        // it empty and refills it from m_toolsOrigin.
                        m_tools.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Proxy logged on event callback.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LoggedOnEventArgs" /> instance containing the event data.</param>
        private void OnProxyLoggedOn(object sender, LoggedOnEventArgs e)
        {
            // The workspace is connected at this point, so an m_tools that was emptied at log-off
            // is restored from the defaults.
            RefreshTools();
        }

        /// <summary>
        /// Handles the Initialized event of the Workspace control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="InitializedEventArgs"/> instance containing the event data.</param>
        private void OnWorkspaceInitialized(object sender, InitializedEventArgs e)
        {
            // The handler removes itself first so the setup below runs only once, even if
            // Initialized is raised again.
            Workspace.Initialized -= OnWorkspaceInitialized;

            // Necessary for refreshing external tools
            SubscribeHomeService();

            // Relies on InitializeTools having already filled m_tools during Initialize.
            RegisterTools();

            // Retrieve external tools
            BeginRetrieveExternalTools();
        }
        #endregion


        #region IWorkspaceExtension Members
        /// <summary>
        /// Standard initialize method
        /// </summary>
        /// <param name="workspace">Reference to the workspace.</param>
        public void Initialize(Lantedor.Workspace.IWorkspace workspace)
        {
            // A null workspace throws here, before any state is set.
            Guard.ArgumentNotNull(workspace, nameof(workspace));

            // The argument is the Lantedor.Workspace interface and is cast to the aliased Epsilon
            // IWorkspace; an object that does not implement both throws InvalidCastException here.
            Workspace = (IWorkspace)workspace;

            // Proxy handlers are hooked whether or not the workspace is initialized yet.
            SubscribeProxy();

            // Builds m_tools and m_toolsOrigin before any registration or refresh can read them.
            InitializeTools();

            // The same three steps as OnWorkspaceInitialized, in the same order: favorites hook,
            // registration, then the external fetch.
            if (Workspace.IsInitialized)
            {
                // Necessary for refreshing external tools
                SubscribeHomeService();

                RegisterTools();

                // Retrieve external tools
                BeginRetrieveExternalTools();
            }
            else
            {
                // Setup is deferred until the workspace raises Initialized; OnWorkspaceInitialized
                // then runs it once.
                Workspace.Initialized += OnWorkspaceInitialized;
            }
        }
        #endregion

        #region Helper Methods

        #region Proxy

        /// <summary>
        /// True only for the ConfigurationTool application with a configuration service whose
        /// RemoteConfig is set; a missing workspace or service yields false.
        /// </summary>
        private bool IsRemoteConfig()
        {
            var settingsService = Workspace?.Services.Get<IConfigurationService>();
            return Workspace?.ApplicationType == ApplicationType.ConfigurationTool
                   && settingsService != null
                   && settingsService.RemoteConfig;
        }

        /// <summary>
        /// Hooks into the proxy.
        /// </summary>
        private void SubscribeProxy()
        {
            // Skipped when there is no proxy; UnsubscribeProxy checks the same condition, so it
            // only removes what this method could have added.
            if (Workspace != null && Workspace.Proxy != null)
            {
                Workspace.Proxy.LoggedOn += OnProxyLoggedOn;
                Workspace.Proxy.LoggedOff += OnProxyLoggedOff;
            }
        }

        /// <summary>
        /// Unhooks into the proxy.
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (Workspace != null && Workspace.Proxy != null)
            {
                Workspace.Proxy.LoggedOn -= OnProxyLoggedOn;
                Workspace.Proxy.LoggedOff -= OnProxyLoggedOff;
            }
        }
        #endregion

        #region External Tool (Tasks and Custom)

        /// <summary>
        /// The service is given the workspace each time, then the fetch starts with
        /// OnExtensionsLoaded as completion callback and no state object.
        /// </summary>
        private void BeginRetrieveExternalTools()
        {
            if (m_toolsMenuExtensionsService != null)
            {
                m_toolsMenuExtensionsService.Initialize(Workspace);
                m_toolsMenuExtensionsService.BeginRetrieve(OnExtensionsLoaded, null);
            }
        }
        #endregion

        #region Tools

        private void InitializeTools()
        {
            // Launch application
            var launchAppCommand = new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.LaunchApplication);
            // Without a workspace, the launch command's Parameter is never assigned.
            if (Workspace != null)
            {
                // Picks the counterpart application to launch. ConfigurationTool and SecurityDesk
                // swap, as do PatientMonitor and PatientMonitorMobile; any other type keeps the
                // SecurityDesk default. For example, running in PatientMonitorMobile sets
                // PatientMonitor.
                ApplicationType applicationType = ApplicationType.SecurityDesk;
                switch (Workspace.ApplicationType)
                {
                    case ApplicationType.ConfigurationTool:
                        applicationType = ApplicationType.SecurityDesk;
                        break;
                    case ApplicationType.SecurityDesk:
                        applicationType = ApplicationType.ConfigurationTool;
                        break;
                    case ApplicationType.PatientMonitor:
                        applicationType = ApplicationType.PatientMonitorMobile;
                        break;
                    case ApplicationType.PatientMonitorMobile:
                        applicationType = ApplicationType.PatientMonitor;
                        break;
                }

                launchAppCommand.Parameter = applicationType;
            }

            var launchApplicationDescriptionConverter = new LaunchApplicationToDescriptionConverter();
            // The converter ignores the bound value and uses only this workspace's application
            // type to choose the description.
            launchApplicationDescriptionConverter.Initialize(Workspace);

            // No Path or Source is set, because Convert never reads the value it receives.
            var launchApplicationDescriptionBinding = new Binding()
            {
                Converter = launchApplicationDescriptionConverter
            };
            BindingOperations.SetBinding(launchAppCommand, WorkspaceCommandHomeItem.HomeDescriptionProperty, launchApplicationDescriptionBinding);

            // The launch command goes first, so it heads both m_tools and the m_toolsOrigin copy.
            m_tools.Add(launchAppCommand);

            // Manage displaying the panels containing these tools or not
            InitializeHeaderItemsControlBinding();

            // Incident
            var reportCmd = new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.ReportIncident, 9596);
            reportCmd.HomeIcon = ImageProvider.GetImageSource(Images.LargeImage.Incidents);
            m_tools.Add(reportCmd);

            // Access troubleshooter
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.LaunchAccessTroubleshooterTool, 9597));

            // Privilege troubleshooter
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.LaunchPrivilegeTroubleshooterTool, 9598));

            // Unit discovery 
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.LaunchUnitDiscoveryTool, 9599));

            // Unit replacement
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.LaunchUnitReplacementTool, 9600));

            // This constructor overload takes the icon directly, whereas the incident item above
            // gets its icon set after construction.
            var moveUnitCmd = new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.LaunchMoveUnitTool, 9610, ImageProvider.GetImageSource(Images.LargeImage.MoveUnit));
            m_tools.Add(moveUnitCmd);

            // Import
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.LaunchImportTool, 9601));

            // Copy configuration
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.LaunchCopyConfigTool, 9602));

            // Archiver Browser
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.BrowseVault, 10230));

            // GVP
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.LaunchLantedorVideoPlayer, 11512));

            // Firmware Upgrade Status
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.ViewFirmwareUpgradeStatus, 9605));

            // Database Action Status
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.ViewDatabaseActionStatus, 9606));

            // Threats
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.ShowThreats, 9607));

            // Diagnostic data collection tool
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.LaunchDiagnosticDataCollectionTool, 10326));

            // Permit session
            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.GrantVideoPermission, 9607));

            // Keep a copy of the default tools list.
            m_toolsOrigin.AddRange(m_tools);
        }

        private void InitializeHeaderItemsControlBinding()
        {
            // The binding is queued with BeginInvoke, so it is set after InitializeTools has
            // returned rather than during it.
            Action action = () =>
            {
                // The nameof parts build the path "Items.Count", so Visibility follows the
                // headered control's item count through CountToVisibilityConverter.
                var binding = new Binding
                {
                    Source = m_homeHeaderedItemsControl,
                    Path = new PropertyPath($"{nameof(m_homeHeaderedItemsControl.Items)}.{nameof(ICollection.Count)}"),
                    Converter = new CountToVisibilityConverter()
                };

                m_homeHeaderedItemsControl.SetBinding(VisibilityProperty, binding);
            };

            Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Build Tools setion with the list of available tools
        /// </summary>
        private void RefreshTools()
        {
            if (Workspace != null)
            {
                // Without a workspace or a home service, neither the shown items nor m_tools
                // change.
                var service = Workspace.Services.Get<IHomeService>();
                if (service != null)
                {
                    // The visible list is always rebuilt from scratch rather than patched.
                    m_toolsCtl.Items.Clear();

                    // If we are in a Remote Config and tools have already been initialized, we'll re-use the same.
                    if (IsRemoteConfig() && m_tools is { Count: > 0 })
                    {
                        // In a remote configuration session any existing list is dropped, so the
                        // code below refills it from the defaults when connected.
                        m_tools.Clear();
                    }

                    if (m_tools == null)
                        return;

                    // Support Export
                    var exportFlags = Workspace?.Proxy.FeatureFlagManager.GetCategory<ExportConfigFlags>();
                    // The property pattern fails for a null category, so the export tool is added
                    // only when ExportConfig is true. The check below keeps it to a single
                    // LaunchExportTool item.
                    if (exportFlags is { ExportConfig: true })
                    {
                        if (m_tools.All(item => item.CommandId != WorkspaceCommands.LaunchExportTool))
                        {
                            m_tools.Add(new WorkspaceCommandHomeItem(Workspace, WorkspaceCommands.LaunchExportTool, 17063));
                        }
                    }

                    // Reload default list if user is connected and list is empty or holds only the export
                    // tool, which then follows the default tools.
                    if (m_tools.All(item => item.CommandId == WorkspaceCommands.LaunchExportTool) && Workspace.IsConnected)
                    {
                        // All() is true for an empty list, so an empty m_tools or one holding only
                        // the export tool gets the defaults inserted at index 0; for example,
                        // [Export] becomes [LaunchApplication, …, Export]. While disconnected
                        // nothing is restored.
                        m_tools.InsertRange(0, m_toolsOrigin);
                    }

                    // Define favorites
                    foreach (var item in m_tools)
                    {
                        // The favorite flag comes from the home service by HomeId, and Update runs
                        // after it is set but before the item is added to the control.
                        item.IsFavorite = service.ContainsFavorite(item.HomeId);
                        item.Update();
                        m_toolsCtl.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Register external tool tasks. External tasks may be added or removed at anytime.
        /// </summary>
        /// <param name="items">The external tools collection.</param>
        private void RegisterExternalTools(IEnumerable<ToolsMenuExtensionItem> items)
        {
            if (Workspace != null)
            {
                var service = Workspace.Services.Get<IHomeService>();
                // A null item sequence or a missing home service registers nothing.
                if (service != null && items != null)
                {
                    foreach (var item in items)
                    {
                        // Every external item gets the same group header and the ExternalTools
                        // priority.
                        item.HomeGroup = TLanguage.GetString(8223);
                        service.Register(item, HomeGroupPriorities.ExternalTools);
                    }
                }
            }
        }

        /// <summary>
        /// Register permanent tasks.
        /// </summary>
        private void RegisterTools()
        {
            if (Workspace != null)
            {
                var service = Workspace.Services.Get<IHomeService>();
                if (service != null)
                {
                    // Tools
                    foreach (var item in m_tools)
                    {
                        // All built-in tools share one group header and the Tools priority.
                        item.HomeGroup = TLanguage.GetString(594);
                        service.Register(item, HomeGroupPriorities.Tools);
                    }
                }

                // Connected: the list is shown at once. Disconnected SecurityDesk or
                // PatientMonitor shows it only with OfflineAccess on; any other disconnected type
                // waits for a log-on event.
                if (Workspace.IsConnected)
                {
                    RefreshTools();
                }
                else if (!Workspace.IsConnected && (Workspace.ApplicationType == ApplicationType.SecurityDesk || Workspace.ApplicationType == ApplicationType.PatientMonitor))
                {
                    // SecurityDesk work offline. Show list of task.
                    if ((bool)((IDependencyPropertyContainer) Workspace.Options["Security"])["OfflineAccess"])
                    {
                        RefreshTools();
                    }
                }
            }
        }


        /// <summary>
        /// Manage the Listener events. Some tasks item may listen to collection changed event and refresh task accordingly.
        /// </summary>
        private void SubscribeHomeService()
        {
            if (Workspace != null)
            {
                var service = Workspace.Services.Get<IHomeService>();
                if (service != null)
                {
                    // Hooked on the same setup path as RegisterTools; UnsubscribeHomeService
                    // removes it when the control is disposed.
                    service.FavoritesItems.CollectionChanged += OnHomeServiceFavoritesItemsCollectionChanged;
                }
            }
        }

        /// <summary>
        /// Unregisters to the Listener events.
        /// </summary>
        private void UnsubscribeHomeService()
        {
            if (Workspace != null)
            {
                var service = Workspace.Services.Get<IHomeService>();
                if (service != null)
                {
                    service.FavoritesItems.CollectionChanged -= OnHomeServiceFavoritesItemsCollectionChanged;
                }
            }
        }
        #endregion
        #endregion


    }

    /// <summary>
    /// Convert home services items to an aggregation of description string
    /// </summary>
    internal sealed class LaunchApplicationToDescriptionConverter : WorkspaceConverter
    {
        #region Convert
        /// <inheritdoc />
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Value, target type and parameter are ignored. SecurityDesk and ConfigurationTool
            // each map to a localized string, and any other type, or no workspace, yields the
            // empty string.
            if (Workspace != null)
            {
                if (Workspace.ApplicationType == ApplicationType.SecurityDesk)
                {
                    return TLanguage.GetString(9609);
                }

                if (Workspace.ApplicationType == ApplicationType.ConfigurationTool)
                {
                    return TLanguage.GetString(9608);
                }
            }

            return string.Empty;
        }
        #endregion
    }
}
