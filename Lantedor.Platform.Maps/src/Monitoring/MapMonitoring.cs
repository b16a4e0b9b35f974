using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using Lantedor.Platform.Maps.Controls;
using Lantedor.Platform.Maps.Items;
using System.Windows.Threading;
using Lantedor.Collections.Generic;
using Lantedor.Extensions;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Correlation;
using Lantedor.Platform.Interfaces.Correlation;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Monitoring.Filter;
using Lantedor.Sentinel.Common.Interfaces.Services;
using Lantedor.Synergis.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Enumerations.Correlation;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.Fields;
using Lantedor.Synergis.Configuration.ApplicationSettings;
using Lantedor.Epsilon.Common.Interfaces.Alarms;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Windows.Data.FeatureManager;
using Lantedor.Workspace;
using Lantedor.Workspace.Options;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;
using IWorkspace = Lantedor.Workspace.IWorkspace;
using EpsilonWorkspace = Lantedor.Epsilon.Common.Interfaces.Workspace.IWorkspace;
using IPage = Lantedor.Workspace.Pages.IPage;
using IDependencyPropertyContainer = Lantedor.Synergis.Common.Interfaces.Export.IDependencyPropertyContainer;

namespace Lantedor.Platform.Maps.Monitoring
{
    /// <summary>
    /// Connects the alarm, event and correlation services to one map host. Service handlers can
    /// fire on any thread, and each one marshals to this object's Dispatcher before touching the
    /// host or map items.
    /// </summary>
    public class MapMonitoring : DependencyObject, IMapMonitoring, IDisposable, IWorkspaceExtension
    {
        #region Datum Management

        /// <summary>
        /// Datum instance container.
        /// </summary>
        private sealed class DatumInstance
        {
            /// <summary>
            /// Keeps the map objects built for one correlation datum so they can be removed when
            /// the datum ends.
            /// </summary>
            public IStatefulDatum Datum { get; }
            
            public DatumKey Key { get; }

            public IList<IMapObject> MapObjects { get; }

            public DatumInstance(IStatefulDatum datum, IList<IMapObject> mapObjects)
            {
                Datum = datum;
                Key = new DatumKey(datum.Datum);
                // Copied so that later changes to the builder's list do not change what gets
                // removed.
                MapObjects = mapObjects.ToList();
            }
        }

        /// <summary>
        /// Notification to display for a map item.
        /// </summary>
        private sealed class EventNotification
        {
            public MapItem MapItem { get; }

            public FieldsCollection Fields { get; }

            public EventNotification(MapItem mapItem, FieldsCollection fields)
            {
                MapItem = mapItem;
                Fields = fields;
            }
        }
        
        /// <summary>
        /// One entry per drawn datum, guarded by locking the dictionary itself because update
        /// handlers can run off the UI thread. Cleared by Dispose and ClearEntityMonitorFilter.
        /// </summary>
        private readonly Dictionary<DatumKey, DatumInstance> m_datums =
            new Dictionary<DatumKey, DatumInstance>();

        #endregion

        #region Fields

        private ICorrelationService m_correlationService;

        public static readonly DependencyProperty HostProperty = DependencyProperty.Register(
            nameof(Host),
            typeof(MapHost),
            typeof(MapMonitoring),
            new PropertyMetadata(null, OnContainerPropertyChanged));
        
        /// <summary>
        /// int.MaxValue means no cap unless the Maps configuration section sets one. A value of 0
        /// shows no notifications.
        /// </summary>
        private static readonly int MaxNotifications = int.MaxValue;

        /// <summary>
        /// False unless configured, which gives one alarm per item. When true,
        /// DisplayAlarmsWithBadge collects all alarms per item.
        /// </summary>
        private static readonly bool ShowBadge;

        private readonly object m_alarmsLock = new object();
        private readonly ObservableCollection<AlarmItem> m_activeAlarms = new ObservableCollection<AlarmItem>();
        private IAlarmService m_alarmService;
        private readonly Dictionary<Guid, Guid> m_alarmSources;
        private EntityMonitorFilter m_entityMonitorFilter;
        private IEventService m_eventService;
        private IDatastoreProxy m_proxy;
        private EpsilonWorkspace m_workspace;
        private IPage m_page;
        private bool m_refreshingActiveAlarms;
        private DispatcherOperation m_latestAlarmUpdate;
        #endregion
        #region Correlation

        /// <summary>
        /// Refreshes the correlation events.
        /// </summary>
        /// <param name="entities">The entities. If Empty, it will refresh for all current entities.</param>
        public void RefreshCorrelationEvents(IEnumerable<Guid> entities)
        {
            // The service is looked up from the workspace on each call, not taken from the
            // subscribed instance. Refreshing therefore works even when EnableMonitoring kept the
            // subscription off.
            var service = ((IWorkspace)m_workspace).Services.Get<ICorrelationService>();

            if (service is null)
            {
                return;
            }
            
            var datums = service.ActiveDatums;

            if (datums is null || !datums.Any())
            {
                return;
            }
            
            ProcessCorrelationEvents(datums, entities);
        }

        private void SubscribeCorrelationService()
        {
            if (m_correlationService is not null)
            {
                m_correlationService.DatumsReceived += OnCorrelationServiceDatumsReceived;
                m_correlationService.DatumsUpdated += OnCorrelationServiceDatumsUpdated;
            }
        }

        private void UnsubscribeCorrelationService()
        {
            if (m_correlationService is not null)
            {
                m_correlationService.DatumsReceived -= OnCorrelationServiceDatumsReceived;
                m_correlationService.DatumsUpdated -= OnCorrelationServiceDatumsUpdated;
            }
        }
        
        private async void ProcessCorrelationEvents(IList<IStatefulDatum> datums, IEnumerable<Guid> entities)
        {
            if (IsDisposed)
            {
                return;
            }
            
            var host = Host;

            if (host is null)
            {
                return;
            }
            
            // Map id, view area and scale are captured once. Every datum in this pass is built for
            // that view, even if the map moves during the awaits below.
            var mapId = host.MapId;
            var view = host.ViewArea;
            var scaleFactor = host.GetScaleFactor(host.Center.Latitude);
            var sources = new HashSet<Guid>();

            // Only null selects every MapItem on the host. An empty sequence leaves sources empty,
            // so nothing is built or added.
            if (entities is null)
            {
                // Refresh events for all current entities (all monitored entities).
                foreach (var item in host.GetViews())
                {
                    if (item is IdentityItem mapItem && !sources.Contains(mapItem.EntityId))
                    {
                        sources.Add(mapItem.EntityId);
                    }
                }
            }
            else
            {
                sources.AddRange(entities.Distinct());
            }

            if (sources.Count > 0)
            {
                var mapObjects = new List<IMapObject>();
                var service = ((IWorkspace)m_workspace).Services.Get<IMapObjectBuilderService>();

                if (service is not null)
                {
                    var context = new MapObjectBuilderContext(mapId, view, scaleFactor, m_page);

                    foreach (var statefulDatum in datums)
                    {
                        var datum = statefulDatum.Datum;
                        var key = datum.DatumKey;

                        // Skip already rendered datums.
                        lock (m_datums)
                        {
                            // A datum already in m_datums keeps its existing map objects. A key is
                            // recorded only after a build returned at least one object, so a datum
                            // that built nothing is tried again on the next refresh.
                            if (m_datums.ContainsKey(key))
                            {
                                continue;
                            }
                        }

                        var additionalParameters = datum.AdditionalParameters;

                        // Get any related entities for the targeted map objects.
                        if (additionalParameters is not null &&
                            additionalParameters.TryGetValue("GeofenceId", out var text) &&
                            !string.IsNullOrEmpty(text))
                        {
                            // GeofenceId holds a comma-separated list of ids, and a datum without
                            // it is never drawn. Example: for "x,<id of a shown entity>", the
                            // first token fails to parse and is skipped, and the second one
                            // builds.
                            var idTokens = text.Split(',');

                            foreach (var idToken in idTokens)
                            {
                                // Tokens that are not GUIDs, or are not among sources, are
                                // ignored.
                                if (Guid.TryParse(idToken, out var guid) && sources.Contains(guid))
                                {
                                    var fields = new FieldsCollection();

                                    fields.Add("Datum", datum);
                                    fields.Add("DatumState", statefulDatum);
                                    
                                    // Process on UI thread since it involves visuals loading.
                                    var objects = await service.BuildAsync(context, fields);
                                    
                                    // An empty build result moves on to the next token.
                                    if (objects is not null && objects.Any())
                                    {
                                        lock (m_datums)
                                        {
                                            // Another pass may have recorded this datum while
                                            // this build was awaited; its objects are kept.
                                            if (m_datums.ContainsKey(key))
                                            {
                                                break;
                                            }

                                            m_datums.Add(key, new DatumInstance(statefulDatum, objects));
                                        }

                                        mapObjects.AddRange(objects);

                                        // One successful build per datum. Later tokens are not
                                        // used, so a datum tied to several shown entities is drawn
                                        // once.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                
                // Called even when mapObjects is empty.
                await host.Add(mapObjects);
            }
        }

        private void OnCorrelationServiceDatumsReceived(object sender, DatumsEventArgs e)
        {
            // Empty batches are ignored before any dispatcher hop.
            if (e.Datums.Count <= 0)
            {
                return;
            }
                
            // null entities means every map item on the host is checked.
            void OnProcessCorrelationEvents() => ProcessCorrelationEvents(e.Datums, null);

            if (Dispatcher.CheckAccess())
            {
                OnProcessCorrelationEvents();
            }
            else
            {
                Dispatcher.BeginInvoke((Action)OnProcessCorrelationEvents);
            }
        }


        private void OnCorrelationServiceDatumsUpdated(object sender, DatumsEventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            
            var toRemove = new List<IMapObject>();

            lock (m_datums)
            {
                foreach (var statefulDatum in e.Datums)
                {
                    // The key comes from InitialDatum, so entries are matched by the datum as
                    // first received.
                    var key = new DatumKey(statefulDatum.InitialDatum);
                    
                    // Only SingleIteration datums are taken off the map. Datums with other
                    // behaviors keep their objects.
                    if (statefulDatum.Behavior == StatefulDatumBehavior.SingleIteration &&
                        m_datums.TryGetValue(key, out var datumInstance))
                    {
                        toRemove.AddRange(datumInstance.MapObjects);
                        // The entry is removed under the lock. The visuals are removed later on
                        // the dispatcher, using Host as it is at that time.
                        m_datums.Remove(key);
                    }
                }
            }
            
            if (toRemove.Any())
            {
                // Process on UI thread since it involves visuals unloading.
                void RemoveEvents()
                {
                    Host?.Remove(toRemove);
                }

                // BeginInvoke is used even on the UI thread, so removal always runs after this
                // handler returns.
                Dispatcher.BeginInvoke((Action)RemoveEvents);
            }
        }

        #endregion
        
        #region IMapMonitoring

        /// <summary>
        /// Gets or sets the host widget for this container.
        /// </summary>
        public IMapHost Host
        {
            get { return (MapHost)GetValue(HostProperty); }
            set { SetValue(HostProperty, value); }
        }

        /// <summary>
        /// Gets or sets weather or not the map can automatically center on alarm
        /// </summary>
        public bool AllowCenterOnAlarm { get; set; }

        /// <summary>
        /// Gets the list of currently active alarms.
        /// </summary>
        /// <returns>A copy of the actual list of alarms.</returns>
        public List<AlarmItem> ActiveAlarms
        {
            get
            {
                lock (m_alarmsLock)
                {
                    // Returns a copy taken under the lock, so callers can enumerate it while
                    // alarms change.
                    return m_activeAlarms.ToList();
                }
            }
        }

        /// <summary>
        /// Raised when the active alarms changed.
        /// </summary>
        public event EventHandler ActiveAlarmsChanged;

        /// <summary>
        /// Gets the disposed state of this object.
        /// </summary>
        /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
        public bool IsDisposed { get; private set; }
        
        /// <summary>
        /// Gets the standard license state.
        /// </summary>
        public bool IsStandardLicenseValid { get; }

        /// <summary>
        /// Gets the value indicating whether the features are enabled.
        /// </summary>
        public static bool EnableMonitoring { get; }
             
        /// <summary>
        /// Set true to monitor clustered Entities
        /// </summary>
        public bool MonitorClusteredEntities { get; set; }

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Initializes static members of the <see cref="MapMonitoring"/> class.
        /// </summary>
        static MapMonitoring()
        {
            // Read once per process. Without a Maps section, monitoring stays enabled,
            // notifications are uncapped and badges are off.
            var mapsSection = (ApplicationConfigurationBase.GetCurrentConfiguration() as UiApplicationConfigurationBase)?.Maps;
            if (mapsSection is not null)
            {
                EnableMonitoring = mapsSection.EnableMonitoring;
                MaxNotifications = mapsSection.MaxNotifications;
                ShowBadge = mapsSection.ClusterShowsActiveItemsBadge;
            }
            else
            {
                EnableMonitoring = true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapMonitoring"/> class.
        /// </summary>
        public MapMonitoring()
        {
            m_alarmSources = new Dictionary<Guid, Guid>();
            IsDisposed = false;

            // Detached again in Dispose.
            m_activeAlarms.CollectionChanged += OnActiveAlarmsCollectionChanged;

            // Read once. When unavailable, alarm events are never subscribed and alarm updates
            // return early for the lifetime of this instance.
            IsStandardLicenseValid = Lantedor.Synergis.Windows.Data.FeatureManager.FeatureAvailabilityManager.Instance.IsAvailable("39889E92-6622-44E2-B08D-3D7C3FC50D03");
            MonitorClusteredEntities = true;
        }

        /// <summary>
        /// Releases all resources used by this <see cref="T:System.Windows.Threading.DispatcherObject" />.
        /// </summary>
        public void Dispose()
        {
            if (m_activeAlarms != null)
            {
                m_activeAlarms.CollectionChanged -= OnActiveAlarmsCollectionChanged;
            }

            // Locked because correlation handlers can touch m_datums from other threads.
            lock (m_datums)
            {
                m_datums.Clear();
            }

            m_page = null;

            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases all resource used by the <see cref="T:System.Windows.Threading.DispatcherObject" /> object.
        /// </summary>
        /// <param name="disposing">True to release both unmanaged and managed resources; false to release only unmanaged resources.</param>
        /// <remarks>Call <see cref="Dispose()" /> when you are finished using the <see cref="T:System.Windows.Threading.DispatcherObject" />. The <see cref="Dispose()" /> method leaves the
        /// <see cref="T:System.Windows.Threading.DispatcherObject" /> in an unusable state. After calling
        /// <see cref="Dispose()" />, you must release all references to the <see cref="T:System.Windows.Threading.DispatcherObject" /> so the garbage collector can reclaim the memory that the
        /// <see cref="T:System.Windows.Threading.DispatcherObject" /> was occupying.</remarks>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting Host to null runs OnItemsChanged, which clears notifications on the old
                // host and queues a filter update. That queued update finds m_entityMonitorFilter
                // null below and does nothing.
                Host = null;

                if (m_alarmService != null)
                {
                    UnsubscribeAlarmService();
                    m_alarmService = null;
                }

                m_alarmSources.Clear();
                
                if (m_eventService != null)
                {
                    UnsubscribeEventService();
                    m_eventService = null;
                }

                if (m_correlationService is not null)
                {
                    UnsubscribeCorrelationService();
                    m_correlationService = null;
                }

                if (m_entityMonitorFilter != null)
                {
                    m_entityMonitorFilter.Dispose();
                    m_entityMonitorFilter = null;
                }
            }
            // Set on both paths. The finalizer path only marks the object disposed and leaves
            // managed objects untouched.
            IsDisposed = true;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~MapMonitoring()
        {
            Dispose(false);
        }
        #endregion
     
        #region Events

        /// <summary>
        /// Called when [container property changed].
        /// </summary>
        /// <param name="d">The d.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnContainerPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as MapMonitoring)?.OnItemsChanged(e);
        }

        /// <summary>
        /// Called when [alarm service alarm received].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AlarmReceivedEventArgs"/> instance containing the event data.</param>
        private void OnAlarmServiceAlarmReceived(object sender, AlarmReceivedEventArgs e)
        {
            // Runs inline on the UI thread, otherwise it is queued. e is captured by the closure.
            void ObjectExtensionsProcessAlarmReceivedEvents() => ProcessAlarmReceivedEvents(e);

            if (Dispatcher.CheckAccess())
            {
                ObjectExtensionsProcessAlarmReceivedEvents();
            }
            else
            {
                Dispatcher.BeginInvoke((Action)ObjectExtensionsProcessAlarmReceivedEvents);
            }
        }

        /// <summary>
        /// Called when [alarm service alarm snoozed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AlarmSnoozedEventArgs"/> instance containing the event data.</param>
        private void OnAlarmServiceAlarmSnoozed(object sender, AlarmSnoozedEventArgs e)
        {
            void ObjectExtensionsProcessAlarmSnoozedEvent() => ProcessAlarmSnoozedEvent(e);

            if (Dispatcher.CheckAccess())
            {
                ObjectExtensionsProcessAlarmSnoozedEvent();
            }
            else
            {
                Dispatcher.BeginInvoke((Action)ObjectExtensionsProcessAlarmSnoozedEvent);
            }
        }

        /// <summary>
        /// Called when [alarm service alarm state changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="AlarmStateChangedEventArgs"/> instance containing the event data.</param>
        private void OnAlarmServiceAlarmStateChanged(object sender, AlarmStateChangedEventArgs e)
        {
            void ObjectExtensionsProcessAlarmStateChangedEvent() => ProcessAlarmStateChangedEvent(e);

            if (Dispatcher.CheckAccess())
            {
                ObjectExtensionsProcessAlarmStateChangedEvent();
            }
            else
            {
                Dispatcher.BeginInvoke((Action)ObjectExtensionsProcessAlarmStateChangedEvent);
            }
        }

        /// <summary>
        /// Called when [event service event monitored].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventMonitoredEventArgs"/> instance containing the event data.</param>
        private void OnEventServiceEventMonitored(object sender, EventMonitoredEventArgs e)
        {
            // Only events whose fields pass the filter are requested. Without a filter, none are.
            if (m_entityMonitorFilter != null && m_entityMonitorFilter.IsValid(e.Event.GetFields()))
            {
                e.MonitorEvent();
            }
        }
        
        /// <summary>
        /// Called when [event service event received].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventReceivedEventArgs"/> instance containing the event data.</param>
        private void OnEventServiceEventReceived(object sender, EventReceivedEventArgs e)
        {
            var events = e.Events;
            // Empty batches are ignored before marshalling.
            if (events != null && events.Count > 0)
            {
                void ObjectExtensionsProcessEvents() => ProcessEvents(events);

                if (Dispatcher.CheckAccess())
                {
                    ObjectExtensionsProcessEvents();
                }
                else
                {
                    Dispatcher.BeginInvoke((Action)ObjectExtensionsProcessEvents);
                }
            }
        }

        /// <summary>
        /// Called when [items changed].
        /// </summary>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private void OnItemsChanged(DependencyPropertyChangedEventArgs e)
        {
            // A host that is set redraws alarm notifications. Only the change to null from a
            // previous host clears that old host.
            if (Host != null)
            {
                UpdateAlarmsNotifications();
            }
            else if (e.OldValue != null)
            {
                // 1. Cleaning host.
                if (e.OldValue is IMapHost oldHost)
                {
                    // 1.a. Delete all displayed notifications.
                    ClearAllNotifications(oldHost);

                    // 1.b. Clear alarms visuals in host container items.
                    foreach (var item in oldHost.GetViews())
                    {
                        if (item is Alarm alarm)
                        {
                            // Alarm views on the detached host are reset to Inactive so they do
                            // not keep alarm visuals.
                            alarm.State = AlarmState.Inactive;
                        }
                    }
                }
            }

            // 2. Updating entity monitor filter.
            Dispatcher.BeginInvoke((Action)UpdateEntityMonitorFilter, DispatcherPriority.ContextIdle, null);
        }

        /// <summary>
        /// Called when [active alarms collection changed].
        /// </summary>
        private void OnActiveAlarmsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Suppressed while a refresh or batch update rebuilds the list. Those paths raise one
            // event at the end.
            if (!m_refreshingActiveAlarms)
            {
                OnActiveAlarmsChanged();
            }
        }

        /// <summary>
        /// Notifies the change of the ActiveAlarms collection.
        /// </summary>
        private void OnActiveAlarmsChanged()
        {
            ActiveAlarmsChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
        
        #region Methods

        /// <summary>
        /// Initializes the specified workspace.
        /// </summary>
        /// <param name="workspace">The workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            // The explicit cast throws InvalidCastException if the workspace is not the expected
            // type.
            m_workspace = (EpsilonWorkspace)workspace;

            m_proxy = m_workspace.Proxy;

            m_page = ((IWorkspace)m_workspace)?.ActiveMonitor?.ActivePage as IPage;

            if (m_workspace != null && m_proxy != null)
            {
                // The alarm service is kept even without the license, so RefreshAlarms still fills
                // ActiveAlarms. Only the event subscription depends on the license.
                m_alarmService = workspace.Services.Get<IAlarmService>();
                if (IsStandardLicenseValid)
                {
                    SubscribeAlarmService();
                }

                m_eventService = workspace.Services.Get<IEventService>();
                if (m_eventService != null && EnableMonitoring)
                {
                    // Created with updates disabled. Entities are pushed in by
                    // UpdateEntityMonitorFilter.
                    m_entityMonitorFilter = new EntityMonitorFilter { EnableUpdates = false };
                    m_entityMonitorFilter.Initialize((IWorkspace)m_workspace);
                    SubscribeEventService();
                }

                m_correlationService = workspace.Services.Get<ICorrelationService>();
                // Correlation handling follows the same EnableMonitoring switch as events.
                if (m_correlationService is not null && EnableMonitoring)
                {
                    SubscribeCorrelationService();
                }
            }
        }

        /// <summary>
        /// Refreshes the alarms.
        /// </summary>
        public void RefreshAlarms()
        {
            if (m_alarmService != null)
            {
                lock (m_alarmsLock)
                {
                    // Per-item CollectionChanged notifications are muted while the list is
                    // rebuilt. One ActiveAlarmsChanged is raised afterwards, and only when the
                    // count differs, so swapping 3 alarms for 3 others raises nothing.
                    m_refreshingActiveAlarms = true;
                    var listCount = m_activeAlarms.Count;

                    m_activeAlarms.Clear();

                    foreach (var alarm in m_alarmService.ActiveAlarms)
                    {
                        m_activeAlarms.Add(alarm);
                    }

                    m_refreshingActiveAlarms = false;
                    if (listCount != m_activeAlarms.Count)
                    {
                        OnActiveAlarmsChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Clears all notifications.
        /// </summary>
        /// <param name="container">The container.</param>
        private void ClearAllNotifications(IMapHost container)
        {
            if (container != null)
            {
                container.DetachAll();
            }
        }

        /// <summary>
        /// Move map to the last alarm when notification is received
        /// </summary>
        /// <param name="alarms"></param>
        public void CenterAutomaticallyOnAlarms(List<AlarmItem> alarms)
        {
            // care about the alarm environment.
            if (m_workspace != null && Host != null && alarms != null)
            {
                IOptionsExtension alarmOptions = ((IWorkspace)m_workspace).Options["Alarm"];
                if (alarmOptions != null)
                {
                    // Options are read by string key. A missing entry, or a value of another type,
                    // falls back to default(AlarmDisplayMode) and false.
                    AlarmDisplayMode alarmDisplayMode = ((IDependencyPropertyContainer)alarmOptions)["AlarmDisplayMode"] as AlarmDisplayMode? ?? default;
                    bool centerMapOnAlarmReceived = (((IDependencyPropertyContainer)alarmOptions)["CenterMapOnAlarmReceived"] as bool?) ?? false;

                    // [ALARM CLIENT] center map if one of the monitors is used as a map monitor.
                    if (alarmDisplayMode == AlarmDisplayMode.MapMonitor)
                    {
                        // Only the active page of each monitor is checked. A map page that is open
                        // but not active does not count.
                        bool anyMapMonitor = ((EpsilonWorkspace)m_workspace).Monitors.Select(monitor => monitor.ActivePage).OfType<IMapPage>().Any();
                        
                        // center only if the client is alarm client or we have a map monitor.
                        if (anyMapMonitor || centerMapOnAlarmReceived)
                        {
                            // The last alarm in the list is used. An empty list centers nothing.
                            AlarmItem lastAlarm = alarms.LastOrDefault();
                            if (lastAlarm != null)
                            {
                                Host.FindAndZoomOnEntity(new RequestedEntityContext(lastAlarm.UniqueId, lastAlarm.ToFields()));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the alarm notifications when alarms have changed.
        /// </summary>
        /// <param name="alarms">The list of alarm items.</param>
        public void DisplayAlarms(IList<AlarmItem> alarms)
        {
            if (ShowBadge)
            {
                DisplayAlarmsWithBadge(alarms);
                return;
            }

            var mapItemsToUpdate = new Dictionary<MapItem, FieldsCollection>();
            var visibleItems = GetVisibleMapItems();

            // Alarms are ranked by ascending Priority, then by newest TriggerTime. A map item
            // already in mapItemsToUpdate is skipped, so each item takes the fields and state of
            // the first matching alarm in this order. Example: two priority-1 alarms match the
            // same item, and the newer one is applied.
            foreach (var alarm in alarms.ToList().OrderBy(o => o.Priority).ThenByDescending(o => o.TriggerTime))
            {
                var alarmFields = alarm.ToFields();

                // Prefetch the alarm to monitor for standard properties to determine if the alarm is still configured or not (to handle transient alarms not configured)
                if (m_proxy.EntityManager.GetEntity<IBOAlarm>(alarm.UniqueId) == null)
                {
                    continue;
                }

                if (Host == null)
                {
                    continue;
                }

                // Choosing which MapItem will be updated dependingon what states in alarm contain Guids that refers to the Ids of map items displayed.

                foreach (var mapItem in visibleItems)
                {
                    if (mapItemsToUpdate.ContainsKey(mapItem))
                    {
                        continue;
                    }

                    if (!mapItem.SupportsEvent(alarmFields))
                    {
                        continue;
                    }

                    // MapItem was is a ClusterObject. using shading color of cluster instead.
                    if (mapItem.IsClustered)
                    {
                        continue;
                    }

                    // Ignore alarms shown in linksTile - Alarm.
                    if (mapItem is ILinksItem { IsLinksBoxOpen: true })
                    {
                        continue;
                    }

                    // Update MapItem's state. The state has the highest priority 'killed' will set the appropriated state to the item and finally will be displayed in the tile.
                    if (mapItem is IAlarmSupport alarmItem)
                    {
                        alarmItem.AlarmState = alarm.State;
                    }

                    mapItemsToUpdate.Add(mapItem, alarmFields);
                }
            }

            var eventNotifications = new List<EventNotification>();

            foreach (var entry in mapItemsToUpdate)
            {
                var fields = entry.Value;
                var mapItem = entry.Key;
                
                if (mapItem.ProcessEvent(fields))
                {
                    eventNotifications.Add(new EventNotification(mapItem, fields));
                }
            }
            
            DisplayNotifications(eventNotifications);
        }

        /// <summary>
        /// Updates the alarm notifications when alarms have changed.
        /// </summary>
        /// <param name="alarms">The list of alarm items.</param>
        public void DisplayAlarmsWithBadge(IList<AlarmItem> alarms)
        {
            var mapItemsToUpdate = new Dictionary<MapItem, List<FieldsCollection>>();
            var visibleItems = GetVisibleMapItems();

            // Same ranking as DisplayAlarms, but every matching alarm is kept per item. Each one
            // also writes AlarmState, so the state left on the item comes from the last matching
            // alarm in this order.
            foreach (var alarm in alarms.ToList().OrderBy(o => o.Priority).ThenByDescending(o => o.TriggerTime))
            {
                var alarmFields = alarm.ToFields();

                // Prefetch the alarm to monitor for standard properties to determine if the alarm is still configured or not (to handle transient alarms not configured)
                if (m_proxy.EntityManager.GetEntity<IBOAlarm>(alarm.UniqueId) == null)
                {
                    continue;
                }

                if (Host == null)
                {
                    continue;
                }

                // Choosing which MapItem will be updated dependingon what states in alarm contain Guids that refers to the Ids of map items displayed.
                foreach (var mapItem in visibleItems)
                {
                    // MapItem was is a ClusterObject. using shading color of cluster instead.
                    if (mapItem.IsClustered)
                    {
                        continue;
                    }

                    if (!mapItem.SupportsEvent(alarmFields))
                    {
                        continue;
                    }

                    // Ignore alarms shown in linksTile - Alarm.
                    if (mapItem is ILinksItem { IsLinksBoxOpen: true })
                    {
                        continue;
                    }

                    // Update MapItem's state. The state has the highest priority 'killed' will set the appropriated state to the item and finally will be displayed in the tile.
                    if (mapItem is IAlarmSupport alarmItem)
                    {
                        alarmItem.AlarmState = alarm.State;
                    }

                    if (mapItemsToUpdate.ContainsKey(mapItem))
                    {
                        mapItemsToUpdate[mapItem].Add(alarmFields);
                    }
                    else
                    {
                        mapItemsToUpdate.Add(mapItem, alarmFields.ObjectToList());
                    }
                }
            }

            var eventNotifications = new List<EventNotification>();

            foreach (var entry in mapItemsToUpdate)
            {
                var fields = entry.Value;
                var mapItem = entry.Key;

                FieldsCollection fieldsToNotify = null;
                // ProcessEvent runs for every collected alarm, so the item sees all of them. The
                // tile shows the first one the item accepted, which is the highest ranked.
                foreach (var fieldsCollection in fields)
                {
                    if (mapItem.ProcessEvent(fieldsCollection) && fieldsToNotify == null)
                    {
                        fieldsToNotify = fieldsCollection;
                    }
                }
            
                if (fieldsToNotify != null)
                {
                    eventNotifications.Add(new EventNotification(mapItem, fieldsToNotify));
                }
            }
            
            DisplayNotifications(eventNotifications);
        }

        /// <summary>
        /// Gets the visible MapItems from the host.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<MapItem> GetVisibleMapItems()
        {
            // Deferred query. Each enumeration reads Host.GetViews() again and keeps only visible
            // MapItems. Callers that need a fixed set call ToList. With no host it yields nothing.
            var items = Host?.GetViews().OfType<MapItem>().Where(m => m is {Visibility: Visibility.Visible}) ?? new List<MapItem>();
            
            return items;
        }

        /// <summary>
        /// Removes the alarm content from the map items.
        /// </summary>
        /// <param name="alarm">The alarm.</param>
        /// <param name="mapItems">The map items.</param>
        private void RemoveAlarmContentFromItems(AlarmItem alarm, IEnumerable<MapItem> mapItems)
        {
            // Prefetch the alarm to monitor for standard properties to determine if the alarm is still configured or not (to handle transient alarms not configured)
            if (m_proxy.EntityManager.GetEntity<IBOAlarm>(alarm.UniqueId) == null)
            {
                return;
            }

            if (Host == null)
            {
                return;
            }

            var alarmFields = alarm.ToFields();

            // Only items whose SupportsEvent accepts this alarm's fields are touched. ToList fixes
            // the set before any tile is hidden.
            var mapItemsToUpdate = mapItems.Where(m => m.SupportsEvent(alarmFields)).ToList();

            foreach (var mapItem in mapItemsToUpdate)
            {
                // Dismiss the map item's alarm content visuals if any.
                if (Host.HasAlarmTile(mapItem, alarm.UniqueId, alarm.Id))
                {
                    // Only one visual is hidden per item. A tile bound to this alarm's UniqueId
                    // and Id wins over a plain notification.
                    Host.HideTile(mapItem);
                }
                else if (Host.HasNotification(mapItem))
                {
                    Host.HideNotification(mapItem);
                }

                // Update alarm state.
                if (mapItem is IAlarmSupport alarmSupportItem)
                {
                    alarmSupportItem.DeactivateAlarm();
                }

                // Remove alarm visual from map item fields.
                mapItem.ClearFields(alarmFields);
            }
        }

        /// <summary>
        /// Snoozes the alarms.
        /// </summary>
        /// <param name="alarms">The alarms.</param>
        public void SnoozeAlarms(List<int> alarms)
        {
            var items = GetVisibleMapItems();

            foreach (var alarmId in alarms)
            {
                lock (m_alarmsLock)
                {
                    var alarm = m_activeAlarms.FirstOrDefault(a => a.Id == alarmId);

                    if (alarm != null)
                    {
                        // items is re-read from the host here, since GetVisibleMapItems is
                        // deferred.
                        RemoveAlarmContentFromItems(alarm, items);

                        // Removing every alarms corresponding to the ids in the list. 
                        foreach (var item in m_activeAlarms.ToList().Where(item => item.Id == alarmId))
                        {
                            m_activeAlarms.Remove(item);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Updates the alarms.
        /// </summary>
        /// <param name="alarmItems">The alarm items.</param>
        private void UpdateAlarms(List<AlarmItem> alarmItems)
        {
            if (!IsStandardLicenseValid)
            {
                return;
            }

            // Getting ICore items from host every loop is not optimized, it's what we do in the AddOrUpdateNotification().This can stay as is for now.
            var items = Host?.GetViews().OfType<MapItem>();

            var listCount = m_activeAlarms.Count;
            
            // Same muting as in RefreshAlarms. The count check after the loop sees only removals:
            // acknowledging 1 of 5 alarms leaves 4 and raises the event, while an in-place
            // replacement keeps the count and raises nothing.
            m_refreshingActiveAlarms = true;

            // Loop through the alarm received.
            foreach (var alarm in alarmItems)
            {
                // Prefetch the alarm to monitor for standard properties to determine if the alarm is still configured or not (to handle transient alarms not configured)
                if (m_proxy.EntityManager.GetEntity<IBOAlarm>(alarm.UniqueId) == null)
                {
                    continue;
                }

                // Remove the alarm from culpritly visual items.
                RemoveAlarmContentFromItems(alarm, items);

                // search with the id, to handle cameras with multiple alarms.
                lock (m_alarmsLock)
                {
                    var existingAlarm = m_activeAlarms.FirstOrDefault(a => a.Id == alarm.Id);
                    if (existingAlarm != null)
                    {
                        var alarmIndex = m_activeAlarms.IndexOf(existingAlarm);
                        if (alarmIndex != -1)
                        {
                            // An acknowledged alarm leaves the active list. Any other state
                            // replaces the stored item at the same index, so its position in the
                            // list is kept.
                            if (alarm.State == AlarmState.Acknowledged)
                            {
                                m_activeAlarms.RemoveAt(alarmIndex);
                            }
                            else
                            {
                                m_activeAlarms[alarmIndex] = alarm;
                            }
                        }
                    }
                }
            }

            m_refreshingActiveAlarms = false;

            if (listCount != m_activeAlarms.Count)
            {
                OnActiveAlarmsChanged();
            }
            // Display alarms.
            DisplayAlarms(ActiveAlarms);
        }

        /// <summary>
        /// Displays the notifications.
        /// </summary>
        /// <param name="eventNotifications">The event notifications.</param>
        private void DisplayNotifications(IList<EventNotification> eventNotifications)
        {
            if (eventNotifications != null && eventNotifications.Any())
            {
                foreach (var eventNotification in eventNotifications.Take(MaxNotifications))
                {
                    DisplayNotification(eventNotification.MapItem, eventNotification.Fields);
                }
            }
        }

        /// <summary>
        /// Displays a notification for the given view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <param name="content">The content of the notification.</param>
        /// <param name="force"></param>
        /// <remarks>
        /// <para>Use this method for specific cases.</para>
        /// <para>Specially used by OnReceivedEvents()</para>
        /// </remarks>
        public void DisplayNotification(IMapObjectView view, FieldsCollection content, bool force = false)
        {
            // Host must be set. The shown callers check it first.
            Host.DisplayNotificationTileContent(view, content, force);
        }

        #region Alarm Monitoring

        /// <summary>
        /// Updates the alarm notifications when alarms changed.
        /// </summary>
        public void UpdateAlarmsNotifications()
        {
            if (m_alarmService == null)
            {
                return;
            }

            if (!IsStandardLicenseValid)
            {
                return;
            }

            var alarmsToRemove = new List<AlarmItem>();

            // Spotting alarm changes to remove.
            lock (m_alarmsLock)
            {
                // Must run before RefreshAlarms below. The refresh replaces the local list with
                // the service's list, and after that this difference would always be empty. Except
                // uses AlarmItem equality, so an alarm counts as removed only when no equal item
                // remains in the service list.
                alarmsToRemove = m_activeAlarms.Except(m_alarmService.ActiveAlarms).ToList();
            }

            // Update active alarms list.
            RefreshAlarms();

            void ObjectExtensionsUpdatedAlarms()
            {
                // Remove alarms.
                var items = GetVisibleMapItems().ToList();
                if (items.Any())
                {
                    foreach (var alarm in alarmsToRemove)
                    {
                        RemoveAlarmContentFromItems(alarm, items);
                    }
                }

                // Add alarms.
                lock (m_alarmsLock)
                {
                    // Runs with the alarms lock held, on the live list rather than a copy, so the
                    // list cannot change during the display pass.
                    DisplayAlarms(m_activeAlarms);
                }
            }

            // If an operation is already in progress abort it.
            if (m_latestAlarmUpdate is not null && m_latestAlarmUpdate.Status != DispatcherOperationStatus.Completed)
            {
                m_latestAlarmUpdate.Abort();
                m_latestAlarmUpdate = null;
            }
            // Start new update.
            m_latestAlarmUpdate = Dispatcher.BeginInvoke(DispatcherPriority.SystemIdle, (Action)ObjectExtensionsUpdatedAlarms);
        }

        /// <summary>
        /// Processes the alarm received events.
        /// </summary>
        /// <param name="e">e</param>
        private void ProcessAlarmReceivedEvents(AlarmReceivedEventArgs e)
        {
            if (Host == null)
            {
                return;
            }

            if (!IsStandardLicenseValid)
            {
                return;
            }

            var shouldCenterOnAlarm = false;

            lock (m_alarmsLock)
            {
                m_refreshingActiveAlarms = true;
                foreach (var alarm in e.Alarms)
                {
                    // Contains uses AlarmItem equality. Only alarms not yet in the list count as
                    // new, and only new alarms raise ActiveAlarmsChanged and allow centering.
                    if (!m_activeAlarms.Contains(alarm))
                    {
                        m_activeAlarms.Add(alarm);
                        shouldCenterOnAlarm = true;
                    }
                }
                m_refreshingActiveAlarms = false;
                if (shouldCenterOnAlarm)
                {
                    OnActiveAlarmsChanged();
                }
            }

            if (shouldCenterOnAlarm && AllowCenterOnAlarm)
            {
                // Centering targets the last alarm in e.Alarms, whether or not that particular
                // alarm was one of the new ones.
                CenterAutomaticallyOnAlarms(e.Alarms);
            }
            
            // Displays from a copy of the list taken under the lock.
            DisplayAlarms(ActiveAlarms);
        }

        /// <summary>
        /// Processes the alarm snoozed event.
        /// </summary>
        /// <param name="e">e.</param>
        private void ProcessAlarmSnoozedEvent(AlarmSnoozedEventArgs e)
        {
            if (Host != null)
            {
                // Snoozes are ignored while no host is attached.
                SnoozeAlarms(e.Alarms);
            }
        }

        /// <summary>
        /// Processes the alarm state changed event.
        /// </summary>
        /// <param name="e">e.</param>
        private void ProcessAlarmStateChangedEvent(AlarmStateChangedEventArgs e)
        {
            // Copied into a List because ChangeAlarmsState requires one.
            ChangeAlarmsState(e.Alarms.ToList());
        }

        /// <summary>
        /// Changes the alarms state.
        /// </summary>
        /// <param name="alarms">The alarms.</param>
        private void ChangeAlarmsState(List<AlarmItem> alarms)
        {
            if (Host != null)
            {
                UpdateAlarms(alarms);
            }
        }


        #endregion

        #region Monitoring

        /// <summary>
        /// Processes the event.
        /// </summary>
        /// <param name="events">The events.</param>
        private void ProcessEvents(IEnumerable<EventBox> events)
        {
            if (IsDisposed || Host == null)
            {
                return;
            }

            var host = Host;

            if (host is null)
            {
                return;
            }

            //Getting ICore items from host every loop is not optimized, it's what we do in the AddOrUpdateNotification ().This can stay as is for now.
            var eventNotifications = new List<EventNotification>();

            foreach (var eventBox in events)
            {
                var fields = eventBox.Fields;

                // Correlation events are drawn through the correlation service datums, not as
                // tiles here.
                if (eventBox.Event is Synergis.Routables.Events.Correlation.CorrelationEvent)
                {
                    continue;
                }
                    
                // Events the event service rejects for tiles are dropped before any map item is
                // examined.
                if (m_eventService == null || !m_eventService.CanBeDisplayedInTile(fields))
                    continue;

                // Visible map items are read from the host again for each event.
                foreach (var m in GetVisibleMapItems())
                {
                    if (!m.SupportsEvent(fields))
                    {
                        continue;
                    }
                   
                    // Do not re-add item if an alarm is on display
                    if (!host.HasAlarmNotification(m))
                    {
                        if (m.MapObject.Fields != null)
                        {
                            // An event arriving within one second of the EventTimestamp stored in
                            // the item's fields is skipped, for example one stored 0.8 s ago. The
                            // stored value is compared with UtcNow, so it has to be in UTC for
                            // this window to hold.
                            var timestamp = m.MapObject.Fields.GetValueOrDefault<DateTime>("EventTimestamp");

                            // Check if event was recently received.
                            if (DateTime.UtcNow - timestamp <= TimeSpan.FromSeconds(1))
                            {
                                continue;
                            }
                        }

                        // Unlike the alarm paths, the ProcessEvent result is not checked, so every
                        // matching item without an alarm notification gets a notification.
                        m.ProcessEvent(fields);
                        eventNotifications.Add(new EventNotification(m, fields));
                    }

                    // Keep for future update in case the alarm + the event are on the same visual item.
                    m.MapObject.Fields = fields;
                }
            }
           
            // The MaxNotifications cap applies to all notifications gathered across this batch of
            // events.
            DisplayNotifications(eventNotifications);
        }

        #endregion

        /// <summary>
        /// Clear event filter (entityMonitorFilter).
        /// </summary>
        public void ClearEntityMonitorFilter()
        {
            m_entityMonitorFilter?.Clear();
            
            lock (m_datums)
            {
                // Only the bookkeeping is cleared here. Map objects already added stay on the
                // host, and the datums are rebuilt on the next refresh.
                m_datums.Clear();
            }
        }

        #endregion

        #region Integrity

        /// <summary>
        /// Gets the count of alarms on the specified map.
        /// </summary>
        /// <param name="mapId">The map identifier.</param>
        /// <returns>The number of alarms on the specified map.</returns>
        public int GetAlarmCount(Guid mapId)
        {
            // If the Id passed in was a SupportsMaps identifier we convert it to a map identifier
            var mapEntity = m_proxy.EntityManager.GetEntity<IBOMap>(mapId);
            if (mapEntity is null)
            {
                // Not a map, maybe it's a SupportsMaps, try to get the map from the SupportsMaps
                var supportsMapEntity = m_proxy.EntityManager.GetEntity<IBOSupportMaps>(mapId);
                if (supportsMapEntity is not null)
                {
                    mapEntity = m_proxy.EntityManager.GetEntity<IBOMap>(supportsMapEntity.Map);
                }
            }

            if (mapEntity is null || !ActiveAlarms.Any())
            {
                return 0;
            }
            
            // One batch prefetch up front, so the per-alarm GetEntity calls below read entities
            // that are already loaded.
            PrefetchHelper.PrefetchEntitiesStandard(m_proxy,
                ActiveAlarms.Select(a => a.UniqueId),
                ValidFlags.StandardProperties | ValidFlags.LinkMap | ValidFlags.Association);
            
            // for each alarms determines if they are linked to the map we are testing
            var alarmCount = 0;
            // Example: alarm A links the map, alarm B has two attached entities on the map, and
            // alarm C cannot be loaded but its source is on the map. The result is 3.
            var remainingSource = new List<Guid>();
            
            foreach (var alarm in ActiveAlarms)
            {
                var alarmEntity = m_proxy.EntityManager.GetEntity<IBOAlarm>(alarm.UniqueId);
                
                if (alarmEntity is not null)
                {
                    // An alarm counts at most once, either directly linked to the map or through
                    // the first attached entity that is linked to it.
                    if (alarmEntity.LinkedMaps.Contains(mapEntity.EntityGuid))
                    {
                        alarmCount++;
                    }
                    else
                    {
                        var attachedEntities = MapFieldsCollectionHelper.GetAlarmAttachedEntities(m_proxy, alarm.UniqueId);
                        if (attachedEntities != null)
                        {
                            PrefetchHelper.PrefetchEntitiesStandard(m_proxy, attachedEntities
                                , ValidFlags.LinkMap | ValidFlags.Association);

                            foreach (var attachedEntity in attachedEntities)
                            {
                                var attachedBoEntity = m_proxy.EntityManager.GetEntity<IBOEntity>(attachedEntity);
                                if (attachedBoEntity is not null && attachedBoEntity.LinkedMaps.Contains(mapEntity.EntityGuid))
                                {
                                    alarmCount++;
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Alarms that cannot be loaded are counted through their source entity
                    // instead.
                    remainingSource.Add(alarm.Source);
                }
            }

            if (remainingSource.Any())
            {
                // Prefetches the sources of all active alarms in one batch, not only the remaining
                // ones.
                PrefetchHelper.PrefetchEntitiesStandard(m_proxy, ActiveAlarms.Select(a => a.Source),
                    ValidFlags.LinkMap | ValidFlags.Association);
                foreach (var sourceId in remainingSource)
                {
                    var sourceEntity = m_proxy.EntityManager.GetEntity<IBOEntity>(sourceId);
                    if (sourceEntity is not null && sourceEntity.LinkedMaps.Contains(mapEntity.EntityGuid))
                    {
                        alarmCount++;
                    }
                }
            }
            
            return alarmCount;
        }

        public bool IsMonitored(Guid entity)
        {
            // False when monitoring is off or Initialize did not create a filter.
            return m_entityMonitorFilter?.Contains(entity) ?? false;
        }

        public async void UpdateEntityMonitorFilter()
        {
            if (Host != null && m_entityMonitorFilter != null)
            {
                var proxy = m_workspace?.Proxy;

                if (proxy is not null)
                {
                    var items = Host.GetViews();
                    var entities = new HashSet<Guid>();

                    foreach (var item in items)
                    {
                        if (item is Cluster cluster)
                        {
                            if (cluster.Items != null)
                            {
                                // Cluster members are monitored only when MonitorClusteredEntities
                                // is set. The cluster itself is still picked up below if it is an
                                // IIdentityItem.
                                if (MonitorClusteredEntities)
                                {
                                    foreach (var mapObject in cluster.Items)
                                    {
                                        if (mapObject is not null)
                                        {
                                            if (mapObject.Link.HasValue && !entities.Contains(mapObject.Link.Value))
                                            {
                                                entities.Add(mapObject.Link.Value);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        if (item is IIdentityItem identityItem)
                        {
                            // Guid.Empty ids are never added.
                            if (identityItem.EntityId != Guid.Empty && !entities.Contains(identityItem.EntityId))
                            {
                                entities.Add(identityItem.EntityId);
                            }
                        }
                    }

                    await PrefetchHelper.PrefetchEntitiesStandardAsync(m_proxy, entities, ValidFlags.Standard);

                    // Add events filtering.
                    if (m_entityMonitorFilter != null)
                    {
                        // The filter is checked again after the prefetch await, because Dispose
                        // can null it in between.
                        await m_entityMonitorFilter.AddRangeAsync(entities);
                        // Correlation datums are drawn only for these entities.
                        RefreshCorrelationEvents(entities);
                    }
                }
            }
        }
        #endregion
        
        #region Service Subscriptions

        /// <summary>
        /// Subscribes the event service.
        /// </summary>
        private void SubscribeEventService()
        {
            if (m_eventService is not null)
            {
                m_eventService.EventMonitored += OnEventServiceEventMonitored;
                m_eventService.EventReceived += OnEventServiceEventReceived;
            }
        }

        /// <summary>
        /// Unsubscribes the event service.
        /// </summary>
        private void UnsubscribeEventService()
        {
            if (m_eventService is not null)
            {
                m_eventService.EventMonitored -= OnEventServiceEventMonitored;
                m_eventService.EventReceived -= OnEventServiceEventReceived;
            }
        }
        #region AlarmService

        /// <summary>
        /// Subscribes the alarm service events.
        /// </summary>
        private void SubscribeAlarmService()
        {
            if (m_alarmService != null)
            {
                m_alarmService.AlarmStateChanged += OnAlarmServiceAlarmStateChanged;
                m_alarmService.AlarmReceived += OnAlarmServiceAlarmReceived;
                m_alarmService.AlarmSnoozed += OnAlarmServiceAlarmSnoozed;
            }
        }

        /// <summary>
        /// Removes the alarm service event handlers.
        /// </summary>
        private void UnsubscribeAlarmService()
        {
            if (m_alarmService != null)
            {
                m_alarmService.AlarmStateChanged -= OnAlarmServiceAlarmStateChanged;
                m_alarmService.AlarmReceived -= OnAlarmServiceAlarmReceived;
                m_alarmService.AlarmSnoozed -= OnAlarmServiceAlarmSnoozed;
            }
        }

        #endregion

        #endregion
    }
}
