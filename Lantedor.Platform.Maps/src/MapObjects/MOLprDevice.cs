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
    /// Represents a LPR device map object.
    /// </summary>
    [FeatureAvailability("64436af5-fefd-42f4-a618-9d6c8c564d99")]
    [MapObject("38DA933C-2B98-4B99-ADA4-A7DD2EF87CD2", EntityType.Device, typeof(LprDeviceSerializedData))]
    public class MOLprDevice : MOFieldOfViewEntity
    {
        /// <summary>
        /// Gets the hardware guid corresponding to the layer of the map object.
        /// </summary>
        /// <value>
        /// The layer id.
        /// </value>
        public override Guid LayerId
        {
            // This layer Guid is the same one MOLprUnit uses, so LPR devices and LPR units appear
            // on one layer.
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
            // This map object registers as EntityType.Device but reports the LPRDevice type id.
            get { return EntityTypeId.LPRDevice; }
        }

        /// <summary>
        /// Each call returns a new LprDevice view bound to this object.
        /// </summary>
        public override IMapObjectView CreateView()
        {
            return new LprDevice(this);
        }

        /// <summary>
        /// LPR Device Serialized Data
        /// </summary>
        [XmlRoot("LprDevice")]
        public sealed class LprDeviceSerializedData : FieldOfViewEntitySerializedData
        {
            /// <summary>
            /// XmlSerializer needs this parameterless constructor to read the LprDevice element.
            /// </summary>
            public LprDeviceSerializedData()
            {
            }

            /// <summary>
            /// All state is the inherited field of view data; nothing is added for LPR devices.
            /// </summary>
            public LprDeviceSerializedData(MOLprDevice lprDevice)
                : base(lprDevice)
            {
            }
        }
    }
}
