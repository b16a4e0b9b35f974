using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using APIBridge.Metro.Models;
using Lantedor.Sdk;

namespace APIBridge.Metro.Services
{
    /// <summary>
    /// Maintains a persistent pool of N parallel Engine sessions and dispatches bulk-op jobs to them.
    ///
    /// Usage:
    ///   await pool.InitializePoolAsync(5, host, user, pass, useDemo);   // start 5 SDK sessions
    ///   await pool.RunJobsAsync(jobs);                                  // distribute
    ///   pool.Dispose();                                                 // logoff all
    /// </summary>
    public class ParallelSdkBulkService : IDisposable
    {
        private readonly LoggingService _logger;
        private readonly List<PooledEngine> _pool = new List<PooledEngine>();
        private SemaphoreSlim _gate;
        private bool _disposed;

        public ParallelSdkBulkService(LoggingService logger)
        {
            _logger = logger;
        }

        public int ConnectedEngineCount => _pool.Count(p => p.IsConnected);

        /// <summary>Spawn `count` parallel Engine sessions one after another and wait for each to log in.</summary>
        public async Task<int> InitializePoolAsync(int count, string host, string username, string password, bool useDemoLicense)
        {
            _logger.Log(LogLevel.Info, $"[PARALLEL] Initializing pool of {count} SDK sessions to {host} (sequential)");
            for (int i = 0; i < count; i++)
            {
                var pe = new PooledEngine(i, _logger);
                if (await pe.ConnectAsync(host, username, password, useDemoLicense).ConfigureAwait(false))
                {
                    // Don't trust ConnectAsync's IsConnected flag alone — re-verify the LoginManager
                    // is live, otherwise we add a half-broken engine to the pool.
                    bool live = pe.IsLive();
                    if (live)
                    {
                        _pool.Add(pe);
                        _logger.Log(LogLevel.Info, $"[PARALLEL] Engine #{i} live, added to pool ({_pool.Count}/{count})");
                    }
                    else
                    {
                        _logger.Log(LogLevel.Warning, $"[PARALLEL] Engine #{i} reported connected but LoginManager not live, discarding");
                        pe.Dispose();
                    }
                }
                else
                {
                    _logger.Log(LogLevel.Warning, $"[PARALLEL] Engine #{i} failed to connect, discarding");
                    pe.Dispose();
                }

                // Cooldown between connects.
                if (i < count - 1)
                    await Task.Delay(2000).ConfigureAwait(false);
            }

            // The semaphore's initial count equals the number of live engines, so at most that
            // many jobs hold a slot at once; the max of 1 keeps the constructor valid when no
            // engine connected, and RunJobsAsync refuses an empty pool anyway.
            _gate = new SemaphoreSlim(_pool.Count, Math.Max(1, _pool.Count));
            _logger.Log(LogLevel.Info, $"[PARALLEL] Pool ready: {_pool.Count}/{count} sessions connected");
            return _pool.Count;
        }

        /// <summary>
        /// Run jobs concurrently. Each job grabs an idle engine, runs, releases, takes the next.
        /// Returns when all jobs are done. Caller checks each job's Status/Message for results.
        /// </summary>
        public async Task RunJobsAsync(IList<ParallelBulkJob> jobs)
        {
            // Also catches a call before InitializePoolAsync, when _gate is still null and
            // RunOneAsync would throw on it.
            if (_pool.Count == 0)
                throw new InvalidOperationException("Pool not initialized or no engines connected");

            // Every job starts at once and queues on the gate; with 3 engines and 10 jobs, 3 run
            // and 7 wait for a release.
            var tasks = jobs.Select(j => RunOneAsync(j)).ToArray();
            await Task.WhenAll(tasks).ConfigureAwait(false);
        }

        /// <summary>
        /// Acquire one idle, live engine and run the job on it. A failed job is marked Failed and not retried.
        /// </summary>
        private async Task RunOneAsync(ParallelBulkJob job)
        {
            // Holding a gate slot guarantees an engine is counted as free, but the one found may
            // have dropped its session since, so the search below can still come back empty.
            await _gate.WaitAsync().ConfigureAwait(false);
            PooledEngine taken = null;
            try
            {
                // Find an idle engine that's still live; the pool is locked while one is taken.
                lock (_pool)
                {
                    // Busy is only read and written under this lock, which is what keeps two jobs
                    // from taking the same engine.
                    taken = _pool.FirstOrDefault(p => !p.Busy && p.IsConnected && p.IsLive());
                    if (taken != null) taken.Busy = true;
                }
                // An engine that went dead is skipped but stays in the pool and is never
                // reconnected here, so the job fails instead of waiting for another engine.
                if (taken == null)
                {
                    job.Status = "Failed";
                    job.Message = "No idle/live engine available";
                    _logger.Log(LogLevel.Error, $"[PARALLEL] {job.Name}: no idle/live engine");
                    return;
                }

                job.EngineIndex = taken.Index;
                job.StartedAt = DateTime.Now;
                job.Status = "Running";
                _logger.Log(LogLevel.Info, $"[PARALLEL] {job.Name} -> Engine #{taken.Index} (live={taken.IsLive()})");

                try
                {
                    await job.RunAsync(taken, _logger).ConfigureAwait(false);
                    job.Status = "Done";
                    _logger.Log(LogLevel.Success, $"[PARALLEL] {job.Name} DONE on Engine #{taken.Index}: {job.Message}");
                }
                catch (Exception ex)
                {
                    // No retry: a failed operation may already have partly run, so retrying could run it twice.
                    job.Status = "Failed";
                    job.Message = ex.Message;
                    _logger.Log(LogLevel.Error, $"[PARALLEL] {job.Name} FAILED on Engine #{taken.Index}: {ex.Message}");
                }
            }
            finally
            {
                // Runs on every path, including the no-engine return, so FinishedAt is always set
                // and the gate slot is always given back.
                job.FinishedAt = DateTime.Now;
                if (taken != null)
                {
                    // Clearing Busy before releasing the gate makes the engine visible to the job
                    // that the release wakes.
                    lock (_pool) taken.Busy = false;
                }
                _gate.Release();
            }
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            // Each engine logs off in its own Dispose; jobs still running at this point would find
            // their engine's Engine set to null.
            foreach (var pe in _pool)
                pe.Dispose();
            _pool.Clear();
            _gate?.Dispose();
        }
    }

    /// <summary>Thread-safe holder for one pooled Engine + connection info for potential reconnect.</summary>
    public class PooledEngine : IDisposable
    {
        public int Index { get; }
        public Engine Engine { get; private set; }
        public bool IsConnected { get; private set; }
        /// <summary>
        /// A plain field; callers must change it only under a lock on the owning pool list.
        /// </summary>
        public bool Busy;
        private string _host, _user, _pass;
        private bool _useDemo;
        private readonly LoggingService _logger;
        private readonly object _stateLock = new object();
        private bool _disposed;

        public PooledEngine(int idx, LoggingService logger)
        {
            Index = idx;
            _logger = logger;
            Engine = new Engine();
            // Subscribed before LogOn so status events raised during login already update
            // IsConnected.
            Engine.LogonStatusChanged += OnLogonStatusChanged;
        }

        /// <summary>
        /// Log on and wait for the session; stores the credentials for later reconnect.
        /// </summary>
        public async Task<bool> ConnectAsync(string host, string user, string pass, bool useDemo)
        {
            // Stored before logging on so TryReconnectAsync can reuse them even if this first
            // attempt fails.
            _host = host; _user = user; _pass = pass; _useDemo = useDemo;
            // LogOn and the polling loop block, so they run on a pool thread rather than the
            // caller's.
            return await Task.Run(() =>
            {
                try
                {
                    Engine.ClientCertificate = useDemo
                        ? "<DEMO_CLIENT_CERTIFICATE>"
                        : "<CLIENT_CERTIFICATE>";
                    Engine.LogOn(host, user, pass);
                    int waited = 0;
                    // 180s ceiling for the login to complete.
                    while (waited < 180000)
                    {
                        Thread.Sleep(500);
                        waited += 500;
                        lock (_stateLock)
                        {
                            // Either the status event or the LoginManager poll can report success;
                            // taking the state lock keeps the check consistent with
                            // OnLogonStatusChanged.
                            if (IsConnected || (Engine.LoginManager?.IsConnected ?? false))
                            {
                                IsConnected = true;
                                _logger.Log(LogLevel.Info, $"[POOL-{Index}] Connected to {host}");
                                return true;
                            }
                        }
                    }
                    _logger.Log(LogLevel.Warning, $"[POOL-{Index}] Connect timeout to {host}");
                    return false;
                }
                catch (Exception ex)
                {
                    _logger.Log(LogLevel.Error, $"[POOL-{Index}] Connect exception: {ex.Message}");
                    return false;
                }
            }).ConfigureAwait(false);
        }

        /// <summary>True if LoginManager currently claims live connection.</summary>
        public bool IsLive() => Engine?.LoginManager?.IsConnected == true;

        /// <summary>Log off, wait, then log on again with the stored credentials.</summary>
        public async Task<bool> TryReconnectAsync()
        {
            // Empty host means ConnectAsync never ran, so there are no credentials to log on with.
            if (string.IsNullOrEmpty(_host)) return false;
            try
            {
                _logger.Log(LogLevel.Warning, $"[POOL-{Index}] Reconnecting...");
                // LogOff failures are ignored because the session may already be gone.
                try { Engine.LogOff(); } catch { }
                // A fixed 5 s pause between log off and log on.
                await Task.Delay(5000).ConfigureAwait(false);
                Engine.LogOn(_host, _user, _pass);
                // Wait up to 60s for the session to come back.
                int waited = 0;
                while (waited < 60000)
                {
                    await Task.Delay(500).ConfigureAwait(false);
                    waited += 500;
                    // Success here depends only on LoginManager, unlike ConnectAsync, which also
                    // accepts the event-driven flag.
                    if (IsLive())
                    {
                        IsConnected = true;
                        _logger.Log(LogLevel.Info, $"[POOL-{Index}] Reconnected");
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                _logger.Log(LogLevel.Error, $"[POOL-{Index}] Reconnect failed: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Patient reconnect. Waits progressively longer before each reconnect attempt:
        /// 0s, 30s, 60s, 120s, 300s. Calls reportProgress with a countdown message so the UI
        /// can show progress instead of looking hung.
        /// Returns true on the first attempt that comes back live.
        /// </summary>
        public async Task<bool> PatientReconnectAsync(Action<string> reportProgress = null)
        {
            // Seconds to wait before each attempt; the first attempt starts at once. Worst case is
            // 510 s of waits plus five 65 s reconnect tries.
            int[] waits = { 0, 30, 60, 120, 300 };
            for (int attempt = 0; attempt < waits.Length; attempt++)
            {
                int wait = waits[attempt];
                for (int sec = wait; sec > 0; sec--)
                {
                    // Heartbeat every 5s + at 3,2,1 so the UI shows life. Avoids flickering spam on 1s ticks.
                    if (sec % 5 == 0 || sec <= 3)
                        reportProgress?.Invoke($"[POOL-{Index}] waiting {sec}s then reconnect attempt {attempt+1}/{waits.Length}…");
                    await Task.Delay(1000).ConfigureAwait(false);
                }
                _logger.Log(LogLevel.Info, $"[POOL-{Index}] Reconnect attempt {attempt+1}/{waits.Length}");
                if (await TryReconnectAsync())
                    return true;
            }
            return false;
        }

        private void OnLogonStatusChanged(object sender, LogonStatusChangedEventArgs e)
        {
            lock (_stateLock)
            {
                switch (e.Status)
                {
                    case ConnectionStateCode.Connected:
                        IsConnected = true;
                        break;
                    // The session is not usable yet, so Connecting leaves IsConnected as it is.
                    case ConnectionStateCode.Connecting:
                        break;
                    case ConnectionStateCode.Disconnected:
                    case ConnectionStateCode.Shutdown:
                    case ConnectionStateCode.Failed:
                        IsConnected = false;
                        break;
                }
            }
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            // Unsubscribed first so no status event touches this object while the engine is torn
            // down.
            try { if (Engine != null) Engine.LogonStatusChanged -= OnLogonStatusChanged; } catch { }
            try { Engine?.LogOff(); } catch { }
            try { Engine?.Dispose(); } catch { }
            // Set to null so IsLive returns false after disposal.
            Engine = null;
        }
    }
}
