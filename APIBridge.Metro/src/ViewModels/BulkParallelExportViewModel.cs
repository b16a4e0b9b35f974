/*
 * Drives a bulk export that opens a pool of SDK sessions on the connected server, runs the
 * Monitor, Vehicles and Cameras jobs through that pool, and then runs the Forge job in-process.
 * StartAsync first checks the shared connection service and rebuilds a fresh job list. It then
 * asks the pool service how many sessions it could open, and stops if none came up. The three SDK
 * jobs are handed to the pool together and awaited as a batch; only then does Forge run, since it
 * is given the same job list. Status text and colour change at each stage and end with a tally of
 * Done and Failed jobs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Media;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Services;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// ViewModel for the Bulk Parallel Export page.
    ///
    /// User picks a license count (1-8). We build a pool of up to N concurrent SDK
    /// sessions on the same Security Center server and run the three SDK jobs -
    /// Monitor, Vehicles, Cameras - in parallel, queuing them when fewer sessions
    /// are available. The Forge job runs afterwards, once the SDK dumps are done.
    /// </summary>
    public class BulkParallelExportViewModel : ViewModelBase
    {
        private LoggingService _logger => LoggingService.Instance;
        private LantedorService _gs => App.LantedorService;

        private int _licenseCount = 4;
        public int LicenseCount
        {
            get => _licenseCount;
            set
            {
                // Out-of-range input is clamped rather than rejected, so 0 becomes 1 and 12
                // becomes 8.
                int v = value;
                if (v < 1) v = 1;
                if (v > 8) v = 8;
                // The description text depends on the count, so it is re-announced only when
                // SetProperty reports that the stored value actually changed.
                if (SetProperty(ref _licenseCount, v))
                {
                    OnPropertyChanged(nameof(LicenseDescription));
                }
            }
        }

        public string LicenseDescription
        {
            get
            {
                if (LicenseCount >= 4)
                    return $"{LicenseCount} sessions — all 4 jobs run concurrently";
                return $"{LicenseCount} session(s) — 4 jobs queue, {LicenseCount} run at a time";
            }
        }

        private bool _isRunning;
        /// <summary>
        /// CanConfigure is derived from IsRunning, so bindings to it must be notified whenever this
        /// flag is set.
        /// </summary>
        public bool IsRunning { get => _isRunning; set { SetProperty(ref _isRunning, value); OnPropertyChanged(nameof(CanConfigure)); } }

        private string _status = "Ready. Pick how many SDK sessions to use and press Start.";
        public string Status { get => _status; set => SetProperty(ref _status, value); }

        private Brush _statusColor = Brushes.Gray;
        public Brush StatusColor { get => _statusColor; set => SetProperty(ref _statusColor, value); }

        public bool CanConfigure => !IsRunning;

        public ObservableCollection<ParallelBulkJob> Jobs { get; } = new ObservableCollection<ParallelBulkJob>();

        private ParallelForgeJob _forgeJob;

        public RelayCommand StartCommand { get; }

        public BulkParallelExportViewModel()
        {
            RebuildJobs();
            StartCommand = new RelayCommand(async () => await StartAsync());
        }

        private void RebuildJobs()
        {
            // All jobs are recreated per-run so their state resets cleanly between runs.
            Jobs.Clear();
            Jobs.Add(new ParallelMonitorJob());
            Jobs.Add(new ParallelVideoUnitJob());
            Jobs.Add(new ParallelCameraJob());

            // Forge gets a delegate that returns the Jobs collection itself rather than a copy, so
            // when it runs it can see the SDK jobs added ahead of it.
            _forgeJob = new ParallelForgeJob(() => Jobs);
            Jobs.Add(_forgeJob);
        }

        private async Task StartAsync()
        {
            // This ignores repeated Start presses while a run is still in progress.
            if (IsRunning) return;

            if (!_gs.IsConnected)
            {
                Status = "Not connected. Go to Connect tab first.";
                StatusColor = Brushes.Red;
                return;
            }

            IsRunning = true;
            // Rebuilding happens after the connection check, so a refused start leaves the
            // previous run's results on screen.
            RebuildJobs();

            Status = $"Bringing up {LicenseCount} parallel SDK sessions...";
            StatusColor = Brushes.Blue;

            _logger.LogInfo($"[PARALLEL-VM] Starting parallel bulk export with {LicenseCount} sessions");

            // The using block disposes the service on every exit, including the early return when
            // no session connects.
            using (var svc = new ParallelSdkBulkService(_logger))
            {
                int connected = await svc.InitializePoolAsync(
                    LicenseCount,
                    _gs.CurrentServer,
                    _gs.CurrentUsername,
                    _gs.GetCachedPasswordForParallel(),
                    _gs.IsUsingDemoLicense);

                // A pool smaller than LicenseCount still proceeds; only zero sessions aborts the
                // run.
                if (connected == 0)
                {
                    Status = "Could not bring up any SDK sessions. Check credentials & license count.";
                    StatusColor = Brushes.Red;
                    IsRunning = false;
                    return;
                }

                // The 3 'API SDK' jobs go through the pool. Forge runs after.
                var sdkJobs = new List<ParallelBulkJob>
                {
                    Jobs[0], // Monitor
                    Jobs[1], // Vehicles
                    Jobs[2]  // Cameras
                };

                Status = $"{connected} session(s) up, dispatching {sdkJobs.Count} SDK jobs " +
                         $"({(connected >= sdkJobs.Count ? "all concurrent" : $"queued, {connected} at a time")})...";
                StatusColor = Brushes.Blue;

                var startTime = DateTime.Now;
                await svc.RunJobsAsync(sdkJobs);

                // Forge runs in-process after the SDK dumps are done.
                Status = "SDK dumps finished. Building Forge XML from JSONL files...";
                // The pool does not dispatch Forge, so its status and timestamps are maintained
                // here by hand.
                _forgeJob.StartedAt = DateTime.Now;
                _forgeJob.Status = "Running";
                try
                {
                    await _forgeJob.RunAsync(null, _logger);
                    _forgeJob.Status = "Done";
                }
                catch (Exception ex)
                {
                    // A Forge exception is caught so that the final tally and status colour are
                    // still produced.
                    _forgeJob.Status = "Failed";
                    _forgeJob.Message = ex.Message;
                    _logger.LogError($"[FORGE] {ex.Message}");
                }
                _forgeJob.FinishedAt = DateTime.Now;

                // The elapsed time covers the SDK jobs plus Forge, but not pool initialisation,
                // because startTime is taken after the sessions are up.
                var elapsed = (DateTime.Now - startTime).TotalSeconds;
                int done = 0, failed = 0;
                // All four jobs are counted, Forge included; any status other than Done or Failed
                // adds to neither count.
                foreach (var j in Jobs)
                {
                    if (j.Status == "Done") done++;
                    else if (j.Status == "Failed") failed++;
                }
                Status = $"Finished in {elapsed:F1}s. {done} Done, {failed} Failed. Sessions used: {connected}/{LicenseCount}.";
                // 4 Done and 0 Failed gives green, 2 Done and 2 Failed gives orange, and 0 Done
                // and 4 Failed gives red.
                StatusColor = failed == 0 ? Brushes.Green : (done > 0 ? Brushes.Orange : Brushes.Red);

                _logger.LogInfo($"[PARALLEL-VM] Run complete: {done} Done, {failed} Failed in {elapsed:F1}s");
            }

            IsRunning = false;
        }
    }
}
