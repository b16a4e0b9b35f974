using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Mapping.Interface;
using Lantedor.Platform.Maps.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System.Xml.Serialization;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Represents an entity that exists on the server and need prefetching to be displayed.
    /// An entity is a reference to a server entity.
    /// </summary>
    public abstract class MOEntity : MapObject, IOverrideLayerIdSupport
    {
        /// <summary>
        /// Gets or sets the layer id of this entity
        /// </summary>
        public Guid OverrideLayerId { get; set; }

        /// <summary>
        /// Gets an enumeration of all the prefetched data needed for this map object.
        /// </summary>
        /// <returns>
        /// An enumeration of all the prefetched data needed for this map object.
        /// </returns>
        public override IEnumerable<PrefetchQueryData> Prefetch()
        {
            // Stays null when there is no link, so callers get null rather than an empty sequence.
            List<PrefetchQueryData> queryData = null;
            // Only a linked entity needs to be fetched from the server before display.
            if (Link != null)
            {
                // Important to include the ipaddress and directoryuri for access to entity
                const ValidFlags flags =  ValidFlags.Id | ValidFlags.Type | ValidFlags.IpAddress | ValidFlags.DirectoryUri | ValidFlags.IsCollectable;
                // A single query is issued, for the linked entity alone.
                queryData = new List<PrefetchQueryData>
                            {
                                new PrefetchQueryData(Link.Value, flags)
                            };
            }
            return queryData;
        }

        /// <summary>
        /// Serialized data when saving /loading an entity.
        /// </summary>
        public abstract class EntitySerializedData : SerializedData
        {
            /// <summary>
            /// Gets or sets the entity that is being represented by this entity
            /// </summary>
            [XmlElement("Entity")]
            public Guid Entity { get; set; }

            /// <summary>
            /// Default initializer for serialization
            /// </summary>
            protected EntitySerializedData()
            {
            }

            /// <summary>
            /// Initializes serialized data from an entity
            /// </summary>
            /// <param name="entity">the entity to initialize the serialized data from.</param>
            protected EntitySerializedData(MOEntity entity) : base(entity)
            {
                // An unlinked entity saves Guid.Empty as its Entity.
                Entity = entity.Link.GetValueOrDefault();
            }
        }  
    }
}
