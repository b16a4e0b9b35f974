using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace APIBridge.Metro.Models
{
    /// <summary>
    /// A single row shown in the Verify dialog's DataGrid. Holds both halves
    /// of a potential monitor/camera mapping, the similarity score that
    /// produced the proposal, and observable status that the dialog updates
    /// as the operator works through the list.
    /// </summary>
    public class DecoderMismatchItem : INotifyPropertyChanged
    {
        // ---- Monitor side ----
        public Guid MonitorGuid { get; set; }

        /// <summary>
        /// MonitorName notifies so renames show immediately; MonitorCleanName and MonitorPrefix do
        /// not, so they are not recomputed when this changes.
        /// </summary>
        private string _monitorName = string.Empty;
        public string MonitorName
        {
            get { return _monitorName; }
            set { _monitorName = value; OnPropertyChanged(); }
        }

        /// <summary>Monitor name with its prefix removed</summary>
        public string MonitorCleanName { get; set; } = string.Empty;

        /// <summary>The prefix found on the monitor name (or "")</summary>
        public string MonitorPrefix { get; set; } = string.Empty;

        /// <summary>Name of the video unit (decoder) this monitor is parented under</summary>
        public string VideoUnitName { get; set; } = string.Empty;

        /// <summary>
        /// IP of the video unit (decoder) this monitor is parented under.
        /// Empty when no containing video unit was found.
        /// </summary>
        public string VideoUnitIp { get; set; } = string.Empty;

        /// <summary>VF display label derived from the video unit IP</summary>
        public string VfLabel { get; set; } = string.Empty;

        /// <summary>
        /// Zero ports mean "not resolved" by default; consumers should not treat them as real
        /// ports.
        /// </summary>
        public int UdpPort { get; set; } = 0;
        public int CommandPort { get; set; } = 0;
        public bool MonitorOnline { get; set; } = false;

        /// <summary>
        /// True when the monitor is not connected to a usable camera address.
        /// </summary>
        public bool IsUnconnected { get; set; } = false;

        // ---- Camera side ----
        public Guid CameraGuid { get; set; }
        public string CameraName { get; set; } = string.Empty;
        public string CameraModel { get; set; } = string.Empty;
        public string CameraResolution { get; set; } = string.Empty;
        public string CameraIpAddress { get; set; } = string.Empty;
        public bool CameraOnline { get; set; } = false;

        // ---- Matching ----
        /// <summary>0 = no match, 100 = perfect match</summary>
        public int SimilarityPercent { get; set; } = 0;

        /// <summary>
        /// Notifies so edits typed by the operator and programmatic resets both reach the grid.
        /// </summary>
        private string _proposedName = string.Empty;
        /// <summary>Editable - operator may type over this before applying</summary>
        public string ProposedName
        {
            get { return _proposedName; }
            set { _proposedName = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Starts at "Pending" so every new row is visibly unprocessed until the dialog advances
        /// it.
        /// </summary>
        private string _status = "Pending";
        /// <summary>Workflow state, starting at "Pending"</summary>
        public string Status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
