using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace APIBridge.Metro.Models
{
    /// <summary>
    /// One row from an import CSV, plus all the resolved GUIDs from the
    /// validation and execution phases.
    /// Status is observable so the DataGrid updates live while the batch runs.
    /// </summary>
    public class BulkAssociationRow : INotifyPropertyChanged
    {
        // Raw CSV values
        public int RowNumber { get; set; }
        public string CsvName { get; set; }        = string.Empty;
        public string CsvGuidRaw { get; set; }     = string.Empty;

        // Resolved camera
        public Guid CameraGuid { get; set; }
        /// <summary>
        /// Guid.Empty doubles as "unresolved", so a CSV carrying the all-zero GUID counts as
        /// invalid.
        /// </summary>
        public bool IsValidGuid => CameraGuid != Guid.Empty;

        // Resolved monitor
        public Guid   MonitorGuid      { get; set; }
        public string MonitorOldName   { get; set; } = string.Empty;
        public string MonitorNewName   { get; set; } = string.Empty;

        // Resolved video unit
        public string VideoUnitIp      { get; set; } = string.Empty;
        public string VideoUnitName    { get; set; } = string.Empty;
        public int    UdpPort          { get; set; }
        public int    CommandPort      { get; set; }

        // VF label derived from IP
        public string VfLabel          { get; set; } = string.Empty;

        // Populated by the validation step
        public string ValidationError  { get; set; } = string.Empty;

        // Status is observable - the DataGrid binds to it via INotifyPropertyChanged
        private string _status = "Loaded";
        /// <summary>
        /// Only Status notifies; the other columns must be set before the row is bound or the grid
        /// will not refresh them.
        /// </summary>
        public string Status
        {
            get => _status;
            set { _status = value; OnPropertyChanged(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
