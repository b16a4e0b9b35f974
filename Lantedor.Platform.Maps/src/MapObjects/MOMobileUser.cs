#pragma warning disable 1591

namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Xml.Serialization;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Represents a mobile user (a user whose position is reported) on a map; the user is the map object's Link.
    /// </summary>
    [MapObject(EntityTypeId.MobileUserString, EntityType.User, typeof(MobileUserSerializedData))]
    public class MOMobileUser : MOEntity
    {
        /// <summary>
        /// The mobile user layer, the one named by the MapLayer attribute of the <see cref="MobileUser"/> item.
        /// </summary>
        public override Guid LayerId
        {
            get { return new Guid("{0CFD4CFF-06BA-4636-AD80-C90AA2E422C1}"); }
        }

        public override Guid Type
        {
            get { return EntityTypeId.MobileUser; }
        }

        /// <summary>
        /// When the user's position was last reported; it is not saved with the map.
        /// </summary>
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// The application the user reports the position from; like <see cref="LastUpdate"/>, it is not saved with the map.
        /// </summary>
        public Guid ApplicationId { get; set; }

        public override IMapObjectView CreateView()
        {
            return new MobileUser(this);
        }

        /// <summary>
        /// Mobile User Serialized Data
        /// </summary>
        [XmlRoot("MobileUser")]
        public sealed class MobileUserSerializedData : EntitySerializedData
        {
            public MobileUserSerializedData()
            {
            }

            public MobileUserSerializedData(MOMobileUser mobileUser)
                : base(mobileUser)
            {
            }
        }
    }
}
