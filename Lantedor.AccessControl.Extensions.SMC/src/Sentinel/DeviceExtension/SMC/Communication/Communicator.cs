/*
 * Sends HTTP requests to a controller and returns their outcomes, with retries, timeouts, cookies
 * and certificate checks. Public calls wrap each request in a Message and enqueue it on a task
 * processor. The processor groups messages by connection pool and passes them to HandleMessage,
 * which runs HandleRequest and completes the caller's TaskCompletionSource. HandleRequest retries
 * SendAndGetWebResponse, which builds the HttpWebRequest, writes the body and waits for a response
 * within a timeout derived from measured round-trip times. Cookies, the round-trip estimator and
 * the configuration are shared by all requests. Cookies from responses flow back to later requests
 * through an UpdateCookies message.
 */
using Lantedor.AccessControl.Common.Tools;
using Lantedor.AccessControl.Tools;
using Lantedor.AccessControl.Utils;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.DeviceExtension.SMC.Protocol;
using Lantedor.Sentinel.DeviceExtension.SMC.Strategies;
using Lantedor.Threading.Tasks;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication
{
    /// <summary>
    /// Requests are sent through a message queue, except the passthrough path taken for requests
    /// flagged TryEvenIfDisposed. Every request goes out over HttpWebRequest against the
    /// ServicePoint of the configured request base.
    /// </summary>
    public class Communicator : ICommunicator, IRequestSender, IAsyncDisposable
    {
        /// <summary>
        /// Guards DisposeAsync so that its teardown runs once. HandleMessage checks it to drop
        /// messages that arrive after disposal.
        /// </summary>
        private readonly AtomicBoolean m_disposed = new AtomicBoolean();
        private readonly ILogger m_logger;
        private readonly ILogger m_intenseLogger;
        /// <summary>
        /// Receives every Message through PostMessage. It is built with RequestClassifier as the
        /// class key, a 60 second per-class timeout and the initial State, and it calls
        /// HandleMessage for each message.
        /// </summary>
        private readonly MulticlassAsyncTaskSerializer<Message, string, State> m_processor;
        /// <summary>
        /// Used as a concurrent set: only the keys matter, and the byte value is always 0. It
        /// records every connection group name a request used, so DisposeAsync can close each group
        /// on the ServicePoint.
        /// </summary>
        private readonly ConcurrentDictionary<string, byte> m_usedConnectionGroups;
        /// <summary>
        /// Round-trip estimator fed by ProcessRttSample. It provides the network share of each
        /// request's response timeout.
        /// </summary>
        private readonly RetransmissionTimeoutStrategy m_retransmissionTimeoutProvider;
        private readonly IErrorSupervisor m_errorSupervisor;
        /// <summary>
        /// Replaced as a whole by PinCertificate rather than changed in place. Every request reads
        /// it again, so later requests see the new value.
        /// </summary>
        private CommunicationConfiguration m_configuration;
        private readonly ILogger m_processorLogger;
        private bool m_dataLoggingActivated;
        /// <summary>
        /// Incremented once for each HandleRequest call, so every attempt of the same request logs
        /// the same number. Passthrough sends use -1 instead.
        /// </summary>
        private long m_requestId;
        /// <summary>
        /// Cancelled by DisposeAsync. It is linked into each queued request's token, so in-flight
        /// sends and retries observe shutdown.
        /// </summary>
        private readonly CancellationTokenSource m_cancellationTokenSource;
        /// <summary>
        /// Latest cookies from a response or from LoginAsync. Each new request copies them into a
        /// fresh CookieContainer. An update replaces the whole collection; it does not merge it.
        /// </summary>
        private CookieCollection m_globalStateCookies;

        /// <summary>
        /// Both events start with an empty handler, so invoking them never meets a null delegate,
        /// even with no subscribers.
        /// </summary>
        public event Action<string> OnClientCertificatePublicKeyReceived = d => { };
        public event Action<string> OnClientCertificateUpgraded = d => { };

        public string RequestBase => m_configuration.RequestBase;

        /// <summary>
        /// Data gathered from synchronous requests, min 100 samples are required for estimattions to become relevant.
        /// </summary>
        public void ProcessRttSample(TimeSpan sample, long scale)
        {
            // The sample goes through the queue, so the estimator is only changed inside
            // HandleMessage and not on the caller's thread.
            PostMessage(new Message.ProcessRttSample(sample, scale));
        }

        /// <summary>
        /// Assembly version, read once on first use and sent in a client header on every request.
        /// </summary>
        private Lazy<Version> m_version = new Lazy<Version>(
            () => Assembly.GetAssembly(typeof(Communicator)).GetName().Version
            );

        /// <summary>
        /// Private so that instances are created only through Initialize. The processor is created
        /// here with the HandleMessage callback, so messages can be posted as soon as construction
        /// ends.
        /// </summary>
        private Communicator(CommunicationConfiguration communicationConfiguration,
            IErrorSupervisor errorSupervisor)
        {
            m_retransmissionTimeoutProvider = new RetransmissionTimeoutStrategy();
            m_logger = GlobalLogManager.CreateInstanceLogger(this, communicationConfiguration.RequestBase);
            m_intenseLogger = GlobalLogManager.CreateInstanceLogger(new IntenseLogger.TalrorixCommunicationLogger(), communicationConfiguration.RequestBase);
            m_configuration = communicationConfiguration;
            m_processorLogger = GlobalLogManager.CreateInstanceLogger(new CommunicatorTaskSerializer(), communicationConfiguration.RequestBase);
            // The processor's cancel argument is dropped; cancellation reaches requests only
            // through the tokens carried in the messages and m_cancellationTokenSource.
            m_processor = MulticlassAsyncTaskSerializer<Message, string, State>.Create(
                m_processorLogger,
                RequestClassifier,
                ClassOfServiceTimeout,
                new State(null, 0L, 3),
                (state, request, cancel) => HandleMessage(state, request));

            m_usedConnectionGroups = new ConcurrentDictionary<string, byte>();
            m_errorSupervisor = errorSupervisor;
            m_dataLoggingActivated = true;
            m_cancellationTokenSource = new CancellationTokenSource();
        }

        public Task DisposeAsync()
        {
            if (!m_disposed.CompareAndSwap(true, false))
            {
                // A repeated call returns a completed task without doing anything more.
                return Task.FromResult(true);
            }
            // Cancelling first makes in-flight sends and retry loops see cancellation before the
            // processor and loggers are disposed.
            m_cancellationTokenSource.Cancel();
            m_cancellationTokenSource.Dispose();
            m_processorLogger.Dispose();
            m_processor.Dispose();
            var requestBase = m_configuration.RequestBase;
            try
            {
                var servicePoint = ServicePointManager.FindServicePoint(new Uri(m_configuration.RequestBase));

                // touch this property to trigger a socket to get closed
                // we close all connections in order to ensure no firmware bug is triggered
                // as well as to avoid authentication issues with the lpdebug part of the
                // protocol
                var c = servicePoint.CurrentConnections;
                // Only groups that a request actually named are closed; other pools on the same
                // ServicePoint are left open.
                foreach (var group in m_usedConnectionGroups.Keys)
                {
                    servicePoint.CloseConnectionGroup(group);
                }

                m_logger.TraceInformation("Closed all connections");
            }
            catch (Exception ex)
            {
                m_logger.TraceWarning(ex, "Exception while closing connection pools");
                // The failure is rethrown after logging, so in that case m_logger is not disposed.
                throw;
            }

            m_logger.Dispose();
            return Task.FromResult(true);
        }

        public static Communicator Initialize(CommunicationConfiguration info,
            IErrorSupervisor errorSupervisor)
        {
            return new Communicator(info, errorSupervisor);
        }

        /// <summary>
        /// Send a request to the controller
        /// </summary>
        public void SendRequest(IRequest request)
        {
            // A null request or null Settings is not flagged, so it takes the queued branch.
            if (request?.Settings?.TryEvenIfDisposed == true)
            {
                // Make sure that operations can still be accomplished regardless of the request queue state
                // example : MasterControllerDisposing should be unlockable even when disposed by the queue
                SendPassthroughAsync(request);
            }
            else
            {
                PostMessage(new Message.SendRequest(request));
            }
        }

        /// <summary>
        /// Async version of <see cref="SendRequest(IRequest)"/>.
        /// This method doesn't work for all <see cref="IRequest"/>.
        /// This method will await for the request to generate an exception.  However, success doesn't confirm anything, use
        /// <see cref="SendRequestAndGetResponseAsync{T}(IRequestWithResponseParser{T}, CancellationToken)"/> instead if you need
        /// to to be sure the result was transmitted to the controller.
        /// </summary>
        public async Task SendRequestAndWaitAsync(IRequest request, CancellationToken cancellationToken)
        {
            try
            {
                // The caller waits on this source, and HandleMessage completes it once the request
                // has been sent or has finally failed. With RunContinuationsAsynchronously the
                // caller's continuation does not run inline on the completing thread.
                TaskCompletionSource<bool> transmitted = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                PostMessage(new Message.SendRequestAndWait(request, transmitted, cancellationToken));

                await transmitted.Task;
            }
            catch (Exception exception)
            {
                // Any failure, including a WebException inside an AggregateException, is wrapped
                // in a CommunicationException together with the HTTP status and body when they can
                // be read.
                var communicationException = await MakeCommunicationExceptionAsync(exception, request);
                throw communicationException;
            }
        }

        /// <summary>
        /// If cancellationToken is not cancellable, it will block forever in case of a that is hanging forever
        /// Performs a request against an <see cref="IRequestWithResponseParser{T}"/> and returns the parsed response
        /// </summary>
        /// <exception cref="CommunicationException">If more than RetryMaximumCount attempt fails.</exception>
        public async Task<T> SendRequestAndGetResponseAsync<T>(IRequestWithResponseParser<T> request, CancellationToken cancellationToken)
        {
            try
            {
                Guard.NotNull(request.ResponseParser, nameof(request.ResponseParser));
                // HandleMessage fills this with the raw response. The response then belongs to
                // this method, which disposes it and its stream after parsing.
                TaskCompletionSource<WebResponse> contentRead = new TaskCompletionSource<WebResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
                PostMessage(new Message.SendRequestAndGetResponse(request, cancellationToken, contentRead));
                using (WebResponse response = await contentRead.Task)
                using (Stream responseStream = response.GetResponseStream())
                {
                    return await GetResponse(request, response, responseStream);
                }
            }
            catch (Exception exception)
            {
                var communicationException = await MakeCommunicationExceptionAsync(exception, request);
                throw communicationException;
            }
        }

        /// <summary>
        /// With debug logging on, the whole body is copied into memory so it can be logged and then
        /// parsed from position 0. Otherwise the parser reads the network stream directly and the
        /// body is never buffered here.
        /// </summary>
        private async Task<T> GetResponse<T>(
            IRequestWithResponseParser<T> request,
            WebResponse webResponse,
            Stream stream)
        {
            if (m_logger.IsDebugEnabled)
            {
                using (MemoryStream memStream = new MemoryStream())
                {
                    await stream.CopyToAsync(memStream);
                    stream.Flush();
                    memStream.Flush();
                    memStream.Position = 0;
                    using (var memStreamReader = new StreamReader(memStream))
                    {
                        m_logger.TraceDebug($"Request {request} response:\n" + memStreamReader.ReadToEnd());
                        // The reader left the memory stream at its end. Rewinding lets the parser
                        // see the full body again.
                        memStream.Position = 0;
                        return await request.ResponseParser.ParseResponseAsync(webResponse.ContentType, memStream);
                    }
                }
            }

            return await request.ResponseParser.ParseResponseAsync(webResponse.ContentType, stream);
        }

        /// <summary>
        /// Looks for a WebException either as the exception itself or as the direct inner exception
        /// of an AggregateException. Other wrappings yield a CommunicationException with no status
        /// code and empty content.
        /// </summary>
        private async Task<CommunicationException> MakeCommunicationExceptionAsync(Exception e, IRequest request)
        {
            WebException webExn = null;

            if (e is WebException)
            {
                webExn = e as WebException;
            }
            else if (e is AggregateException && e.InnerException is WebException)
            {
                webExn = e.InnerException as WebException;
            }

            if (webExn != null)
            {
                var httpResponse = webExn.Response as HttpWebResponse;
                HttpStatusCode? statusCode = httpResponse?.StatusCode;
                string responseContent = "";
                // Reading the error body is best effort. A missing response makes
                // GetResponseStream throw on null, and that, like any read failure, is swallowed,
                // leaving responseContent empty.
                try
                {
                    using (httpResponse)
                    using (var responseStream = httpResponse.GetResponseStream())
                    using (var reader = new StreamReader(responseStream, Encoding.UTF8))
                    {
                        responseContent = await reader.ReadToEndAsync();
                    }
                }
                catch
                {
                }

                return new CommunicationException(e, webExn, request, statusCode, responseContent);
            }
            else
            {
                return new CommunicationException(e, webExn, request, null, string.Empty);
            }
        }

        /// <summary>
        /// Every class key gets the same 60 seconds; q is not used.
        /// </summary>
        private static TimeSpan ClassOfServiceTimeout(string q)
        {
            return TimeSpan.FromSeconds(60);
        }

        /// <summary>
        /// The key is "%" followed by the pool name. For example, pool "events" gives "%events". A
        /// null request or null pool name gives "%", the same key as UpdateCookies and
        /// ProcessRttSample messages.
        /// </summary>
        private static string RequestClassifier(Message m)
        {
            if (m is Message.SendRequest sendRequest)
            {
                return "%" + sendRequest.Request?.Settings.PoolName;
            }
            else if (m is Message.SendRequestAndGetResponse sendRequestAndGetResponse)
            {
                return "%" + sendRequestAndGetResponse.Request?.Settings.PoolName;
            }
            else if (m is Message.SendRequestAndWait sendRequestAndWait)
            {
                return "%" + sendRequestAndWait.Request?.Settings.PoolName;
            }
            else
            {
                return "%";
            }
        }

        /// <summary>
        /// Always returns the State it received, unchanged. Failures never escape from here: they
        /// go to the error supervisor or into the caller's TaskCompletionSource.
        /// </summary>
        private async Task<State> HandleMessage(State state, Message m)
        {
            if (m_disposed.Value)
            {
                // Messages handled after disposal are dropped, and no result or exception is set
                // on their TaskCompletionSources.
                return state;
            }

            if (m is Message.UpdateCookies updateCookies)
            {
                m_globalStateCookies = updateCookies.Cookies;
                return state;
            }

            if (m is Message.ProcessRttSample processRttSample)
            {
                m_retransmissionTimeoutProvider.ProcessSample(processRttSample.Sample, processRttSample.Scale);
                return state;
            }

            if (m is Message.SendRequest sendRequest)
            {
                var sendtimestampUtc = DateTime.UtcNow;
                try
                {
                    // A fire-and-forget request has no reader for its body. The response is
                    // disposed at once to free its connection.
                    using (var webResponse = await HandleRequest(sendRequest.Request, m_cancellationTokenSource.Token))
                    {
                    }
                }
                catch (Exception exn)
                {
                    // Reported only after HandleRequest has used up its retries, so each queued
                    // request produces at most one unhandled-error report.
                    m_errorSupervisor.ProcessUnhandledHttpError(sendRequest.Request, sendtimestampUtc, exn);
                }

                return state;
            }
            else if (m is Message.SendRequestAndWait sendRequestAndWait)
            {
                var tcs = sendRequestAndWait.Result;
                try
                {
                    // The linked token fires on either the caller's cancellation or disposal of
                    // this communicator.
                    using (CancellationTokenSource ctSource = CancellationTokenSource.CreateLinkedTokenSource(m_cancellationTokenSource.Token, sendRequestAndWait.CancellationToken))
                    using (var webResponse = await HandleRequest(sendRequestAndWait.Request, ctSource.Token))
                    {
                        // Completion is posted to the thread pool so HandleMessage can return
                        // without waiting on anything the caller runs.
                        TaskEx.FireAndForget(Task.Run(() => tcs.TrySetResult(true)));
                    }
                }
                catch (Exception exn)
                {
                    var e = exn;
                    TaskEx.FireAndForget(Task.Run(() => tcs.TrySetException(e)));
                }

                return state;
            }
            else if (m is Message.SendRequestAndGetResponse sendRequestAndGetResponse)
            {
                var tcs = sendRequestAndGetResponse.Result;
                try
                {
                    using (CancellationTokenSource ctSource = CancellationTokenSource.CreateLinkedTokenSource(m_cancellationTokenSource.Token, sendRequestAndGetResponse.CancellationToken))
                    {
                        // From here the response belongs to the caller. It is disposed here only
                        // when the source was already completed and refused the result.
                        HttpWebResponse webResponse = await HandleRequest(sendRequestAndGetResponse.Request, ctSource.Token);
                        TaskEx.FireAndForget(Task.Run(() =>
                        {
                            if (!tcs.TrySetResult(webResponse))
                            {
                                webResponse.Dispose();
                            }
                        }));
                    }
                }
                catch (Exception exn)
                {
                    // Copying the exception into a local gives the posted lambda its own variable,
                    // separate from the catch variable.
                    var e = exn;
                    TaskEx.FireAndForget(Task.Run(() => tcs.TrySetException(e)));
                }

                return state;
            }
            else
            {
                return state;
            }
        }

        /// <summary>
        /// Each pass of the loop makes one attempt, and the first success returns the response.
        /// RetryLogic gets the attempt count and a deadline of creation time plus DontRetryAfter,
        /// and it decides through TryAgain whether another pass runs.
        /// </summary>
        private async Task<HttpWebResponse> HandleRequest(IRequest request, CancellationToken? cancellationToken)
        {
            long requestId = m_requestId += 1;
            m_logger.TraceInformation($"{request} #{requestId}");
            var retryLogic = new RetryLogic(request.Settings.RetryAttempts, request.CreationTime + request.Settings.DontRetryAfter);
            while (retryLogic.TryAgain)
            {
                if (retryLogic.HasFailed)
                {
                    m_logger.TraceDebug($"Retrying request {request} {requestId} {retryLogic.FailureCount}");
                }

                var sendTimestampUtc = DateTime.UtcNow;
                try
                {
                    return await SendAndGetWebResponse(requestId, request, cancellationToken)
                    as HttpWebResponse;
                }
                catch (Exception e)
                {
                    // Every failed attempt is reported, not just the last one.
                    // ProcessUnhandledHttpError in HandleMessage covers only the final outcome.
                    m_errorSupervisor.ProcessHttpError(request, sendTimestampUtc, e);
                    m_logger.TraceInformation(e,
                        $"Error while sending request {request} {requestId}",
                        e.InnerException ?? e);

                    retryLogic.Fail(e);

                    // A null token, as passed by LoginAsync, is never treated as cancelled.
                    if (cancellationToken != null && cancellationToken.Value.IsCancellationRequested)
                    {
                        m_logger.TraceDebug($"The request {request} {requestId} {{FailCount: {retryLogic.FailureCount}}} was cancelled.");
                        // Abort is called before the loop re-checks TryAgain, and the log records
                        // the request as cancelled.
                        retryLogic.Abort();
                    }

                    continue;
                }
            }

            // When the loop ends after failures, the last attempt's exception is rethrown as it
            // was.
            if (retryLogic.HasFailed)
            {
                throw retryLogic.LastException;
            }

            // Only reached when no attempt failed, which means the loop ended without making any
            // attempt.
            throw new TimeoutException($"Timed out before trying request {request} {requestId}");
        }

        // fire-and-forget style method
        private void PostMessage(Message m)
        {
            // Returns as soon as the message is queued. Results come back only through the
            // TaskCompletionSource inside the message.
            m_processor.Enqueue(m, null);
        }

        /// <summary>
        /// Login requests go straight through HandleRequest rather than the queue, with retries and
        /// no cancellation token. The cookies it returns replace the global cookies directly.
        /// </summary>
        public async Task LoginAsync()
        {
            m_globalStateCookies = await Login.LoginAsync(
                request => HandleRequest(request, null),
                m_logger,
                m_configuration);
        }

        public void PinCertificate(string clientCertificatePubKey)
        {
            // With produces a new configuration with the pinned key. Requests read m_configuration
            // again each time, so later requests use it.
            m_configuration = m_configuration.With(
                RestrictedClientCertificatePublicKey: clientCertificatePubKey
            );
        }

        /// <summary>
        /// Runs for every TLS handshake. Only HttpWebRequest senders are accepted. The
        /// certificate's raw data, base64-encoded, is raised to listeners before any comparison.
        /// </summary>
        private bool ValidateCertificate(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {
            if (!(sender is HttpWebRequest))
            {
                return false;
            }

            // The stored restriction may hold either this base64 raw certificate or, in the older
            // form, the public key string. Both are compared below.
            var publicKeyCertificateBinary = Convert.ToBase64String(
                certificate.GetRawCertData());

            // notify listeners the client certificate has changed
            OnClientCertificatePublicKeyReceived?.Invoke(publicKeyCertificateBinary);

            if (m_configuration.RestrictedClientCertificate == null)
            {
                return true; // no restriction set, let's make it work
            }

            if (m_configuration.RestrictedClientCertificate == publicKeyCertificateBinary)
            {
                return true;
            }
            else
            {
                // backupcompatibility: check if the key is more recget
                // notify listeners that the client certificate changed
                var publicKeyCertificateString = certificate.GetPublicKeyString();
                if (m_configuration.RestrictedClientCertificate == publicKeyCertificateString)
                {
                    // Listeners get the full-certificate value, so they can replace the stored
                    // public key string.
                    OnClientCertificateUpgraded?.Invoke(publicKeyCertificateBinary);

                    m_logger.Info?.Trace(
                        "SCL Certificate public key string was previously stored, this data should be upgraded to the whole certificate data");
                    return true;
                }
                else
                {
                    m_logger.Warning?.Trace(
                        "SCL Certificate mismatch : Received {0}, Expected {1}",
                        publicKeyCertificateBinary,
                        m_configuration.RestrictedClientCertificate);

                    return false;
                }
            }
        }

        /// <summary>
        /// Sends with request id -1 and no cancellation, outside the queue, so it still runs after
        /// the processor has been disposed.
        /// </summary>
        private void SendPassthroughAsync(IRequest request)
        {
            // Make sure that operations can still be accomplished regardless of the request queue state
            TaskEx.FireAndForget(SendAndGetWebResponse(-1, request, CancellationToken.None));
        }

        /// <summary>
        /// Makes one send attempt. It builds a new HttpWebRequest, writes the body, waits for the
        /// response within an adaptive timeout and reports timing. On any failure it aborts the
        /// request and rethrows, leaving retries to HandleRequest.
        /// </summary>
        private async Task<WebResponse> SendAndGetWebResponse(long requestId, IRequest request, CancellationToken? cancellationToken)
        {
            RequestSettings options = request.Settings;
            string poolName = request.Settings.PoolName;
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(m_configuration.RequestBase + request.Uri);
            webRequest.AllowAutoRedirect = false;
            webRequest.Method = request.Method.ToString();
            webRequest.Accept = ((request as IRequestWithResponse)?.AcceptTypes ?? new[] { "application/xml; protocol=2.0" }).StringJoin(",");
            var version = m_version.Value;
            webRequest.Headers["X-Lantedor-Client"] = $"AccessManager/{version}";
            webRequest.Timeout = 30000; // Send timeout, not response timeout (which is ServicePoint.ReceiveTimeout in .Net 4.0).
            // Each request gets a fresh container. Cookies are shared only through
            // m_globalStateCookies, and the field is read once into a local so an update posted at
            // the same moment cannot change it halfway.
            webRequest.CookieContainer = new CookieContainer();
            try
            {
                CookieCollection cookies = m_globalStateCookies;
                if (cookies != null)
                {
                    webRequest.CookieContainer.Add(cookies);
                }

                // Requests in different pools use separate connection groups, so one pool's
                // connections never serve another pool's requests.
                webRequest.ConnectionGroupName = poolName;

                webRequest.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(ValidateCertificate);
                // The bind delegate is set on the shared ServicePoint, so it also applies to other
                // requests to the same host.
                webRequest.ServicePoint.BindIPEndPointDelegate = (m_configuration.LocalAddress != IPAddress.Any) ? new BindIPEndPoint(BindIPEndPointCallback) : (BindIPEndPoint)null;
                string contentType = request.Body?.ContentType;
                if (contentType != null)
                {
                    webRequest.ContentType = contentType;
                }

                if (m_configuration.IgnoreProxy)
                {
                    webRequest.Proxy = null;
                }

                // Recorded before sending, so DisposeAsync closes this group even when the attempt
                // fails.
                m_usedConnectionGroups.TryAdd(poolName, 0);

                DateTime startSendingTimeUtc;
                if (request.Body != null)
                {
                    var bodyProvider = request.Body;
                    m_logger.Debug?.Trace($"Will write a body {request} #{requestId} ");

                    // When a length is predicted, buffering is turned off and the body is written
                    // once into a measuring stream. The measured length, not the predicted one,
                    // becomes ContentLength. The provider is therefore written at least twice per
                    // attempt and must produce the same bytes every time.
                    int? maybePredictedContentLength = bodyProvider.PredictedContentLength;
                    if (maybePredictedContentLength is int predictedLength)
                    {
                        webRequest.AllowWriteStreamBuffering = false;
                        var streamLengthMeasurer = new StreamLengthMeasurer();
                        await bodyProvider.WriteToRequestStreamAsync(streamLengthMeasurer).WithMaybeCancellationToken(cancellationToken);

                        Developer.RaiseAttentionIfNot(
                            predictedLength == streamLengthMeasurer.Length,
                            "Predicted body length isn't accurate for request {0}, predicted: {1} bytes, actual: {2} bytes",
                            webRequest.GetType(),
                            predictedLength,
                            streamLengthMeasurer.Length);
                        webRequest.ContentLength = streamLengthMeasurer.Length;
                    }
                    // Waiting for the request stream has its own limit, RequestStreamTimeout,
                    // separate from the response timeout below.
                    Stream requestStream = await Helpers.WithTimeout(
                        webRequest.GetRequestStreamAsync(),
                        options.RequestStreamTimeout,
                        $"Timed out waiting for request stream {requestId} {request}")
                    .WithMaybeCancellationToken(cancellationToken);
                    // Taken after the stream is open, so deltaTime covers writing the body and
                    // waiting for the response but not connection setup.
                    startSendingTimeUtc = DateTime.UtcNow;
                    m_logger.Debug?.Trace($"Got request stream {request} #{requestId}");

                    using (requestStream)
                    {
                        // The body is written into memory and logged, then copied to the request
                        // stream, only when the intense logger is at debug level and the provider
                        // allows logging.
                        if (m_intenseLogger.IsDebugEnabled && bodyProvider.CanLogBody)
                        {
                            // The body is first written to another stream so it can be logged,
                            // then copied to the RequestStream.

                            // MemoryStream is used for simplicity, if the debugging
                            // is performed on memory-constrainted devices (such as scanners), it
                            // could be implemented using a proxy-stream approach
                            using (MemoryStream memStream = new MemoryStream())
                            {
                                await bodyProvider.WriteToRequestStreamAsync(memStream).WithMaybeCancellationToken(cancellationToken);
                                memStream.Flush();
                                memStream.Position = 0;
                                using (var memStreamReader = new StreamReader(memStream))
                                {
                                    m_intenseLogger.Debug?.Trace($"Request body {request} #{requestId}:\n" + memStreamReader.ReadToEnd());
                                    memStream.Position = 0;
                                    await memStream.CopyToAsync(requestStream).WithMaybeCancellationToken(cancellationToken);
                                }
                            }
                        }
                        else
                        {
                            m_logger.Debug?.Trace($"Request body {request} #{requestId}:\n(Body not logged)");
                            await bodyProvider.WriteToRequestStreamAsync(requestStream).WithMaybeCancellationToken(cancellationToken);
                            m_logger.Debug?.Trace($"Wrote request body {request} #{requestId}");
                        }
                    }
                }
                else
                {
                    m_logger.Debug?.Trace($"Doesn't yield a body {request} #{requestId}");
                    startSendingTimeUtc = DateTime.UtcNow;
                    // A request without a body explicitly sends a zero length.
                    webRequest.ContentLength = 0;
                }

                // using perfect hindsight ironically tends to increase our error rate in small samples because of server-side lag
                // we will use an estimation of what is going on in retransmit timeout as a baseline for the request timeout
                var networkRto = m_retransmissionTimeoutProvider.GetRetransmissionTimeoutNetworkContribution(request);
                // For example, a 200 ms network estimate plus 300 ms UnitProcessingTime gives 500
                // ms, which is raised to a 2000 ms BaselineLatency. An estimate of 3000 ms plus
                // 1500 ms gives 4500 ms, above the baseline, so 4500 ms is used.
                var requestTimeout = TimeSpan.FromMilliseconds(Math.Max(
                    (networkRto + request.Settings.Timeout.UnitProcessingTime).TotalMilliseconds,
                    m_configuration.BaselineLatency.TotalMilliseconds));

                HttpWebResponse httpWebResponse = (HttpWebResponse)await
                    Helpers.WithTimeout(webRequest.GetResponseAsync(),
                        requestTimeout,
                        $"Timed out waiting for request response {request} #{requestId}, timeout was #{requestTimeout.TotalMilliseconds}ms, with an estimated #{networkRto.TotalMilliseconds}ms contribution from the network")
                    .WithMaybeCancellationToken(cancellationToken);

                var deltaTime = DateTime.UtcNow - startSendingTimeUtc;
                m_errorSupervisor.ProcessHttpSuccess(request, startSendingTimeUtc, DateTime.UtcNow);

                // The time left after taking away the network estimate. For example, an 800 ms
                // answer with a 200 ms estimate leaves 600 ms, logged as unit processing time. If
                // the answer came faster than the estimate, that figure is left out.
                var controllerResponseDelta = (deltaTime - networkRto).TotalMilliseconds;
                // same as above, we use the network as a baseline
                // estimated time to actually start sending the request

                if (controllerResponseDelta > 0)
                {
                    m_logger.Performance?.Trace(string.Format(
                        "#{0}: #{1}ms to start sending, #{2}ms to get answer, #{3}, estimated unit processing time #{4}ms",
                        request.Uri,
                        (startSendingTimeUtc - request.CreationTime).TotalMilliseconds,
                        deltaTime.TotalMilliseconds,
                        (deltaTime.TotalMilliseconds / requestTimeout.TotalMilliseconds).ToString("0.00"),
                        controllerResponseDelta));
                }
                else
                {
                    m_logger.Performance?.Trace(string.Format(
                       "#{0}: #{1}ms to start sending, #{2}ms to get answer, #{3}",
                       request.Uri,
                       (startSendingTimeUtc - request.CreationTime).TotalMilliseconds,
                       deltaTime.TotalMilliseconds,
                       (deltaTime.TotalMilliseconds / requestTimeout.TotalMilliseconds).ToString("0.00")));
                }

                m_logger.Debug?.Trace($"{request} got response code {httpWebResponse.StatusCode} #{requestId}");
                if (httpWebResponse.Cookies != null && httpWebResponse.Cookies.Count > 0)
                {
                    // The new cookies go through the queue, so only HandleMessage writes
                    // m_globalStateCookies. Requests already being built keep the cookies they
                    // read.
                    PostMessage(new Message.UpdateCookies(httpWebResponse.Cookies, request.Uri));
                }
                return httpWebResponse;
            }
            catch (Exception)
            {
                // Aborting releases the pending connection whatever failed, including timeouts and
                // cancellation, before the exception goes back to HandleRequest's retry loop.
                webRequest.Abort();
                throw;
            }
        }

        /// <summary>
        /// Binds outgoing sockets to the configured local address with port 0, so the system picks
        /// the port. Calls with retryCount 0, 1 and 2 return that endpoint; on retryCount 3 it
        /// throws LocalAddressBindingFailureException.
        /// </summary>
        private IPEndPoint BindIPEndPointCallback(ServicePoint servicePoint, IPEndPoint remoteEndPoint, int retryCount)
        {
            // A local address can only bind a socket of its own family, so a mismatch, such as an
            // IPv4 local address with an IPv6 remote, fails before any retry.
            if (m_configuration.LocalAddress.AddressFamily != remoteEndPoint.AddressFamily)
            {
                throw new Exception("wrong address type, bound to an address of type " + m_configuration.LocalAddress.AddressFamily);
            }

            const int RetryMax = 3;
            if (retryCount >= RetryMax)
            {
                throw new LocalAddressBindingFailureException(remoteEndPoint.Address, m_configuration.LocalAddress);
            }
            return new IPEndPoint(m_configuration.LocalAddress, 0);
        }

        /// <summary>
        /// The closed set of messages the processor carries. HandleMessage tells them apart by type
        /// tests, and any other subtype is ignored.
        /// </summary>
        private abstract class Message
        {
            protected Message() { }

            public class SendRequest : Message
            {
                public SendRequest(IRequest Request) => this.Request = Request;

                public IRequest Request { get; }

                public override string ToString() => $"SendRequest {Request.Uri} {Request.CreationTime}";
            }

            /// <summary>
            /// Carries the caller's token and the source that receives the raw response. The caller
            /// owns the response once the source is set.
            /// </summary>
            public class SendRequestAndGetResponse : Message
            {
                public SendRequestAndGetResponse(IRequest Request, CancellationToken CancellationToken, TaskCompletionSource<WebResponse> Result) =>
                    (this.Request, this.CancellationToken, this.Result) = (Request, CancellationToken, Result);

                public IRequest Request { get; }
                public CancellationToken CancellationToken { get; }

                public TaskCompletionSource<WebResponse> Result { get; }

                public override string ToString() => $"SendRequestAndGetResponse {Request.Uri} {Request.CreationTime}";
            }

            /// <summary>
            /// Carries a source that gets true once the request has been sent and its response
            /// disposed, or the final exception.
            /// </summary>
            public class SendRequestAndWait : Message
            {
                public SendRequestAndWait(IRequest Request, TaskCompletionSource<bool> Result, CancellationToken CancellationToken) => (this.Request, this.Result, this.CancellationToken) = (Request, Result, CancellationToken);

                public IRequest Request { get; }

                public TaskCompletionSource<bool> Result { get; }

                public CancellationToken CancellationToken { get; }

                public override string ToString() => $"SendRequestAndWait {Request.Uri} {Request.CreationTime}";
            }

            /// <summary>
            /// Origin is only used in ToString for tracing.
            /// </summary>
            public class UpdateCookies : Message
            {
                public UpdateCookies(CookieCollection Cookies, string Origin) =>
                    (this.Cookies, this.Origin) = (Cookies, Origin);

                public CookieCollection Cookies { get; }

                public string Origin { get; }

                public override string ToString() => $"UpdateCookies {Origin} {Cookies}";
            }

            /// <summary>
            /// Scale is passed unchanged to the estimator's ProcessSample.
            /// </summary>
            public sealed class ProcessRttSample : Message
            {
                public TimeSpan Sample { get; }
                public long Scale { get; }

                public ProcessRttSample(TimeSpan sample, long scale)
                {
                    Sample = sample;
                    Scale = scale;
                }
            }
        }

        /// <summary>
        /// Immutable. HandleMessage always returns the same instance it received, so the values
        /// given to the processor at construction, (null, 0, 3), stay unchanged.
        /// </summary>
        private class State
        {
            public long? CredentialMax { get; }

            public long LpRequestCount { get; }

            public int LpRetryMax { get; }

            public State(long? CredentialMax, long LpRequestCount, int LpRetryMax)
            {
                this.CredentialMax = CredentialMax;
                this.LpRequestCount = LpRequestCount;
                this.LpRetryMax = LpRetryMax;
            }
        }

        [DebugMethod(Description = "Activate protocol data logging")]
        public void ActivateProtocolDataLogging(bool enabled)
        {
            // Only stores the flag; the constructor starts it as true.
            m_dataLoggingActivated = enabled;
        }
    }
}
