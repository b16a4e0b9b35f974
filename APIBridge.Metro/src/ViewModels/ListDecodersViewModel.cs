using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using APIBridge.Metro.Commands;
using APIBridge.Metro.Services;
using APIBridge.Metro.Models;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// ViewModel for Analog Monitors list view
    /// </summary>
    public class ListDecodersViewModel : ViewModelBase
    {
        private LoggingService _loggingService;
        private LantedorService _lantedorService;
        private ObservableCollection<MonitorInfo> _monitors = new ObservableCollection<MonitorInfo>();
        private bool _isLoading;

        /// <summary>
        /// Falls back to the shared singleton only when no service was injected, so the
        /// parameterless constructor can be used from XAML while tests pass their own instance.
        /// </summary>
        private LoggingService LoggingService => _loggingService ?? (_loggingService = LoggingService.Instance);
        /// <summary>
        /// Resolved on first use rather than in the constructor, so the view model can be created
        /// before App.LantedorService has been assigned.
        /// </summary>
        private LantedorService LantedorService => _lantedorService ?? (_lantedorService = App.LantedorService);

        /// <summary>
        /// Gets or sets the collection of monitors
        /// </summary>
        public ObservableCollection<MonitorInfo> Monitors
        {
            get => _monitors;
            set => SetProperty(ref _monitors, value);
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
        /// Command to load monitors
        /// </summary>
        public RelayCommand LoadMonitorsCommand { get; }

        /// <summary>
        /// Command to select all monitors
        /// </summary>
        public RelayCommand SelectAllCommand { get; }

        /// <summary>
        /// Command to refresh the list
        /// </summary>
        public RelayCommand RefreshMonitorsCommand { get; }

        /// <summary>
        /// Initializes a new instance of ListDecodersViewModel
        /// </summary>
        public ListDecodersViewModel()
        {
            // RelayCommand takes a void delegate, so this async lambda becomes async void;
            // LoadMonitorsAsync catches its own exceptions so none escape unobserved.
            LoadMonitorsCommand = new RelayCommand(async () => await LoadMonitorsAsync());
            SelectAllCommand = new RelayCommand(SelectAll);
            RefreshMonitorsCommand = new RelayCommand(async () => await RefreshMonitors());
        }

        /// <summary>
        /// Initializes a new instance of ListDecodersViewModel with services
        /// </summary>
        public ListDecodersViewModel(LoggingService loggingService, LantedorService lantedorService)
        {
            _loggingService = loggingService;
            _lantedorService = lantedorService;
            
            LoadMonitorsCommand = new RelayCommand(async () => await LoadMonitorsAsync());
            SelectAllCommand = new RelayCommand(SelectAll);
            RefreshMonitorsCommand = new RelayCommand(async () => await RefreshMonitors());
        }

        /// <summary>
        /// Loads monitors from Lantedor SDK
        /// </summary>
        private async Task LoadMonitorsAsync()
        {
            try
            {
                IsLoading = true;
                LoggingService.LogInfo("Loading analog monitors from Lantedor...");

                // The list is cleared only after the call returns, so the previous monitors stay
                // visible while loading.
                var result = await LantedorService.GetAnalogMonitorsAsync();

                if (result.Success)
                {
                    // Clearing here and in both failure paths means a failed load never leaves a
                    // stale or half-filled list.
                    Monitors.Clear();
                    
                    // Data is not null-checked here, unlike the video unit loader; a null list on
                    // success throws and is caught below, which clears the list.
                    foreach (var monitor in result.Data)
                    {
                        var monitorInfo = new MonitorInfo
                        {
                            Guid = monitor.Guid,
                            Name = monitor.Name,
                            Description = monitor.Description,
                            IsOnline = monitor.IsOnline,
                            UdpPort = monitor.UdpPort,
                            VideoUnitName = monitor.VideoUnitName,
                            IpAddress = monitor.VideoUnitIpAddress,
                            MacAddress = monitor.VideoUnitMacAddress,
                            CommandPort = monitor.VideoUnitCommandPort,
                            ConnectedCameraName = monitor.ConnectedCameraName,
                            ConnectedEntityGuid = monitor.ConnectedEntityGuid,
                            VideoUnitGuid = monitor.VideoUnitGuid,
                            IsSelected = false
                        };
                        
                        Monitors.Add(monitorInfo);
                    }

                    LoggingService.LogSuccess($"Loaded {Monitors.Count} analog monitors successfully");
                }
                else
                {
                    LoggingService.LogError($"Failed to load monitors: {result.Message}");
                    Monitors.Clear();
                }
            }
            catch (Exception ex)
            {
                LoggingService.LogError($"Error loading monitors: {ex.Message}");
                Monitors.Clear();
            }
            finally
            {
                // Runs on success, failure and exception, so the loading indicator is always
                // reset.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Selects all monitors
        /// </summary>
        private void SelectAll()
        {
            foreach (var monitor in Monitors)
            {
                // Relies on MonitorInfo raising change notification for IsSelected so bound
                // checkboxes update; the collection itself does not change.
                monitor.IsSelected = true;
            }
            LoggingService.LogInfo($"Selected all {Monitors.Count} monitors");
        }

        /// <summary>
        /// Refreshes the monitor list
        /// </summary>
        private async Task RefreshMonitors()
        {
            LoggingService.LogInfo("Refreshing monitor list...");
            await LoadMonitorsAsync();
        }
    }
}
