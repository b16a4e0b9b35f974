using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk;
using Lantedor.Sdk.Entities;
using Lantedor.Sdk.Queries;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Linq;
using System.ServiceProcess;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Service class for Lantedor Security Center operations
    /// </summary>
    public partial class LantedorService : IDisposable
    {
        private Engine _sdk;
        private readonly LoggingService _logger;
        private bool _isConnected = false;
        private bool _isDisposed = false;

        public LantedorService.StreamingCheckpoint CurrentStream { get; set; }

        private string _currentServer;
        private string _currentUsername;
        private string _currentPassword;
        private bool _isUsingDemoLicense = false;

        public event EventHandler<Lantedor.Sdk.LogonStatusChangedEventArgs> LogonStatusChanged;

        // GUIDs of tracked entities the SDK reported as changed, waiting to be
        // re-read by DrainAndRefreshInvalidatedAsync.
        private readonly object _invalidatedLock = new object();
        private readonly HashSet<Guid> _invalidatedGuids = new HashSet<Guid>();

        public int InvalidatedCount
        {
            get
            {
                lock (_invalidatedLock)
                {
                    return _invalidatedGuids.Count;
                }
            }
        }

        public event EventHandler<CacheRefreshedEventArgs> CacheRefreshed;
        public event EventHandler InvalidatedCountChanged;

        // Shared handler for EntitiesInvalidated, EntitiesAdded and EntitiesRemoved.
        // The payloads are read by reflection; anything we cannot unpack is
        // skipped, so this can never throw into the SDK's event thread.
        private void Sdk_EntitiesInvalidated(object sender, EventArgs e)
        {
            try
            {
                if (e == null) return;
                var entities = e.GetType().GetProperty("Entities");
                int counted = 0;
                lock (_invalidatedLock)
                {
                    // Batch payloads expose an Entities collection. When it is absent or not
                    // enumerable, the event args themselves are read as a single entity.
                    if (entities != null &&
                        entities.GetValue(e) is System.Collections.IEnumerable eligible)
                    {
                        foreach (object ie in eligible)
                        {
                            // Each item is read by reflection, so items of any type pass through.
                            // Null entries, missing properties, an empty GUID or an untracked type
                            // are all simply skipped.
                            if (ie == null) continue;
                            var t = ie.GetType();
                            var gObj = t.GetProperty("EntityGuid")?.GetValue(ie);
                            string et = t.GetProperty("EntityType")?.GetValue(ie)?.ToString() ?? "";
                            // Add returns false for a GUID already pending, so counted only grows
                            // for new entries. InvalidatedCountChanged fires only when the set
                            // really grew.
                            if (gObj is Guid g && g != Guid.Empty && IsTrackedType(et)
                                    && _invalidatedGuids.Add(g))
                                counted++;
                        }
                    }
                    else
                    {
                        var gObj = e.GetType().GetProperty("EntityGuid")?.GetValue(e);
                        string et = e.GetType().GetProperty("EntityType")?.GetValue(e)?.ToString() ?? "";
                        if (gObj is Guid g && g != Guid.Empty && IsTrackedType(et)
                                && _invalidatedGuids.Add(g))
                            counted++;
                    }
                }
                // The event is raised after the lock is released, so a subscriber reading
                // InvalidatedCount does not re-enter the lock from inside the handler.
                if (counted > 0)
                    InvalidatedCountChanged?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                _logger?.Log(LogLevel.Warning,
                    $"[INVALIDATE] handler threw (ignored): {ex.Message}");
            }
        }

        /// <summary>
        /// Matching is by the type name string, ignoring case. A null or empty name counts as
        /// untracked.
        /// </summary>
        private static bool IsTrackedType(string entityTypeName)
        {
            if (string.IsNullOrEmpty(entityTypeName)) return false;
            // Monitors, cameras and encoder units are the entity types this
            // service reads back.
            return entityTypeName.Equals("AnalogMonitor", StringComparison.OrdinalIgnoreCase)
                || entityTypeName.Equals("Camera", StringComparison.OrdinalIgnoreCase)
                || entityTypeName.Equals("VideoUnit", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Drain the accumulated invalidated-GUID set and reload only those
        /// entities from the SDK. Returns an empty result when there is nothing
        /// to do. If the session is not live, a reconnect is attempted first;
        /// when that fails the GUIDs are re-queued and an empty result returned.
        /// </summary>
        public async Task<CacheRefreshedEventArgs> DrainAndRefreshInvalidatedAsync()
        {
            var result = new CacheRefreshedEventArgs();
            HashSet<Guid> snapshot;
            lock (_invalidatedLock)
            {
                if (_invalidatedGuids.Count == 0) return result;
                // The set is copied and cleared under the lock so the SDK handler can keep adding
                // GUIDs during the long reads below. A GUID invalidated mid-drain lands in the
                // fresh set and is picked up next cycle, not lost.
                snapshot = new HashSet<Guid>(_invalidatedGuids);
                _invalidatedGuids.Clear();
            }
            // Raised outside the lock so subscribers that read InvalidatedCount cannot deadlock
            // against _invalidatedLock.
            InvalidatedCountChanged?.Invoke(this, EventArgs.Empty);

            _logger.Log(LogLevel.Info,
                $"[INVALIDATE] Draining {snapshot.Count} invalidated entity GUID(s) — bulk pre-fetch path");

            int reconnects = 0;
            if (!IsLiveNow())
            {
                if (await TryReconnectAsync())
                {
                    reconnects++;
                }
                else
                {
                    // Reconnect failed, so the whole snapshot goes back into the set. HashSet.Add
                    // ignores GUIDs re-added by the handler in the meantime, so nothing is
                    // duplicated.
                    lock (_invalidatedLock)
                    {
                        foreach (var g in snapshot)
                            _invalidatedGuids.Add(g);
                    }
                    InvalidatedCountChanged?.Invoke(this, EventArgs.Empty);
                    // CacheRefreshed is not raised on this path. Listeners only see results from a
                    // drain that actually read entities.
                    return result;
                }
            }

            // PHASE 1: bulk pre-fetch via EntityConfigurationQuery.Query() on a
            // background thread, so the Engine's cache holds fresh data for every
            // GUID in a single round-trip before the per-entity reads below.
            // StrictResults pins the query to exactly the GUIDs passed in, and
            // DownloadAllRelatedData also pulls related entities like VideoUnit.
            var queryStart = DateTime.Now;
            try
            {
                var query = _sdk.ReportManager.CreateReportQuery(Lantedor.Sdk.ReportType.EntityConfiguration)
                            as EntityConfigurationQuery;
                // If the report manager returns some other query type, the cast yields null and
                // the pre-fetch is skipped. The per-entity reads below still run against whatever
                // the Engine already holds.
                if (query != null)
                {
                    foreach (var g in snapshot)
                        query.EntityGuids.Add(g);
                    query.DownloadAllRelatedData = true;
                    query.StrictResults = true;

                    // Query() blocks, so it runs on the thread pool. ConfigureAwait(false) means
                    // the rest of this method, including the CacheRefreshed invoke, may continue
                    // on a pool thread rather than the caller's context.
                    var qr = await Task.Run(() => query.Query()).ConfigureAwait(false);
                    var bulkMs = (DateTime.Now - queryStart).TotalMilliseconds;
                    _logger.Log(LogLevel.Info,
                        $"[INVALIDATE] Bulk pre-fetch: {qr?.Data?.Rows?.Count ?? 0} rows in {bulkMs:F0}ms " +
                        $"(Engine cache primed for {snapshot.Count} GUIDs)");
                }
            }
            catch (Exception bulkEx)
            {
                _logger.Log(LogLevel.Warning,
                    $"[INVALIDATE] Bulk pre-fetch threw ({bulkEx.Message}); falling back to per-row reads");
            }

            // PHASE 2: per-entity reads. Counters:
            //   entityReadFails = reads refused for lack of privileges (not re-queued)
            //   nullReturns     = SDK returned null with no exception
            //   streak          = consecutive nulls; at 25 the rest is re-queued
            int entityReadFails = 0, nullReturns = 0, streak = 0;
            foreach (var g in snapshot)
            {
                // Once 25 GetEntity calls in a row have returned null, further reads are presumed
                // to fail the same way. Every remaining GUID is put back in the set untouched, so
                // the next drain retries them. The final log line checks streak >= 25 to report
                // this cutoff.
                if (streak >= 25) { lock (_invalidatedLock) { _invalidatedGuids.Add(g); } continue; }
                try
                {
                    // A GUID listed by EntitiesRemoved usually comes back null here. It adds to
                    // nullReturns and streak and is not re-queued.
                    Entity ent = _sdk?.GetEntity(g);
                    if (ent == null)
                    {
                        nullReturns++;
                        streak++;
                        continue;
                    }
                    // Any non-null read resets the streak, so the cutoff only fires on an unbroken
                    // run of nulls and never on a count of nulls spread out. For example, 24
                    // nulls, one good read, then 24 more nulls never trigger it.
                    streak = 0;
                    if (ent is Lantedor.Sdk.Entities.AnalogMonitor m)
                    {
                        VideoUnit unit = null;
                        // Each linked lookup has its own try, so a broken unit or camera link
                        // leaves those fields blank while the monitor entry is still added.
                        try { unit = m.Unit != Guid.Empty ? _sdk.GetEntity(m.Unit) as VideoUnit : null; }
                        catch { /* unit link broken / privilege revoked on this leg */ }
                        Lantedor.Sdk.Entities.Camera cam = null;
                        try { cam = m.ConnectedEntity != Guid.Empty ? _sdk.GetEntity(m.ConnectedEntity) as Lantedor.Sdk.Entities.Camera : null; }
                        catch { /* connected camera link broken */ }
                        result.Monitors.Add(new Models.AnalogMonitor
                        {
                            Guid = m.Guid,
                            Name = m.Name,
                            Description = m.Description,
                            IsOnline = m.IsOnline,
                            UdpPort = m.UdpPort,
                            VideoUnitName = unit?.Name ?? "",
                            VideoUnitIpAddress = unit?.IPAddress ?? "",
                            VideoUnitMacAddress = unit?.MacAddress?.ToString() ?? "",
                            VideoUnitCommandPort = unit?.CommandPort ?? 5500,
                            ConnectedCameraName = cam?.Name ?? "",
                            ConnectedEntityGuid = m.ConnectedEntity != Guid.Empty ? (Guid?)m.ConnectedEntity : null,
                            VideoUnitGuid = m.Unit != Guid.Empty ? (Guid?)m.Unit : null,
                            RunningState = SafeStr(() => m.RunningState.ToString()),
                            StreamConnectionType = SafeStr(() => m.StreamConnectionType.ToString()),
                            LogicalId = SafeStr(() => m.LogicalId.ToString())
                        });
                        // The monitor branch ends here so that an entity that is neither monitor
                        // nor camera, such as a VideoUnit, is read and then ignored. It produces
                        // no result entry.
                        continue;
                    }
                    if (ent is Lantedor.Sdk.Entities.Camera c)
                    {
                        // Each runtime field is read through SafeStr / SafeBool so
                        // one failing field leaves its value empty instead of
                        // aborting the whole entry.
                        result.Cameras.Add(new Models.Camera
                        {
                            Guid = c.Guid,
                            Name = c.Name,
                            Description = c.Description,
                            IsOnline = c.IsOnline,
                            RunningState = SafeStr(() => c.RunningState.ToString()),
                            CurrentSignalState = SafeStr(() => c.CurrentSignalState.ToString()),
                            IsBlocked = SafeBool(() => c.IsBlocked),
                            IsInMaintenance = SafeBool(() => c.IsInMaintenance),
                            Latitude = SafeStr(() => c.Latitude.ToString()),
                            Longitude = SafeStr(() => c.Longitude.ToString()),
                            LogicalId = SafeStr(() => c.LogicalId.ToString())
                        });
                    }
                }
                catch (Exception readEx)
                {
                    string em = readEx.Message ?? "";
                    // Privilege denials are recognised only by these substrings in the exception
                    // message. Any other wording falls to the retry path below and is re-queued on
                    // every drain.
                    bool isPriv = em.IndexOf("privilege", StringComparison.OrdinalIgnoreCase) >= 0
                        || em.IndexOf("sufficient", StringComparison.OrdinalIgnoreCase) >= 0
                        || em.IndexOf("not authorized", StringComparison.OrdinalIgnoreCase) >= 0;
                    if (isPriv)
                    {
                        // Privilege denial: retrying would hit the same limit
                        // every drain, so these are never re-queued.
                        entityReadFails++;
                        // A denial is a real server answer rather than a null, so it also breaks a
                        // null streak.
                        streak = 0;
                        continue;
                    }
                    _logger.Log(LogLevel.Warning,
                        $"[INVALIDATE] Read-from-cache threw for {g}: {readEx.Message}");
                    // Keep the GUID so the next cycle can retry.
                    lock (_invalidatedLock) { _invalidatedGuids.Add(g); }
                }
            }
            result.ReconnectCount = reconnects;
            // The total time is measured from queryStart, so it includes the bulk pre-fetch but
            // not any reconnect wait above.
            var totalMs = (DateTime.Now - queryStart).TotalMilliseconds;
            _logger.Log(LogLevel.Info,
                $"[INVALIDATE] Drained {snapshot.Count} GUIDs in {totalMs:F0}ms → " +
                $"updated monitors={result.Monitors.Count} cameras={result.Cameras.Count} " +
                $"privDenied={entityReadFails} nulls={nullReturns} reconn={reconnects}" +
                (streak >= 25 ? " — STOPPED on null cascade, remainder re-queued" : ""));

            // Raised even when no monitors or cameras were updated, as long as a live session was
            // available.
            CacheRefreshed?.Invoke(this, result);
            return result;
        }

        /// <summary>
        /// Gets whether the service is connected to Security Center
        /// </summary>
        public bool IsConnected => _sdk != null && (_isConnected || (_sdk.LoginManager?.IsConnected ?? false));

        /// <summary>
        /// Returns the underlying Lantedor Engine so other services can share the
        /// same authenticated SDK session instead of opening their own.
        /// Returns null until ConnectAsync has created it.
        /// </summary>
        public Engine Engine => _sdk;

        // Read-only accessors for other services.
        public string CurrentServer => _currentServer;
        public string CurrentUsername => _currentUsername;
        public bool IsUsingDemoLicense => _isUsingDemoLicense;

        /// <summary>
        /// Plaintext password cached from the last Connect. It is cleared on
        /// disconnect. NEVER log the return value.
        /// </summary>
        public string GetCachedPasswordForParallel() => _currentPassword;

        /// <summary>
        /// Constructor
        /// </summary>
        public LantedorService()
        {
            _logger = LoggingService.Instance;
        }

        private void EnsureConnected()
        {
            if (_sdk == null)
                throw new InvalidOperationException("SDK not initialized");
            // _isConnected is only a cached flag. The LoginManager state is consulted as a
            // fallback, so either source being true lets the call through.
            if (!_isConnected)
            {
                // Allow calls when the SDK still reports connected.
                bool sdkConnected = _sdk.LoginManager?.IsConnected ?? false;
                if (!sdkConnected)
                    throw new InvalidOperationException("The Sdk must be connected to perform this operation.");
            }
        }

        /// <summary>
        /// Gets the Lantedor SDK `Engine` instance for advanced operations
        /// that require direct SDK access, or null when not connected.
        /// </summary>
        public Engine GetSdkEngine()
        {
            if (!IsConnected || _sdk == null)
            {
                _logger.LogWarning("SDK Engine requested but not connected");
                return null;
            }
            return _sdk;
        }

        /// <summary>
        /// True only when the SDK's LoginManager reports a live connection right
        /// now. Tighter than `IsConnected`, which also honours the cached
        /// `_isConnected` flag.
        /// </summary>
        public bool IsLiveNow()
        {
            // A null _sdk or LoginManager yields false rather than throwing.
            return _sdk?.LoginManager?.IsConnected == true;
        }

        /// <summary>
        /// Attempts to re-establish the Lantedor session using the credentials and
        /// certificate cached from the last ConnectAsync. Returns true if the
        /// session came back inside the wait window, false if credentials are
        /// missing or all attempts failed. Fails soft instead of throwing.
        /// </summary>
        public async Task<bool> TryReconnectAsync(int waitSeconds = 60)
        {
            // Two-stage check. First give the SDK ~2s to recover on its own;
            // if it does not, fall through and call LogOff/LogOn explicitly.
            if (!IsLiveNow())
            {
                await Task.Delay(2000);
                // The SDK may restore the session by itself within this window. Returning early
                // avoids an unneeded LogOff/LogOn.
                if (IsLiveNow())
                {
                    _logger.Log(LogLevel.Info,
                        "[RECONNECT] Session recovered on its own. No reconnect needed.");
                    return true;
                }
            }
            else
            {
                return true;
            }

            // DisconnectAsync nulls _currentPassword, so after an explicit disconnect this path
            // always returns false until ConnectAsync runs again.
            if (_sdk == null || string.IsNullOrEmpty(_currentServer)
                || string.IsNullOrEmpty(_currentUsername)
                || string.IsNullOrEmpty(_currentPassword))
            {
                _logger.Log(LogLevel.Warning,
                    "[RECONNECT] Cannot auto-reconnect: missing cached credentials. " +
                    "User must reconnect via Step 1.");
                return false;
            }

            _logger.Log(LogLevel.Info,
                $"[RECONNECT] Session confirmed lost (LoginManager.IsConnected={_sdk?.LoginManager?.IsConnected ?? false}, " +
                $"_isConnected={_isConnected}). Backing off 5s before reconnect (firewall throttling guard)...");

            // Initial pause so rapid back-to-back LogOff+LogOn pairs are not
            // fired at the server.
            await Task.Delay(5000);

            const int maxAttempts = 3;
            for (int attempt = 1; attempt <= maxAttempts; attempt++)
            {
                _logger.Log(LogLevel.Info,
                    $"[RECONNECT] Attempt {attempt}/{maxAttempts} to {_currentServer} as {_currentUsername}...");

                try
                {
                    // The flag is cleared first so IsConnected does not report a stale live
                    // session during the LogOff/LogOn cycle.
                    _isConnected = false;
                    try { _sdk.LogOff(); } catch { /* best effort */ }
                    await Task.Delay(1000);

                    // The certificate is set again before each LogOn, using the same demo or
                    // production choice as the last ConnectAsync.
                    _sdk.ClientCertificate = _isUsingDemoLicense
                        ? "<demo-client-certificate>"
                        : "<production-client-certificate>";

                    await Task.Run(() => _sdk.LogOn(_currentServer, _currentUsername, _currentPassword));

                    int waited = 0;
                    // The wait is polled in 500 ms steps. With the default 60 s, each attempt
                    // polls up to 120 times.
                    while (waited < waitSeconds * 1000)
                    {
                        if (IsLiveNow())
                        {
                            _isConnected = true;
                            _logger.Log(LogLevel.Success,
                                $"[RECONNECT] Attempt {attempt}: reconnected after {waited}ms");
                            return true;
                        }
                        await Task.Delay(500);
                        waited += 500;
                    }

                    _logger.Log(LogLevel.Warning,
                        $"[RECONNECT] Attempt {attempt}: timed out after {waitSeconds}s");
                }
                catch (Exception ex)
                {
                    _logger.Log(LogLevel.Warning,
                        $"[RECONNECT] Attempt {attempt} threw: {ex.GetType().Name}: {ex.Message}");
                }

                if (attempt < maxAttempts)
                {
                    // Backoff grows linearly: 10 s after attempt 1 and 20 s after attempt 2, with
                    // none after the last. The worst case with defaults is about 2 + 5 + 3×(1 +
                    // 60) + 30 ≈ 220 s, plus time spent inside LogOn.
                    int backoffSeconds = attempt * 10;
                    _logger.Log(LogLevel.Info,
                        $"[RECONNECT] Backing off {backoffSeconds}s before next attempt...");
                    await Task.Delay(backoffSeconds * 1000);
                }
            }

            _logger.Log(LogLevel.Error,
                $"[RECONNECT] All {maxAttempts} attempts failed.");
            return false;
        }

        /// <summary>
        /// Verifies the session is genuinely live and attempts a re-login if not.
        /// Throws only if reconnect also fails.
        /// </summary>
        private async Task EnsureConnectedOrReconnectAsync()
        {
            // Only the live LoginManager state counts here. The cached _isConnected flag is
            // ignored.
            if (IsLiveNow()) return;
            if (!await TryReconnectAsync())
                throw new InvalidOperationException(
                    "The Sdk must be connected to perform this operation (auto-reconnect failed).");
        }

        /// <summary>
        /// Connects to Lantedor Security Center
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password</param>
        /// <param name="host">Server hostname/IP</param>
        /// <param name="useDemoLicense">Whether to use demo license certificate</param>
        /// <param name="cancellationToken">Cancellation token</param>
        /// <returns>Operation result</returns>
        public async Task<LantedorOperationResult<bool>> ConnectAsync(string username, string password, string host, bool useDemoLicense = false, System.Threading.CancellationToken cancellationToken = default)
        {
            try
            {
                _logger.Log(LogLevel.Info, $"Attempting to connect to {host}...");
                
                return await Task.Run(() =>
                {
                    try
                    {
                        // The Engine and its event subscriptions are created once and reused by
                        // later ConnectAsync calls. Creating them again would attach the handlers
                        // a second time.
                        if (_sdk == null)
                        {
                            _sdk = new Engine();
                            _sdk.LogonStatusChanged += Sdk_LogonStatusChanged;

                            // Record which entities changed so only those
                            // are refreshed later. See the handler above.
                            try
                            {
                                // Each subscription sits in its own try so that failing to attach
                                // one event leaves the others attached.
                                _sdk.EntitiesInvalidated += Sdk_EntitiesInvalidated;
                            }
                            catch (Exception ex)
                            {
                                _logger.Log(LogLevel.Warning,
                                    $"[INVALIDATE] Could not subscribe to EntitiesInvalidated: {ex.Message}");
                            }

                            // Added and removed entities go through the same
                            // reflection-based handler.
                            try { _sdk.EntitiesAdded += Sdk_EntitiesInvalidated; }
                            catch (Exception ex)
                            {
                                _logger.Log(LogLevel.Warning,
                                    $"[INVALIDATE] Could not subscribe to EntitiesAdded: {ex.Message}");
                            }
                            try { _sdk.EntitiesRemoved += Sdk_EntitiesInvalidated; }
                            catch (Exception ex)
                            {
                                _logger.Log(LogLevel.Warning,
                                    $"[INVALIDATE] Could not subscribe to EntitiesRemoved: {ex.Message}");
                            }
                        }
                        // These credentials are cached before LogOn so TryReconnectAsync can reuse
                        // them even if this attempt times out.
                        _currentServer = host;
                        _currentUsername = username;
                        _currentPassword = password;
                        _isUsingDemoLicense = useDemoLicense;
                        
                        // Set appropriate certificate
                        if (useDemoLicense)
                        {
                            _sdk.ClientCertificate = "<demo-client-certificate>";
                            _logger.Log(LogLevel.Info, "Using demo certificate (explicitly requested)");
                        }
                        else
                        {
                            // Use the production certificate
                            _sdk.ClientCertificate = "<production-client-certificate>";
                            _logger.Log(LogLevel.Info, "Using production certificate");
                        }
                        
                        // LogOn returns before the session is live. The loop below polls for the
                        // connection.
                        _sdk.LogOn(host, username, password);
                        
                        // Wait for connection to establish with cancellation support
                        int maxWaitTime = 180000; // 180 seconds (3 minutes)
                        int waitedTime = 0;
                        int sleepInterval = 500; // Check every 500ms for better cancellation responsiveness
                        
                        while (waitedTime < maxWaitTime)
                        {
                            // The token is checked only between 500 ms sleeps, so cancelling can
                            // take up to half a second to be noticed. Passing the token to
                            // Task.Run only stops the task if it has not started yet.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                _logger.Log(LogLevel.Warning, "Connection attempt cancelled by user");
                                // Clean up partial connection attempt
                                if (_sdk != null && !_isConnected)
                                {
                                    try { _sdk.LogOff(); } catch { }
                                }
                                return new LantedorOperationResult<bool>
                                {
                                    Success = false,
                                    Data = false,
                                    Message = "Connection cancelled by user",
                                    OperationType = LantedorOperationType.Connection
                                };
                            }
                            
                            // Thread.Sleep is used because this loop runs inside Task.Run on a
                            // pool thread, and the lambda is synchronous.
                            System.Threading.Thread.Sleep(sleepInterval);
                            waitedTime += sleepInterval;
                            
                            // Check both our flag and the SDK's LoginManager
                            if (_isConnected || (_sdk.LoginManager?.IsConnected ?? false))
                            {
                                _isConnected = true;
                                var result = new LantedorOperationResult<bool>
                                {
                                    Success = true,
                                    Data = true,
                                    Message = "Connected successfully",
                                    OperationType = LantedorOperationType.Connection
                                };
                                _logger.Log(LogLevel.Success, "Successfully connected to Lantedor Security Center");
                                return result;
                            }
                            
                            // Log progress every 10 seconds
                            if (waitedTime % 10000 == 0)
                            {
                                _logger.Log(LogLevel.Info, $"Still connecting... {waitedTime / 1000} seconds elapsed");
                            }
                        }
                        
                        _logger.Log(LogLevel.Warning, "Connection attempt timed out after 3 minutes");
                        _isConnected = false;
                        
                        // Clean up the failed connection attempt
                        if (_sdk != null)
                        {
                            try { _sdk.LogOff(); } catch { }
                        }
                        
                        return new LantedorOperationResult<bool>
                        {
                            Success = false,
                            Data = false,
                            Message = "Connection attempt timed out after 3 minutes",
                            OperationType = LantedorOperationType.Connection
                        };
                    }
                    catch (SdkException sdkEx)
                    {
                        string errorMessage = $"SDK Exception during connection: {sdkEx.Message}";
                        _logger.Log(LogLevel.Error, errorMessage);
                        SentryReport.Capture(sdkEx);
                        return new LantedorOperationResult<bool>
                        {
                            Success = false,
                            Data = false,
                            Message = errorMessage,
                            Exception = sdkEx,
                            OperationType = LantedorOperationType.Connection
                        };
                    }
                }, cancellationToken);
            }
            catch (Exception ex)
            {
                string errorMessage = $"Unexpected error during connection: {ex.Message}";
                _logger.Log(LogLevel.Error, errorMessage);
                SentryReport.Capture(ex);
                return new LantedorOperationResult<bool>
                {
                    Success = false,
                    Data = false,
                    Message = errorMessage,
                    Exception = ex,
                    OperationType = LantedorOperationType.Connection
                };
            }
        }

        /// <summary>
        /// Disconnects from Lantedor Security Center
        /// </summary>
        /// <returns>Operation result</returns>
        public async Task<LantedorOperationResult<bool>> DisconnectAsync()
        {
            try
            {
                _logger.Log(LogLevel.Info, "Disconnecting from Security Center...");
                
                if (_sdk != null)
                {
                    // If LogOff throws, the outer catch returns a failure, and _isConnected and
                    // the cached password are left unchanged.
                    await Task.Run(() => _sdk.LogOff());
                }
                
                _isConnected = false;
                // After this, TryReconnectAsync refuses to reconnect until ConnectAsync supplies
                // credentials again.
                _currentPassword = null;
                
                var result = new LantedorOperationResult<bool>
                {
                    Success = true,
                    Data = true,
                    Message = "Disconnected successfully",
                    OperationType = LantedorOperationType.Connection
                };
                
                _logger.Log(LogLevel.Info, "Disconnected successfully");
                return result;
            }
            catch (Exception ex)
            {
                string errorMessage = $"Error during disconnect: {ex.Message}";
                _logger.Log(LogLevel.Error, errorMessage);
                SentryReport.Capture(ex);
                return new LantedorOperationResult<bool>
                {
                    Success = false,
                    Data = false,
                    Message = errorMessage,
                    Exception = ex,
                    OperationType = LantedorOperationType.Connection
                };
            }
        }
    }
}
