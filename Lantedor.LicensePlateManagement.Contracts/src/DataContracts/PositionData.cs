/*
 * Data contract for one position sample: X and Y coordinates, heading, speed, a timestamp and a
 * Guid for the sample. PatrollerReadData carries one of these beside its own coordinates.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    [Serializable]
    [DataContract(Name = "PositionData", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    public class PositionData
    {
        [DataMember]
        public double Heading { get; set; }

        [DataMember]
        public Guid PositionId { get; set; }

        [DataMember]
        public double Speed { get; set; }

        [DataMember]
        public DateTime TimestampUtc { get; set; }

        [DataMember]
        public double X { get; set; }

        [DataMember]
        public double Y { get; set; }
    }
}
