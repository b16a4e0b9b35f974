/*
 * Loads camera records from LantedorService into a bindable list of CameraInfo and exposes
 * commands to load, refresh and select all. LoadCamerasAsync sets IsLoading around the fetch. On
 * success it copies each returned camera into a new, unselected CameraInfo; on a failed result or
 * an exception it empties the list. RefreshCameras logs and then runs the same load path, and
 * SelectAll only marks the items already loaded.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Models;
using APIBridge.Metro.Services;

namespace APIBridge.Metro.ViewModels
{
    public class ListCamerasViewModel : ViewModelBase
    {
        /// <summary>
        /// These stay null until first use when the parameterless constructor is used; the
        /// two-argument constructor fills them directly.
        /// </summary>
        private LoggingService? _loggingService;
        private LantedorService? _lantedorService;
        /// <summary>
        /// Resolved lazily so the parameterless constructor works before the services are
        /// available; a null App.LantedorService read here is cached.
        /// </summary>
        private LoggingService LoggingService => _loggingService ?? (_loggingService = LoggingService.Instance);
        private LantedorService LantedorService => _lantedorService ?? (_lantedorService = App.LantedorService);

        /// <summary>
        /// The Cameras setter raises change notification through SetProperty, but the load path
        /// keeps this same instance and only calls Clear and Add on it.
        /// </summary>
        private ObservableCollection<CameraInfo> _cameras = new ObservableCollection<CameraInfo>();
        private bool _isLoading = false;

        public ObservableCollection<CameraInfo> Cameras
        {
            get => _cameras;
            set => SetProperty(ref _cameras, value);
        }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public RelayCommand LoadCamerasCommand { get; }
        public RelayCommand SelectAllCommand { get; }
        public RelayCommand RefreshCamerasCommand { get; }

        /// <summary>
        /// Services are left unset here and are resolved on first use through the lazy properties.
        /// </summary>
        public ListCamerasViewModel()
        {
            // Both async commands end in LoadCamerasAsync, which catches its own exceptions, so a
            // failed load is logged rather than thrown out of the command.
            LoadCamerasCommand = new RelayCommand(async () => await LoadCamerasAsync());
            SelectAllCommand = new RelayCommand(SelectAll);
            RefreshCamerasCommand = new RelayCommand(async () => await RefreshCameras());
        }

        public ListCamerasViewModel(LoggingService loggingService, LantedorService lantedorService)
        {
            _loggingService = loggingService;
            _lantedorService = lantedorService;
            
            LoadCamerasCommand = new RelayCommand(async () => await LoadCamerasAsync());
            SelectAllCommand = new RelayCommand(SelectAll);
            RefreshCamerasCommand = new RelayCommand(async () => await RefreshCameras());
        }

        private async Task LoadCamerasAsync()
        {
            try
            {
                // This is set before the await so the view can show the pending fetch, and the
                // finally block resets it after success, failure or an exception.
                IsLoading = true;
                LoggingService.LogInfo("Loading cameras from Lantedor...");

                var result = await LantedorService.GetCamerasAsync();
                
                if (result.Success)
                {
                    // The list is rebuilt, not merged: a result with three cameras leaves exactly
                    // three, all unselected, so earlier selections are lost.
                    Cameras.Clear();
                    foreach (var camera in result.Data)
                    {
                        var cameraInfo = new CameraInfo
                        {
                            Guid = camera.Guid,
                            Name = camera.Name,
                            Description = camera.Description,
                            IsOnline = camera.IsOnline,
                            Model = camera.Model,
                            Resolution = camera.Resolution,
                            IsSelected = false
                        };
                        Cameras.Add(cameraInfo);
                    }
                    LoggingService.LogSuccess($"Loaded {Cameras.Count} cameras successfully");
                }
                else
                {
                    LoggingService.LogError($"Failed to load cameras: {result.Message}");
                    // Emptying the list here and in the catch keeps cameras from an earlier load
                    // from staying on screen after a failed one.
                    Cameras.Clear();
                }
            }
            catch (Exception ex)
            {
                LoggingService.LogError($"Error loading cameras: {ex.Message}");
                Cameras.Clear();
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// This only sets IsSelected to true; on an empty list it just logs a count of 0.
        /// </summary>
        private void SelectAll()
        {
            foreach (var camera in Cameras)
            {
                camera.IsSelected = true;
            }
            LoggingService.LogInfo($"Selected all {Cameras.Count} cameras");
        }

        private async Task RefreshCameras()
        {
            LoggingService.LogInfo("Refreshing camera list...");
            await LoadCamerasAsync();
        }
    }
}
