using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Represents the info about a connected LPR Unit.
    /// </summary>
    [Serializable]
    [DataContract(Name = "LprUnitInfo", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    public class LprUnitInfo
    {
        /// <summary>
        /// Flags attributes of the LPR Unit.
        /// </summary>
        [DataMember]
        public LprUnitCapabilities Capabilities { get; set; }

        /// <summary>
        /// Is the LPR Unit's SDK service still connected?
        /// </summary>
        [DataMember]
        public bool Connected { get; set; }

        /// <summary>
        ///  Contextual cameras connected to the LPR Unit.
        /// </summary>
        [DataMember]
        public List<string> ContextCameraNames { get; set; }

        /// <summary>
        /// LPRUnit firmware version.
        /// </summary>
        [DataMember]
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// LPR Unit friendly name.
        /// </summary>
        [DataMember]
        public string FriendlyName { get; set; }

        /// <summary>
        /// LPR Unit IP address.
        /// </summary>
        [DataMember]
        public string IPAddress { get; set; }

        /// <summary>
        /// LPR Cameras attached to the unit.
        /// </summary>
        [DataMember]
        public List<string> LprCameraNames { get; set; }

        /// <summary>
        /// Machine Name
        /// </summary>
        [DataMember]
        public string MachineName { get; set; }

        /// <summary>
        /// LPR Unit contextual camera outputs.
        /// </summary>
        [DataMember]
        public List<string> OutputNames { get; set; }

        /// <summary>
        /// The LPR Unit's instance identifier. This a unique identifer that allows to differentiate two LPR Units that have the same serial number.
        /// </summary>
        [DataMember]
        public Guid PlateReaderInstanceId { get; set; }

        /// <summary>
        /// LPR Unit Time Zone.
        /// </summary>
        [DataMember]
        public TimeZoneInfo PlateReaderTimeZone { get; set; }

        /// <summary>
        /// Serial Number.
        /// </summary>
        [DataMember]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Software Version.
        /// </summary>
        [DataMember]
        public string SoftwareVersion { get; set; }

        /// <summary>
        /// Indicates if the LPR Unit supports the LPM Protocol.
        /// </summary>
        [DataMember]
        public bool SupportsLPMProtocol { get; set; }

        /// <summary>
        /// Port used by the WCF service. Can be overridden if specified in the WCF endpoint.
        /// </summary>
        [DataMember]
        public int WcfServicePort { get; set; }

        /// <summary>
        /// The firmware versions of the different components of the LPRUnit, and their compatibility.
        /// </summary>
        [DataMember]
        public List<FirmwareComponentCompatibility> ComponentVersionsCompatiblity { get; set; }
    }
}
