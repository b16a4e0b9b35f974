namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Xml.Serialization;
    using Lantedor.Drawing;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
    using Lantedor.Synergis.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Represents a map object zone.
    /// </summary>
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE111", EntityType.Zone, typeof(ZoneSerializedData))]
    [FeatureAvailability("1E2C278E-CFD0-4984-AA42-B4F3691D01C5")]
    public class MOZone : MOEntity
    {
        /// <summary>
        /// Gets the hardware guid corresponding to the type of this map object.
        /// </summary>
        /// <value>
        /// The hardware type corresponding to the map object type.
        /// </value>
        public override Guid Type
        {
            get { return EntityTypeId.Zone; }
        }

        /// <inheritdoc />
        public override IMapObjectView CreateView()
        {
            // Zone views are created without checking feature availability here.
            return new Zone(this);
        }

        protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            // The base fill runs first, then Background is restored from the zone data.
            base.FillWithSerializedData(proxy, mapId, data);

            var zoneData = data as ZoneSerializedData;
            if (zoneData != null)
            {
                // Background is stored in XML as ARGB and turned back into a colour here.
                Background = zoneData.Background.FromArgb();
            }
        }

        /// <summary>
        /// Zone Serialized Data
        /// </summary>
        [XmlRoot("Zone")]
        public sealed class ZoneSerializedData : EntitySerializedData
        {
            /// <summary>
            /// XmlSerializer needs this parameterless constructor to read the Zone element.
            /// </summary>
            public ZoneSerializedData()
            {
            }

            public ZoneSerializedData(MOZone zone)
                : base(zone)
            {
                // The colour is saved as ARGB, which must match the FromArgb call in
                // FillWithSerializedData.
                Background = zone.Background.ToArgb();
            }
        }
    }
}
