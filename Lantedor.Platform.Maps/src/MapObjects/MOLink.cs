using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml.Serialization;
using Lantedor.Epsilon.Common.Interfaces.Pages;
using Lantedor.Platform.Interfaces;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Common;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.Items;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Platform.Maps.MapObjects
{
    /// <summary>
    /// Represents a map-object that can contain one or multiple links. For example, an image can contain a single link to an entity.
    /// </summary>
    public abstract class MOLink : MapObject
    {
        /// <summary>
        /// Indicates if the map object can be replicated as the cluster children of an existing map object.
        /// </summary>
        public override bool IsClusterable => false;

        /// <summary>
        /// Gets a collection of links contained by this map object
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ObservableCollection<Uri> Links { get; set; }

        private List<Guid> m_pendingLinks;

        /// <summary>
        /// Default constructor to be used when the object needs to be persisted
        /// </summary>
        protected MOLink()
        {
            Links = new ObservableCollection<Uri>();
        }

        /// <summary>
        /// Extract the entity guid from an <paramref name="link"/>
        /// </summary>
        /// <param name="link">The link to extract the guid from</param>
        /// <returns>The guid of the link</returns>
        public static Guid ExtractEntityGuid(Uri link)
        {
            // Only an entityguid Uri whose path parses as a Guid gives an id. For example,
            // "entityguid:" followed by a Guid yields that Guid.
            if (link.Scheme == "entityguid" && Guid.TryParse(link.AbsolutePath, out Guid result))
            {
                return result;
            }

            // Any other scheme or an unparsable path gives Guid.Empty, which is then saved as
            // such.
            return Guid.Empty;
        }

        /// <summary>
        /// Called when prefetch of this map object has been made.
        /// </summary>
        public override void OnPrefetchCompleted()
        {
            // Copies the pending list to an array so the loop does not run over the list field
            // itself.
            var pendingLinks = m_pendingLinks?.ToArray();
            if (pendingLinks != null)
            {
                // Replaces the collection instead of clearing it, so handlers on the old
                // collection see no changes.
                Links = new ObservableCollection<Uri>();
                foreach (var linkGuid in pendingLinks)
                {
                    // A link is kept only if its entity is known after the prefetch. With no
                    // proxy, every link is dropped.
                    var link = m_proxy?.EntityManager.GetEntity<IBOEntity>(linkGuid);
                    if (link != null)
                    {
                        Links.Add(new Uri("entityguid:" + linkGuid));
                    }
                }

                // Clearing the list makes a second call leave Links unchanged.
                m_pendingLinks = null;
            }
        }

        /// <summary>
        /// Gets an enumeration of all the prefetched data needed for this map object.
        /// </summary>
        /// <returns>
        /// An enumeration of all the prefetched data needed for this map object.
        /// </returns>
        public override IEnumerable<PrefetchQueryData> Prefetch()
        {
            List<PrefetchQueryData> queryData = null;
            // Pending links are queried only when this object has a Link itself. Otherwise they
            // are never fetched, and the result is null.
            if (Link != null)
            {
                const ValidFlags flags = ValidFlags.Id | ValidFlags.Type;

                queryData = new List<PrefetchQueryData>
                {
                    new PrefetchQueryData(Link.Value, flags)
                };
                var pendingLinks = m_pendingLinks?.ToArray();
                if (pendingLinks != null)
                {
                    foreach (var linkGuid in pendingLinks)
                    {
                        // Links are queried as collectable as well, unlike the object's own Link.
                        queryData.Add(new PrefetchQueryData(linkGuid, flags | ValidFlags.IsCollectable));
                    }
                }
            }
            return queryData;
        }

        /// <summary>
        /// Fill the most-derived instance with data from its serialized form.
        /// </summary>
        /// <param name="proxy">Proxy where to save the map object.</param>
        /// <param name="mapId">Identifier of the map when saving map objects.</param>
        /// <param name="data">The serialized data for the derived item</param>
        protected override void FillWithSerializedData(IDatastoreProxy proxy, Guid mapId, SerializedData data)
        {
            base.FillWithSerializedData(proxy, mapId, data);

            var linkSerializedData = data as LinkSerializedData;
            if (linkSerializedData != null)
            {
                // Ids are kept as pending until the prefetch completes; Links is rebuilt from them
                // in OnPrefetchCompleted.
                m_pendingLinks = linkSerializedData.Links;
            }
        }

        /// <summary>
        /// Serialized data when saving /loading a map object with links.
        /// </summary>
        public class LinkSerializedData : SerializedData
        {
            /// <summary>
            /// Gets or sets the links that are associated to the map object.
            /// </summary>
            [XmlArray("Links")]
            [XmlArrayItem("Link")]
            public List<Guid> Links { get; set; }

            /// <summary>
            /// Default initializer for serialization
            /// </summary>
            protected LinkSerializedData()
            {
            }

            /// <summary>
            /// Initializes serialized data from map object
            /// </summary>
            /// <param name="item">Map object to initialize the serialized data from.</param>
            protected LinkSerializedData(MOLink item) : base(item)
            {
                // Every link is saved, so a non-entityguid Uri is saved as Guid.Empty.
                Links = new List<Guid>();
                foreach (var link in item.Links)
                {
                    Links.Add(ExtractEntityGuid(link));
                }
            }
        }
    }
}
