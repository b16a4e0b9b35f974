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
    /// Represents a sequence of camera.
    /// </summary>
    [FeatureAvailability("5fda8299-48d2-413b-98da-f93c07964ddb")]
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E7", EntityType.Sequence, typeof(SequenceSerializedData))]
    public class MOSequence : MOEntity
    {
        /// <summary>
        /// Gets the hardware guid corresponding to the layer of the map object.
        /// </summary>
        /// <value>
        /// The hits the layer id.
        /// </value>
        public override Guid LayerId
        {
            // Sequences have their own layer, separate from the camera layer.
            get { return new Guid("{355FE85B-6377-4B39-BB2E-50D18CA01F82}"); }
        }

        /// <summary>
        /// Gets the hardware guid corresponding to the type of this map object.
        /// </summary>
        /// <value>
        /// The hardware type corresponding to the type of the map entity.
        /// </value>
        public override Guid Type
        {
            // Sequences share the camera feature Guid but have their own entity type id.
            get { return EntityTypeId.Sequence; }
        }

        /// <summary>
        /// Each call returns a new Sequence view bound to this object.
        /// </summary>
        public override IMapObjectView CreateView()
        {
            return new Sequence(this);
        }

        /// <summary>
        /// Sequence Serialized Data
        /// </summary>
        [XmlRoot("Sequence")]
        public sealed class SequenceSerializedData : EntitySerializedData
        {
            /// <summary>
            /// XmlSerializer needs this parameterless constructor to read the Sequence element.
            /// </summary>
            public SequenceSerializedData()
            {
            }

            /// <summary>
            /// Sequences store only the base entity data.
            /// </summary>
            public SequenceSerializedData(MOSequence sequence)
                : base(sequence)
            {
            }
        }
    }
}
