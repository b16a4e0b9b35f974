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
    /// Represents a map object intruion area.
    /// </summary>
    [MapObject("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE112", EntityType.IntrusionArea, typeof(IntrusionAreaSerializedData))]
    [FeatureAvailability("9fa21823-d7a7-4926-960c-1e43dce203cb")]
    public class MOIntrusionArea : MOEntity
    {
        /// <summary>
        /// Gets the hardware guid corresponding to the type of this map object.
        /// </summary>
        /// <value>
        /// The hardware type corresponding to the type of the map object.
        /// </value>
        public override Guid Type
        {
            get { return EntityTypeId.IntrusionArea; }
        }

        public override IMapObjectView CreateView()
        {
            // Each call returns a new IntrusionArea view bound to this object.
            return new IntrusionArea(this);
        }

        protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            // The base entity data is applied before the background colour.
            base.FillWithSerializedData(proxy, mapId, data);

            // Data of another type leaves Background unchanged.
            var areaData = data as IntrusionAreaSerializedData;
            if (areaData != null)
            {
                // The stored ARGB value is turned back into the background colour.
                Background = areaData.Background.FromArgb();
            }
        }

        /// <summary>
        /// Intrusion Area Serialized Data
        /// </summary>
        [XmlRoot("IntrusionArea")]
        public sealed class IntrusionAreaSerializedData : EntitySerializedData
        {
            /// <summary>
            /// XmlSerializer needs this parameterless constructor to read the IntrusionArea
            /// element.
            /// </summary>
            public IntrusionAreaSerializedData()
            {
            }

            public IntrusionAreaSerializedData(MOIntrusionArea intrusionArea)
                : base(intrusionArea)
            {
                // Background is saved as ARGB, which must match the FromArgb call in the restore.
                Background = intrusionArea.Background.ToArgb();
            }
        }
    }
}
