using System;
using System.Runtime.Serialization;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Represent the data of a hit.
    /// </summary>
    [Serializable]
    [DataContract(Name = "HitData", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    public class HitData
    {
        /// <summary>
        /// The hit attributes as xml.
        /// </summary>
        [DataMember]
        public string AttributesXml { get; set; }

        /// <summary>
        /// The plate number displayed by the patroller.
        /// </summary>
        [DataMember]
        public string DisplayPlateNumber { get; set; }

        /// <summary>
        /// Has valid watermark
        /// </summary>
        [DataMember]
        public bool? HasValidWatermark { get; set; }

        /// <summary>
        /// The unique hit identifier.
        /// </summary>
        [DataMember]
        public Guid HitId { get; set; }

        /// <summary>
        /// The hit type (defined in Lantedor.LicensePlateManagement.Contracts.Enumerations).
        /// </summary>
        [DataMember]
        public HitType HitType { get; set; }

        /// <summary>
        /// The hit user action (defined in Lantedor.LicensePlateManagement.Contracts.Enumerations).
        /// </summary>
        [DataMember]
        public HitUserAction HitUserAction { get; set; }

        /// <summary>
        /// The Patroller's first plate read.
        /// </summary>
        [DataMember]
        public PatrollerReadData Read1 { get; set; }

        /// <summary>
        /// The Patroller's second plate read.
        /// </summary>
        [DataMember]
        public PatrollerReadData Read2 { get; set; }

        /// <summary>
        /// The rejection reason, can be null
        /// </summary>
        [DataMember]
        public string RejectReason { get; set; }

        /// <summary>
        /// The id of the rule that triggered the hit.
        /// </summary>
        [DataMember]
        public Guid RuleId { get; set; }

        /// <summary>
        /// The timestamp (in UTC).
        /// </summary>
        [DataMember]
        public DateTime TimestampUtc { get; set; }
    }
}
