/*
 * Models one decoder unit as a grid row. The read-only columns pass through from the wrapped unit.
 * The selection flag and the last-fetch fields raise PropertyChanged on every set, even when the
 * value is unchanged, so a bound view refreshes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace APIBridge.Metro.Models
{
    /// <summary>
    /// Runtime row for the Archive Lookup dialog's decoder grid. Wraps a
    /// DecoderUnitChoice and adds the per-tool columns the user wants to see:
    /// last fetch status, byte count, timestamp, and a Selected checkbox.
    /// </summary>
    public class ArchiveUnitRow : INotifyPropertyChanged
    {
        /// <summary>
        /// Setting Unit raises no change notification, so the three pass-through columns below will
        /// not refresh in a bound view if Unit is replaced after binding.
        /// </summary>
        public DecoderUnitChoice Unit { get; set; }

        /// <summary>
        /// A null Unit gives empty strings and a zero count instead of throwing.
        /// </summary>
        public string IpAddress => Unit?.IpAddress ?? string.Empty;
        public string UnitName  => Unit?.VideoUnitName ?? string.Empty;
        public int MonitorCount => Unit?.MonitorCount ?? 0;

        /// <summary>
        /// Rows start selected.
        /// </summary>
        private bool _isSelected = true;
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged(); }
        }

        private string _lastStatus = string.Empty;
        public string LastStatus
        {
            get { return _lastStatus; }
            set { _lastStatus = value; OnPropertyChanged(); }
        }

        private int _lastBytes = 0;
        public int LastBytes
        {
            get { return _lastBytes; }
            set { _lastBytes = value; OnPropertyChanged(); }
        }

        private string _lastRunAt = string.Empty;
        public string LastRunAt
        {
            get { return _lastRunAt; }
            set { _lastRunAt = value; OnPropertyChanged(); }
        }

        private string _lastDumpFile = string.Empty;
        public string LastDumpFile
        {
            get { return _lastDumpFile; }
            set { _lastDumpFile = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name, so each setter notifies for
        /// itself without passing a string.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
