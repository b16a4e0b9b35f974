using System;

namespace APIBridge.Metro.Models
{
    /// <summary>
    /// One entry in the decoder picker: a single unit, an IP group or the all-units row. IsAllUnits
    /// wins over IpGroupKey when both are set.
    /// </summary>
    public class DecoderUnitChoice
    {
        /// <summary>
        /// Nullable because the aggregate rows stand for no single unit.
        /// </summary>
        public Guid? VideoUnitGuid    { get; set; }
        public string IpAddress       { get; set; } = string.Empty;
        public string VideoUnitName   { get; set; } = string.Empty;
        public int MonitorCount       { get; set; }
        public int WithCameraCount    { get; set; }
        public bool IsAllUnits        { get; set; }

        /// <summary>
        /// When non-empty, this row represents a GROUP of decoders sharing the same
        /// IP address. Holds the shared IP string. Display checks IsAllUnits first,
        /// then the IP group.
        /// </summary>
        public string IpGroupKey      { get; set; } = string.Empty;
        public bool IsIpGroup         => !string.IsNullOrEmpty(IpGroupKey);

        public string Display
        {
            get
            {
                if (IsAllUnits)
                    return $"** ALL UNITS **  ({MonitorCount} monitor{(MonitorCount == 1 ? "" : "s")}, {WithCameraCount} w/camera)";

                // IP-group row: surface the shared IP and omit Unit-name because
                // there are multiple units, possibly with different names.
                if (IsIpGroup)
                    return $"** ALL on {IpGroupKey} **  ({MonitorCount} monitor{(MonitorCount == 1 ? "" : "s")}, {WithCameraCount} w/camera)";

                // Whitespace-only values get placeholders so the row never renders an empty
                // column, e.g. "(no IP)  -  Dec1  (2 monitors, 1 w/camera)".
                var ip   = string.IsNullOrWhiteSpace(IpAddress)     ? "(no IP)"   : IpAddress;
                var name = string.IsNullOrWhiteSpace(VideoUnitName) ? "(no name)" : VideoUnitName;
                return $"{ip}  -  {name}  ({MonitorCount} monitor{(MonitorCount == 1 ? "" : "s")}, {WithCameraCount} w/camera)";
            }
        }
    }
}
