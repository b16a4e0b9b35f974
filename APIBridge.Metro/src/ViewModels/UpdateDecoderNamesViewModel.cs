/*
 * Builds and applies a plan that renames analog monitors after cameras. Preview fetches cameras
 * and analog monitors from LantedorService, optionally keeps only WF-numbered monitors, pairs
 * cameras with monitors in list order, and fills AssociationPreviews with one row per pair while
 * setting the summary counts and HasPreview. Apply then walks those rows. For each row it reloads
 * the monitor by Guid, records the original name in its description, renames it and saves it,
 * counting successes and failures. Refresh discards the current plan and runs Preview again. All
 * three share IsLoading and StatusMessage, which a view can bind to through ViewModelBase's change
 * notifications.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using APIBridge.Metro.Services;
using APIBridge.Metro.Models;
using APIBridge.Metro.Commands;
using System.Windows;

namespace APIBridge.Metro.ViewModels
{
    /// <summary>
    /// Apply acts only on the rows already in AssociationPreviews, so Preview has to run before it.
    /// </summary>
    public class UpdateDecoderNamesViewModel : ViewModelBase
    {
        /// <summary>
        /// Holds the current plan; Preview, Apply and Refresh clear it in place rather than
        /// replacing it, so a bound view keeps the same collection instance.
        /// </summary>
        private ObservableCollection<AssociationPreview> _associationPreviews = new ObservableCollection<AssociationPreview>();
        
        /// <summary>
        /// Set by the second constructor; if left null, the matching property below fills it on
        /// first use.
        /// </summary>
        private LoggingService _loggingService;
        private LantedorService _lantedorService;
        
        /// <summary>
        /// Lazy accessors: the parameterless constructor leaves both fields null, so first use
        /// resolves LoggingService.Instance and App.LantedorService, and a null passed to the other
        /// constructor falls back the same way.
        /// </summary>
        private LoggingService LoggingService => _loggingService ?? (_loggingService = LoggingService.Instance);
        private LantedorService LantedorService => _lantedorService ?? (_lantedorService = App.LantedorService);
        
        private string _statusMessage = "Click 'Preview' to see association preview";
        /// <summary>
        /// Counts from the last Preview; TotalMonitors counts only the monitors left after
        /// filtering, not every monitor fetched.
        /// </summary>
        private int _totalCameras;
        private int _totalMonitors;
        private int _camerasPerMonitor;
        private int _unassignedCameras;
        private bool _isLoading;
        private bool _hasPreview;
        
        public ObservableCollection<AssociationPreview> AssociationPreviews
        {
            get => _associationPreviews;
            set => SetProperty(ref _associationPreviews, value);
        }
        
        public int TotalCameras
        {
            get => _totalCameras;
            set => SetProperty(ref _totalCameras, value);
        }
        
        public int TotalMonitors
        {
            get => _totalMonitors;
            set => SetProperty(ref _totalMonitors, value);
        }
        
        public int CamerasPerMonitor
        {
            get => _camerasPerMonitor;
            set => SetProperty(ref _camerasPerMonitor, value);
        }
        
        public int UnassignedCameras
        {
            get => _unassignedCameras;
            set => SetProperty(ref _unassignedCameras, value);
        }
        
        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }
        
        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }
        
        public bool HasPreview
        {
            get => _hasPreview;
            set => SetProperty(ref _hasPreview, value);
        }
        
        /// <summary>
        /// Defaults to true, so Preview keeps only WF-numbered monitors unless the view turns this
        /// off before running it.
        /// </summary>
        private bool _onlyWFPrefixed = true;
        public bool OnlyWFPrefixed
        {
            get => _onlyWFPrefixed;
            set => SetProperty(ref _onlyWFPrefixed, value);
        }
        
        public RelayCommand PreviewAssociationsCommand { get; }
        public RelayCommand ApplyAssociationsCommand { get; }
        public RelayCommand RefreshCommand { get; }

        /// <summary>
        /// Used when no services are supplied; it builds the commands exactly as the other
        /// constructor does.
        /// </summary>
        public UpdateDecoderNamesViewModel()
        {
            PreviewAssociationsCommand = new RelayCommand(async () => await PreviewAssociationsAsync());
            // Apply can run only while HasPreview is true, which is after a Preview that produced
            // at least one row.
            ApplyAssociationsCommand = new RelayCommand(async () => await ApplyAssociationsAsync(), () => HasPreview);
            RefreshCommand = new RelayCommand(async () => await RefreshAsync());
        }

        /// <summary>
        /// Takes the services directly instead of resolving them on first use.
        /// </summary>
        public UpdateDecoderNamesViewModel(LoggingService loggingService, LantedorService lantedorService)
        {
            _loggingService = loggingService;
            _lantedorService = lantedorService;
            
            PreviewAssociationsCommand = new RelayCommand(async () => await PreviewAssociationsAsync());
            ApplyAssociationsCommand = new RelayCommand(async () => await ApplyAssociationsAsync(), () => HasPreview);
            RefreshCommand = new RelayCommand(async () => await RefreshAsync());
        }

        /// <summary>
        /// Rebuilds AssociationPreviews from fresh data; a failed fetch or an empty monitor list
        /// returns with the collection empty, and finally always clears IsLoading.
        /// </summary>
        private async Task PreviewAssociationsAsync()
        {
            try
            {
                IsLoading = true;
                StatusMessage = "Generating association preview...";
                LoggingService.LogInfo("Starting association preview generation...");
                
                AssociationPreviews.Clear();
                
                // The two fetches run one after the other, and both must succeed before any
                // pairing is done.
                var camerasResult = await LantedorService.GetCamerasAsync();
                var monitorsResult = await LantedorService.GetAnalogMonitorsAsync();
                
                if (!camerasResult.Success || !monitorsResult.Success)
                {
                    StatusMessage = "Failed to retrieve cameras or monitors";
                    LoggingService.LogError("Failed to retrieve entities for association preview");
                    return;
                }
                
                // Materialised as lists so cameras can be taken by position and monitors counted
                // and searched with IndexOf.
                var allCameras = camerasResult.Data.ToList();
                var allMonitors = monitorsResult.Data.ToList();
                
                // Enhanced filtering for monitors
                var monitors = allMonitors;
                if (OnlyWFPrefixed)
                {
                    monitors = allMonitors.Where(m =>
                    {
                        // Strips an 'Analog Monitor - N' suffix and surrounding whitespace, then
                        // keeps names starting with WF and three digits: 'WF012 - Analog Monitor -
                        // 3' becomes 'WF012' and is kept, while 'Lobby - Analog monitor - 1' is
                        // dropped.
                        var normalizedName = System.Text.RegularExpressions.Regex.Replace(m.Name, @"- Analog [Mm]onitor - \d+", "").Trim();
                        return System.Text.RegularExpressions.Regex.IsMatch(normalizedName, @"^WF\d{3}");
                    }).ToList();
                }
                
                // TotalCameras counts every camera fetched, while TotalMonitors counts only the
                // monitors that survived the filter.
                TotalCameras = allCameras.Count;
                TotalMonitors = monitors.Count;
                
                if (TotalMonitors == 0)
                {
                    StatusMessage = OnlyWFPrefixed 
                        ? "No WF-prefixed monitors found to associate" 
                        : "No monitors found to associate";
                    LoggingService.LogWarning("No monitors available for association");
                    return;
                }
                
                // TotalMonitors is non-zero here because of the return above. A monitor carries one
                // name, so it takes at most one camera: for example, 10 cameras on 4 monitors gives
                // 1 each and leaves 6 unassigned, while 3 cameras on 4 monitors gives 0 each with a
                // remainder of 3.
                CamerasPerMonitor = Math.Min(1, TotalCameras / TotalMonitors);
                UnassignedCameras = TotalCameras - CamerasPerMonitor * TotalMonitors;
                
                // Generate preview associations
                int cameraIndex = 0;
                // cameraIndex is shared across all monitors, so cameras are handed out in list
                // order and none is given to two monitors.
                foreach (var monitor in monitors)
                {
                    int camerasForThisMonitor = CamerasPerMonitor;
                    // With fewer cameras than monitors, the first UnassignedCameras monitors in list
                    // order take one camera each. In the 3-on-4 example, monitors 0 to 2 get one
                    // camera and monitor 3 none, so every camera is used exactly once.
                    if (CamerasPerMonitor == 0 && monitors.IndexOf(monitor) < UnassignedCameras)
                    {
                        camerasForThisMonitor++;
                    }
                    
                    // Each monitor produces at most one row, so Apply renames it once.
                    for (int i = 0; i < camerasForThisMonitor && cameraIndex < allCameras.Count; i++)
                    {
                        // The loop condition stops once cameras run out; with 10 cameras on 4
                        // monitors, cameras 0 to 3 are used and the remaining six get no row.
                        var camera = allCameras[cameraIndex++];
                        
                        // Extract base monitor name - handle complex patterns
                        var baseName = System.Text.RegularExpressions.Regex.Replace(monitor.Name, @"^(WF\d{3}).*", "$1");
                        // When the WF pattern does not match, Replace returns the name unchanged,
                        // so the text before the first hyphen is used instead: 'Lobby - Analog
                        // Monitor - 1' becomes 'Lobby'.
                        if (string.IsNullOrEmpty(baseName) || baseName == monitor.Name)
                        {
                            baseName = monitor.Name.Split('-')[0].Trim();
                        }
                        
                        // For camera 'Door' on monitor 'WF012 - Analog Monitor - 3' with UdpPort
                        // 5000, the new name is 'Door - WF012-5000'.
                        var newName = $"{camera.Name} - {baseName}-{monitor.UdpPort}";
                        
                        // IsNew is true when the monitor is not already connected to this camera,
                        // including monitors with no connected entity at all.
                        AssociationPreviews.Add(new AssociationPreview
                        {
                            MonitorGuid = monitor.Guid,
                            MonitorName = baseName,
                            CameraGuid = camera.Guid,
                            CameraName = camera.Name,
                            CurrentName = monitor.Name,
                            NewName = newName,
                            AssociatedCameraName = camera.Name,
                            VideoUnitName = monitor.VideoUnitName,
                            IsNew = monitor.ConnectedEntityGuid == null || monitor.ConnectedEntityGuid != camera.Guid
                        });
                    }
                }
                
                // HasPreview follows the row count, and it also decides whether the Apply command
                // can run.
                HasPreview = AssociationPreviews.Count > 0;
                // When filtering is off, monitors is allMonitors itself, so both branches report
                // the number of monitors that were considered.
                var totalMonitorsFound = OnlyWFPrefixed ? TotalMonitors : allMonitors.Count;
                StatusMessage = $"Preview ready: {AssociationPreviews.Count} associations for {totalMonitorsFound} monitors";
                LoggingService.LogSuccess($"Generated preview with {AssociationPreviews.Count} associations");
            }
            catch (Exception ex)
            {
                // Rows added before the exception stay in the collection, and only the exception's
                // message is shown.
                StatusMessage = $"Error generating preview: {ex.Message}";
                LoggingService.LogError($"Failed to generate association preview: {ex.Message}");
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Renames the listed monitors one at a time; a failure on one row is counted and logged,
        /// and the loop moves on to the next.
        /// </summary>
        private async Task ApplyAssociationsAsync()
        {
            try
            {
                IsLoading = true;
                StatusMessage = "Applying monitor associations...";
                LoggingService.LogInfo($"Starting to apply {AssociationPreviews.Count} monitor associations...");
                
                int successCount = 0;
                int failCount = 0;
                // totalCount is fixed before the loop and reused in every progress message.
                int totalCount = AssociationPreviews.Count;
                int currentIndex = 0;
                
                foreach (var preview in AssociationPreviews)
                {
                    currentIndex++;
                    
                    try
                    {
                        LoggingService.LogInfo($"[{currentIndex} of {totalCount}] Updating monitor '{preview.MonitorName}' to '{preview.NewName}'...");
                        
                        // Get the monitor entity
                        var monitor = await LantedorService.GetEntityAsync<Lantedor.Sdk.Entities.AnalogMonitor>(preview.MonitorGuid);
                        
                        // A missing entity for the Guid counts as a failure rather than stopping
                        // the run.
                        if (monitor != null)
                        {
                            // Update monitor name and description
                            if (string.IsNullOrEmpty(monitor.Description) || !monitor.Description.Contains("Original:"))
                            {
                                // Runs only when the description lacks 'Original:', so repeated
                                // applies keep the first recorded name instead of the previous new
                                // name, stamped with local time.
                                monitor.Description = $"Original: {monitor.Name} | Updated: {DateTime.Now:yyyy-MM-dd HH:mm:ss}";
                            }
                            
                            // The name comes from the preview row rather than being recomputed, so
                            // it reflects the camera, base name and port seen at Preview time.
                            monitor.Name = preview.NewName;
                            
                            // Save changes
                            var updateResult = await LantedorService.UpdateEntityAsync(monitor);
                            
                            if (updateResult.Success)
                            {
                                successCount++;
                                LoggingService.LogSuccess($"[{currentIndex} of {totalCount}] Successfully updated '{preview.MonitorName}' with camera '{preview.AssociatedCameraName}'");
                            }
                            else
                            {
                                failCount++;
                                LoggingService.LogError($"[{currentIndex} of {totalCount}] Failed to update '{preview.MonitorName}': {updateResult.Message}");
                            }
                        }
                        else
                        {
                            failCount++;
                            LoggingService.LogError($"[{currentIndex} of {totalCount}] Monitor '{preview.MonitorName}' not found");
                        }
                        
                        // Update progress status
                        StatusMessage = $"Processing... {currentIndex} of {totalCount} ({successCount} successful, {failCount} failed)";
                    }
                    catch (Exception ex)
                    {
                        // Exceptions from the fetch or the save land here, so this row's progress
                        // message is skipped but the run continues.
                        failCount++;
                        LoggingService.LogError($"[{currentIndex} of {totalCount}] Error updating '{preview.MonitorName}': {ex.Message}");
                    }
                    
                    // Small delay to prevent overwhelming the server
                    await Task.Delay(50);
                }
                
                // Only a run with no failures clears the plan; after any failure the rows stay, so
                // running Apply again renames every listed monitor again.
                if (failCount == 0)
                {
                    StatusMessage = $"Successfully applied all {successCount} associations!";
                    LoggingService.LogSuccess($"Completed: Successfully applied all {successCount} monitor associations");
                    
                    // Clear preview after successful application
                    AssociationPreviews.Clear();
                    HasPreview = false;
                }
                else
                {
                    StatusMessage = $"Completed: {successCount} successful, {failCount} failed";
                    LoggingService.LogWarning($"Completed with mixed results: {successCount} successful, {failCount} failed out of {totalCount} total");
                }
            }
            catch (Exception ex)
            {
                StatusMessage = $"Error applying associations: {ex.Message}";
                LoggingService.LogError($"Critical error during association process: {ex.Message}");
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Drops HasPreview and the rows first, then rebuilds the plan; PreviewAssociationsAsync
        /// clears the collection again itself.
        /// </summary>
        private async Task RefreshAsync()
        {
            HasPreview = false;
            AssociationPreviews.Clear();
            await PreviewAssociationsAsync();
        }
    }
}
