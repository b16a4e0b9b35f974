/*
 * Extends ReadData with what a patroller attaches to a plate read: camera orientation, street name
 * and civic number, a position sample, flags for manual entry, edits and protection, and Guid
 * links to lot, permit, rule, user and an original read. ReadData lists this type as a known type,
 * so it can be sent where a ReadData is declared.
 */
using System;
using System.Runtime.Serialization;
using Lantedor.LicensePlateManagement.Contracts.Enumerations;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    [Serializable]
    [DataContract(Name = "PatrollerReadData", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    public class PatrollerReadData : ReadData
    {
        [DataMember]
        public CameraOrientationType CameraOrientation { get; set; }

        [DataMember]
        public int CivicNumber { get; set; }

        [DataMember]
        public bool IsManualEntry { get; set; }

        [DataMember]
        public bool IsEditedRead { get; set; }

        [DataMember]
        public bool IsEditedFromPatroller { get; set; }

        [DataMember]
        public bool IsProtected { get; set; }

        [DataMember]
        public Guid LotId { get; set; }

        [DataMember]
        public Guid OriginalReadId { get; set; }

        [DataMember]
        public byte[] OverviewOrTireImage { get; set; }

        [DataMember]
        public Guid PermitId { get; set; }

        /// <summary>
        /// A full PositionData sample, separate from the X and Y coordinates inherited from
        /// ReadData.
        /// </summary>
        [DataMember]
        public PositionData PositionData { get; set; }

        [DataMember]
        public Guid RuleId { get; set; }

        [DataMember]
        public string StreetName { get; set; }

        [DataMember]
        public Guid UserId { get; set; }
    }
}
