#pragma warning disable 1591

namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Xml.Serialization;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Synergis.Common.Config.Enumerations;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Represents an access control unit on a map.
    /// </summary>
    [FeatureAvailability("3b68e4de-4e4e-406f-9212-41f340717a6a")]
    [MapObject("8F9D6059-AA93-435C-8438-2D1355AF336D", EntityType.Unit, typeof(AccessControlUnitSerializedData))]
    public class MOAccessControlUnit : MOUnit
    {
        /// <summary>
        /// Gets the hardware guid corresponding to the layer of the map object.
        /// </summary>
        public override Guid LayerId
        {
            // Access control units get a dedicated layer Guid.
            get { return new Guid("{C8039958-3DDF-4B53-9F3E-FA527C432B98}"); }
        }

        /// <summary>
        /// Gets the hardware guid corresponding to the type of this map object.
        /// </summary>
        public override Guid Type
        {
            // This object registers as EntityType.Unit, and its type id narrows it to access
            // control units.
            get { return EntityTypeId.AccessControlUnit; }
        }

        /// <summary>
        /// Each call returns a new AccessControlUnit view bound to this object.
        /// </summary>
        public override IMapObjectView CreateView()
        {
            return new AccessControlUnit(this);
        }

        /// <summary>
        /// Access Control Unit Serialized Data
        /// </summary>
        [XmlRoot("AccessControlUnit")]
        public sealed class AccessControlUnitSerializedData : EntitySerializedData
        {
            /// <summary>
            /// XmlSerializer needs this parameterless constructor to read the AccessControlUnit
            /// element.
            /// </summary>
            public AccessControlUnitSerializedData()
            {
            }

            /// <summary>
            /// Only the base entity data is stored for a unit.
            /// </summary>
            public AccessControlUnitSerializedData(MOAccessControlUnit unit)
                : base(unit)
            {
            }
        }
    }
}
