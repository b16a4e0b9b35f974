/*
 * Loads analog monitors through the shared LantedorService, keeps those whose name does not
 * contain their connected camera's name as preselected rows, and sends the selected rows back as a
 * monitor-to-camera map. SyncAsync acts only on Items, so LoadAsync has to run first. Both methods
 * set IsBusy for their run, which disables both commands; SyncCommand also needs at least one
 * selected row.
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
    /// <summary>
    /// The Sync Decoder Names step: lists the decoders (analog monitors) showing a camera whose name does
    /// not hold that camera's name, and renames the selected ones after their camera
    /// ("camera - WFnnn-port", through LantedorService.UpdateMonitorCameraAssociationsAsync).
    /// </summary>
    public class DecoderNameSyncViewModel : ViewModelBase
    {
        private string _statusMessage = string.Empty;
        private bool _isBusy;

        public DecoderNameSyncViewModel()
        {
            LoadCommand = new RelayCommand(async () => await LoadAsync(), () => !IsBusy);
            SyncCommand = new RelayCommand(async () => await SyncAsync(), () => !IsBusy && Items.Any(i => i.IsSelected));
        }

        /// <summary>
        /// Read from App on each use rather than stored, so calls always go to whatever service App
        /// holds at that moment.
        /// </summary>
        private static LantedorService LantedorService => App.LantedorService;

        public ObservableCollection<AssociationApplyItem> Items { get; } = new ObservableCollection<AssociationApplyItem>();

        public string StatusMessage
        {
            get => _statusMessage;
            set => SetProperty(ref _statusMessage, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (SetProperty(ref _isBusy, value))
                {
                    LoadCommand.NotifyCanExecuteChanged();
                    SyncCommand.NotifyCanExecuteChanged();
                }
            }
        }

        public RelayCommand LoadCommand { get; }
        public RelayCommand SyncCommand { get; }

        public async Task LoadAsync()
        {
            IsBusy = true;
            try
            {
                // Rows are cleared before the call, so a failed load leaves the list empty with
                // the service's message as status.
                Items.Clear();
                var result = await LantedorService.GetAnalogMonitorsAsync();
                if (!result.Success)
                {
                    StatusMessage = result.Message;
                    return;
                }
                // A monitor qualifies only if it shows a camera (Guid neither null nor empty),
                // that camera has a name, and the monitor's name, null counting as empty, does not
                // contain it ignoring case. Example: "Lobby 3" showing camera "LOBBY 3 East" is
                // listed, while "lobby 3 east (rear)" showing "Lobby 3 East" is not.
                foreach (var m in result.Data.Where(m => m.ConnectedEntityGuid.HasValue && m.ConnectedEntityGuid.Value != Guid.Empty
                                                        && !string.IsNullOrEmpty(m.ConnectedCameraName)
                                                        && (m.Name ?? "").IndexOf(m.ConnectedCameraName, StringComparison.OrdinalIgnoreCase) < 0))
                {
                    // Every listed row starts selected, so Sync applies to all of them unless some
                    // are cleared first.
                    Items.Add(new AssociationApplyItem
                    {
                        MonitorGuid = m.Guid,
                        MonitorName = m.Name,
                        CameraGuid = m.ConnectedEntityGuid.Value,
                        CameraName = m.ConnectedCameraName,
                        IsSelected = true,
                        Status = "Name differs"
                    });
                }
                StatusMessage = $"{Items.Count} decoder(s) named differently from their camera.";
            }
            finally
            {
                IsBusy = false;
            }
        }

        public async Task SyncAsync()
        {
            IsBusy = true;
            try
            {
                // Builds the map of selected monitor Guid to camera Guid that the service uses for
                // the update; an empty selection sends an empty map.
                var selected = Items.Where(i => i.IsSelected).ToDictionary(i => i.MonitorGuid, i => i.CameraGuid);
                var result = await LantedorService.UpdateMonitorCameraAssociationsAsync(selected);
                StatusMessage = result.Message;
                // One result covers the whole batch, so every selected row is marked Renamed or
                // every one Failed together; unselected rows keep their earlier status.
                foreach (var item in Items.Where(i => i.IsSelected))
                    item.Status = result.Success ? "Renamed" : "Failed";
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
