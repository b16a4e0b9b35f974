/*
 * Abstract base for a plate read: plate number and state, read Guid, timestamp, raw and snapped
 * coordinates, plate and context image bytes, an analytics string and an optional watermark
 * result. The KnownType attributes list LprUnitReadData and PatrollerReadData, so a serializer
 * expecting ReadData accepts either subclass and keeps its concrete type.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.LicensePlateManagement.Contracts.DataContracts
{
    /// <summary>
    /// Common information reported by the LPR Unit
    /// </summary>
    [Serializable]
    [DataContract(Name = "ReadData", Namespace = "http://schemas.datacontract.org/2004/07/AutoVu.Common.Objects.LpmService")]
    [KnownType(typeof(LprUnitReadData))]
    [KnownType(typeof(PatrollerReadData))]
    public abstract class ReadData
    {
        [DataMember]
        public string AnalyticsInfos { get; set; }

        [DataMember]
        public byte[] ContextImage { get; set; }

        /// <summary>
        /// Nullable, so it carries three states: true, false, or null when unset.
        /// </summary>
        [DataMember]
        public bool? HasValidWatermark { get; set; }

        [DataMember]
        public byte[] LprImage { get; set; }

        [DataMember]
        public string PlateNumber { get; set; }

        [DataMember]
        public Guid ReadId { get; set; }

        [DataMember]
        public double SnappedX { get; set; }

        [DataMember]
        public double SnappedY { get; set; }

        [DataMember]
        public string State { get; set; }

        [DataMember]
        public DateTime TimestampUtc { get; set; }

        [DataMember]
        public double X { get; set; }

        [DataMember]
        public double Y { get; set; }
    }

    /// <summary>
    /// Serialized under the contract name Attribute, with Name written as the element name and
    /// Value under its own property name. The class declares only a two-argument constructor.
    /// </summary>
    [DataContract(Name = "Attribute")]
    public class ReadAnalyticData
    {
        [DataMember(Name ="name")]
        public string Name { get; set; }

        [DataMember()]
        public string Value { get; set; }

        public ReadAnalyticData(string name, string value)
        {
            Name = name;
            Value = value;
        }
    }
}
