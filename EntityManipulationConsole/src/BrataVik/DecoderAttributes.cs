/*
 * Plain data holder for one analog monitor together with copies of its unit's properties, with no
 * behaviour and no checks. Strings start empty, never null; Guids start as Guid.Empty, numbers at
 * 0 and flags at false.
 */
using System;

namespace BrataVik
{
    /// <summary>One analog monitor's (decoder's) attributes with its unit's, kept for the XML writers of DataLister.</summary>
    public class DecoderAttributes
    {
        public Guid Guid { get; set; }
        /// <summary>
        /// Guid of the unit entity; the Unit-prefixed fields below are copies of that unit's
        /// values, so they go stale if the unit changes after they are filled.
        /// </summary>
        public Guid Unit { get; set; }
        public Guid ConnectedEntity { get; set; }
        public Guid ConnectedSequenceCurrentEntity { get; set; }
        public Guid ConnectedAlarmId { get; set; }
        public bool IsDisposed { get; set; }
        public bool IsInMaintenance { get; set; }
        public bool IsOnline { get; set; }
        /// <summary>
        /// A separate flag from ConnectedEntity; the class does not derive one from the other, so
        /// whoever fills it must set both.
        /// </summary>
        public bool HasConnectedEntity { get; set; }
        public bool UnitIsRunning { get; set; }
        /// <summary>
        /// UdpPort and ConnectedAlarmInstance default to 0, which cannot be told apart from a real
        /// 0.
        /// </summary>
        public int UdpPort { get; set; }
        public int ConnectedAlarmInstance { get; set; }
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        public string CustomFields { get; set; } = "";
        public string RunningState { get; set; } = "";
        public string IPAddress { get; set; } = "";
        public string MacAddress { get; set; } = "";
        public string CommandPort { get; set; } = "";
        /// <summary>
        /// The unit's coordinates are stored as text, not numbers, and pass through unchanged.
        /// </summary>
        public string UnitLong { get; set; } = "";
        public string UnitLat { get; set; } = "";
        public string StreamConnectionType { get; set; } = "";
        public string SupportedConnectionTypes { get; set; } = "";
        public string VideoSignalRate { get; set; } = "";
        public string MonitorGroup { get; set; } = "";
        public string CreatedOn { get; set; } = "";
        public string ModifiedOn { get; set; } = "";
        public string StarveMode { get; set; } = "";
        public string ConnectedAlarmState { get; set; } = "";
        public string LastStatusChange { get; set; } = "";
        public string UnitManufacturer { get; set; } = "";
        public string UnitModel { get; set; } = "";
        public string UnitFirmwareVersion { get; set; } = "";
        public string UnitHardwareVersion { get; set; } = "";
        public string UnitSerialNumber { get; set; } = "";
        public string UnitRunningState { get; set; } = "";
    }
}
