using System;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace APIBridge.Metro.Models
{
    /// <summary>
    /// One monitor inside a DuplicateGroupItem.
    ///
    /// IsKeep is the dialog's togglable concept: green KEEP badge when
    /// true, red DELETE badge when false.
    /// </summary>
    public class DuplicateMonitorEntry : INotifyPropertyChanged
    {
        public Guid   MonitorGuid     { get; set; }
        public int    UdpPort         { get; set; }

        public string MonitorName     { get; set; } = "";
        public string UnitIp          { get; set; } = "";
        public string UnitName        { get; set; } = "";
        /// <summary>
        /// int.MaxValue is the default so entries without an assigned priority sort after all
        /// ranked ones.
        /// </summary>
        public int    Priority        { get; set; } = int.MaxValue;
        public string PriorityLabel   { get; set; } = "";

        /// <summary>UI helper: GREEN if true ("KEEP"), RED if false ("DELETE").</summary>
        private bool _isKeep;
        /// <summary>
        /// The equality check avoids redundant notifications; when the value does change, the two
        /// derived badge properties are raised too, since they have no setters of their own.
        /// </summary>
        public bool IsKeep
        {
            get => _isKeep;
            set
            {
                if (_isKeep != value)
                {
                    _isKeep = value;
                    OnPropertyChanged(nameof(IsKeep));
                    OnPropertyChanged(nameof(KeepBadgeText));
                    OnPropertyChanged(nameof(KeepBadgeBrush));
                }
            }
        }

        /// <summary>Text shown on the badge; just "KEEP" or "DELETE".</summary>
        public string KeepBadgeText => IsKeep ? "KEEP" : "DELETE";

        /// <summary>
        /// Solid red / solid green. Distinct enough at a glance that the
        /// operator does not have to hunt around to see the per-monitor state.
        /// </summary>
        public System.Windows.Media.Brush KeepBadgeBrush =>
            IsKeep
                ? System.Windows.Media.Brushes.SeaGreen
                : System.Windows.Media.Brushes.IndianRed;

        /// <summary>
        /// The setter always notifies, even when the same bitmap is assigned again.
        /// </summary>
        private BitmapSource _snapshot;
        public BitmapSource Snapshot
        {
            get => _snapshot;
            set { _snapshot = value; OnPropertyChanged(nameof(Snapshot)); }
        }

        /// <summary>
        /// Per-row status, "duplicate" until the dialog updates it.
        /// </summary>
        private string _status = "duplicate";
        public string Status
        {
            get => _status;
            set
            {
                // Unchanged values raise nothing, so reassigning the same status is cheap.
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged(nameof(Status));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A null name is replaced by the empty string, which WPF reads as "all properties
        /// changed".
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string name = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name ?? string.Empty));
    }
}
