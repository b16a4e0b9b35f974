/*
 * Builds a filtered list of entities from the Lantedor service for a view. Both choosing a type
 * through SelectedEntityType and running RefreshEntitiesCommand end in LoadEntitiesAsync. That
 * method takes a one-slot semaphore, clears Entities, and calls up to three loaders in a fixed
 * order: video units, cameras, then analog monitors. Each loader appends EntityInfo rows built
 * from one service result. Services are resolved on first use, so either constructor leaves them
 * usable.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Services;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// ViewModel for Entities list view
    /// </summary>
    public class ListEntitiesViewModel : ViewModelBase
    {
        private LoggingService _loggingService;
        private LantedorService _lantedorService;
        private ObservableCollection<EntityInfo> _entities = new ObservableCollection<EntityInfo>();
        /// <summary>
        /// These strings must match the literals compared in LoadEntitiesAsync exactly. "All
        /// Entities" passes all three checks, while any value not listed here passes none and
        /// yields an empty list.
        /// </summary>
        private ObservableCollection<string> _entityTypes = new ObservableCollection<string>
        {
            "All Entities",
            "Video Units",
            "Cameras",
            "Analog Monitors"
        };
        /// <summary>
        /// Assigning the field directly does not go through the setter, so nothing loads at
        /// construction; the first load comes from a type change or a refresh.
        /// </summary>
        private string _selectedEntityType = "All Entities";
        private bool _isLoading;
        /// <summary>
        /// A count of one serializes loads. Without it, two overlapping loads could each clear
        /// Entities and then interleave their appends, leaving duplicate rows.
        /// </summary>
        private readonly SemaphoreSlim _loadLock = new SemaphoreSlim(1, 1);

        /// <summary>
        /// If the service constructor was given null, this falls back to the shared instance on
        /// first use.
        /// </summary>
        private LoggingService LoggingService => _loggingService ?? (_loggingService = LoggingService.Instance);
        private LantedorService LantedorService => _lantedorService ?? (_lantedorService = App.LantedorService);

        /// <summary>
        /// Gets or sets the collection of entities
        /// </summary>
        public ObservableCollection<EntityInfo> Entities
        {
            get => _entities;
            set => SetProperty(ref _entities, value);
        }

        /// <summary>
        /// Gets or sets the available entity types
        /// </summary>
        public ObservableCollection<string> EntityTypes
        {
            get => _entityTypes;
            set => SetProperty(ref _entityTypes, value);
        }

        /// <summary>
        /// Gets or sets the selected entity type
        /// </summary>
        public string SelectedEntityType
        {
            get => _selectedEntityType;
            set
            {
                SetProperty(ref _selectedEntityType, value);
                // The reload call does not depend on the outcome of SetProperty, so assigning the
                // current type again still triggers a load.
                OnSelectedEntityTypeChanged(value);
            }
        }

        /// <summary>
        /// Gets or sets whether data is loading
        /// </summary>
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        /// <summary>
        /// Command to refresh the entity list
        /// </summary>
        public RelayCommand RefreshEntitiesCommand { get; }

        /// <summary>
        /// Initializes a new instance of ListEntitiesViewModel
        /// </summary>
        public ListEntitiesViewModel()
        {
            RefreshEntitiesCommand = new RelayCommand(async () => await RefreshEntities());
        }

        /// <summary>
        /// Initializes a new instance of ListEntitiesViewModel with services
        /// </summary>
        public ListEntitiesViewModel(LoggingService loggingService, LantedorService lantedorService)
        {
            _loggingService = loggingService;
            _lantedorService = lantedorService;
            
            // Both constructors build the same command; this one only differs in seeding the
            // service fields.
            RefreshEntitiesCommand = new RelayCommand(async () => await RefreshEntities());
        }

        /// <summary>
        /// Handles entity type selection changes
        /// </summary>
        private void OnSelectedEntityTypeChanged(string value)
        {
            // Fire-and-forget from a property setter; LoadEntitiesAsync handles its own
            // exceptions. Rapid type changes queue loads that run one after another against
            // Entities.
            _ = LoadEntitiesAsync();
        }

        /// <summary>
        /// Loads entities from Lantedor SDK
        /// </summary>
        private async Task LoadEntitiesAsync()
        {
            // Waiting happens asynchronously, and each queued load reads SelectedEntityType only
            // after it gets the lock, so a load queued behind another uses the latest selection.
            await _loadLock.WaitAsync();
            try
            {
                IsLoading = true;
                LoggingService.LogInfo($"Loading {SelectedEntityType} from Lantedor...");

                // Clearing inside the lock keeps one load's rows from mixing with another's.
                Entities.Clear();

                // Load based on selected type
                if (SelectedEntityType == "All Entities" || SelectedEntityType == "Video Units")
                {
                    // For example, "Cameras" skips this branch and the monitor branch and runs
                    // only LoadCamerasAsync, while "All Entities" runs all three, so rows come
                    // grouped as video units, then cameras, then monitors.
                    await LoadVideoUnitsAsync();
                }

                if (SelectedEntityType == "All Entities" || SelectedEntityType == "Cameras")
                {
                    await LoadCamerasAsync();
                }

                if (SelectedEntityType == "All Entities" || SelectedEntityType == "Analog Monitors")
                {
                    await LoadAnalogMonitorsAsync();
                }

                // The count covers rows from every loader that ran; a loader whose result was not
                // successful adds zero without logging anything itself.
                LoggingService.LogSuccess($"Loaded {Entities.Count} entities successfully");
            }
            catch (Exception ex)
            {
                LoggingService.LogError($"Error loading entities: {ex.Message}");
                // If any loader throws, for instance cameras after video units were added, the
                // partial list is discarded and the view shows nothing.
                Entities.Clear();
            }
            finally
            {
                IsLoading = false;
                // Release sits in finally so that a failed load still lets queued loads proceed.
                _loadLock.Release();
            }
        }

        /// <summary>
        /// Loads video units from Lantedor SDK
        /// </summary>
        private async Task LoadVideoUnitsAsync()
        {
            var result = await LantedorService.GetVideoUnitsAsync();
            
            // When the result fails or carries no data, no rows are added and the load continues
            // with the next type.
            if (result.Success && result.Data != null)
            {
                foreach (var videoUnit in result.Data)
                {
                    // A null Description is shown as "Video Unit". Details reads, for example,
                    // "Type: X | Cameras: 4".
                    Entities.Add(new EntityInfo
                    {
                        Guid = videoUnit.Guid,
                        EntityType = "VideoUnit",
                        Name = videoUnit.Name,
                        Description = videoUnit.Description ?? "Video Unit",
                        IsOnline = videoUnit.IsOnline,
                        Details = $"Type: {videoUnit.Type} | Cameras: {videoUnit.CameraCount}"
                    });
                }
            }
        }

        /// <summary>
        /// Loads cameras from Lantedor SDK
        /// </summary>
        private async Task LoadCamerasAsync()
        {
            var result = await LantedorService.GetCamerasAsync();
            
            if (result.Success)
            {
                foreach (var camera in result.Data)
                {
                    // Description is copied as-is, without the fallback that video units use.
                    Entities.Add(new EntityInfo
                    {
                        Guid = camera.Guid,
                        EntityType = "Camera",
                        Name = camera.Name,
                        Description = camera.Description,
                        IsOnline = camera.IsOnline,
                        Details = $"Resolution: {camera.Resolution} | Model: {camera.Model}"
                    });
                }
            }
        }

        /// <summary>
        /// Loads analog monitors from Lantedor SDK
        /// </summary>
        private async Task LoadAnalogMonitorsAsync()
        {
            var result = await LantedorService.GetAnalogMonitorsAsync();
            
            if (result.Success)
            {
                foreach (var monitor in result.Data)
                {
                    // Details combines the UDP port and the owning video unit's name, for example
                    // "UDP Port: 5000 | Unit: Rack A".
                    Entities.Add(new EntityInfo
                    {
                        Guid = monitor.Guid,
                        EntityType = "AnalogMonitor",
                        Name = monitor.Name,
                        Description = monitor.Description,
                        IsOnline = monitor.IsOnline,
                        Details = $"UDP Port: {monitor.UdpPort} | Unit: {monitor.VideoUnitName}"
                    });
                }
            }
        }

        /// <summary>
        /// Refreshes the entity list
        /// </summary>
        private async Task RefreshEntities()
        {
            LoggingService.LogInfo("Refreshing entity list...");
            // A refresh waits on the same lock as a type change, so it runs after any load already
            // in progress.
            await LoadEntitiesAsync();
        }
    }
}
