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
    /// Represents a reader (a device of subtype 1) on a map; its state colours are kept by the base map object.
    /// </summary>
    [MapObject(EntityTypeId.ReaderString, EntityType.Device, 1, typeof(ReaderSerializedData))]
    public class MOReader : MOEntity
    {
        /// <summary>
        /// The reader layer, the one named by the MapLayer attribute of the <see cref="Reader"/> item.
        /// </summary>
        public override Guid LayerId
        {
            get { return new Guid("{4DA65FED-9207-4093-90ED-15FA75E9B305}"); }
        }

        public override Guid Type
        {
            get { return EntityTypeId.Reader; }
        }

        public override IMapObjectView CreateView()
        {
            return new Reader(this);
        }

        /// <summary>
        /// Reader Serialized Data
        /// </summary>
        [XmlRoot("Reader")]
        public sealed class ReaderSerializedData : EntitySerializedData
        {
            public ReaderSerializedData()
            {
            }

            public ReaderSerializedData(MOReader reader)
                : base(reader)
            {
            }
        }
    }
}
