/*
 * Caches timeline events and the time windows already covered, and decides from that cache whether
 * a new query is needed. Initialize takes the datastore proxy from a workspace and attaches its
 * report-manager query events to virtual handlers, which Dispose detaches. The protected helpers
 * read the current StartTime and EndTime, so those must be set before AddCoveredTime or
 * IsQueryNeeded is called. Adding events past the cap evicts the events and covered windows
 * farthest from the newest event.
 */
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.EventArgs;
using Lantedor.Synergis.Common.Interfaces.PlaybackTimeline;
using Lantedor.Synergis.Common.Interfaces.Tiles;
using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace Lantedor.Platform.Windows.Controls.Timeline
{
    public abstract class TimelineProviderBase : DispatcherObject, ITimelineProvider
    {
        /// <summary>
        /// Cap on cached events, checked after each new event is added.
        /// </summary>
        private const int MaximumEventsCount = 500;        

        /// <summary>
        /// The virtual members here return false or do nothing, so a provider that overrides none
        /// of them reports no query as supported.
        /// </summary>
        public virtual bool CanSeekEvents => false;

        public DateTime EndTime { get; set; }

        public Guid Identifier { get; protected set; }
        public bool IsSeekingEvents { get; set; }

        public IDatastoreProxy Proxy { get; private set; }

        public IWorkspace Workspace { get; private set; }

        public DateTime StartTime { get; set; }

        public int Timeout { get; protected set; }
        /// <summary>
        /// Covered windows keyed by start time, with the end time as the value. They are sorted by
        /// start, which IsQueryNeeded relies on to chain windows. Partially overlapping windows
        /// stay as separate entries.
        /// </summary>
        protected SortedList<DateTime, DateTime> CoveredTimes { get; private set; }

        /// <summary>
        /// Cached events keyed by their exact EventTime, so two events at the same instant cannot
        /// both be held.
        /// </summary>
        protected SortedList<DateTime, ITimelineEvent> Events { get; private set; }

        protected List<int> FailedQueries { get; set; }

        protected List<int> LaunchedQueries { get; private set; }

        public event EventHandler<EventsClearedEventArgs> EventsCleared;
        public event EventHandler<QueryCompletedEventArgs> QueryCompleted;
        public event EventHandler<QueryResultEventArgs> QueryResult;

        protected TimelineProviderBase()
        {
            CoveredTimes = new SortedList<DateTime, DateTime>();
            Events = new SortedList<DateTime, ITimelineEvent>();
            LaunchedQueries = new List<int>();
            FailedQueries = new List<int>();
            Identifier = Guid.NewGuid();
        }

        public virtual void Dispose()
        {
            UnsubscribeProxy();
        }

        protected virtual void OnEventsCleared(IList<ITimelineEvent> events)
        {
            EventsCleared?.Invoke(this, new EventsClearedEventArgs(Identifier, events));
        }

        protected virtual void OnProxyQueryCompleted(object sender, ReportQueryCompletedEventArgs e)
        {            
        }

        protected virtual void OnProxyQueryResultReceived(object sender, ReportQueryResultReceivedEventArgs e)
        {            
        }

        protected virtual void OnQueryCompleted()
        {
            QueryCompleted?.Invoke(this, new QueryCompletedEventArgs(Identifier));
        }

        protected virtual void OnQueryResult(IList<ITimelineEvent> events)
        {
            QueryResult?.Invoke(this, new QueryResultEventArgs(Identifier, StartTime, EndTime, events));
        }

        /// <summary>
        /// Must run before IsQueryNeeded, which dereferences Proxy without a null check. The
        /// workspace must not be null, since its Proxy is read here.
        /// </summary>
        public virtual void Initialize(IWorkspace workspace, int timeout)
        {
            Workspace = workspace;
            Proxy = workspace.Proxy;
            Timeout = timeout;

            SubscribeProxy();
        }

        /// <summary>
        /// Drops both caches together so no window stays marked covered without its events.
        /// EventsCleared is not raised here.
        /// </summary>
        public virtual void ClearCache()
        {
            Events.Clear();
            CoveredTimes.Clear();
        }

        public virtual bool IsQuerySupported(ITimelineEventsQuery query)
        {
            return false;
        }

        public virtual void LaunchQuery(ITimelineEventsQuery query)
        {            
        }

        public virtual bool NeedsRefresh(ITimelineEventsQuery query)
        {
            return false;
        }

        public virtual void Reset()
        {                    
        }

        /// <summary>
        /// Records the current StartTime–EndTime window. Example with [10,20] stored: a window
        /// [12,18] is absorbed and nothing changes; [5,25] removes [10,20] and stores [5,25];
        /// [15,25] is stored beside [10,20] without merging.
        /// </summary>
        protected void AddCoveredTime()
        {
            var newStartTime = StartTime;
            var newEndTime = EndTime;
            var removedStartTimes = new List<DateTime>();

            // The loop stops at the first stored window that already contains the new one, so
            // windows after it are not checked for removal.
            foreach (var pair in CoveredTimes)
            {
                if (newStartTime >= pair.Key && newEndTime <= pair.Value)
                {
                    newStartTime = pair.Key;
                    newEndTime = pair.Value;
                    break;
                }

                if (newStartTime <= pair.Key && newEndTime >= pair.Value)
                {
                    removedStartTimes.Add(pair.Key);
                }
            }

            // Removal is deferred because a SortedList cannot be modified while it is being
            // enumerated.
            foreach (var removedStartTime in removedStartTimes)
            {
                CoveredTimes.Remove(removedStartTime);
            }

            // When the new window was absorbed, its start is already a key, so this skips the add.
            if (!CoveredTimes.ContainsKey(newStartTime))
            {
                CoveredTimes.Add(newStartTime, newEndTime);
            }
        }

        /// <summary>
        /// A duplicate timestamp is ignored outright, so eviction runs only when the count actually
        /// grew.
        /// </summary>
        protected void AddEvent(ITimelineEvent timelineEvent)
        {
            if (!Events.ContainsKey(timelineEvent.EventTime))
            {
                Events.Add(timelineEvent.EventTime, timelineEvent);
                RemoveOldestEvents(timelineEvent);
            }
        }

        protected void AddEvents(IEnumerable<ITimelineEvent> events)
        {
            foreach (var timelineEvent in events)
            {
                AddEvent(timelineEvent);
            }
        }

        protected Guid ExtractCameraId(ITileContentGroup contentGroup)
        {
            var id = Guid.Empty;

            if (contentGroup != null)
            {
                // An override content takes precedence over the current content.
                var content = contentGroup.CurrentOverride ?? contentGroup.Current;
                if (content != null)
                {
                    // The id stays Guid.Empty when the group or its content is null.
                    id = content.GetValueOrDefault<Guid>("CameraGuid");
                }
            }

            return id;
        }

        /// <summary>
        /// Returns false when logged off. Otherwise returns true unless the stored windows, chained
        /// in start order, cover StartTime through EndTime without a gap.
        /// </summary>
        protected bool IsQueryNeeded()
        {
            if (!Proxy.Login.IsLoggedOn)
            {
                return false;
            }

            var queryNeeded = true;

            var inCoveredTime = false;
            var inCoveredStartTime = DateTime.MinValue;
            // Example with windows [8,12] and [11,15] and a query for 10–14: [8,12] starts before
            // 10 and reaches 10, so the chain end is 12. [11,15] starts by 12 and reaches 14, so
            // no query is needed. With [13,15] instead, 13 is past 12, the loop breaks and a query
            // is needed.
            foreach (var pair in CoveredTimes)
            {
                if (pair.Key <= StartTime && !inCoveredTime)
                {
                    if (pair.Value >= EndTime)
                    {
                        queryNeeded = false;
                        break;
                    }

                    // A window that starts before StartTime but ends before it is passed over
                    // without starting a chain.
                    if (pair.Value >= StartTime)
                    {
                        inCoveredTime = true;
                        inCoveredStartTime = pair.Value;
                    }
                    continue;
                }

                if (inCoveredTime && pair.Key <= inCoveredStartTime)
                {
                    if (pair.Value >= EndTime)
                    {
                        queryNeeded = false;
                        break;
                    }

                    inCoveredStartTime = pair.Value;
                    continue;
                }

                // A window beyond StartTime with no chain, or one starting past the chain end,
                // leaves a gap.
                break;
            }

            return queryNeeded;
        }

        protected void RemoveEvent(ITimelineEvent timelineEvent)
        {
            if (Events.ContainsKey(timelineEvent.EventTime))
            {
                Events.Remove(timelineEvent.EventTime);
            }
        }

        /// <summary>
        /// Nothing is subscribed when the proxy is null. UnsubscribeProxy detaches the same two
        /// handlers, so an override of one needs a matching override of the other to avoid leaving
        /// handlers attached.
        /// </summary>
        protected virtual void SubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.ReportManager.QueryCompleted += OnProxyQueryCompleted;
                Proxy.ReportManager.QueryResultReceived += OnProxyQueryResultReceived;
            }
        }

        protected virtual void UnsubscribeProxy()
        {
            if (Proxy != null)
            {
                Proxy.ReportManager.QueryCompleted -= OnProxyQueryCompleted;
                Proxy.ReportManager.QueryResultReceived -= OnProxyQueryResultReceived;
            }
        }        

        /// <summary>
        /// Evicts data far from the newest event once the cap is exceeded. It does nothing when no
        /// windows are stored. It removes nothing when the farthest event lies in no stored window,
        /// or only in windows that also hold the newest event, so the count can stay above the cap.
        /// </summary>
        private void RemoveOldestEvents(ITimelineEvent newestEvent)
        {
            if (Events.Count > MaximumEventsCount)
            {
                if (CoveredTimes.Count > 0)
                {
                    // find the event farthest from the new one
                    var latestEvent = newestEvent;
                    var maximumInterval = new TimeSpan(0);
                    foreach (var e in Events.Values)
                    {
                        // Distance is absolute, so the farthest event may be earlier or later than
                        // the new one.
                        var interval = (e.EventTime - newestEvent.EventTime).Duration(); // +/- new event time
                        if (interval > maximumInterval)
                        {
                            latestEvent = e;
                            maximumInterval = interval;
                        }
                    }

                    // find old covered time
                    var removedCoveredTimes = new List<KeyValuePair<DateTime, DateTime>>();
                    // A window holding the farthest event is dropped so IsQueryNeeded will query
                    // that period again. A window that also contains the newest event is never
                    // dropped.
                    foreach (var covered in CoveredTimes)
                    {
                        if (covered.Key <= newestEvent.EventTime && covered.Value >= newestEvent.EventTime)
                        {
                            continue;
                        }

                        if (covered.Key <= latestEvent.EventTime && covered.Value >= latestEvent.EventTime)
                        {
                            removedCoveredTimes.Add(covered);
                        }
                    }
                    foreach (var removed in removedCoveredTimes)
                    {
                        CoveredTimes.Remove(removed.Key);
                    }

                    // find old event
                    var removedEvents = new List<DateTime>();
                    foreach (var e in Events.Keys)
                    {
                        foreach (var removed in removedCoveredTimes)
                        {
                            if (removed.Key <= e && removed.Value >= e)
                            {
                                removedEvents.Add(e);
                            }
                        }
                    }

                    // Events also inside a remaining window are kept, because that window still
                    // marks them as cached.
                    var impactedEvents = new List<DateTime>();
                    foreach (var e in removedEvents)
                    {
                        foreach (var covered in CoveredTimes)
                        {
                            if (covered.Key <= e && covered.Value >= e)
                            {
                                impactedEvents.Add(e);
                                break;
                            }
                        }
                    }
                    foreach (var e in impactedEvents)
                    {
                        removedEvents.Remove(e);
                    }

                    foreach (var e in removedEvents)
                    {
                        Events.Remove(e);
                    }
                }
            }
        }
    }
}
