/*
 * Polls an SMC unit for live host events and drains the offline event logs it stores.
 * EventPollerFactory opens a poll session with one request and builds an EventPoller around the
 * returned session information. EventPoller is a message-driven state machine with Running and
 * Suspended states. It is fed by its public methods, by its own poll loop (each handled Poll posts
 * the next) and by delayed thread-pool work items: a 5-second tick and a suspension timeout.
 * DownloadOfflineLogsWorkflow first waits for backend backpressure to clear, then fetches,
 * processes and deletes offline log chunks until the unit returns an empty chunk URI.
 */
using Lantedor.Sentinel.DeviceExtension.SMC.Communication;
using Lantedor.AccessControl.Utils;
using SMC.Protocol.HostEvents;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using static SMC.Protocol.HostEvents.HostEvents;
using Lantedor.Diagnostics.Logging;
using Lantedor.AccessControl.Common.Tools;
using Lantedor.AccessControl.Tools;
using SMC.Protocol;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Workflows
{
  /// <summary>
  /// Has no members; an instance is only passed as the owner argument when EventPoller creates its
  /// host events logger.
  /// </summary>
  public class HostEvents
  {
  }

  public class EventPollerFactory : IEventPollerFactory
  {
    private readonly bool m_manuallyEnrolling;
    private readonly ICommunicator m_communicator;
    private readonly IThreadPool m_threadPool;
    private readonly IErrorSupervisor m_errorSupervisor;
    private readonly bool m_licenseIsVerifiedBySecurityCenter;

    public EventPollerFactory(bool manuallyEnrolling, ICommunicator communicator, IThreadPool threadPool, IErrorSupervisor errorSupervisor, bool licenseIsVerifiedBySecurityCenter)
    {
      m_manuallyEnrolling = manuallyEnrolling;
      m_communicator = communicator;
      m_threadPool = threadPool;
      m_errorSupervisor = errorSupervisor;
      m_licenseIsVerifiedBySecurityCenter = licenseIsVerifiedBySecurityCenter;
    }

    /// <summary>
    /// Awaits the PollStartSession response before building the poller, so a failed session start
    /// surfaces here and no poller is created. The timeouts passed are 10 s for suspension, 600 s
    /// without a successful poll, and 450 s for processing one batch of live events.
    /// </summary>
    public async Task<IEventPoller> CreateAsync()
    {
      var sessionInfo = await m_communicator.SendRequestAndGetResponseAsync(PollStartSession.Create(m_manuallyEnrolling, m_licenseIsVerifiedBySecurityCenter));
      return new EventPoller(m_threadPool, m_communicator, sessionInfo, retryMax: 3, m_errorSupervisor, TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(600), TimeSpan.FromSeconds(450));
    }
  }

  /// <summary>
  /// Starts Suspended with no event processor, so nothing is polled until StartPolling or Resume
  /// posts BePolling.
  /// </summary>
  public class EventPoller : StatefulMessageBasedServiceBatched<EventPoller.Message, EventPoller.State>, IEventPoller, IDisposable
  {
    private readonly IRequestSender m_requestSender;
    private readonly SessionInformation m_sessionInfo;
    private readonly IErrorSupervisor m_errorSupervisor;
    private readonly ILogger m_hostEventsLogger;
    /// <summary>
    /// Incremented by each Dispose call; any nonzero value means disposed, and only the call that
    /// makes it 1 does the cleanup.
    /// </summary>
    private int m_timesDisposed;
    /// <summary>
    /// Sequence number sent with each poll request; it is pre-incremented, so the first poll
    /// carries 1.
    /// </summary>
    private long m_requestCount;
    private readonly IThreadPool m_threadPool;
    private readonly TimeSpan m_suspensionTimeout;
    private readonly TimeSpan m_noPollTimeout;
    private readonly CancellationTokenSource m_cancellationTokenSource;
    /// <summary>
    /// Filled from the eventProcessingTime argument and bounds each ProcessLiveEventsAsync call.
    /// </summary>
    private readonly TimeSpan m_eventQueueInsertTimeout;

    public EventPoller(IThreadPool threadPool, ICommunicator communicator, SessionInformation sessionInfo, int retryMax, IErrorSupervisor errorSupervisor, TimeSpan suspensionTimeout, TimeSpan noPollTimeout, TimeSpan eventProcessingTime) : base(communicator.RequestBase, threadPool, new State.Suspended(null, Guid.NewGuid())) // LiveEvents cannot be processed concurrently!
    {
      Guard.ArgumentNotNull(sessionInfo, nameof(sessionInfo));
      m_threadPool = threadPool;
      m_requestSender = communicator;
      m_sessionInfo = sessionInfo;
      m_timesDisposed = 0;
      m_requestCount = 0;
      m_errorSupervisor = errorSupervisor;
      m_hostEventsLogger = GlobalLogManager.CreateInstanceLogger(new HostEvents(), communicator.RequestBase);
      m_suspensionTimeout = suspensionTimeout;
      m_noPollTimeout = noPollTimeout;
      m_cancellationTokenSource = new CancellationTokenSource();
      m_eventQueueInsertTimeout = eventProcessingTime;
      // Starts the ProcessTime tick chain; Handler keeps it alive by queuing a new tick whenever a
      // batch contains one.
      QueueTick();
    }

    /// <summary>
    /// The base dispose runs on every call, but the Interlocked increment lets exactly one caller
    /// send Hangup, cancel the token that aborts a pending poll request, and dispose the logger.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
      if (Interlocked.Increment(ref m_timesDisposed) == 1)
      {
        m_requestSender.SendRequest(Hangup.Create(m_sessionInfo.HangupUri));
        m_cancellationTokenSource.Cancel();
        m_cancellationTokenSource.Dispose();
        ((IDisposable)m_hostEventsLogger).Dispose();
      }
    }

    /// <summary>
    /// Messages of one batch are handled in order, each seeing the state produced by the previous
    /// one. For example, a batch [Suspend, BePolling] received while Running ends Running again,
    /// with a fresh Poll posted by the Suspended branch.
    /// </summary>
    protected override async Task<State> Handler(State enteringState, Message[] messages)
    {
      var currentState = enteringState;

      // Checked once per batch, so several coalesced ticks still queue only one new tick and the
      // chain does not multiply.
      if (messages.OfType<Message.ProcessTime>().Any())
      {
        // Re-queue the process tick message to avoid the loop from stopping
        QueueTick();
      }

      foreach (var message in messages)
      {
        Logger.TraceDebug("Handling {0}", message);
        var oldState = currentState;
        // A state that is neither Running nor Suspended leaves currentState unchanged.
        switch (currentState)
        {
          case State.Running running:
            currentState = await HandleWhileRunning(running, message);
            break;

          case State.Suspended suspended:
            currentState = await HandleWhileSuspended(suspended, message);
            break;
        }
        Logger.TraceDebug("State transition {0} -> {1}", oldState, currentState);
      }

      return currentState;
    }

    private async Task<State> HandleWhileRunning(State.Running state, Message message)
    {
      Guard.NotNull(state.EventProcessor, nameof(state.EventProcessor));
      switch (message)
      {
        case Message.Poll poll:
          var sequenceNumber = ++m_requestCount;
          // Returning without posting another Poll ends the poll loop once the poller is disposed.
          if (m_timesDisposed > 0)
            return state;
          try
          {
            // The long poll asks for 2 retries when the session supports retry and 0 otherwise. It
            // is cut off by disposal through the token or by a 64 s timeout; either failure lands
            // in the outer catch.
            var response = await m_requestSender
              .SendRequestAndGetResponseAsync(
                          
                            Protocol.Poll.Create(m_sessionInfo.LongPollUri, sequenceNumber, Logger,
                                                        m_sessionInfo.SupportsRetry ? 2 : 0), m_cancellationTokenSource.Token)
              .WithTimeout(TimeSpan.FromSeconds(64), "polling");

            if (m_hostEventsLogger.IsDebugEnabled)
            {
              foreach (var liveEvent in response)
              {
                var liveEventXml = Lantedor.FSharp.Mappers.XmlMapper.XmlMapper<Live>.StaticFormat("Live", liveEvent);
                // Strips CR, LF and double spaces so each event logs as one line, while the XML
                // itself goes along as the payload.
                var liveEventText = liveEventXml.ToString().Replace("\r", "").Replace("\n", "").Replace("  ", "");
                m_hostEventsLogger.Debug?.Trace(new TraceEntry { Message = liveEventText, Payload = liveEventXml });
              }
            }

            var liveEventProcessingStopwatch = Stopwatch.StartNew();
            try
            {
              await state.EventProcessor.ProcessLiveEventsAsync(response).WithTimeout(m_eventQueueInsertTimeout, "event processing");
              liveEventProcessingStopwatch.Stop();
              Logger.Performance?.Trace($"Took {liveEventProcessingStopwatch.ElapsedMilliseconds} ms to process live events");
            }
            catch (Exception processingException)
            {
              liveEventProcessingStopwatch.Stop();
              Logger.Performance?.Trace($"Took {liveEventProcessingStopwatch.ElapsedMilliseconds} ms before exception in live events processing");
              // No Poll is posted on this path, and BePolling while Running posts none either.
              // Polling resumes from here only after passing through Suspended, via BePolling or
              // the suspension timeout.
              m_errorSupervisor.ProcessPollingError(processingException);
              return state;
            }

            // LastPollUtc moves forward only after a batch was processed, so failed requests do
            // not reset the no-poll timer.
            Post(new Message.Poll());
            var now = DateTime.UtcNow;

            return state.With(now);

          }
          catch (Exception ex)
          {
            // A failed or timed-out request is reported and the next Poll is posted at once, with
            // no delay between attempts.
            m_errorSupervisor.ProcessPollingError(ex);
            Post(new Message.Poll());
            return state;
          }

        // LastPollUtc is null right after entering Running, so nothing is reported until the first
        // successful poll. With a 600 s timeout and the last success 601 s ago, an error is
        // reported on every 5-second tick until a poll succeeds.
        case Message.ProcessTime _:
          // Check if there is a poll request timeout
          if (state.LastPollUtc != null && DateTime.UtcNow - state.LastPollUtc.Value > m_noPollTimeout)
          {
            m_errorSupervisor.ProcessPollingError(new TimeoutException("Too long since last poll"));
          }
          return state;

        case Message.Suspend suspend:
          return ProcessSuspend(state, suspend);

        case Message.ProcessSuspendTimeout _:
          // Do nothing, suspension timeout of max suspension time reached while running
          return state;

        // Polling is already active here, so no Poll is posted. A null processor keeps the current
        // one, and LastPollUtc is carried over.
        case Message.BePolling bePolling:
          return new State.Running(bePolling.EventProcessor ?? state.EventProcessor, state.LastPollUtc);

        default:
          Developer.RaiseAttentionWithContext(message, "Unexpected message received");
          Logger.TraceInformation("Unexpected message {0} while in Running state", message);
          return state;
      }
    }

    /// <summary>
    /// Each suspension gets a fresh context id, and the caller's Suspend task completes as soon as
    /// the state changes. The delayed timeout message carries that id. For example, Suspend A
    /// followed by Suspend B within 10 s makes A's timeout mismatch B's id, so only B's timeout can
    /// resume polling.
    /// </summary>
    private State ProcessSuspend(State state, Message message)
    {
      var suspensionContextId = Guid.NewGuid();
      (message as Message.Suspend)?.Result?.SetResult(true);
      m_threadPool.QueueWorkItem(async () =>
      {
        await Task.Delay(m_suspensionTimeout);
        Post(new Message.ProcessSuspendTimeout(suspensionContextId));
      });

      return new State.Suspended(state.EventProcessor, suspensionContextId);
    }

    private Task<State> HandleWhileSuspended(State.Suspended state, Message message)
    {
      switch (message)
      {
        case Message.BePolling bePolling:
          // Posting Poll restarts the loop. LastPollUtc goes back to null so the no-poll check
          // waits for the first successful poll.
          Post(new Message.Poll());

          return Task.FromResult<State>(new State.Running(bePolling.EventProcessor ?? state.EventProcessor, default));
        case Message.Suspend suspend:
          return Task.FromResult(ProcessSuspend(state, suspend));

        case Message.ProcessSuspendTimeout processSuspendTimeout:
          // Only the timeout of the current suspension resumes polling; timeouts left over from
          // earlier suspensions are ignored.
          if (processSuspendTimeout.SuspensionContextId == state.SuspensionContextId)
          {
            Logger.TraceDebug("Event poller was suspended too long, resuming polling");
            Post(new Message.Poll());
            return Task.FromResult<State>(new State.Running(state.EventProcessor, default));
          }
          return Task.FromResult<State>(state);

        // Normal for a suspended state, but useless
        case Message.ProcessTime _:
          return Task.FromResult<State>(state);

        // Polls posted before or during suspension are dropped here, which is what stops the poll
        // loop while suspended.
        case Message.Poll _:
          return Task.FromResult<State>(state);

        default:
          Developer.RaiseAttentionWithContext(message, "Unexpected message while suspended.");
          Logger.TraceInformation("Unexpected message {0} while in Suspended state", message);

          return Task.FromResult<State>(state);
      }
    }

    private void QueueTick()
    {
      // The tick is imprecise: it fires 5000 ms after being queued plus however long the handler
      // takes to reach it.
      m_threadPool.QueueWorkItem(async () =>
      {
        // Make a non precise ticking service
        await Task.Delay(5000);
        Post(new Message.ProcessTime(DateTime.UtcNow));
      });
    }

    /// <summary>
    /// Throws at once after disposal. The completion source runs continuations asynchronously so
    /// the caller's code does not run inside the handler, and the wait is capped at one minute.
    /// </summary>
    public Task SuspendAsync()
    {
      if (m_timesDisposed != 0)
      {
        throw new ObjectDisposedException(nameof(EventPoller));
      }
      var taskCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
      Post(new Message.Suspend { Result = taskCompletionSource });
      return taskCompletionSource.Task.WithTimeout(TimeSpan.FromMinutes(1), $"Timed out while waiting for event poller suspension");
    }

    /// <summary>
    /// Posts BePolling with the given processor; while Suspended this starts the poll loop.
    /// </summary>
    public void StartPolling(ISMCEventProcessor eventProcessor)
    {
      Post(new Message.BePolling(eventProcessor));
    }

    /// <summary>
    /// A null processor makes both handlers keep the processor already held by the state.
    /// </summary>
    public void Resume()
    {
      Post(new Message.BePolling(null));
    }

    public void NotifyBatchAck(Guid batchId)
    {
      Post(new Message.BatchAck { BatchId = batchId });
    }

    #region Messages and States

    /// <summary>
    /// States are immutable; every transition builds a new instance, which Handler passes on and
    /// finally returns.
    /// </summary>
    public abstract class State
    {
      public ISMCEventProcessor EventProcessor { get; }

      public State(ISMCEventProcessor EventProcessor)
      {
        this.EventProcessor = EventProcessor;
      }

      public sealed class Suspended : State
      {
        public Guid SuspensionContextId { get; }

        public Suspended(ISMCEventProcessor EventProcessor, Guid SuspensionContextId) : base(EventProcessor)
        {
          this.SuspensionContextId = SuspensionContextId;
        }
      }

      public sealed class Running : State
      {
        public DateTime? LastPollUtc { get; }

        public Running(ISMCEventProcessor EventProcessor, DateTime? LastPollUtc) : base(EventProcessor)
        {
          this.LastPollUtc = LastPollUtc;
        }

        /// <summary>
        /// A null argument keeps the current value; passing a time replaces it and keeps the same
        /// processor.
        /// </summary>
        public State.Running With(DateTime? LastPollUtc = default)
        {
          return new State.Running(
            EventProcessor: EventProcessor,
            LastPollUtc: LastPollUtc ?? this.LastPollUtc);
        }
      }
    }

    public abstract class Message
    {
      protected Message() { }

      public sealed class Suspend : Message
      {
        public override string ToString() => nameof(Suspend);

        public TaskCompletionSource<bool> Result { get; set; }
      }

      public class ProcessSuspendTimeout : Message
      {
        public Guid SuspensionContextId { get; }

        public override string ToString() => nameof(Resume);

        public ProcessSuspendTimeout(Guid SuspensionContextId)
        {
          this.SuspensionContextId = SuspensionContextId;
        }
      }

      public class ProcessTime : Message
      {
        public DateTime UtcNow { get; }

        public override string ToString() => nameof(ProcessTime);

        public ProcessTime(DateTime UtcNow)
        {
          this.UtcNow = UtcNow;
        }
      }

      public class BePolling : Message
      {
        public override string ToString() => nameof(BePolling);

        public ISMCEventProcessor EventProcessor { get; }

        public BePolling(ISMCEventProcessor EventProcessor)
        {
          this.EventProcessor = EventProcessor;
        }
      }

      public class Poll : Message
      {
        public override string ToString() => nameof(Poll);
      }

      public class BatchAck : Message
      {
        public Guid BatchId { get; set; }

        public override string ToString() => $"BatchAck {BatchId}";
      }
    }
    #endregion
  }

  public class OfflineHostEvents
  {
  }

  public static class OfflineLogs
  {
    /// <summary>
    /// Sends ClearOfflineLogs and completes once the request has been sent and acknowledged by
    /// SendRequestAndWaitAsync.
    /// </summary>
    public static Task ClearAsync(IRequestSender requestSender)
    {
      return requestSender.SendRequestAndWaitAsync(ClearOfflineLogs.Create());
    }

    /// <summary>
    /// Note: duplication given crash/restart policy during offline logs processing.
    /// Each time SMC reboots, it resends the offline events it still has in memory, 
    /// but only after it removes the first X events.
    /// These first events have not been fully ack by server and will be resent during reconnect.
    /// There are therefore X +  X felt duplications. (in the worst case)
    /// Implementing idempotent offline logs processing would be too complex.
    /// </summary>
    public class DownloadOfflineLogsWorkflow : IDownloadOfflineLogsWorkflow
    {
      private readonly IRequestSender m_requestSender;
      private readonly ISMCEventProcessor m_eventProcessor;
      /// <summary>
      /// Bounds a single backpressure check attempt, not the whole wait.
      /// </summary>
      private readonly TimeSpan m_backendBackpressureCheckTimeout;
      private readonly ILogger m_logger;

      public DownloadOfflineLogsWorkflow(IRequestSender requestSender, ILogger logger, ISMCEventProcessor eventProcessor)
      {
        m_requestSender = requestSender;
        m_logger = logger;
        m_eventProcessor = eventProcessor;
        m_backendBackpressureCheckTimeout = TimeSpan.FromMinutes(10);
      }

      /// <summary>
      /// Sends an empty offline batch until the processor accepts it within 10 minutes. Only
      /// timeouts are retried, with no limit on tries; cancellation and any other exception end the
      /// wait.
      /// </summary>
      public async Task WaitForBackpressureCleared(CancellationToken cancellationToken)
      {
        var batch = Enumerable.Empty<AccessControlEvent>(); // Empty batch with the isOffline flag to mark the end of the drain
        var tries = 1;
        while (true)
        {
          cancellationToken.ThrowIfCancellationRequested();
          try
          {
            await m_eventProcessor.ProcessOfflineEventsAsync(batch).WithTimeout(m_backendBackpressureCheckTimeout, cancellationToken, $"Waiting for offline events backpressure cleared, try # {tries}");
            m_logger.Debug?.Trace($"Received acknowledgment that backend is ready, after {tries} tries");

            break;
          }
          catch (TimeoutException ex)
          {
            m_logger.Error?.Trace(ex, "Could not get acknowledgment from event processing service in time, try # {0}", tries);
          }

          tries++;
        }
      }

      /// <summary>
      /// Each chunk goes through fetch URI, fetch content, process and delete, and the loop ends
      /// only when the unit reports no chunk or an exception escapes.
      /// </summary>
      public async Task RunAsync(CancellationToken cancellationToken)
      {
        // Make sure there is no backpressure at the beginning, as we send those events with backpressure applied.
        await WaitForBackpressureCleared(cancellationToken);

        while (true)
        {
          int currentNbRetries = 0;

          const int maxRetries = 1;
          // With maxRetries 1, a chunk gets at most two attempts; a failure on the second is
          // rethrown.
          while (currentNbRetries <= maxRetries)
          {
            try
            {
              cancellationToken.ThrowIfCancellationRequested();

              var offlineLogsChunkUri =
                await m_requestSender.SendRequestAndGetResponseAsync(GetOfflineLogsNew.Create(), cancellationToken);
              cancellationToken.ThrowIfCancellationRequested();
              // An empty chunk URI means the unit has no offline logs left, which is the normal
              // exit.
              if (offlineLogsChunkUri.Length < 1)
                return;

              var offlineLogs = await m_requestSender.SendRequestAndGetResponseAsync(
                                  GetOfflineLogsContent.Create(offlineLogsChunkUri, m_logger), cancellationToken);

              if (m_logger.IsDebugEnabled)
              {
                foreach (var accessControlEvent in offlineLogs)
                  m_logger.TraceDebug("{0}", Lantedor.FSharp.Mappers.XmlMapper.XmlMapper<AccessControlEvent>.StaticFormat("Live", accessControlEvent));
              }

              cancellationToken.ThrowIfCancellationRequested();

              //so far we don't have a possibility to cancel this await before the operation is completed
              await m_eventProcessor.ProcessOfflineEventsAsync(offlineLogs).WithTimeout(TimeSpan.FromMinutes(2), "Processing offline events");
              // The 2-minute processing timeout is not tied to the token; cancellation is only
              // checked again after it ends.
              cancellationToken.ThrowIfCancellationRequested();

              // The chunk is deleted only after processing succeeded. A failure before this leaves
              // it on the unit, where the retry fetches it again, so events can be delivered
              // twice.
              await m_requestSender.SendRequestAndWaitAsync(DeleteOfflineLogs.Create(offlineLogsChunkUri), cancellationToken);
              cancellationToken.ThrowIfCancellationRequested();

              break;
            }
            catch (OperationCanceledException)
            {
              m_logger.Info?.Trace("Gathering of offline logs has been cancelled for this unit");
              throw;
            }
            catch (ObjectDisposedException ex)
            {
              m_logger.Info?.Trace(ex, "Gathering of offline logs has been cancelled for this unit");
              throw;
            }
            catch (Exception ex)
            {
              if (currentNbRetries == maxRetries)
              {
                throw;
              }

              m_logger.Info?.Trace(ex, "Error while acquiring offline logs from Talrorix");
              currentNbRetries++;

              // The 15 s pause before retrying does not observe the cancellation token;
              // cancellation is seen at the start of the next attempt.
              await Task.Delay(TimeSpan.FromSeconds(15));
            }
          }

          // As long as there are still offline log chunks to process, keep requesting,
          // instead of waiting for the offline logs polling timer.
        }
      }
    }
  }
}
