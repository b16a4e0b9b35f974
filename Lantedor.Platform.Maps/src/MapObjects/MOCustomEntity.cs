namespace Lantedor.Platform.Maps.MapObjects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Serialization;
    using Lantedor.Epsilon.Common.Interfaces.Pages;
    using Lantedor.Platform.Interfaces.Maps;
    using Lantedor.Platform.Maps.Common;
    using Lantedor.Platform.Maps.Items;
    using Lantedor.Synergis.Common.Enumerations;

    /// <summary>
    /// Represents a map custom entity.
    /// </summary>
    [MapObject("B815E823-F5A1-4D87-8045-9DF2FB07BCF7", EntityType.CustomEntity, typeof(CustomEntitySerializedData))]
    public class MOCustomEntity : MOEntity
    {
        /// <summary>
        /// Gets the hardware guid corresponding to the layer of the map object.
        /// </summary>
        public override Guid LayerId
        {
            // The layer depends on the linked custom entity's type. A missing link or workspace
            // passes Guid.Empty or a null proxy.
            get { return CustomEntity.GetLayer(Workspace?.Proxy, this.Link ?? Guid.Empty); }
        }

        /// <summary>
        /// Gets the hardware guid of the fallback layer if LayerId doesn't exists.
        /// </summary>
        public override Guid LayerFallbackId
        {
            // This fixed layer is used when the layer from the linked entity does not exist.
            get { return new Guid("{2F0C2780-5310-4FC7-AB07-B326E4E499E0}"); }
        }

        /// <summary>
        /// Gets the hardware guid corresponding to the type of this map object.
        /// </summary>
        public override Guid Type
        {
            get { return EntityTypeId.CustomEntity; }
        }
        
        /// <summary>
        /// Creates the view.
        /// </summary>
        public override IMapObjectView CreateView()
        {
            return new CustomEntity(this);
        }

        /// <summary>
        /// Prefetch data.
        /// </summary>
        public override IEnumerable<PrefetchQueryData> Prefetch()
        {
            // A null result from the base is treated as empty, so the link can still be added.
            IEnumerable<PrefetchQueryData> query = base.Prefetch() ?? Enumerable.Empty<PrefetchQueryData>();
            // The base result is reused when it is already a collection, so the Add below writes
            // into it. Other sequences are copied into a new list.
            var result = query as ICollection<PrefetchQueryData> ?? new List<PrefetchQueryData>(query);

            // Add the link
            if (this.Link.HasValue)
            {
                // The linked entity is prefetched so that the layer lookup and the view can read
                // it without a further query.
                result.Add(new PrefetchQueryData(this.Link.Value, ValidFlags.Entities));
            }

            // The result holds at most one more entry than the base query.
            return result;
        }

        /// <summary>
        /// Custom Entity Serialized Data.
        /// </summary>
        [XmlRoot("CustomEntity")]
        public sealed class CustomEntitySerializedData : EntitySerializedData
        {
            /// <summary>
            /// Initializes a new instance of the CustomEntitySerializedData class.
            /// </summary>
            public CustomEntitySerializedData()
            {
            }

            /// <summary>
            /// Initializes a new instance of the CustomEntitySerializedData class.
            /// </summary>
            /// <param name="customEntity">MOCustomEntityto initialize with.</param>
            public CustomEntitySerializedData(MOCustomEntity customEntity)
                : base(customEntity)
            {
            }
        }
    }
}
