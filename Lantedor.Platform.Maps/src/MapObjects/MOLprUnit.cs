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
    /// Represents a LPR unit map object.
    /// </summary>
    [FeatureAvailability("64436af5-fefd-42f4-a618-9d6c8c564d99")]
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE114", EntityType.LPRUnit, typeof(LprUnitSerializedData))]
    public class MOLprUnit : MOFieldOfViewEntity
    {
        /// <summary>
        /// Gets the hardware guid corresponding to the layer of the map object.
        /// </summary>
        /// <value>
        /// The layer id.
        /// </value>
        public override Guid LayerId
        {
            // This layer Guid is the same one MOLprDevice uses, so both LPR kinds share a layer.
            get { return new Guid("52BEB288-0162-42DE-B535-A0868C0189DA"); }
        }

        /// <summary>
        /// Gets the hardware guid corresponding to the type of this map object.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public override Guid Type
        {
            // LPR units carry field of view settings through the MOFieldOfViewEntity base.
            get { return EntityTypeId.LPRUnit; }
        }

        /// <summary>
        /// Each call returns a new LprUnit view bound to this object.
        /// </summary>
        public override IMapObjectView CreateView()
        {
            return new LprUnit(this);
        }

        /// <summary>
        /// LPR Unit Serialized Data
        /// </summary>
        [XmlRoot("LprUnit")]
        public sealed class LprUnitSerializedData : FieldOfViewEntitySerializedData
        {
            /// <summary>
            /// XmlSerializer needs this parameterless constructor to read the LprUnit element.
            /// </summary>
            public LprUnitSerializedData()
            {
            }

            /// <summary>
            /// Only the inherited field of view data is stored for an LPR unit.
            /// </summary>
            public LprUnitSerializedData(MOLprUnit lprUnit)
                : base(lprUnit)
            {
            }
        }
    }
}
