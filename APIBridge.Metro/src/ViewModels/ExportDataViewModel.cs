/*
 * Holds the state and commands of an export screen: option flags, entity counts, an archiver IP
 * filter and a status text with its brush. Each command calls one or more LantedorService
 * operations and turns the returned LantedorOperationResult into a StatusMessage, a StatusColor
 * and log lines. The three export commands share one path, ExportDataAsync, and choose its
 * behaviour by setting UseBulkMode and BypassAndArchiveCache just before calling it, so those
 * properties act as hidden arguments. UpdateCountsAsync refreshes the three counts from the camera
 * and analog monitor queries and reports only to the log. Both services come either from the
 * two-argument constructor or, lazily, from LoggingService.Instance and App.LantedorService.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// View model behind the export screen: every command reports its outcome only through
    /// StatusMessage, StatusColor and the log, so a failing service call never throws out of a
    /// command.
    /// </summary>
    public class ExportDataViewModel : ViewModelBase
    {
        /// <summary>
        /// Null until the two-argument constructor fills it or the lazy property below first runs;
        /// every use in the class goes through that property rather than this field.
        /// </summary>
        private LoggingService? _loggingService;
        /// <summary>
        /// Filled the same way as the logging field; if the constructor is handed null, the lazy
        /// property still falls back to App.LantedorService on first access.
        /// </summary>
        private LantedorService? _lantedorService;
        /// <summary>
        /// Resolved lazily on first use, so the parameterless constructor, used when the view
        /// builds the model itself, does not need the singleton to exist yet.
        /// </summary>
        private LoggingService LoggingService => _loggingService ?? (_loggingService = LoggingService.Instance);
        /// <summary>
        /// Read from App on first access rather than at construction; if App.LantedorService is
        /// still null at that moment, the null is cached and stays until the field is set again.
        /// </summary>
        private LantedorService LantedorService => _lantedorService ?? (_lantedorService = App.LantedorService);

        private bool _includeDecoderDetails = true;
        private bool _includeCameraDetails = true;
        private bool _generateLineByLineXML = false;
        private int _selectedFormatIndex = 0;
        /// <summary>
        /// The three counts start at zero and change only when UpdateCountsAsync gets a successful
        /// query result.
        /// </summary>
        private int _cameraCount = 0;
        private int _decoderCount = 0;
        private int _associationCount = 0;
        /// <summary>
        /// Starting status text and its gray brush; the commands later use Blue while running,
        /// Green on success, Red on failure and Orange for a partial or refused run.
        /// </summary>
        private string _statusMessage = "Ready to export";
        private Brush _statusColor = Brushes.Gray;
        /// <summary>
        /// Stored exactly as entered; trimming happens only when ExportDataAsync builds its
        /// parameters.
        /// </summary>
        private string _archiverIpFilter = string.Empty;
        /// <summary>
        /// Written by each export command right before it calls ExportDataAsync, which copies it
        /// into the export parameters.
        /// </summary>
        private bool _useBulkMode = false;
        /// <summary>
        /// Only ExportFullFilteredCommand sets this to true; the other export commands reset it to
        /// false before exporting, so one run never carries the previous one's setting.
        /// </summary>
        private bool _bypassAndArchiveCache = false;

        /// <summary>
        /// The value may hold surrounding spaces or even be set to null by a caller;
        /// ExportDataAsync turns null into an empty string and trims the rest.
        /// </summary>
        public string ArchiverIpFilter
        {
            get => _archiverIpFilter;
            set => SetProperty(ref _archiverIpFilter, value);
        }

        public bool IncludeDecoderDetails
        {
            get => _includeDecoderDetails;
            set => SetProperty(ref _includeDecoderDetails, value);
        }

        public bool IncludeCameraDetails
        {
            get => _includeCameraDetails;
            set => SetProperty(ref _includeCameraDetails, value);
        }

        public bool GenerateLineByLineXML
        {
            get => _generateLineByLineXML;
            set => SetProperty(ref _generateLineByLineXML, value);
        }

        public int SelectedFormatIndex
        {
            get => _selectedFormatIndex;
            set => SetProperty(ref _selectedFormatIndex, value);
        }

        /// <summary>
        /// Has a public setter like the other counts, but inside this class only UpdateCountsAsync
        /// writes it.
        /// </summary>
        public int CameraCount
        {
            get => _cameraCount;
            set => SetProperty(ref _cameraCount, value);
        }

        public int DecoderCount
        {
            get => _decoderCount;
            set => SetProperty(ref _decoderCount, value);
        }

        /// <summary>
        /// Counts only monitors whose connected entity Guid is set and not empty, so it is never
        /// larger than DecoderCount after a refresh.
        /// </summary>
        public int AssociationCount
        {
            get => _associationCount;
            set => SetProperty(ref _associationCount, value);
        }

        /// <summary>
        /// The dump and export commands build multi-line texts here with embedded newlines, so the
        /// bound view must allow line breaks to show the file path and summaries.
        /// </summary>
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        /// <summary>
        /// A brush, not a state value; the view shows whichever of the fixed Brushes colors the
        /// last command step chose.
        /// </summary>
        public Brush StatusColor
        {
            get => _statusColor;
            set => SetProperty(ref _statusColor, value);
        }

        /// <summary>
        /// All nine commands are get-only and assigned once in whichever constructor runs, so the
        /// view can bind to them right after construction.
        /// </summary>
        public RelayCommand UpdateCountsCommand { get; }
        public RelayCommand ExportDataCommand { get; }
        public RelayCommand ExportBulkCommand { get; }
        public RelayCommand ExportFullFilteredCommand { get; }
        public RelayCommand DumpAllMonitorsCommand { get; }
        public RelayCommand DumpAllVideoUnitsCommand { get; }
        public RelayCommand DumpAllCamerasCommand { get; }
        public RelayCommand DumpAllChainedCommand { get; }
        public RelayCommand FillMissingCameraDataCommand { get; }

        /// <summary>
        /// Anything outside can set this, but every export command except a refused filtered export
        /// overwrites it before exporting.
        /// </summary>
        public bool UseBulkMode
        {
            get => _useBulkMode;
            set => SetProperty(ref _useBulkMode, value);
        }

        /// <summary>
        /// Copied into ExportParameters by ExportDataAsync; only the filtered full export turns it
        /// on.
        /// </summary>
        public bool BypassAndArchiveCache
        {
            get => _bypassAndArchiveCache;
            set => SetProperty(ref _bypassAndArchiveCache, value);
        }

        /// <summary>
        /// The two constructors wire identical command bodies; a change to one command must be made
        /// in both, or the model behaves differently depending on how it was created.
        /// </summary>
        public ExportDataViewModel()
        {
            // Unlike the other commands this sets no status text or color; its result and errors
            // reach only the log.
            UpdateCountsCommand = new RelayCommand(async () => await UpdateCountsAsync());
            // The flags are set before the awaited export because ExportDataAsync reads them from
            // the properties, not from arguments.
            ExportDataCommand = new RelayCommand(async () => { UseBulkMode = false; BypassAndArchiveCache = false; await ExportDataAsync(); });
            // Bulk mode on but the cache bypass off; the filtered full export differs from this
            // only by also setting the bypass and by demanding a filter.
            ExportBulkCommand = new RelayCommand(async () => { UseBulkMode = true; BypassAndArchiveCache = false; await ExportDataAsync(); });
            // Each dump command follows one pattern: blue while running, green on Success, red on
            // a false Success or an exception, with the full exception text going only to the log.
            DumpAllMonitorsCommand = new RelayCommand(async () =>
            {
                // The try covers the whole body, including the first use of the lazy service
                // properties, so a service that yields null ends up in the catch as a dump error.
                try
                {
                    StatusMessage = "Dumping ALL analog monitors to JSON (no camera query, no filter)...";
                    StatusColor = Brushes.Blue;
                    LoggingService.LogInfo("Starting AnalogMonitor dump to JSON");
                    // On success Data is expected to be the written file path and Message a
                    // summary; both go straight into the status text.
                    LantedorOperationResult<string> monitorDump = await LantedorService.DumpAnalogMonitorsAllAsync();
                    if (monitorDump.Success)
                    {
                        // For example, Message "120 monitors" and Data "dump.json" give "Dumped.
                        // 120 monitors" followed by "File: dump.json" on a second line.
                        StatusMessage = "Dumped. " + monitorDump.Message + "\nFile: " + monitorDump.Data;
                        StatusColor = Brushes.Green;
                        LoggingService.LogSuccess("Monitor dump complete: " + monitorDump.Data);
                    }
                    else
                    {
                        StatusMessage = "Dump failed: " + monitorDump.Message;
                        StatusColor = Brushes.Red;
                        LoggingService.LogError("Dump failed: " + monitorDump.Message);
                    }
                }
                catch (Exception ex)
                {
                    StatusMessage = "Dump error: " + ex.Message;
                    StatusColor = Brushes.Red;
                    // Interpolating the exception itself writes its type, message and stack trace
                    // to the log, while the status line above shows only the message.
                    LoggingService.LogError($"Dump error: {ex}");
                }
            });
            DumpAllVideoUnitsCommand = new RelayCommand(async () =>
            {
                try
                {
                    StatusMessage = "Dumping ALL VideoUnits to JSONL...";
                    StatusColor = Brushes.Blue;
                    LoggingService.LogInfo("Starting VideoUnit dump to JSONL");
                    // A false Success is handled as a normal outcome with a red status; only an
                    // exception reaches the catch block.
                    LantedorOperationResult<string> dump = await LantedorService.DumpAllVideoUnitsToJsonAsync();
                    if (dump.Success)
                    {
                        StatusMessage = "VideoUnits dumped. " + dump.Message + "\nFile: " + dump.Data;
                        StatusColor = Brushes.Green;
                        LoggingService.LogSuccess("VideoUnit dump complete: " + dump.Data);
                    }
                    else
                    {
                        StatusMessage = "VideoUnit dump failed: " + dump.Message;
                        StatusColor = Brushes.Red;
                        LoggingService.LogError("VideoUnit dump failed: " + dump.Message);
                    }
                }
                catch (Exception ex)
                {
                    StatusMessage = "VideoUnit dump error: " + ex.Message;
                    StatusColor = Brushes.Red;
                    LoggingService.LogError($"VideoUnit dump error: {ex}");
                }
            });
            DumpAllCamerasCommand = new RelayCommand(async () =>
            {
                try
                {
                    StatusMessage = "Dumping ALL Cameras to JSONL (resumes from progress file)...";
                    StatusColor = Brushes.Blue;
                    LoggingService.LogInfo("Starting Camera dump to JSONL");
                    // Same pattern as the video unit dump; the resume behaviour promised in the
                    // status text is up to the service method, not this command.
                    LantedorOperationResult<string> dump = await LantedorService.DumpAllCamerasToJsonAsync();
                    if (dump.Success)
                    {
                        StatusMessage = "Cameras dumped. " + dump.Message + "\nFile: " + dump.Data;
                        StatusColor = Brushes.Green;
                        LoggingService.LogSuccess("Camera dump complete: " + dump.Data);
                    }
                    else
                    {
                        StatusMessage = "Camera dump failed: " + dump.Message;
                        StatusColor = Brushes.Red;
                        LoggingService.LogError("Camera dump failed: " + dump.Message);
                    }
                }
                catch (Exception ex)
                {
                    StatusMessage = "Camera dump error: " + ex.Message;
                    StatusColor = Brushes.Red;
                    LoggingService.LogError($"Camera dump error: {ex}");
                }
            });
            // Runs the three dumps strictly one after another, video units then analog monitors
            // then cameras. A failed step does not stop the chain; the next step still runs and
            // the failure only shows in the final summary.
            DumpAllChainedCommand = new RelayCommand(async () =>
            {
                try
                {
                    StatusMessage = "Chain dump: STEP 1/3 - VideoUnits...";
                    StatusColor = Brushes.Blue;
                    LoggingService.LogInfo("=== CHAIN DUMP starting: VideoUnits -> AnalogMonitors -> Cameras ===");

                    // The brush set above stays blue through all three steps; only the text is
                    // updated between them.
                    LantedorOperationResult<string> vu = await LantedorService.DumpAllVideoUnitsToJsonAsync();
                    LoggingService.LogInfo("Chain step 1 (VideoUnits): " + (vu.Success ? "OK" : "FAILED") + " - " + vu.Message);
                    // Step 1's message is shown together with the notice that step 2 is starting,
                    // so a long second step still shows what the first one reported.
                    StatusMessage = "Chain dump: STEP 1/3 done. " + vu.Message + "\nSTEP 2/3 - AnalogMonitors...";

                    LantedorOperationResult<string> mon = await LantedorService.DumpAnalogMonitorsAllAsync();
                    LoggingService.LogInfo("Chain step 2 (AnalogMonitors): " + (mon.Success ? "OK" : "FAILED") + " - " + mon.Message);
                    StatusMessage = "Chain dump: STEP 2/3 done. " + mon.Message + "\nSTEP 3/3 - Cameras...";

                    // No interim status follows step 3; the summary below replaces the text
                    // directly.
                    LantedorOperationResult<string> cam = await LantedorService.DumpAllCamerasToJsonAsync();
                    LoggingService.LogInfo("Chain step 3 (Cameras): " + (cam.Success ? "OK" : "FAILED") + " - " + cam.Message);

                    // Orange rather than red when any step fails, since the finished steps' files
                    // are kept and the message tells the user to run it again to resume what
                    // paused.
                    bool allOk = vu.Success && mon.Success && cam.Success;
                    // Each step's own Message is listed, so a partial run shows which of VU, MON
                    // or CAM reported trouble.
                    StatusMessage = "Chain dump " + (allOk ? "COMPLETE" : "PARTIAL") +
                        ":\n  VU: " + vu.Message +
                        "\n  MON: " + mon.Message +
                        "\n  CAM: " + cam.Message +
                        "\nClick 'Dump All' again to resume any that paused.";
                    StatusColor = allOk ? Brushes.Green : Brushes.Orange;
                    // Logged as a success whether or not allOk holds; the per-step OK or FAILED
                    // lines logged above carry the real outcome.
                    LoggingService.LogSuccess("=== CHAIN DUMP finished ===");
                }
                catch (Exception ex)
                {
                    // Reached only by an exception, which abandons any steps not yet started,
                    // unlike a false Success, which lets the chain go on.
                    StatusMessage = "Chain dump error: " + ex.Message;
                    StatusColor = Brushes.Red;
                    LoggingService.LogError($"Chain dump error: {ex}");
                }
            });
            // This command requires a non-blank filter and returns before touching the flags, so
            // an empty filter leaves UseBulkMode and BypassAndArchiveCache as they were.
            ExportFullFilteredCommand = new RelayCommand(async () =>
            {
                // Whitespace-only input such as three spaces counts as blank here, which matches
                // the trim that ExportDataAsync applies later.
                if (string.IsNullOrWhiteSpace(ArchiverIpFilter))
                {
                    // The IP address is only an example shown to the user; nothing is validated
                    // here beyond being non-blank.
                    StatusMessage = "Set the Archiver IP filter first (e.g. 203.0.113.10) - 'Full Export Filtered' only works with a filter.";
                    StatusColor = Brushes.Orange;
                    return;
                }
                // Both flags are set before the awaited export, because ExportDataAsync reads them
                // from the properties.
                UseBulkMode = true;
                BypassAndArchiveCache = true;
                await ExportDataAsync();
            });
            FillMissingCameraDataCommand = new RelayCommand(async () =>
            {
                try
                {
                    StatusMessage = "Filling missing camera metadata via per-camera CameraConfigurationQuery...";
                    StatusColor = Brushes.Blue;
                    LoggingService.LogInfo("Starting Fill Missing Camera Data");
                    // A null service or any thrown error lands in the catch; a false Success is
                    // reported through Message.
                    LantedorOperationResult<string> result = await LantedorService.FillMissingCameraDataAsync();
                    if (result.Success)
                    {
                        StatusMessage = "Fill complete. " + result.Message + "\nFile: " + result.Data;
                        StatusColor = Brushes.Green;
                        // The success log records Message, while the status text shows both
                        // Message and the file path in Data.
                        LoggingService.LogSuccess("Fill complete: " + result.Message);
                    }
                    else
                    {
                        StatusMessage = "Fill failed: " + result.Message;
                        StatusColor = Brushes.Red;
                        LoggingService.LogError("Fill failed: " + result.Message);
                    }
                }
                catch (Exception ex)
                {
                    StatusMessage = "Fill error: " + ex.Message;
                    StatusColor = Brushes.Red;
                    LoggingService.LogError($"Fill error: {ex}");
                }
            });
        }

        /// <summary>
        /// Same command wiring as the parameterless constructor, but with the services supplied up
        /// front so the lazy lookups in the properties are never needed.
        /// </summary>
        public ExportDataViewModel(LoggingService loggingService, LantedorService lantedorService)
        {
            // The fields are assigned before any command is built, so the lazy lookups are skipped
            // unless null was passed in.
            _loggingService = loggingService;
            _lantedorService = lantedorService;

            UpdateCountsCommand = new RelayCommand(async () => await UpdateCountsAsync());
            ExportDataCommand = new RelayCommand(async () => { UseBulkMode = false; BypassAndArchiveCache = false; await ExportDataAsync(); });
            ExportBulkCommand = new RelayCommand(async () => { UseBulkMode = true; BypassAndArchiveCache = false; await ExportDataAsync(); });
            // Same steps and messages as the monitor dump in the parameterless constructor; the
            // only difference is which services the properties return.
            DumpAllMonitorsCommand = new RelayCommand(async () =>
            {
                try
                {
                    StatusMessage = "Dumping ALL analog monitors to JSON (no camera query, no filter)...";
                    StatusColor = Brushes.Blue;
                    LoggingService.LogInfo("Starting AnalogMonitor dump to JSON");
                    LantedorOperationResult<string> monitorDump = await LantedorService.DumpAnalogMonitorsAllAsync();
                    if (monitorDump.Success)
                    {
                        StatusMessage = "Dumped. " + monitorDump.Message + "\nFile: " + monitorDump.Data;
                        StatusColor = Brushes.Green;
                        LoggingService.LogSuccess("Monitor dump complete: " + monitorDump.Data);
                    }
                    else
                    {
                        StatusMessage = "Dump failed: " + monitorDump.Message;
                        StatusColor = Brushes.Red;
                        LoggingService.LogError("Dump failed: " + monitorDump.Message);
                    }
                }
                catch (Exception ex)
                {
                    StatusMessage = "Dump error: " + ex.Message;
                    StatusColor = Brushes.Red;
                    LoggingService.LogError($"Dump error: {ex}");
                }
            });
            DumpAllVideoUnitsCommand = new RelayCommand(async () =>
            {
                try
                {
                    StatusMessage = "Dumping ALL VideoUnits to JSONL...";
                    StatusColor = Brushes.Blue;
                    LoggingService.LogInfo("Starting VideoUnit dump to JSONL");
                    LantedorOperationResult<string> dump = await LantedorService.DumpAllVideoUnitsToJsonAsync();
                    if (dump.Success)
                    {
                        StatusMessage = "VideoUnits dumped. " + dump.Message + "\nFile: " + dump.Data;
                        StatusColor = Brushes.Green;
                        LoggingService.LogSuccess("VideoUnit dump complete: " + dump.Data);
                    }
                    else
                    {
                        StatusMessage = "VideoUnit dump failed: " + dump.Message;
                        StatusColor = Brushes.Red;
                        LoggingService.LogError("VideoUnit dump failed: " + dump.Message);
                    }
                }
                catch (Exception ex)
                {
                    StatusMessage = "VideoUnit dump error: " + ex.Message;
                    StatusColor = Brushes.Red;
                    LoggingService.LogError($"VideoUnit dump error: {ex}");
                }
            });
            DumpAllCamerasCommand = new RelayCommand(async () =>
            {
                try
                {
                    StatusMessage = "Dumping ALL Cameras to JSONL (resumes from progress file)...";
                    StatusColor = Brushes.Blue;
                    LoggingService.LogInfo("Starting Camera dump to JSONL");
                    LantedorOperationResult<string> dump = await LantedorService.DumpAllCamerasToJsonAsync();
                    if (dump.Success)
                    {
                        StatusMessage = "Cameras dumped. " + dump.Message + "\nFile: " + dump.Data;
                        StatusColor = Brushes.Green;
                        LoggingService.LogSuccess("Camera dump complete: " + dump.Data);
                    }
                    else
                    {
                        StatusMessage = "Camera dump failed: " + dump.Message;
                        StatusColor = Brushes.Red;
                        LoggingService.LogError("Camera dump failed: " + dump.Message);
                    }
                }
                catch (Exception ex)
                {
                    StatusMessage = "Camera dump error: " + ex.Message;
                    StatusColor = Brushes.Red;
                    LoggingService.LogError($"Camera dump error: {ex}");
                }
            });
            // Runs the same ordered chain as the parameterless constructor: video units, then
            // analog monitors, then cameras, each awaited before the next starts.
            DumpAllChainedCommand = new RelayCommand(async () =>
            {
                try
                {
                    StatusMessage = "Chain dump: STEP 1/3 - VideoUnits...";
                    StatusColor = Brushes.Blue;
                    LoggingService.LogInfo("=== CHAIN DUMP starting: VideoUnits -> AnalogMonitors -> Cameras ===");

                    LantedorOperationResult<string> vu = await LantedorService.DumpAllVideoUnitsToJsonAsync();
                    LoggingService.LogInfo("Chain step 1 (VideoUnits): " + (vu.Success ? "OK" : "FAILED") + " - " + vu.Message);
                    StatusMessage = "Chain dump: STEP 1/3 done. " + vu.Message + "\nSTEP 2/3 - AnalogMonitors...";

                    LantedorOperationResult<string> mon = await LantedorService.DumpAnalogMonitorsAllAsync();
                    LoggingService.LogInfo("Chain step 2 (AnalogMonitors): " + (mon.Success ? "OK" : "FAILED") + " - " + mon.Message);
                    StatusMessage = "Chain dump: STEP 2/3 done. " + mon.Message + "\nSTEP 3/3 - Cameras...";

                    LantedorOperationResult<string> cam = await LantedorService.DumpAllCamerasToJsonAsync();
                    LoggingService.LogInfo("Chain step 3 (Cameras): " + (cam.Success ? "OK" : "FAILED") + " - " + cam.Message);

                    // For example, VU succeeds, MON fails and CAM succeeds: allOk is false, the
                    // text starts with "Chain dump PARTIAL" and the brush becomes Orange.
                    bool allOk = vu.Success && mon.Success && cam.Success;
                    StatusMessage = "Chain dump " + (allOk ? "COMPLETE" : "PARTIAL") +
                        ":\n  VU: " + vu.Message +
                        "\n  MON: " + mon.Message +
                        "\n  CAM: " + cam.Message +
                        "\nClick 'Dump All' again to resume any that paused.";
                    StatusColor = allOk ? Brushes.Green : Brushes.Orange;
                    LoggingService.LogSuccess("=== CHAIN DUMP finished ===");
                }
                catch (Exception ex)
                {
                    StatusMessage = "Chain dump error: " + ex.Message;
                    StatusColor = Brushes.Red;
                    LoggingService.LogError($"Chain dump error: {ex}");
                }
            });
            // Returns before touching the flags when the filter is blank, leaving the orange
            // prompt as the only effect.
            ExportFullFilteredCommand = new RelayCommand(async () =>
            {
                if (string.IsNullOrWhiteSpace(ArchiverIpFilter))
                {
                    StatusMessage = "Set the Archiver IP filter first (e.g. 203.0.113.10) - 'Full Export Filtered' only works with a filter.";
                    StatusColor = Brushes.Orange;
                    return;
                }
                UseBulkMode = true;
                BypassAndArchiveCache = true;
                await ExportDataAsync();
            });
            // Same fill flow as the parameterless constructor, reporting through StatusMessage,
            // StatusColor and the log.
            FillMissingCameraDataCommand = new RelayCommand(async () =>
            {
                try
                {
                    StatusMessage = "Filling missing camera metadata via per-camera CameraConfigurationQuery...";
                    StatusColor = Brushes.Blue;
                    LoggingService.LogInfo("Starting Fill Missing Camera Data");
                    LantedorOperationResult<string> result = await LantedorService.FillMissingCameraDataAsync();
                    if (result.Success)
                    {
                        StatusMessage = "Fill complete. " + result.Message + "\nFile: " + result.Data;
                        StatusColor = Brushes.Green;
                        LoggingService.LogSuccess("Fill complete: " + result.Message);
                    }
                    else
                    {
                        StatusMessage = "Fill failed: " + result.Message;
                        StatusColor = Brushes.Red;
                        LoggingService.LogError("Fill failed: " + result.Message);
                    }
                }
                catch (Exception ex)
                {
                    StatusMessage = "Fill error: " + ex.Message;
                    StatusColor = Brushes.Red;
                    LoggingService.LogError($"Fill error: {ex}");
                }
            });
        }

        /// <summary>
        /// Each count is updated only when its query succeeds; a failed query keeps the previous
        /// value, so the three numbers can come from different refreshes.
        /// </summary>
        private async Task UpdateCountsAsync()
        {
            // One try covers both queries, so an exception in the camera query also skips the
            // monitor query, keeps all old counts and skips the summary log line.
            try
            {
                LoggingService.LogInfo("Updating entity counts...");
                
                var camerasResult = await LantedorService.GetCamerasAsync();
                if (camerasResult.Success)
                {
                    // Count() walks the whole sequence; if Data were null it would throw and the
                    // catch would log the error.
                    CameraCount = camerasResult.Data.Count();
                }

                // Awaited only after the camera query finishes, so the two queries never overlap.
                var monitorsResult = await LantedorService.GetAnalogMonitorsAsync();
                if (monitorsResult.Success)
                {
                    // Every analog monitor returned counts as a decoder, with no filtering.
                    DecoderCount = monitorsResult.Data.Count();
                    // A monitor counts as an association only when its connected entity is neither
                    // null nor the empty Guid. For example, 10 monitors with 3 unset and 1 empty
                    // give DecoderCount 10 and AssociationCount 6.
                    AssociationCount = monitorsResult.Data.Count(m => m.ConnectedEntityGuid != null && m.ConnectedEntityGuid != Guid.Empty);
                }

                // Logs whatever values the properties hold now, which after a failed query include
                // the stale earlier numbers.
                LoggingService.LogSuccess($"Updated counts: {CameraCount} cameras, {DecoderCount} decoders, {AssociationCount} associations");
            }
            catch (Exception ex)
            {
                // Only the log records the failure; StatusMessage and StatusColor stay as they
                // were, so the screen shows no error.
                LoggingService.LogError($"Error updating counts: {ex.Message}");
            }
        }

        /// <summary>
        /// Builds the export request from the current property values. Cameras and decoders are
        /// always included, whatever IncludeCameraDetails and IncludeDecoderDetails hold.
        /// </summary>
        private async Task ExportDataAsync()
        {
            // Like the commands, this catches every exception and reports it as status text, so
            // callers can await it without their own handler.
            try
            {
                // The blue running state is set before the service is reached, so it shows even
                // when the call fails at once.
                StatusMessage = "Exporting data...";
                StatusColor = Brushes.Blue;
                LoggingService.LogInfo("Starting data export...");

                // Format is always "Forge" and OutputPath always null; where the file goes is left
                // to the service, which returns the path in Data.
                var parameters = new ExportParameters
                {
                    IncludeCameras = true,
                    IncludeDecoders = true,
                    Format = "Forge",
                    OutputPath = null,
                    ArchiverIpFilter = ArchiverIpFilter?.Trim() ?? string.Empty,
                    UseBulkMode = UseBulkMode,
                    BypassAndArchiveCache = BypassAndArchiveCache
                };

                if (!string.IsNullOrEmpty(parameters.ArchiverIpFilter))
                {
                    LoggingService.LogInfo("Export scoped to archiver IP: " + parameters.ArchiverIpFilter);
                }

                // Logged only when the calling command turned bulk mode on, which happens for the
                // bulk and the filtered full exports.
                if (parameters.UseBulkMode)
                {
                    LoggingService.LogInfo("Export using BULK SDK 5.11 pattern (DownloadAllRelatedData=true).");
                }

                // On success Data holds the path of the written file, which is shown to the user
                // as is.
                var result = await LantedorService.ExportToXmlAsync(parameters);

                // A false Success is an ordinary outcome reported with its Message; only thrown
                // errors reach the catch below.
                if (result.Success)
                {
                    StatusMessage = $"Export successful! File saved to: {result.Data}";
                    StatusColor = Brushes.Green;
                    LoggingService.LogSuccess($"Data exported successfully to: {result.Data}");
                }
                else
                {
                    // Message carries the service's own reason, shown after the "Export failed"
                    // prefix.
                    StatusMessage = $"Export failed: {result.Message}";
                    StatusColor = Brushes.Red;
                    LoggingService.LogError($"Export failed: {result.Message}");
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged here, unlike the dump commands, which log
                // the whole exception.
                StatusMessage = $"Error: {ex.Message}";
                // The same red brush as a false Success, so the two cases differ on screen only by
                // their text prefix.
                StatusColor = Brushes.Red;
                // Only the exception message is logged here, without its type or stack trace.
                LoggingService.LogError($"Export error: {ex.Message}");
            }


        }
    }
}
