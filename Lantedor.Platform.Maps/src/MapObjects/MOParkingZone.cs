namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Xml.Serialization;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.MapObjects;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Synergis.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Represents a parking zone
    /// </summary>
    [FeatureAvailability("64436af5-fefd-42f4-a618-9d6c8c564d99")]
    [MapObject("F6BA1729-595B-4B13-A5A2-492430BADB6B", EntityType.ParkingZone, typeof(ParkingZoneSerializedData))]
    public class MOParkingZone : MOEntity
    {
        /// <summary>
        /// Gets the hardware guid corresponding to the type of this map object.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public override Guid Type
        {
            // No LayerId override appears here, so this class uses the layer chosen by its base.
            get { return EntityTypeId.ParkingZone; }
        }

        /// <summary>
        /// Each call returns a new ParkingZone view bound to this object.
        /// </summary>
        public override IMapObjectView CreateView()
        {
            return new ParkingZone(this);
        }

        /// <summary>
        /// Parking Zone Serialized Data
        /// </summary>
        [XmlRoot("ParkingZone")]
        public sealed class ParkingZoneSerializedData : EntitySerializedData
        {
            /// <summary>
            /// XmlSerializer needs this parameterless constructor to read the ParkingZone element.
            /// </summary>
            public ParkingZoneSerializedData()
            {
            }

            /// <summary>
            /// Parking zones store only the base entity data.
            /// </summary>
            public ParkingZoneSerializedData(MOParkingZone parkingZone)
                : base(parkingZone)
            {
            }
        }
    }
}
