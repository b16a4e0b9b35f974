/*
 * Watches the health of communication with a unit and raises a disconnect through the injected
 * disconnector when things go badly. Callers report outcomes through the Process methods, which
 * turn them into messages posted to a batched message service, and Handler receives each batch
 * with the current State and returns the next one. Any fatal error in a batch disconnects at once.
 * Otherwise HTTP outcomes are tallied in a 30-second window of immutable state. A high failure
 * ratio disconnects unless a background loop that times its own delays shows the computer's clock
 * or scheduling is unreliable, in which case the ratio is only logged.
 */
using System;
using System.Collections.Immutable;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.AccessControl;
using Lantedor.AccessControl.Utils;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication
{
    public class ErrorSupervisor : StatefulMessageBasedServiceBatched<ErrorSupervisor.Message, ErrorSupervisor.State>, IErrorSupervisor
    {
        /// <summary>
        /// Period of the background drift loop; it is read on each iteration, so a change takes
        /// effect on the next delay.
        /// </summary>
        public static int TimeDriftDetectionFrequencyInMilliseconds { get; set; } = 1000;
        /// <summary>
        /// Threshold for both tests in IsDriftDetected: a measured delay at least 1.5 times its
        /// expected length, or a drift report overdue by 1.5 expected periods.
        /// </summary>
        public static double TimeDriftAcceptableRatio { get; set; } = 1.5;
        /// <summary>
        /// Share of recent requests that must fail before ShouldDisconnect reports true; with 0.75,
        /// 3 failures out of 4 qualify.
        /// </summary>
        public static double AcceptableErrorRatio { get; set; } = .75;
        /// <summary>
        /// Once set, it stops the background drift loop and makes Post write a debug trace.
        /// </summary>
        private readonly AtomicBoolean m_hasDisposed = new AtomicBoolean();

        /// <summary>
        /// Routes HttpSuccess, HttpError and TimeDriftDetection to the matching Execute overload;
        /// other message kinds find no handler.
        /// </summary>
        private readonly DynDispatchWithResult<Message, State, State> m_messageDispatch;
        private readonly IDisconnector m_disconnector;
        private readonly ILogger m_extensionLogger;
        /// <summary>
        /// Length of the window kept in RecentPast, measured against each request's send time.
        /// </summary>
        private static readonly TimeSpan RecentPastWindowLength = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Wraps a request so that the Process methods skip it. Every IRequest member forwards to
        /// the wrapped request, so only the type test in those methods tells it apart.
        /// </summary>
        public class NonTalliedRequest : IRequest
        {
            public IRequest Request { get; }
            public Method Method => Request.Method;
            public string Uri => Request.Uri;
            public DateTime CreationTime => Request.CreationTime;
            public RequestSettings Settings => Request.Settings;
            public IBodyProvider Body => Request.Body;

            public NonTalliedRequest(IRequest request)
            {
                Request = request;
            }
            public override string ToString()
            {
                return $"{Request} (non-tallied)";
            }
        }

        /// <summary>
        /// Same as NonTalliedRequest for requests that parse a response: it also forwards the
        /// parser and accept types, and as a subclass it is skipped the same way.
        /// </summary>
        public class NonTalliedRequestWithReturn<T> : NonTalliedRequest, IRequestWithResponseParser<T>
        {
            private readonly IRequestWithResponseParser<T> m_request;

            public NonTalliedRequestWithReturn(IRequestWithResponseParser<T> request) : base(request)
            {
                m_request = request;
            }

            public IResponseParser<T> ResponseParser => m_request.ResponseParser;
            public System.Collections.Generic.IEnumerable<string> AcceptTypes => m_request.AcceptTypes;

            public override string ToString()
            {
                return $"{Request} (non-tallied with response)";
            }
        }

        /// <summary>
        /// Immutable snapshot that the handler passes from batch to batch; every change goes
        /// through With, which builds a new instance.
        /// </summary>
        public class State
        {
            /// <summary>
            /// Counts every tallied HTTP outcome since start. Unlike RecentPast it is never pruned,
            /// and ShouldDisconnect requires it to exceed 10.
            /// </summary>
            public readonly long TotalRequestSentCount;
            // for recent collections, we use the request send timestamp.
            public readonly ImmutableList<RequestResult> RecentPast;
            /// <summary>
            /// Latest report from the drift loop, null until the first one is handled.
            /// </summary>
            public readonly Message.TimeDriftDetection LastDriftDetection;

            public State(long TotalRequestSentCount, ImmutableList<RequestResult> RecentPast, Message.TimeDriftDetection LastDriftDetection)
            {
                this.TotalRequestSentCount = TotalRequestSentCount;
                this.RecentPast = RecentPast;
                this.LastDriftDetection = LastDriftDetection;
            }

            /// <summary>
            /// A null argument keeps the current value, so With cannot clear LastDriftDetection
            /// back to null.
            /// </summary>
            public State With(
                long? TotalRequestSentCount = null,
                ImmutableList<RequestResult> RecentPast = null,
                Message.TimeDriftDetection LastDriftDetection = null)
                => new State(
                    TotalRequestSentCount ?? this.TotalRequestSentCount,
                    RecentPast ?? this.RecentPast,
                    LastDriftDetection ?? this.LastDriftDetection);

            /// <summary>
            /// Builds a new instance on each read, with a zero count, an empty window and no drift
            /// report.
            /// </summary>
            public static State EMPTY => new State(0, ImmutableList<RequestResult>.Empty, null);

            /// <summary>
            /// Returns true with a reason when the drift loop's last report is either overdue or
            /// itself shows drift. Returns false with a null reason when there is no report yet or
            /// neither test holds.
            /// </summary>
            public bool IsDriftDetected(DateTime utcNow, out string reason)
            {
                if (LastDriftDetection == null)
                {
                    reason = null;
                    return false;
                }

                // Overdue check: with a 1000 ms period and a ratio of 1.5, a report whose
                // successor was due at T counts as stale from T + 1500 ms, meaning the loop itself
                // is not running on time.
                if (utcNow >= LastDriftDetection.NextDriftDetection.AddMilliseconds(LastDriftDetection.ExpectedElapsed.TotalMilliseconds * ErrorSupervisor.TimeDriftAcceptableRatio))
                {
                    reason = $"We're behind on the next expected detection by {utcNow - LastDriftDetection.NextDriftDetection}.";
                    return true;
                }

                // Example: a 1000 ms delay measured as 1600 ms gives a ratio of 1.6, which is at
                // least 1.5.
                if (LastDriftDetection.DriftRatio >= ErrorSupervisor.TimeDriftAcceptableRatio)
                {
                    reason = $"Drift detected: {LastDriftDetection.DriftRatio} drift ratio";
                    return true;
                }

                reason = null;
                return false;
            }

            public class RequestResult
            {
                public DateTime SendTimeUtc { get; set; }
                public bool IsSuccess { get; set; }
            }
        }

        /// <summary>
        /// Messages posted to the service. The error kinds carry the exception, while the HTTP
        /// outcome kinds carry only the send time, which is all the window needs.
        /// </summary>
        public abstract class Message
        {
            public sealed class UnhandledHttpRequestError : Message
            {
                public IRequest Request { get; set; }
                public Exception Exception { get; set; }

                public override string ToString()
                {
                    return $"UnhandledHttpRequestError {Request.Uri}, {Exception}";
                }
            }
            public sealed class SynchronizationFailed : Message
            {
                public Exception Exception { get; set; }
                public override string ToString()
                {
                    return $"SynchronizationFailed {Exception}";
                }
            }
            public sealed class CardholderStoresError : Message
            {
                public Exception Exception { get; set; }
                public override string ToString()
                {
                    return $"CardholderStoresError {Exception}";
                }
            }
            public sealed class PollingError : Message
            {
                public Exception Exception { get; set; }
                public override string ToString()
                {
                    return $"PollingError {Exception}";
                }
            }
            public sealed class UnableToPollRtt : Message
            {
                public Exception Exception { get; set; }
                public override string ToString()
                {
                    return $"UnableToPollRtt {Exception}";
                }
            }
            public sealed class HttpSuccess : Message { public DateTime SendTimeUtc { get; internal set; } }
            public sealed class HttpError : Message { public DateTime SendTimeUtc { get; internal set; } }
            /// <summary>
            /// Built by the drift loop from the ratio of measured to expected time, when the next
            /// report should arrive, and the period used.
            /// </summary>
            public sealed class TimeDriftDetection : Message
            {
                public DateTime NextDriftDetection { get; }
                public double DriftRatio { get; }
                public TimeSpan ExpectedElapsed { get; }

                public TimeDriftDetection(double drift, DateTime nextDriftDetection, TimeSpan expectedElapsed)
                {
                    DriftRatio = drift;
                    NextDriftDetection = nextDriftDetection;
                    ExpectedElapsed = expectedElapsed;
                }
            }
        }

        public ErrorSupervisor(string friendlyName, AccessControl.Tools.IThreadPool threadPool, IDisconnector disconnector, ILogger extensionLogger) : base(friendlyName, threadPool, State.EMPTY)
        {
            m_disconnector = disconnector;
            m_extensionLogger = extensionLogger;
            // Only these three kinds change State; Handler deals with fatal kinds before dispatch.
            var messageDispatch = new DynDispatchWithResult<Message, State, State>();
            messageDispatch.Add((Message.HttpSuccess success, State state) =>
            {
                return Execute(state, success);
            });
            messageDispatch.Add((Message.HttpError error, State state) =>
            {
                return Execute(state, error);
            });

            messageDispatch.Add((Message.TimeDriftDetection drift, State state) =>
            {
                return Execute(state, drift);
            });

            m_messageDispatch = messageDispatch;

            // Drift loop: it times each Task.Delay of one period with the UTC clock and posts the
            // ratio of measured to expected time. It runs on its own task, which is not awaited,
            // until disposal is flagged.
            Task.Run(async () =>
            {
                while (!m_hasDisposed.Value)
                {
                    DateTime sent = DateTime.UtcNow;
                    TimeSpan expectedElapsed = TimeSpan.FromMilliseconds(TimeDriftDetectionFrequencyInMilliseconds);
                    await Task.Delay(expectedElapsed);
                    DateTime received = DateTime.UtcNow;
                    // The next report is expected one period after the current wake-up.
                    DateTime nextExpectedSend = DateTime.UtcNow + expectedElapsed;

                    TimeSpan elapsed = received - sent;
                    // Example: 1250 ms measured against 1000 ms expected gives 1.25.
                    double ratio = elapsed.TotalMilliseconds / expectedElapsed.TotalMilliseconds;
                    Post(new Message.TimeDriftDetection(ratio, nextExpectedSend, expectedElapsed));
                }
            });
        }

        /// <summary>
        /// Fatal kinds trigger an immediate disconnect in Handler, while SynchronizationFailed and
        /// any kind not listed are not fatal.
        /// </summary>
        private static bool IsFatalError(Message msg)
        {
            switch (msg)
            {
            case Message.CardholderStoresError _:
            case Message.UnhandledHttpRequestError _:
            case Message.UnableToPollRtt _:
                return true;
            case Message.SynchronizationFailed _:
                return false;
            case Message.PollingError _:
                return true;
            default:
                return false;
            }
        }

        /// <summary>
        /// Each HTTP outcome raises the lifetime count by one and appends one entry to the window,
        /// stamped with the request's send time.
        /// </summary>
        private State Execute(State state, Message.HttpError error) => state.With(TotalRequestSentCount: state.TotalRequestSentCount + 1, RecentPast: state.RecentPast.Add(new State.RequestResult()
        {
            SendTimeUtc = error.SendTimeUtc,
            IsSuccess = false
        }));
        private State Execute(State state, Message.HttpSuccess success) => state.With(TotalRequestSentCount: state.TotalRequestSentCount + 1, RecentPast: state.RecentPast.Add(new State.RequestResult()
        {
            SendTimeUtc = success.SendTimeUtc,
            IsSuccess = true
        }));

        /// <summary>
        /// Logs the ratio at Info level above 1.2 and at Debug level otherwise, then keeps this
        /// report as the latest one.
        /// </summary>
        private State Execute(State state, Message.TimeDriftDetection drift)
        {
            if (drift.DriftRatio > 1.2)
            {
                Logger.Info?.Trace($"DriftRatio: {drift.DriftRatio}");
            }
            else
            {
                Logger.Debug?.Trace($"DriftRatio: {drift.DriftRatio}");
            }

            return state.With(LastDriftDetection: drift);
        }

        /// <summary>
        /// Handles one batch. It first reports drift found in the incoming state. Then it either
        /// disconnects for a fatal error, or folds the batch into the state, prunes the window and
        /// tests the failure ratio.
        /// </summary>
        protected override async Task<State> Handler(State enteringState, Message[] messages)
        {
            // Uses the state from before this batch, so a drift report in the same batch is only
            // seen on the next batch.
            if (enteringState.IsDriftDetected(DateTime.UtcNow, out string ignoredReason))
            {
                Lantedor.LoggerExtensions.TraceInformation(Logger, "Problematic computer time drift situation detected: {0}", ignoredReason);
            }

            // When a batch holds any fatal error, its other messages are not applied and the
            // incoming state is returned unchanged.
            if (messages.Any(IsFatalError))
            {
                string errorMessage = null;
                // Each fatal message is logged. The disconnect text carries only the exception
                // message of the last PollingError, CardholderStoresError or
                // UnhandledHttpRequestError in the batch, and UnableToPollRtt adds no text.
                foreach (var message in messages.Where(IsFatalError))
                {
                    m_extensionLogger.Info?.Trace("Disconnecting because of {0}", message);

                    switch (message)
                    {
                    case Message.PollingError pollingError:
                        errorMessage = pollingError.Exception.Message;
                        break;
                    case Message.CardholderStoresError csError:
                        errorMessage = csError.Exception.Message;
                        break;
                    case Message.UnhandledHttpRequestError error:
                        errorMessage = error.Exception.Message;
                        break;
                    }
                }
                await m_disconnector.RaiseDisconnectedAsync("Fatal error occured. " + errorMessage);
                return enteringState;

            }

            var latestState = enteringState;
            foreach (var msg in messages)
            {
                // Run reports false for message kinds with no registered handler, which leaves the
                // state as it was.
                if (m_messageDispatch.Run(msg, latestState, out var nextState))
                    latestState = nextState;
            }

            // Entries are pruned after the batch is applied. An outcome reported late for a
            // request sent more than 30 seconds ago is therefore dropped in the same batch that
            // added it, though it still raised the lifetime count.
            var recentWindowThreshold = DateTime.UtcNow - RecentPastWindowLength;

            // forget about old request result.
            latestState = latestState.With(RecentPast: latestState.RecentPast.Where(entry => entry.SendTimeUtc >= recentWindowThreshold).ToImmutableList());

            // Disconnect when too many recent requests failed.
            if (ShouldDisconnect(m_extensionLogger, latestState, out var disconnectReason))
            {
                m_extensionLogger.Info?.Trace("Disconnecting because {0}", disconnectReason);
                // The window is not cleared after a disconnect, so a later batch whose window
                // still meets the ratio raises it again.
                await m_disconnector.RaiseDisconnectedAsync(disconnectReason);
            }

            return latestState;
        }

        /// <summary>
        /// Reports true only when more than 10 requests were tallied since start, the window holds
        /// at least one failure, and failures make up at least AcceptableErrorRatio of it. For
        /// example, 8 failures out of 10 recent entries gives 0.8 and qualifies. If drift is
        /// detected at the same time, the ratio is logged instead and false is returned.
        /// </summary>
        private static bool ShouldDisconnect(ILogger logger, State state, out string disconnectReason)
        {
            int recentCount = state.RecentPast.Count;
            int errorCount = state.RecentPast.Count(e => !e.IsSuccess);
            // With an empty window this is 0/0, which gives NaN, and the errorCount > 0 test below
            // keeps it from counting.
            double errorRatio = Convert.ToDouble(errorCount) / Convert.ToDouble(recentCount);

            if (state.TotalRequestSentCount > 10 && errorCount > 0 && errorRatio >= AcceptableErrorRatio)
            {
                if (state.IsDriftDetected(DateTime.UtcNow, out string driftReason))
                {
                    var ratioProblem = $"{errorCount} requests out of {recentCount} failed in the last 30 seconds (max ratio is {AcceptableErrorRatio})";

                    logger?.Info?.Trace(
                        "Problematic computer time drift situation detected: {0}. The following error ratio is ignored : {1}",
                        driftReason,
                        ratioProblem);
                }
                else
                {
                    disconnectReason = $"{errorCount} requests out of {recentCount} failed in the last 30 seconds";
                    return true;
                }

            }

            disconnectReason = null;
            return false;
        }

        public void ProcessSynchronizationFailed(Exception exception)
        { Post(new Message.SynchronizationFailed { Exception = exception }); }

        public void ProcessCardholderStoresError(Exception exception)
        { Post(new Message.CardholderStoresError { Exception = exception }); }

        public void ProcessPollingError(Exception exception)
        { Post(new Message.PollingError { Exception = exception }); }

        public void ProcessInabilityToPollRtt(Exception ex)
        { Post(new Message.UnableToPollRtt { Exception = ex }); }

        /// <summary>
        /// Requests wrapped in NonTalliedRequest are dropped here; any other request turns the
        /// error into a fatal message. The send time is not used.
        /// </summary>
        public void ProcessUnhandledHttpError(IRequest request, DateTime sendTimestampUtc, Exception exception)
        {
            if (!(request is NonTalliedRequest))
                Post(new Message.UnhandledHttpRequestError { Request = request, Exception = exception });
        }

        /// <summary>
        /// Only the send time reaches the window; the receive time is not used.
        /// </summary>
        public void ProcessHttpSuccess(IRequest request, DateTime sendTimestampUtc, DateTime receiveTimestampUtc)
        {
            if (!(request is NonTalliedRequest))
                Post(new Message.HttpSuccess() { SendTimeUtc = sendTimestampUtc });
        }

        public void ProcessHttpError(IRequest request, DateTime sendTimestampUtc, Exception e)
        {
            if (!(request is NonTalliedRequest))
                Post(new Message.HttpError() { SendTimeUtc = sendTimestampUtc });
        }

        protected override void Dispose(bool disposing)
        {
            m_hasDisposed.CompareAndSwap(true, false);
            base.Dispose(disposing);
        }

        /// <summary>
        /// After disposal the message is still handed to the base service, with a debug trace of
        /// the caller's stack written first.
        /// </summary>
        public override void Post(Message m)
        {
            if (m_hasDisposed.Value)
            {
                m_extensionLogger.Debug?.Trace($"Someone is sending messages to a corpse: StackTrace:{{{Environment.StackTrace}}}");
            }
            base.Post(m);
        }
    }
}
