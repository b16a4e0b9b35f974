/*
 * Loads cameras and analog monitors from LantedorService into observable collections for a review
 * screen, then pairs each monitor with the camera it is connected to. Both commands end in
 * LoadDataAsync. It clears all three collections, fetches cameras before monitors, and only then
 * builds associations, because the pairing looks cameras up in the already-filled Cameras list.
 * IsLoading and StatusMessage track progress, the three count properties mirror the collection
 * sizes, and each step is logged.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;

namespace APIBridge.Metro.ViewModels
{
    public class ReviewDataViewModel : ViewModelBase
    {
        private LantedorService _lantedorService;
        private LoggingService _logger;

        /// <summary>
        /// Services are resolved on first use, not in the constructor, so creating the view model
        /// does not touch App.LantedorService; the first instance found is then kept.
        /// </summary>
        private LantedorService LantedorService => _lantedorService ?? (_lantedorService = App.LantedorService);
        private LoggingService Logger => _logger ?? (_logger = LoggingService.Instance);

        private bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        /// <summary>
        /// Initial text shown before any load; LoadDataAsync replaces it with progress, result or
        /// error text.
        /// </summary>
        private string _statusMessage = "Click 'Load Data' to review all entities";
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        /// <summary>
        /// Count properties are assigned from the collection sizes after each fill, so bindings on
        /// plain numbers get their own change notifications.
        /// </summary>
        private int _cameraCount;
        public int CameraCount
        {
            get => _cameraCount;
            set => SetProperty(ref _cameraCount, value);
        }

        private int _monitorCount;
        public int MonitorCount
        {
            get => _monitorCount;
            set => SetProperty(ref _monitorCount, value);
        }

        private int _associationCount;
        public int AssociationCount
        {
            get => _associationCount;
            set => SetProperty(ref _associationCount, value);
        }

        /// <summary>
        /// These get-only collections are created once and then cleared and refilled in place, so
        /// bound views keep the same instances across reloads.
        /// </summary>
        public ObservableCollection<Camera> Cameras { get; } = new ObservableCollection<Camera>();
        public ObservableCollection<AnalogMonitor> Monitors { get; } = new ObservableCollection<AnalogMonitor>();
        public ObservableCollection<AssociationPreview> Associations { get; } = new ObservableCollection<AssociationPreview>();

        public RelayCommand LoadDataCommand { get; }
        public RelayCommand RefreshCommand { get; }

        /// <summary>
        /// Both commands wrap async methods in lambdas; LoadDataAsync catches its own exceptions,
        /// so the awaited task does not fault inside the command.
        /// </summary>
        public ReviewDataViewModel()
        {
            LoadDataCommand = new RelayCommand(async () => await LoadDataAsync());
            RefreshCommand = new RelayCommand(async () => await RefreshAsync());
        }

        /// <summary>
        /// Any exception from either fetch skips the remaining steps and lands in the catch block,
        /// and the finally block resets IsLoading whether the load completes or throws.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                IsLoading = true;
                StatusMessage = "Loading data from Security Center...";
                Logger.Log(LogLevel.Info, "Loading review data...");

                Cameras.Clear();
                Monitors.Clear();
                Associations.Clear();

                // Load cameras
                Logger.Log(LogLevel.Info, "Fetching cameras...");
                var camerasResult = await LantedorService.GetCamerasAsync();
                // A failed result or null Data only logs a warning and loading continues with
                // monitors; with Cameras left empty, BuildAssociations then finds no matches.
                if (camerasResult.Success && camerasResult.Data != null)
                {
                    foreach (var camera in camerasResult.Data)
                    {
                        Cameras.Add(camera);
                    }
                    CameraCount = Cameras.Count;
                    Logger.Log(LogLevel.Success, $"Loaded {CameraCount} cameras");
                }
                else
                {
                    Logger.Log(LogLevel.Warning, $"Failed to load cameras: {camerasResult.Message}");
                }

                // Load monitors
                Logger.Log(LogLevel.Info, "Fetching analog monitors...");
                var monitorsResult = await LantedorService.GetAnalogMonitorsAsync();
                // Associations are built only in this branch, so BuildAssociations is not called
                // when the monitor fetch fails.
                if (monitorsResult.Success && monitorsResult.Data != null)
                {
                    foreach (var monitor in monitorsResult.Data)
                    {
                        Monitors.Add(monitor);
                    }
                    MonitorCount = Monitors.Count;
                    Logger.Log(LogLevel.Success, $"Loaded {MonitorCount} monitors");

                    // Build associations preview from monitor connections
                    BuildAssociations();
                }
                else
                {
                    Logger.Log(LogLevel.Warning, $"Failed to load monitors: {monitorsResult.Message}");
                }

                // Reached even when a fetch failed, since failures only log warnings; only a
                // thrown exception goes to the catch block instead.
                StatusMessage = $"Loaded {CameraCount} cameras, {MonitorCount} monitors, {AssociationCount} associations";
                Logger.Log(LogLevel.Success, "Review data loaded successfully");
            }
            catch (Exception ex)
            {
                StatusMessage = $"Error loading data: {ex.Message}";
                Logger.Log(LogLevel.Error, $"Error loading review data: {ex.Message}");
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Monitors with no ConnectedEntityGuid or with Guid.Empty are skipped, as are GUIDs that
        /// match no loaded camera, and FirstOrDefault gives each monitor at most one entry. For
        /// example, three monitors, one unconnected, one pointing at a loaded camera and one at an
        /// unknown GUID, give AssociationCount 1.
        /// </summary>
        private void BuildAssociations()
        {
            Associations.Clear();
            
            foreach (var monitor in Monitors)
            {
                if (monitor.ConnectedEntityGuid.HasValue && monitor.ConnectedEntityGuid.Value != Guid.Empty)
                {
                    // Try to find matching camera
                    var camera = Cameras.FirstOrDefault(c => c.Guid == monitor.ConnectedEntityGuid.Value);
                    if (camera != null)
                    {
                        Associations.Add(new AssociationPreview
                        {
                            MonitorGuid = monitor.Guid,
                            MonitorName = monitor.Name,
                            CameraGuid = camera.Guid,
                            CameraName = camera.Name,
                            VideoUnitName = monitor.VideoUnitName
                        });
                    }
                }
            }
            
            AssociationCount = Associations.Count;
            Logger.Log(LogLevel.Info, $"Built {AssociationCount} monitor-camera associations");
        }

        /// <summary>
        /// Logs its own entry and then runs the same full reload as LoadDataCommand; nothing is
        /// kept from the previous load.
        /// </summary>
        private async Task RefreshAsync()
        {
            Logger.Log(LogLevel.Info, "Refreshing review data...");
            await LoadDataAsync();
        }
    }
}
