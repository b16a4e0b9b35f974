namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Xml.Serialization;
    using Lantedor.Platform.Common;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Synergis.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Represents an alarm
    /// </summary>
    [FeatureAvailability("FA3AC66D-8B8D-426E-8C3E-3B7E46576E48")]
    [MapObject("29FC0073-8F91-4D0A-A30F-EB3CBDAC69F6", EntityType.Alarm, typeof(AlarmSerializedData))]
    public class MOAlarm : MOEntity
    {
        /// <summary>
        /// Gets the hits the layer id.
        /// </summary>
        public override Guid LayerId
        {
            // A fresh Guid is built on every read, but the value is always the same, so callers
            // can compare layer ids by value.
            get { return new Guid("{A30D01AD-8606-496B-B9E9-2FF61AC4BB00}"); }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public override Guid Type
        {
            // EntityTypeId.Alarm is the type Guid that maps this object to alarm entities.
            get { return EntityTypeId.Alarm; }
        }

        /// <summary>
        /// Creates the view.
        /// </summary>
        /// <returns></returns>
        public override IMapObjectView CreateView()
        {
            // Each call returns a new Alarm view bound to this map object.
            return new Alarm(this);
        }

        /// <summary>
        /// Alarm Serialized Data
        /// </summary>
        [XmlRoot("Alarm")]
        public sealed class AlarmSerializedData : EntitySerializedData
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Platform.Maps.MapObjects.MOAlarm.AlarmSerializedData"/> class.
            /// </summary>
            public AlarmSerializedData()
            {
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="Platform.Maps.MapObjects.MOAlarm.AlarmSerializedData"/> class.
            /// </summary>
            /// <param name="alarm"></param>
            public AlarmSerializedData(MOAlarm alarm)
                : base(alarm)
            {
            }
        }
    }
}
