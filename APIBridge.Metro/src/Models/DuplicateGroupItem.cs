using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace APIBridge.Metro.Models
{
    /// <summary>
    /// One camera and the complete list of monitors that are
    /// associated with it.
    /// </summary>
    public class DuplicateGroupItem : INotifyPropertyChanged
    {
        public Guid   CameraGuid        { get; set; }
        public string CameraName        { get; set; } = "";
        public string CameraDescription { get; set; } = "";

        /// <summary>
        /// The getter-only collection keeps bindings attached to one instance; callers must edit
        /// its contents rather than replace it.
        /// </summary>
        public ObservableCollection<DuplicateMonitorEntry> Monitors { get; } =
            new ObservableCollection<DuplicateMonitorEntry>();

        // Convenience for the dropdown & TextBlock summaries in the dialog.
        public int    Count   => Monitors.Count;
        /// <summary>
        /// Count and Summary raise no notification when Monitors changes, so the dialog must
        /// refresh them itself. The plural is fixed, e.g. "1 monitors".
        /// </summary>
        public string Summary => $"{CameraName}  —  {Count} monitors wired to this camera";

        /// <summary>
        /// No member raises this event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
