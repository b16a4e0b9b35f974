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
    /// Represents a map area.
    /// </summary>
    [MapObject("5361E622-411B-4101-8A07-9AF19279EADD", EntityType.Area, typeof(AreaSerializedData))]
    public class MOArea : MOShapedEntity
    {
        /// <summary>
        /// Gets the hardware guid corresponding to the type of this map object.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public override Guid Type
        {
            get { return EntityTypeId.Area; }
        }

        /// <summary>
        /// Area views are always created, with no feature or entity lookup first.
        /// </summary>
        public override IMapObjectView CreateView()
        {
            return new Area(this);
        }

        /// <summary>
        /// Area Serialized Data
        /// </summary>
        [XmlRoot("Area")]
        public sealed class AreaSerializedData : ShapedEntitySerializedData
        {
            /// <summary>
            /// The parameterless constructor is needed by XmlSerializer to rebuild an
            /// AreaSerializedData from XML.
            /// </summary>
            public AreaSerializedData()
            {
            }
            
            /// <summary>
            /// All area state comes from the polygon base, so nothing is copied here.
            /// </summary>
            public AreaSerializedData(MOArea area)
                : base(area)
            {
            }
        }
    }
}
