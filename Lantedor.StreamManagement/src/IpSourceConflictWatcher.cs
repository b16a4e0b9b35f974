using Lantedor.Diagnostics.Logging;
using Lantedor.Network;
using Lantedor.VideoSurveillance.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

namespace Lantedor.StreamManagement
{
    /// <summary>
    /// Represents the arguments for the IP Source Conflict for an Encrypted Media stream
    /// </summary>
    internal class IpSourceConflictEventArgs : EventArgs
    {
        /// <summary>
        /// List of IP addresses that have been watched in a specific time period.
        /// </summary>
        public IEnumerable<IPEndPoint> StreamSources { get; private set; }

        /// <summary>
        /// Gets the End-point that is locked by the encrypted media source.
        /// </summary>
        public IPEndPoint LockedIpSource { get; }

        /// <summary>
        /// This property indicates whether the SDK should show the IP Source conflict completely.
        /// </summary>
        public bool ShouldShowConflict { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="IpSourceConflictEventArgs" /> class.
        /// </summary>
        /// <param name="streamSources">Stream source End-points </param>
        internal IpSourceConflictEventArgs(IEnumerable<IPEndPoint> streamSources)
        {
            StreamSources = streamSources;
            LockedIpSource = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IpSourceConflictEventArgs" /> class.
        /// </summary>
        /// <param name="streamSources">Stream source End-points </param>
        /// <param name="lockedIpSource">The End-point that is locked by the encrypted media stream.</param>
        /// <param name="shouldShowConflict">This property is used to determine if the SDK should show the IP Source conflict completely.</param>
        internal IpSourceConflictEventArgs(IEnumerable<IPEndPoint> streamSources, IPEndPoint lockedIpSource, bool shouldShowConflict)
            : this(streamSources)
        {
            LockedIpSource = lockedIpSource;
            ShouldShowConflict = shouldShowConflict;
        }
    }

    /// <summary>
    /// This class deals with watching the Ip Source conflicts that can appear during video streaming aka. encrypted media
    /// It keeps track of IP that may appear and be removed in specific time frames.
    /// </summary>
    internal sealed class IpSourceConflictWatcher
    {
        #region Fields
        /// <summary>
        /// Time period to forget an IP if it hasn't been seen anymore
        /// </summary>
        private readonly TimeSpan m_ipConflictRefreshTime = new TimeSpan(0, 5, 0);

        /// <summary>
        /// Time period for how long we show the UI of the IP Source conflicts.
        /// </summary>
        private readonly TimeSpan m_ipConflictUiDuration = new TimeSpan(0, 0, 5);

        /// <summary>
        /// The period at which we start logging again.
        /// </summary>
        private readonly TimeSpan m_logThrottlingPeriod = new TimeSpan(0, 1, 0);

        private const int MaxLogOutputCount = 10;

        /// <summary>
        /// Log throttling
        /// </summary>
        private readonly LogThrottler m_logThrottler;

        /// <summary>
        /// Logger used for logging 
        /// </summary>
        private readonly ILogger m_logger;

        /// <summary>
        /// The first time the a given conflict occurs.
        /// </summary>
        private DateTime m_firstConflictTime;

        /// <summary>
        /// If the IP Source conflict should show the UI
        /// </summary>
        private bool m_shouldShowUi;
        #endregion

        /// <summary>
        /// Constructor of the <see cref="IpSourceConflictWatcher"/> object
        /// </summary>
        public IpSourceConflictWatcher()
        {
            // The throttler must exist before Reset runs, because Reset logs through it.
            m_logger = GlobalLogManager.GetClassLogger(GetType());
            m_logThrottler = new LogThrottler(m_logger, m_logThrottlingPeriod, MaxLogOutputCount);

            // Reset creates the StreamSources dictionary, so it must be called before any check
            // runs.
            Reset();
        }

        #region Properties
        /// <summary>
        /// Gets the stream that are sources a stream of an encrypted resource.
        /// </summary>
        public IDictionary<IPEndPoint, DateTime> StreamSources { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the multicast streams detected an IP Source Conflict.
        /// </summary>
        public bool IsIpSourceConflictDetected { get; private set; }

        /// <summary>
        /// Not read or written anywhere in this class; callers set and read it themselves.
        /// </summary>
        public bool HasLiveBeenTriggered { get; set; }
        #endregion Properties

        #region Events
        /// <summary>
        /// Raised with empty sources on reset, and whenever the source count or the show-UI window
        /// changes during a check.
        /// </summary>
        public event EventHandler<IpSourceConflictEventArgs> IpSourceConflictDetected;
        #endregion Events

        /// <summary>
        /// Checks if there is an IP Source conflict based on the
        /// different stream sources detected.
        /// </summary>
        /// <param name="streamSource">A stream source that comes from a stream packet</param>
        public void CheckForIpSourceConflict(IPEndPoint streamSource, IPEndPoint lockedSource = null)
        {
            //We ignore multicast packets for this
            if (streamSource.Address.IsMulticast())
            {
                // Only unicast sources can conflict, so multicast packets leave the tracked state
                // and the show-UI flag untouched.
                return;
            }

            // Used to check if we added an IP
            var oldSourceCount = StreamSources.Count;

            // The "added" message is throttled to at most 10 entries per minute, so a flapping
            // source cannot flood the log.
            if (!StreamSources.ContainsKey(streamSource))
            {
                m_logThrottler.ThrottleInfo()?.TraceMethod($"IP {streamSource.Address}:{streamSource.Port} has just been added");
            }

            // We add the stream source
            StreamSources[streamSource] = DateTime.UtcNow;

            // Keep track of when the conflict was first detected
            if (!IsIpSourceConflictDetected && StreamSources.Count == 2)
            {
                // The window starts when a second distinct source first appears. While a conflict
                // is already flagged, a later return to two sources does not restart it.
                m_firstConflictTime = DateTime.UtcNow;
            }

            // Check for stream sources that need to be removed
            foreach (IPEndPoint ipEndPoint in StreamSources.Keys.ToList())
            {
                // Check if the IP Conflict was refreshed
                var time = StreamSources[ipEndPoint];

                // A source not seen for 5 minutes or more is dropped. Pruning runs only when some
                // packet arrives, so an idle watcher keeps stale entries.
                if (DateTime.UtcNow - time >= m_ipConflictRefreshTime)
                {
                    m_logger.Info?.TraceMethod($"IP {ipEndPoint.Address}:{ipEndPoint.Port} has been resolved");
                    StreamSources.Remove(ipEndPoint);
                }
            }

            // We need to raise an event if we are still showing UI and there is a change in the source count
            // because we always drop the last Ip (which in some cases is the video source).
            var oldIsIpSourceConflictDetected = m_shouldShowUi;
            // True only within 5 seconds of the first conflict time. After Reset this time may
            // still be from an older conflict, or DateTime.MinValue, which gives false.
            m_shouldShowUi = DateTime.UtcNow - m_firstConflictTime <= m_ipConflictUiDuration;

            var otherStreamSources = StreamSources.Keys.ToList();
            // If no locked source is given, Remove(null) finds nothing and every source is
            // reported.
            otherStreamSources.Remove(lockedSource);

            // This count difference also takes in the pruning above, so an add and a removal in
            // the same call cancel out and no event is raised.
            if (oldSourceCount != StreamSources.Count) // if there are changes to the source count
            {
                // When one source is left, this event clears the warning whatever the remaining
                // source is.
                if (StreamSources.Count == 1)
                {
                    // Remove the IP source conflict UI
                    RaisedConflictDetected(Array.Empty<IPEndPoint>(), lockedSource, false);
                }
                else if (StreamSources.Count > 1 && lockedSource != null)
                {
                    // Nothing is logged or raised for several sources when lockedSource is null.
                    LogAllIpConflicts(lockedSource);

                    // ShowConflict if the UI conflict update timer indicates to do so
                    RaisedConflictDetected(otherStreamSources, lockedSource, m_shouldShowUi);
                }
            }

            // We need to show the IP conflicts on screen for a specific time
            if (oldIsIpSourceConflictDetected != m_shouldShowUi)
            {
                // This can fire a second event in the same call when the window flips at the same
                // moment as a count change.
                RaisedConflictDetected(otherStreamSources, lockedSource, m_shouldShowUi);
            }

            // This flag is updated last, so the first-conflict check above sees the state from the
            // previous call.
            IsIpSourceConflictDetected = StreamSources.Count > 1;
        }

        /// <summary>
        /// Resets the IP Source Conflicts
        /// </summary>
        public void Reset()
        {
            IsIpSourceConflictDetected = false;

            if (StreamSources == null)
            {
                // The dictionary instance is kept across resets, because callers may hold the
                // StreamSources reference.
                StreamSources = new Dictionary<IPEndPoint, DateTime>();
            }
            m_shouldShowUi = false;

            StreamSources.Clear();

            m_logThrottler.ThrottleInfo()?.TraceMethod("IP Conflicts have been reset");

            // Listeners get empty sources, a null locked source and ShouldShowConflict false,
            // which hides any warning.
            RaisedConflictDetected(Array.Empty<IPEndPoint>());
        }

        /// <summary>
        /// Raises the IpSourceConflictDetected event.
        /// </summary>
        /// <param name="ipSources">The IP sources in conflict.</param>
        private void RaisedConflictDetected(IEnumerable<IPEndPoint> ipSources)
        {
            IpSourceConflictDetected?.Invoke(this, new IpSourceConflictEventArgs(ipSources));
        }

        private void RaisedConflictDetected(IEnumerable<IPEndPoint> ipSources, IPEndPoint selectedSourceInConflict, bool shouldShowConflict)
        {
            IpSourceConflictDetected?.Invoke(this, new IpSourceConflictEventArgs(ipSources, selectedSourceInConflict, shouldShowConflict));
        }

        /// <summary>
        /// Lists all detected IP Conflicts
        /// </summary>
        private void LogAllIpConflicts(IPEndPoint lockedEndPoint)
        {
            StringBuilder conflicts = new StringBuilder();

            // The dictionary's enumeration order is used as given, and the entry returned by
            // Last() is skipped here and appended below. At least two sources exist when this
            // runs, so Last() cannot throw.
            foreach (var ipEndPoint in StreamSources.Reverse().Skip(1))
            {
                conflicts.Append($"{ipEndPoint.Key.Address}:{ipEndPoint.Key.Port}, ");
            }

            // We want to avoid a trailing comma, so we append the last one.
            var lastEndPoint = StreamSources.Last().Key;
            conflicts.Append($"{lastEndPoint.Address}:{lastEndPoint.Port}");

            m_logThrottler.ThrottleWarning()?.TraceMethod($"IP Conflict detected! The IPs in conflict are: {conflicts}\nChose the following endpoint to use as the source: {lockedEndPoint.Address}:{lockedEndPoint.Port}");
        }
    }
}
