using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using Lantedor.Diagnostics.Logging;
using Lantedor.Platform.Windows.Controls.Timeline.Events;
using Lantedor.Platform.Windows.Controls.Timeline.Query;
using Lantedor.Synergis.Common.Interfaces.Components;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Synergis.Decal.Interfaces.PlaybackTimeline;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.Common.Interfaces.Video;
using CameraBlockingRange = Lantedor.Synergis.Common.Interfaces.Video.CameraBlockingRange;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    /// <summary>
    /// Merges all the events coming from all the providers in only unique collections.
    /// </summary>
    public sealed class PlaybackTimelinePresenter : DependencyObject, IEventLauncherSynchronize, IDisposable
    {
        /// <summary>
        /// CameraTimeZone property DependencyProperty
        /// </summary>
        public static readonly DependencyProperty CameraTimeZoneProperty = DependencyProperty.Register(nameof(CameraTimeZone),
            typeof(TimeZoneInfo), typeof(PlaybackTimelinePresenter), new PropertyMetadata(TimeZoneInfo.Local, OnPropertyCameraTimeZoneChanged));

        #region private members

        private const int QueryTimeout = 8000;

        private DateTime m_dtQueryReceivedTime = DateTime.MinValue;

        private DateTime m_dtStartTime;
        private DateTime m_dtEndTime;
        private DateTime m_dtCurrentTime;
        private ITimelineEvent m_objCurrentEvent;

        private readonly ObservableCollection<ITimelineEvent> m_colEvents = new ObservableCollection<ITimelineEvent>();
        private readonly ObservableCollection<ITimelineEvent> m_colSequences = new ObservableCollection<ITimelineEvent>();
        private readonly ObservableCollection<ITimelineEvent> m_colVideoCache = new ObservableCollection<ITimelineEvent>();
        private readonly ObservableCollection<ITimelineEvent> m_colBlocking = new ObservableCollection<ITimelineEvent>();
        private readonly ListCollectionView m_eventsView;
        private readonly ListCollectionView m_sequencesView;

        private readonly List<ITimelineProvider> m_providers = new List<ITimelineProvider>();
        private readonly SortedList<double, List<ITimelineEvent>> m_lstEvents = new SortedList<double, List<ITimelineEvent>>();

        private readonly List<Guid> m_seekingProviders = new List<Guid>();
        private readonly AutoResetEvent m_seekingMutex = new AutoResetEvent(false);
        private ILogger logger;

        private readonly List<ITimelineEvent> m_customTimelineBookmarkEvents = new List<ITimelineEvent>();
        #endregion

        /// <summary>
        /// Default constructor
        /// </summary>
        public PlaybackTimelinePresenter()
        {
            m_eventsView = new ListCollectionView(m_colEvents);
            m_eventsView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Priority", System.ComponentModel.ListSortDirection.Ascending));

            m_sequencesView = new ListCollectionView(m_colSequences);
            m_sequencesView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Priority", System.ComponentModel.ListSortDirection.Ascending));
            logger = GlobalLogManager.GetClassLogger(GetType());
        }

        #region Public members

        /// <summary>
        /// Gets or sets a value indicating whether to force a refresh of the providers.
        /// </summary>
        public static bool ForceRefresh { get; set; }

        /// <summary>
        /// Gets the camera time zone.
        /// </summary>
        public TimeZoneInfo CameraTimeZone
        {
            get { return (TimeZoneInfo)GetValue(CameraTimeZoneProperty); }
            private set { SetValue(CameraTimeZoneProperty, value); }
        }

        /// <summary>
        /// Called when the camera time zone has been changed.
        /// </summary>
        public event EventHandler CameraTimeZoneChanged;

        /// <summary>
        /// Gets the current event.
        /// </summary>
        public ITimelineEvent CurrentEvent
        {
            get
            {
                return m_objCurrentEvent;
            }
            private set
            {
                // Reference comparison is used, so reassigning the same event does not raise
                // CurrentEventChanged.
                if (value != m_objCurrentEvent)
                {
                    m_objCurrentEvent = value;
                    CurrentEventChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Occurs when the current event has changed.
        /// </summary>
        public event EventHandler CurrentEventChanged;

        /// <summary>
        /// Gets or sets the current time.
        /// </summary>
        public DateTime CurrentTime
        {
            get
            {
                return m_dtCurrentTime;
            }
            set
            {
                // Setting the same time does not recompute the nearby events.
                if (value != m_dtCurrentTime)
                {
                    m_dtCurrentTime = value;
                    OnCurrentTimechanged();
                }
            }
        }

        /// <summary>
        /// Gets or set the plaback player's current entity, in order to filter out the unwanted events.
        /// </summary>
        public Guid EntityGuid { get; set; }

        /// <summary>
        /// Occurs when an event is approaching the CurrentTime
        /// </summary>
        public event EventHandler<EventApproachingEventArgs> EventsApproaching;

        /// <summary>
        /// Gets the events view.
        /// </summary>
        public ListCollectionView Events => m_eventsView;

        /// <summary>
        /// Gets or sets if the controls is calling to query events for a specific event's time.
        /// </summary>
        public bool IsSeekingEvents { get; set; }

        /// <summary>
        /// Occurs when new events are received from the providers.
        /// </summary>
        public event EventHandler<PlaybackEventReceivedEventArgs> EventsReceived;

        /// <summary>
        /// Occurs end of time part queried changed (used to update progress control).
        /// </summary>
        public event EventHandler QueriedPartChanged;

        /// <summary>
        /// Gets the sequences view.
        /// </summary>
        public ListCollectionView Sequences => m_sequencesView;

        /// <summary>
        /// Gets the sequences collection not sorted.
        /// </summary>
        /// <remarks>
        /// Do not modify this list.
        /// </remarks>
        public IList<ITimelineEvent> SequencesNotSorted => m_colSequences;

        /// <summary>
        /// Gets the video cache collection not sorted.
        /// </summary>
        /// <remarks>
        /// Do not modify this list.
        /// </remarks>
        public IList<ITimelineEvent> VideoCache => m_colVideoCache;

        /// <summary>
        /// Occurs end of video cache has changed (used to update progress control).
        /// </summary>
        public event EventHandler VideoCacheChanged;

        /// <summary>
        /// Gets the blocking ranges collection not sorted.
        /// </summary>
        /// <remarks>
        /// Do not modify this list.
        /// </remarks>
        public IList<ITimelineEvent> Blocking => m_colBlocking;

        /// <summary>
        /// Occurs when blocking's has changed (used to update progress control).
        /// </summary>
        public event EventHandler BlockingRangesChanged;

        /// <summary>
        /// Gets the start for the events
        /// </summary>
        /// <remarks>
        /// Valid only after LaunchQuery
        /// </remarks>
        public DateTime StartTime => m_dtStartTime;

        /// <summary>
        /// Gets the start of the query
        /// </summary>
        public DateTime QueriedStart { get; private set; }

        /// <summary>
        /// Gets the end for the events
        /// </summary>
        /// <remarks>
        /// Valid only after LaunchQuery
        /// </remarks>
        public DateTime EndTime => m_dtEndTime;

        /// <summary>
        /// Gets the end of the query
        /// </summary>
        public DateTime QueriedEnd { get; private set; }

        /// <summary>
        /// Called when events are cleared from providers
        /// </summary>
        public event EventHandler<PlaybackEventsClearedEventArgs> EventsCleared;

        /// <summary>
        /// Called when a seek has been terminated
        /// </summary>
        public event EventHandler<PlaybackEventsSeekedEventArgs> EventsSeeked;

        /// <summary>
        /// Gets the providers.
        /// </summary>
        public List<ITimelineProvider> Providers
        {
            get
            {
                return m_providers;
            }
        }

        /// <summary>
        /// Gets the Proxy used to interact with the server
        /// </summary>
        public IDatastoreProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the workspace
        /// </summary>
        public IWorkspace Workspace { get; private set; }

        /// <summary>
        /// Gets the query received time.
        /// </summary>
        public DateTime QueryReceivedTime
        {
            get
            {
                return m_dtQueryReceivedTime;
            }
        }
        #endregion
        #region IEventLauncherSynchronize members

        public bool Synchronize
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Sets a value indicating whether priority sorting should be enabled.
        /// </summary>
        public bool EnablePrioritySorting
        {
            set
            {
                if (value == true)
                {
                    // Setting this to true more than once adds a duplicate Priority sort
                    // description each time. The constructor already adds one.
                    m_eventsView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Priority", System.ComponentModel.ListSortDirection.Ascending));
                    m_sequencesView.SortDescriptions.Add(new System.ComponentModel.SortDescription("Priority", System.ComponentModel.ListSortDirection.Ascending));
                }
                else
                {
                    m_eventsView.SortDescriptions.Clear();
                    m_sequencesView.SortDescriptions.Clear();
                }
            }
        }
        #region Public methods

        /// <summary>
        /// Initializes the presenter
        /// </summary>
        /// <param name="workspace">The Workspace.</param>
        public void Initialize(IWorkspace workspace)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;
            SubscribeProxy();
            CreateProviders();
        }
        
        /// <summary>
        /// Initializes a provider in the presenter after it has been destroyed
        /// </summary>
        /// <param name="provider"></param>
        public void Initialize(ITimelineProvider provider)
        {
            // The seek tracking list is rebuilt so that it contains only this provider, matching
            // the single provider list set by ManuallyCreateProvider.
            m_seekingProviders.Clear();

            ManuallyCreateProvider(provider);
            m_seekingProviders.Add(provider.Identifier);
        }

        /// <summary>
        /// Destroys a provider in the presenter
        /// </summary>
        /// <param name="provider"></param>
        public void Destroy(ITimelineProvider provider)
        {
            m_seekingProviders.Clear();

            ManuallyDestroyProvider(provider);
            // Sequences are cleared directly. Point events, video cache and blocking ranges are
            // left in place.
            SequencesNotSorted.Clear();
        }

        /// <summary>
        /// Clears the providers cache.
        /// </summary>
        public void ClearProvidersCache()
        {
            foreach (ITimelineProvider provider in Providers)
            {
                provider.ClearCache();
            }
        }

        /// <summary>
        /// Clears the video cache data.
        /// </summary>
        public void ClearVideoCache()
        {
            m_colVideoCache.Clear();
            OnVideoCacheChanged();
        }

        /// <summary>
        /// Clears the blocking data.
        /// </summary>
        public void ClearBlocking()
        {
            m_colBlocking.Clear();
            OnBlockingRangesChanged();
        }

        /// <summary>
        /// Inserts an event
        /// </summary>
        /// <param name="timelineEvent">The event to insert</param>
        public void InsertEvent(ITimelineEvent timelineEvent)
        {
            if (timelineEvent == null)
            {
                return;
            }

            // The routing order matters. VideoCacheEvent and BlockingEvent are checked before the
            // duration test, so ranges with a non-zero duration do not end up in the sequences
            // collection. Only zero-duration events reach the minute index and m_colEvents.
            if (IsVideoCacheEvent(timelineEvent))
            {
                m_colVideoCache.Add(timelineEvent);
            }
            else if (IsBlockingEvent(timelineEvent))
            {
                m_colBlocking.Add(timelineEvent);
            }
            else if (IsSequence(timelineEvent))
            {
                // Sequences are added without a duplicate check. Repeated inserts of the same
                // sequence therefore produce repeated entries.
                m_colSequences.Add(timelineEvent);
            }
            else
            {
                // Point events are kept in two places: the minute-bucketed m_lstEvents used for
                // lookups, and m_colEvents used by the sorted view. Both are guarded against
                // duplicates, and removal in OnProviderEventsCleared must update both.
                double totalMinutes = GetTotalMinutes(timelineEvent.EventTime);

                if (!m_lstEvents.TryGetValue(totalMinutes, out List<ITimelineEvent> setEvents))
                {
                    setEvents = new List<ITimelineEvent>();
                    m_lstEvents.Add(totalMinutes, setEvents);
                }

                if (!setEvents.Contains(timelineEvent))
                {
                    setEvents.Add(timelineEvent);
                }

                if (!m_colEvents.Contains(timelineEvent))
                {
                    m_colEvents.Add(timelineEvent);
                }
            }
        }

        /// <summary>
        /// Inserts an event and notify.
        /// </summary>
        /// <param name="timelineEvent">The timeline event.</param>
        public void InsertEventAndNotify(ITimelineEvent timelineEvent)
        {
            InsertEvent(timelineEvent);
            var tmp = new List<ITimelineEvent>() { timelineEvent };
            OnEventsReceived(tmp);
        }

        /// <summary>
        /// Inserts an event and notify.
        /// </summary>
        /// <param name="timelineEvent">The timeline event.</param>
        public void InsertCustomEventAndNotify(ITimelineEvent timelineEvent)
        {
            // The custom event is also recorded in m_customTimelineBookmarkEvents, so that any
            // provider clear also removes it from the timeline.
            InsertEventAndNotify(timelineEvent);
            // The lock is needed because OnProviderEventsCleared reads this list on the provider's
            // calling thread.
            lock (m_customTimelineBookmarkEvents)
            {
               m_customTimelineBookmarkEvents.Add(timelineEvent);
            }
            RefreshEvents();
        }

        /// <summary>
        /// Returns if a timeline event is a sequence or an event.
        /// </summary>
        /// <param name="timelineEvent">The timeline event.</param>
        public static bool IsSequence(ITimelineEvent timelineEvent)
        {
            return timelineEvent.Duration != TimeSpan.Zero;
        }

        /// <summary>
        /// Returns if a timeline event is a video cache.
        /// </summary>
        /// <param name="timelineEvent">The timeline event.</param>
        public static bool IsVideoCacheEvent(ITimelineEvent timelineEvent)
        {
            return timelineEvent is VideoCacheEvent;
        }

        /// <summary>
        /// Returns if a timeline event is a blocking range.
        /// </summary>
        /// <param name="timelineEvent">The timeline event.</param>
        public static bool IsBlockingEvent(ITimelineEvent timelineEvent)
        {
            return timelineEvent is BlockingEvent;
        }

        /// <summary>
        /// Forces a refresh of the sequences.
        /// </summary>
        /// <param name="camera">The camera</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        /// <param name="archiveSources">The archive sources.</param>
        public void RefreshSequences(Guid camera, DateTime start, DateTime end, IList<Guid> archiveSources)
        {
            foreach (IAcceptSequences acceptSequences in Providers.OfType<IAcceptSequences>())
            {
                acceptSequences.ForceRefreshSequences(camera, start, end, archiveSources);
            }
        }

        /// <summary>
        /// Sets the constraint regarding the start and end date for each provider.
        /// </summary>
        /// <param name="startConstraint">Start query date (l=shouldn't query prior to this date, ex: other provider started after this date)</param>
        /// <param name="endConstraint">End query date (shouldn't query after this date, ex: other provider started)</param>
        public void SetDateTimeConstraint(DateTime startConstraint, DateTime endConstraint)
        {
            foreach (ITimelineProvider provider in Providers)
            {
                try
                {
                    if (provider is ITimelineConstraintsProvider)
                    {
                        (provider as ITimelineConstraintsProvider).StartConstraint = startConstraint;
                        (provider as ITimelineConstraintsProvider).EndConstraint = endConstraint;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Sets the constraint regarding the start and end date of a sequence for each provider.
        /// </summary>
        /// <param name="startSequence">Start date of the sequence</param>
        /// <param name="endSequence">End date of the sequence</param>
        public void SetSequenceConstraint(DateTime startSequence, DateTime endSequence)
        {
            foreach (ITimelineProvider provider in Providers)
            {
                try
                {
                    if (provider is ITimelineConstraintsProvider)
                    {
                        (provider as ITimelineConstraintsProvider).StartSequenceConstraint = startSequence;
                        (provider as ITimelineConstraintsProvider).EndSequenceConstraint = endSequence;
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Calls all the providers to look for events
        /// </summary>
        /// <param name="query">The search parameters</param>
        public void LaunchQuery(ITimelineEventsQuery query)
        {
            LaunchQuery(query, false);
        }

        /// <summary>
        /// Calls all the providers to look for events
        /// </summary>
        /// <param name="query">The search parameters</param>
        /// <param name="isSeekingEvents">isSeekingEvents</param>
        public void LaunchQuery(ITimelineEventsQuery query, bool isSeekingEvents)
        {
            // Ticks are reinterpreted as UTC without conversion. Query times are therefore assumed
            // to already be in UTC, and a Local time would be shifted by the offset.
            m_dtStartTime = new DateTime(query.Start.Ticks, DateTimeKind.Utc);
            m_dtEndTime = new DateTime(query.End.Ticks, DateTimeKind.Utc);

            var providersToLaunch = new List<ITimelineProvider>();
            foreach (ITimelineProvider provider in m_providers)
            {
                try
                {
                    if (provider.IsQuerySupported(query))
                    {
                        // The static ForceRefresh flag is set when the proxy logs on. It makes
                        // every provider that supports the query relaunch once, and it is then
                        // cleared below whether or not any provider was launched.
                        if (ForceRefresh || provider.NeedsRefresh(query))
                        {
                            if (isSeekingEvents && provider.CanSeekEvents == false)
                            {
                                // When seeking events, bypass providers that don't support it,
                                // but don't reset them!
                                continue;
                            }

                            providersToLaunch.Add(provider);
                        }
                    }
                    else
                    {
                        // Providers that do not support the query are reset. Providers skipped
                        // during a seek are not reset, so they keep their data.
                        provider.Reset();
                    }
                }
                catch
                {
                }
            }

            ForceRefresh = false;

            // When no provider needs launching, everything below is skipped. This includes the
            // time zone refresh and clearing CurrentEvent.
            if (providersToLaunch.Count == 0)
            {
                return;
            }

            // extended search should not change the beginning and end times 
            // of the search in progress...
            if (!isSeekingEvents)
            {
                // Passing MinValue for both bounds keeps QueriedStart and QueriedEnd. It only
                // reapplies the reception-time clamp and notifies listeners.
                UpdateQueriedPart(DateTime.MinValue, DateTime.MinValue);
            }


            // update the time zone associated with the camera
            IBOCamera boCamera = Proxy?.EntityManager.GetEntity<IBOCamera>(this.EntityGuid);
            if (boCamera != null)
            {
                // The time zone is assigned only when the Id differs, which avoids raising
                // CameraTimeZoneChanged for an equivalent zone.
                if (CameraTimeZone.Id != boCamera.TimeZone.Id)
                {
                    CameraTimeZone = boCamera.TimeZone;
                }
            }

            // remove the current event
            CurrentEvent = null;

            // launch query for the providers
            foreach (ITimelineProvider provider in providersToLaunch)
            {
                try
                {
                    // m_seekingProviders tracks which providers must report QueryCompleted before
                    // the seek wait is released. Providers that were bypassed are never added, so
                    // they do not block completion.
                    provider.IsSeekingEvents = isSeekingEvents;
                    if (isSeekingEvents)
                    {
                        if (!m_seekingProviders.Contains(provider.Identifier))
                        {
                            m_seekingProviders.Add(provider.Identifier);
                        }
                    }

                    // An exception from one provider is swallowed so that the remaining providers
                    // still get the query.
                    provider.LaunchQuery(query);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Launches the function on all the providers which will accepts sequences for a timeline provider
        /// The function rather to be aync, is using a thread pool item 
        /// </summary>
        /// <param name="camera">The camera</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        /// <param name="listSequences">The list sequences.</param>
        public void AcceptSequences(Guid camera, DateTime start, DateTime end, List<IDateTimeRange> listSequences)
        {
            // Providers are notified on a pool thread. Implementations of AcceptSequences must
            // tolerate being called off the UI thread.
            var providers = Providers.ToList();
            ThreadPool.QueueUserWorkItem(state =>
            {
                foreach (ITimelineProvider provider in providers)
                {
                    try
                    {
                        if (provider is IAcceptSequences)
                        {
                            (provider as IAcceptSequences).AcceptSequences(camera, start, end, listSequences);
                        }
                    }
                    catch
                    {
                    }
                }
            });
        }

        /// <summary>
        /// Refreshes the events on all the providers which implement the IAcceptSequences interface
        /// </summary>
        public void RefreshEvents()
        {
            // Nothing is refreshed unless the proxy exists and is logged on.
            if (Proxy?.Login.IsLoggedOn == true)
            {
                foreach (ITimelineProvider provider in Providers)
                {
                    try
                    {
                        if (provider is IAcceptSequences)
                        {
                            (provider as IAcceptSequences).RefreshEvents();
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Resets all timeline providers.
        /// </summary>
        public void Reset()
        {
            foreach (ITimelineProvider provider in Providers)
            {
                provider.Reset();
            }

            ClearProvidersCache();
            ClearVideoCache();
        }

        /// <summary>
        /// Accepts the video cache and displays it on the timeline.
        /// </summary>
        /// <param name="camera">The camera.</param>
        /// <param name="videoCache">The video cache.</param>
        public void AcceptVideoCache(Guid camera, List<IDateTimeRange> videoCache)
        {
            // A null list leaves the current video cache untouched. An empty list clears it and
            // notifies.
            if (videoCache == null)
                return;

            // Every range becomes a VideoCacheEvent, which InsertEvent routes back into
            // m_colVideoCache.
            m_colVideoCache.Clear();
            foreach (var item in videoCache)
            {
                var ce = new VideoCacheEvent(Guid.Empty, camera, item.StartTime, item.EndTime);
                InsertEvent(ce);
            }

            OnVideoCacheChanged();
        }

        /// <summary>
        /// Accepts the blocking ranges and displays them on the timeline.
        /// </summary>
        public void AcceptBlockingRanges(Guid camera, List<CameraBlockingRange> blockingRanges)
        {
            if (blockingRanges == null)
                return;

            // Each blocking range becomes a BlockingEvent, which InsertEvent routes into
            // m_colBlocking. A null list leaves the current ranges unchanged.
            m_colBlocking.Clear();
            foreach (var item in blockingRanges)
            {
                var be = new BlockingEvent(Guid.Empty, camera, item.Start, item.End, item.BlockLevel);
                InsertEvent(be);
            }

            OnBlockingRangesChanged();
        }

        /// <summary>
        /// Seeks events around a specific time.
        /// </summary>
        public void SeekEvents(ITileContentGroup contentGroup, DateTime start, DateTime end, Guid entity)
        {
            IsSeekingEvents = true;
            this.m_seekingProviders.Clear();
            var query = new TimelineEventsQuery(contentGroup, start, end);
            this.LaunchQuery(query, true);

            // The wait runs on a pool thread, so the caller is not blocked for up to QueryTimeout,
            // which is 8000 ms. The wait is released early when m_seekingProviders empties in
            // OnProviderQueryCompleted. On timeout the seek completes anyway.
            ThreadPool.QueueUserWorkItem(delegate
            {
                // Wait for providers responses
                this.m_seekingMutex.WaitOne(QueryTimeout);

                Action OnSeekCompletedDelegate = new Action(() =>
                {
                    // The range reported is m_dtStartTime and m_dtEndTime as read when the
                    // delegate runs, not as they were when the seek began.
                    this.OnEventsSeeked(this.m_dtStartTime, this.m_dtEndTime);
                });

                // OnEventsSeeked resets IsSeekingEvents and raises EventsSeeked, so it is run on
                // the Dispatcher thread.
                if (this.Dispatcher.CheckAccess())
                {
                    OnSeekCompletedDelegate();
                }
                else
                {
                    this.Dispatcher.BeginInvoke(OnSeekCompletedDelegate);
                }
            });
        }

        private Guid RetrieveEntityGuid(ITimelineEventsQuery query)
        {
            var entityGuid = Guid.Empty;
            // The Entity property is looked up by reflection. A query type without it yields
            // Guid.Empty. One with a non-Guid Entity property throws.
            var propInfo = query.GetType().GetProperty("Entity");
            if (propInfo != null)
            {
                if (propInfo.PropertyType != typeof(Guid))
                {
                    throw new InvalidOperationException();
                }

                entityGuid = (Guid) propInfo.GetValue(query, null);
            }

            return entityGuid;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Subscribes events of the IDatastore proxy
        /// </summary>
        private void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.LoggedOn += OnProxyLogOn;
                Proxy.LoggedOff += OnProxyLogOff;
                if (Proxy.EntityManager != null)
                {
                    Proxy.EntityManager.EntityInvalidated += OnProxyEntityInvalidated;
                }
            }
        }

        /// <summary>
        /// Unsubscribes events of the IDatastore proxy
        /// </summary>
        private void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                if (Proxy.EntityManager != null)
                {
                    Proxy.EntityManager.EntityInvalidated -= OnProxyEntityInvalidated;
                }
                Proxy.LoggedOff -= OnProxyLogOff;
                Proxy.LoggedOn -= OnProxyLogOn;
            }
        }

        /// <summary>
        /// Subscribes events of an ITimelineProvider
        /// </summary>
        private void SubscribeProvider(ITimelineProvider provider)
        {
            if (provider != null)
            {
                provider.QueryResult += OnProviderQueryResult;
                provider.QueryCompleted += OnProviderQueryCompleted;
                provider.EventsCleared += OnProviderEventsCleared;
            }
        }

        /// <summary>
        /// Unsubscribes events of an ITimelineProvider
        /// </summary>
        private void UnsubscribeProvider(ITimelineProvider provider)
        {
            if (provider != null)
            {
                provider.QueryResult -= OnProviderQueryResult;
                provider.QueryCompleted -= OnProviderQueryCompleted;
                provider.EventsCleared -= OnProviderEventsCleared;
            }
        }

        /// <summary>
        /// Creates the ITimelineProviders from the workspace's provider builder components.
        /// </summary>
        private void CreateProviders()
        {
            // Each builder may yield a null provider, and such providers are skipped. An exception
            // from one builder is traced and does not stop the others.
            var providerBuilders = Workspace.Components[Components.TimelineProviderBuilder];
            foreach (ITimelineProviderBuilder component in providerBuilders)
            {
                try
                {
                    var provider = component.CreateProvider();
                    if (provider != null)
                    {
                        SubscribeProvider(provider);
                        m_providers.Add(provider);
                    }
                }
                catch (Exception exception)
                {
                    // Exception is silent here because one component can be broken this shouldn't affect other
                    // component creation. 
                    IDiagnosticService diagnosticService = Workspace?.Services.Get<IDiagnosticService>();
                    if (diagnosticService != null)
                    {
                        diagnosticService.Trace("Error occurred while creating timeline provider", exception);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a timeline provider in the presenter, replacing the existing ones
        /// </summary>
        /// <param name="provider"></param>
        public void ManuallyCreateProvider(ITimelineProvider provider)
        {
            // All existing providers are dropped without being unsubscribed. Any events they still
            // raise continue to reach this presenter's handlers.
            m_providers.Clear();

            SubscribeProvider(provider);
            m_providers.Add(provider);
        }

        /// <summary>
        /// Destroy a timeline provider in the presenter
        /// </summary>
        /// <param name="provider"></param>
        private void ManuallyDestroyProvider(ITimelineProvider provider)
        {
            // Only the given provider is unsubscribed, while the whole list is emptied.
            m_providers.Clear();
            UnsubscribeProvider(provider);
        }

        /// <summary>
        /// Returns a list of events surrounding a specific date/time within a delta
        /// </summary>
        /// <param name="dt">The center</param>
        /// <param name="nDetla">The delta</param>
        /// <returns>The surrounding events</returns>
        /// <remarks>
        /// Will throw if the delta is larger than a minute
        /// </remarks>
        public List<ITimelineEvent> GetNearEvents(DateTime dt, uint nDetla)
        {
            // The delta is capped at 60000 ms because only the minute buckets on either side of dt
            // are scanned below. A delta wider than one minute could reach events outside those
            // three buckets, and they would be missed without notice.
            if (nDetla > 60000)
            {
                throw new ArgumentOutOfRangeException();
            }

            var lstLEvents = new List<ITimelineEvent>();
            var totalMinutes = GetTotalMinutes(dt);

            // This collects the previous, the same and the next minute bucket. For dt =
            // 10:03:58.000 with a delta of 5000 ms, an event at 10:04:02.000 sits in the next
            // bucket and is still 4000 ms away, so it is returned.
            if (m_lstEvents.TryGetValue(totalMinutes - 1, out List<ITimelineEvent> evnts))
            {
                lstLEvents.AddRange(evnts);
            }

            if (m_lstEvents.TryGetValue(totalMinutes, out evnts))
            {
                lstLEvents.AddRange(evnts);
            }

            if (m_lstEvents.TryGetValue(totalMinutes + 1, out evnts))
            {
                lstLEvents.AddRange(evnts);
            }

            var lstReturn = new List<ITimelineEvent>();
            foreach (ITimelineEvent eventItr in lstLEvents)
            {
                // The comparison is strict, so an event exactly nDetla milliseconds away is
                // excluded. An event at the same instant as dt is included.
                if (Math.Abs((dt - eventItr.EventTime).TotalMilliseconds) < nDetla)
                {
                    lstReturn.Add(eventItr);
                }
            }

            return lstReturn;
        }

        /// <summary>
        /// Gets the next event.
        /// </summary>
        /// <param name="referenceTime">The date time.</param>
        /// <param name="currentEvent">Current event.</param>
        /// <returns>Next event.</returns>
        public ITimelineEvent GetNextEvent(DateTime referenceTime, ITimelineEvent currentEvent)
        {
            foreach (var eventsKey in m_lstEvents.Keys)
            {
                // Keys are enumerated in ascending minute order, so the first match is the
                // earliest qualifying bucket. Buckets before the reference minute are skipped.
                if (GetTotalMinutes(referenceTime) <= eventsKey)
                {
                    foreach (var evt in m_lstEvents[eventsKey])
                    {
                        // An event must be more than 5 seconds after referenceTime to count as
                        // next. This keeps an event the playhead is already on from being returned
                        // again.
                        if (referenceTime < (evt.EventTime - new TimeSpan(0, 0, 5)))
                        {
                            // An event at the same EventTime as currentEvent is skipped, so that a
                            // duplicate timestamp does not return the current event again.
                            if (currentEvent == null || currentEvent.EventTime != evt.EventTime)
                            {
                                return evt;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the previous event.
        /// </summary>
        /// <param name="referenceTime">The date time.</param>
        /// <param name="currentEvent">Current event.</param>
        /// <returns>Previous event.</returns>
        public ITimelineEvent GetPreviousEvent(DateTime referenceTime, ITimelineEvent currentEvent)
        {
            // The walk runs backwards over keys and within each bucket, so the latest event
            // strictly before referenceTime is found first. Within a bucket, "latest" means last
            // inserted, because buckets keep insertion order rather than time order.
            for (var idx = m_lstEvents.Count - 1; idx >= 0; idx--)
            {
                var eventKey = m_lstEvents.Keys[idx];

                if (GetTotalMinutes(referenceTime) >= eventKey)
                {
                    for (var eventListIdx = m_lstEvents.Values[idx].Count - 1; eventListIdx >= 0; eventListIdx--)
                    {
                        var evt = m_lstEvents.Values[idx][eventListIdx];
                        // Unlike GetNextEvent, there is no 5-second margin here. Any event
                        // strictly earlier than referenceTime qualifies.
                        if (referenceTime > evt.EventTime)
                        {
                            if (currentEvent == null || currentEvent.EventTime != evt.EventTime)
                            {
                                return evt;
                            }
                        }
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// Returns the total minutes form a timespan
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static double GetTotalMinutes(DateTime dt)
        {
            // Integer division truncates to whole minutes since DateTime.MinValue, so every event
            // in the same minute shares one bucket key in m_lstEvents. For example, 10:03:59.900
            // and 10:03:00.000 both map to the same key, while 10:04:00.000 maps to that key plus
            // one. The result is always a whole number even though it is returned as a double.
            return (dt.Ticks / TimeSpan.TicksPerMinute);
        }

        #endregion

        #region private events

        /// <summary>
        /// Called when the camera time zone has been changed. 
        /// </summary>
        private void OnCameraTimeZoneChanged()
        {
            if (CameraTimeZoneChanged != null)
                CameraTimeZoneChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when the current time has changed
        /// </summary>
        private void OnCurrentTimechanged()
        {
            // A window of 5000 ms either side defines which events count as approaching. The
            // closest event within that window becomes CurrentEvent.
            List<ITimelineEvent> lstEvents = GetNearEvents(m_dtCurrentTime, 5000);

            if (lstEvents.Count > 0)
            {
                ITimelineEvent objClosestEvent = null;
                double dDiff = double.MaxValue;
                foreach (ITimelineEvent itrEvent in lstEvents)
                {
                    // Ties keep the first event found, because the comparison is strict. Buckets
                    // are added in minute order, so an earlier bucket wins a tie.
                    double dFreshDiff = Math.Abs(itrEvent.EventTime.Ticks - m_dtCurrentTime.Ticks);
                    if (dFreshDiff < dDiff)
                    {
                        dDiff = dFreshDiff;
                        objClosestEvent = itrEvent;
                    }
                }
                CurrentEvent = objClosestEvent;

                // EventsApproaching is raised only when at least one event is near. An empty
                // window clears CurrentEvent without raising it.
                OnEventsApproaching(lstEvents);
            }
            else
            {
                CurrentEvent = null;
            }
        }

        /// <summary>
        /// Call when events are approaching the current time
        /// </summary>
        private void OnEventsApproaching(List<ITimelineEvent> lstEvents)
        {
            if (EventsApproaching != null)
                EventsApproaching(this, new EventApproachingEventArgs(lstEvents));
        }

        /// <summary>
        /// Called when events arrives
        /// </summary>
        private void OnEventsReceived(List<ITimelineEvent> events)
        {
            EventsReceived?.Invoke(this, new PlaybackEventReceivedEventArgs(events));
        }

        /// <summary>
        /// Called when queried time range has changed
        /// </summary>
        private void OnQueriedPartChanged()
        {
            if (QueriedPartChanged != null)
                QueriedPartChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when slave video cache has changed
        /// </summary>
        private void OnVideoCacheChanged()
        {
            if (VideoCacheChanged != null)
                VideoCacheChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when blocking ranges have changed
        /// </summary>
        private void OnBlockingRangesChanged()
        {
            if (BlockingRangesChanged != null)
                BlockingRangesChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Called when events are cleared
        /// </summary>
        /// <param name="guidSourceProvider">The provider.</param>
        /// <param name="events">The events to clear.</param>
        private void OnEventsCleared(Guid guidSourceProvider, IList<ITimelineEvent> events)
        {
            EventsCleared?.Invoke(this, new PlaybackEventsClearedEventArgs(guidSourceProvider, events));
        }

        /// <summary>
        /// Called when a seek event is finished
        /// </summary>
        /// <param name="start">The start Datetime used for seeking</param>
        /// <param name="end">The end Datetime used for seeking</param>
        private void OnEventsSeeked(DateTime start, DateTime end)
        {
            this.IsSeekingEvents = false;
            if (this.EventsSeeked != null)
            {
                this.EventsSeeked(this, new PlaybackEventsSeekedEventArgs(start, end));
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Updates the queried part.
        /// </summary>
        /// <param name="startTime">The new one's startTime.</param>
        /// <param name="endTime">The new one's endTime.</param>
        private void UpdateQueriedPart(DateTime startTime, DateTime endTime)
        {
            if (startTime != DateTime.MinValue)
            {
                QueriedStart = startTime;
            }

            if (endTime != DateTime.MinValue)
            {
                QueriedEnd = endTime;
            }

            // Adjust the queried end time, if needed, according to the query reception time.
            if (m_dtQueryReceivedTime != DateTime.MinValue &&
                m_dtQueryReceivedTime > QueriedStart &&
                m_dtQueryReceivedTime < QueriedEnd)
            {
                QueriedEnd = m_dtQueryReceivedTime;
            }

            // During a seek, the queried range may still be updated, but QueriedPartChanged is not
            // raised, so the progress display keeps showing the search already in progress.
            if (!IsSeekingEvents)
            {
                // extended search should not change the beginning and end times 
                // of the search in progress...
                OnQueriedPartChanged();
            }
        }
        #endregion

        #region static handlers

        /// <summary>
        /// /CameraTimeZone property changed handler
        /// </summary>
        private static void OnPropertyCameraTimeZoneChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PlaybackTimelinePresenter pPlayback = d as PlaybackTimelinePresenter;
            if (pPlayback != null)
            {
                pPlayback.OnCameraTimeZoneChanged();
            }
        }

        /// <summary>
        /// This handler is static, so it is subscribed without an instance. It sets the static flag
        /// shared by every presenter.
        /// </summary>
        private static void OnProxyLogOn(object sender, LoggedOnEventArgs args)
        {
            // Should be safe to call from here, no access to Dispatcher or thread
            // affinity conditions. All operations done in ForceRefresh are thread-safe!
            ForceRefresh = true;
        }
        private void OnProxyLogOff(object sender, LoggedOffEventArgs args)
        {
            // The log-off handler may run on any thread. All collections are cleared on the
            // Dispatcher, since the WPF views observe them.
            System.Action OnLogOffDelegate = new System.Action(() =>
            {
                this.m_colEvents.Clear();
                this.m_lstEvents.Clear();
                this.m_colSequences.Clear();
                this.m_colVideoCache.Clear();
                this.m_colBlocking.Clear();
                // The backing field is set directly, so CurrentEventChanged is not raised on
                // log-off.
                m_objCurrentEvent = null;
            });

            if (this.Dispatcher.CheckAccess())
            {
                OnLogOffDelegate();
            }
            else
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, OnLogOffDelegate);
            }
        }
        private void OnProxyEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
            foreach (EventUpdateData update in e.Updates)
            {
                // Only camera updates for the current entity with bit value 2 set in ValidFlag
                // refresh the time zone. After the first match the loop stops.
                if (update.EntityType == EntityType.Camera && ((update.ValidFlag & 2) == 2) && update.EntityGuid == this.EntityGuid)
                {
                    IBOCamera boCamera = Proxy.EntityManager.GetEntity<IBOCamera>(this.EntityGuid);
                    if (boCamera != null)
                    {
                        System.Action BoCameraUpdatedDelegate = new System.Action(() =>
                        {
                            // This runs on the Dispatcher because CameraTimeZone is a dependency
                            // property and must be set on the owning thread.
                            CameraTimeZone = boCamera.TimeZone;
                        });

                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, BoCameraUpdatedDelegate);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// When a provider completes its search
        /// </summary>
        private void OnProviderQueryCompleted(object sender, QueryCompletedEventArgs e)
        {
            // Completions count only while seeking, and only from providers registered for the
            // current seek. Duplicate completions from the same provider are ignored after its
            // first removal.
            if (IsSeekingEvents && m_seekingProviders.Contains(e.ProviderIdentifier))
            {
                this.m_seekingProviders.Remove(e.ProviderIdentifier);

                if (this.m_seekingProviders.Count == 0)
                {
                    // Since the AutoResetEvent is released on the last seeking provider, a single
                    // waiter wakes per seek.
                    this.m_seekingMutex.Set();
                }
            }
        }

        /// <summary>
        /// Event received from a provider
        /// </summary>
        private void OnProviderQueryResult(object sender, QueryResultEventArgs e)
        {
            // This runs on the provider's calling thread. The insertion itself is marshalled to
            // the Dispatcher, because the observable collections back WPF views.
            this.m_dtQueryReceivedTime = DateTime.UtcNow;

            // The entity is captured now. If EntityGuid changes before the Dispatcher runs the
            // delegate, results meant for the old entity are dropped.
            var currentEntity = this.EntityGuid;
            // The events are copied before the asynchronous hop, so later changes by the provider
            // to e.Events do not affect what is inserted.
            var events = new List<ITimelineEvent>(e.Events);
            Action InsertionDelegate = new Action(() =>
            {
                if(currentEntity != EntityGuid)
                {
                    return;
                }

                // An argument equal to DateTime.MinValue leaves that bound unchanged, as
                // UpdateQueriedPart requires.
                UpdateQueriedPart(e.StartTime, e.EndTime);
                if(events.Count > 0)
                {
                    logger.Debug?.TraceMethod($"Adding timeLine Event: {events.First()?.GetType()}");
                }
                foreach (ITimelineEvent evnt in events)
                {
                    InsertEvent(evnt);
                }

                OnEventsReceived(events);
            });
            logger.Debug?.TraceMethod($"Adding timeLine Event: getting ready");
            Dispatcher.BeginInvoke(InsertionDelegate);
        }

        /// <summary>
        /// Called when events are cleared from a provider
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event Args.</param>
        private void OnProviderEventsCleared(object sender, EventsClearedEventArgs e)
        {
            // Custom bookmark events are appended to every clear, whichever provider raised it.
            // Bookmarks therefore never outlive a provider clear.
            var apiEvents = e.Events.ToArray();
            ITimelineEvent[] bookmarkEvents;
            lock (m_customTimelineBookmarkEvents)
            {
                bookmarkEvents = m_customTimelineBookmarkEvents.ToArray();
            }

            var eventsItr = new ITimelineEvent[apiEvents.Length + bookmarkEvents.Length];
            apiEvents.CopyTo(eventsItr, 0);
            bookmarkEvents.CopyTo(eventsItr, apiEvents.Length);

            Action CleanEventsAction = new Action(() =>
            {
                try
                {
                    // An empty array means there is nothing to log. First() would throw on it.
                    if (eventsItr.Length > 0)
                    {
                        logger.Debug?.TraceMethod($"Starting removal of type {eventsItr?.First()?.GetType()}");
                    }

                    foreach (var eventItr in eventsItr)
                    {
                        // Each event is removed from every store regardless of its kind. Remove on
                        // a collection that does not hold it has no effect.
                        if (eventItr != null)
                        {
                            m_colSequences.Remove(eventItr);
                            m_colEvents.Remove(eventItr);

                            lock (m_customTimelineBookmarkEvents)
                            {
                                m_customTimelineBookmarkEvents.Remove(eventItr);
                            }

                            var totalMinutes = GetTotalMinutes(eventItr.EventTime);
                            if (this.m_lstEvents.TryGetValue(totalMinutes, out List<ITimelineEvent> setEvents))
                            {
                                setEvents.Remove(eventItr);
                                // Empty minute buckets are dropped, so that GetNextEvent and
                                // GetPreviousEvent do not visit keys with no events.
                                if (setEvents.Count == 0)
                                {
                                    this.m_lstEvents.Remove(totalMinutes);
                                }
                            }
                        }
                    }
                    OnEventsCleared(e.ProviderIdentifier, eventsItr);
                }
                catch (Exception ex)
                {
                    logger.TraceError(ex);
                }
            });

            Dispatcher.BeginInvoke(CleanEventsAction);
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Releases the resources
        /// </summary>
        public void Dispose()
        {
            UnsubscribeProxy();
            // Providers are unsubscribed but not cleared or disposed here, and the list remains
            // populated.
            foreach (ITimelineProvider provider in Providers)
            {
                UnsubscribeProvider(provider);
            }
        }

        #endregion
    }
}
