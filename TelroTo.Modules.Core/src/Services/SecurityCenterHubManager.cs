/*
 * Connect reads the directory's current sequence once and starts one background loop. The loop
 * calls GetEvents with the last sequence it holds, raises the notifications in sequence order,
 * moves its position forward, then waits the poll interval. _stop serves both as the lock that
 * guards starting the loop and as the signal that ends it, so after Dispose a Connect starts
 * nothing. Handlers run on the loop's thread-pool thread, not on the caller's.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TelroTo.Common.Logging;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Events;
using TelroTo.Modules.Core.Proxies.SecurityCenterProxy.Models;

namespace TelroTo.Modules.Core.Services
{
    /// <summary>
    /// Polls the directory's notifications and raises them as events: an entity added, or an event about
    /// an entity. What the directory raised before Connect is skipped. A failed poll is logged and retried
    /// at the next interval.
    /// </summary>
    public class SecurityCenterHubManager : ISecurityCenterHubManager
    {
        private readonly ILoggerHelper _logger;
        private readonly ISecurityCenterProxyFactory _securityCenterProxyFactory;
        /// <summary>
        /// Five seconds unless the three-argument constructor gives another interval.
        /// </summary>
        private readonly TimeSpan _pollInterval;
        private readonly CancellationTokenSource _stop = new CancellationTokenSource();
        /// <summary>
        /// Set only by Connect; once non-null, further Connect calls do nothing.
        /// </summary>
        private Task _polling;

        public SecurityCenterHubManager(ILogHelperFactory logHelperFactory, ISecurityCenterProxyFactory securityCenterProxyFactory)
            : this(logHelperFactory, securityCenterProxyFactory, TimeSpan.FromSeconds(5))
        {
        }

        public SecurityCenterHubManager(ILogHelperFactory logHelperFactory, ISecurityCenterProxyFactory securityCenterProxyFactory, TimeSpan pollInterval)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(SecurityCenterHubManager));
            _securityCenterProxyFactory = securityCenterProxyFactory;
            _pollInterval = pollInterval;
        }

        public event EventHandler<EntityAddedEventArgs> EntityAdded;

        public event EventHandler<EventReceivedEventArgs> EventReceived;

        public void Connect()
        {
            lock (_stop)
            {
                if (_polling != null || _stop.IsCancellationRequested)
                {
                    return;
                }
                // Where the directory stands is read now, so what it raises once Connect returns is received.
                var lastSequence = ReadPositionOrDefault();
                // Task.Run unwraps the async loop, so _polling stands for the whole loop and the
                // first poll runs on the thread pool.
                _polling = Task.Run(() => PollAsync(lastSequence, _stop.Token));
            }
        }

        public void Dispose()
        {
            // Cancelling ends the wait between polls at once; a poll already running finishes
            // first, because GetEvents is given no token.
            _stop.Cancel();
            try
            {
                // Waits at most ten seconds, and a failure of the loop is swallowed.
                _polling?.Wait(TimeSpan.FromSeconds(10));
            }
            catch (AggregateException)
            {
            }
        }

        private long? ReadPositionOrDefault()
        {
            try
            {
                using (var proxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                {
                    var events = proxy.GetEvents(0).GetAwaiter().GetResult().ToList();
                    // The highest sequence seen, or 0 when there is none: sequences 4, 7 and 5
                    // give 7.
                    return events.Count == 0 ? 0 : events.Max(e => e.Sequence);
                }
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "Unable to read the Security Center notifications");
                // Null leaves the position to the loop, which then takes its first answer as the
                // position instead of raising it.
                return null;
            }
        }

        private async Task PollAsync(long? lastSequence, CancellationToken stop)
        {
            while (!stop.IsCancellationRequested)
            {
                try
                {
                    using (var proxy = _securityCenterProxyFactory.GetSecurityCenterProxy())
                    {
                        // Sorted so the position ends at the highest sequence raised; a null
                        // position asks from 0.
                        var events = (await proxy.GetEvents(lastSequence ?? 0).ConfigureAwait(false)).OrderBy(e => e.Sequence).ToList();
                        if (lastSequence == null)
                        {
                            // The first answer only tells where the directory stands.
                            lastSequence = events.Count == 0 ? 0 : events.Last().Sequence;
                        }
                        else
                        {
                            foreach (var notification in events)
                            {
                                Raise(notification);
                                // The position moves after each raise, and Raise catches handler
                                // failures, so one failing handler neither stops the batch nor
                                // causes a repeat.
                                lastSequence = notification.Sequence;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    // The position is left as it was, so the next poll asks from the same point.
                    _logger.TraceError(exception, "Unable to read the Security Center notifications");
                }

                try
                {
                    await Task.Delay(_pollInterval, stop).ConfigureAwait(false);
                }
                catch (TaskCanceledException)
                {
                    // Cancellation during the delay ends the loop here.
                    return;
                }
            }
        }

        private void Raise(SecurityCenterEvent notification)
        {
            try
            {
                // EventType wins: a notification with both types raises only EventReceived, and
                // one with neither raises nothing.
                if (notification.EventType != EventType.None)
                {
                    EventReceived?.Invoke(this, new EventReceivedEventArgs(notification.EventType, notification.EntityId));
                }
                else if (notification.EntityType != EntityType.None)
                {
                    EntityAdded?.Invoke(this, new EntityAddedEventArgs(notification.EntityType, notification.EntityId));
                }
            }
            catch (Exception exception)
            {
                _logger.TraceError(exception, "A Security Center notification handler failed");
            }
        }
    }
}
