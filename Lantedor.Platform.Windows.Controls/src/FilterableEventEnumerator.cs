/*
 * Builds the event-type tree used for filtering. BuildNodes groups each filterable event type
 * under a node for every displayed source entity type it can come from. It puts a standalone
 * security audit node first unless that type is excluded, then returns the top-level nodes. Along
 * the way it records each event node in the inherited m_items list and in the m_dicItems lookup
 * keyed by event type. EventFilterTreeNode supplies the per-entity grouping node with its
 * localized name and icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Events;
using Lantedor.Synergis.Windows.Data.Events;
using Lantedor.Platform.EventFiltering;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Creates ItemTreeNodes
    /// </summary>
    public class FilterableEventEnumerator : EventEnumerator
    {
        /// <summary>
        /// Gets the nodes to show in the tree.
        /// </summary>
        /// <param name="proxy">Datastore proxy instance.</param>
        /// <param name="role">GUID of the active role.</param>
        /// <param name="entityTypes">Entity types concerned.</param>
        /// <param name="exclusions">Filter to reject event types or entity types.</param>
        /// <param name="indirectSourceEvents">If true, all the Events where the Source is indirect.</param>
        /// <returns>
        /// List of first level nodes to display.
        /// </returns>
        protected override List<ItemTreeNode> BuildNodes(IDatastoreProxy proxy, Guid role, IList<EntityType> entityTypes, IList<EventTypeData> exclusions, bool indirectSourceEvents)
        {
            // A null filter is treated as an empty one; with no exclusions the All check further
            // down is true, so the audit node is added.
            if (exclusions == null)
            {
                exclusions = new List<EventTypeData>();
            }

            var items = new List<ItemTreeNode>();

            // One grouping node per source entity type, shared by all event types from that
            // source, so an event type with two source entities gets an EventTreeNode under each
            // group.
            var nodesByEntity = new Dictionary<EntityType, EventFilterTreeNode>();
            
            var availableEventTypes = EventFilterAllowListProvider.GetAllFilterableEvents(exclusions);
            foreach (EventTypeData eventTypeData in availableEventTypes)
            {
                IEntityTypeCollection sourceEntities = EventBuilder.GetSourceEntityTypes((EventType)eventTypeData.Type);

                if (sourceEntities == null || sourceEntities.Count == 0)
                {
                    continue;
                }

                // Event types whose only source is EntityType.Any belong to no specific entity
                // group and are left out of the tree.
                if (sourceEntities.Count == 1 && sourceEntities.First() == EntityType.Any)
                {
                    continue;
                }

                foreach (var sourceEntity in sourceEntities)
                {
                    EventFilterTreeNode entityNode;
                    if (!nodesByEntity.TryGetValue(sourceEntity, out entityNode))
                    {
                        var entityDef = GlobalTypes.GetEntityDefinition(sourceEntity);

                        // A hidden entity type gets no node and is not cached, so its definition
                        // is looked up again for every later event type with that source, and each
                        // of those is skipped.
                        if (!entityDef.IsDisplayed)
                        {
                            continue;
                        }

                        entityNode = new EventFilterTreeNode(sourceEntity);
                        nodesByEntity.Add(sourceEntity, entityNode);
                    }

                    var eventNode = new EventTreeNode(eventTypeData, entityNode)
                    {
                        Icon = ImageProvider.GetImageSource(sourceEntity.GetSmallImage()),
                    };

                    entityNode.Add(eventNode);
                }
            }

            // True means SecurityAudit is not in the exclusions, so the node is about to be added
            // rather than already present.
            bool auditNodeAdded = exclusions.All(exclusion => exclusion.EventType != EventType.SecurityAudit);
            if (auditNodeAdded)
            {
                var auditNode = new EventTreeNode(EventType.SecurityAudit, null)
                {
                    Icon = ImageProvider.GetImageSource(Lantedor.Sentinel.Common.Enumerations.Images.SmallImage.SecurityAudit),
                    Text = TLanguage.GetString(ResourceIds.ResourceID.SecurityAudit),
                };

                items.Add(auditNode);

                m_items.Add(auditNode);
                // The guard keeps the first node registered for an event type.
                if (!m_dicItems.ContainsKey(auditNode.EventTypeData.Type))
                {
                    m_dicItems.Add(auditNode.EventTypeData.Type, auditNode);
                }
            }

            // Entity groups appear in the order of entityTypes, after the audit node; groups built
            // for source types missing from entityTypes are dropped along with their events.
            foreach (EntityType entityType in entityTypes)
            {
                if (!nodesByEntity.TryGetValue(entityType, out var entityNode) || entityNode.Items.Count <= 0)
                {
                    continue;
                }

                items.Add(entityNode);

                foreach (EventTreeNode child in entityNode.Items)
                {
                    m_items.Add(child);
                    // An event type listed under several entities adds every node to m_items but
                    // only the first one to m_dicItems.
                    if (!m_dicItems.ContainsKey(child.EventTypeData.Type))
                    {
                        m_dicItems.Add(child.EventTypeData.Type, child);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Class to make tree node to filter by source entity
        /// </summary>
        internal class EventFilterTreeNode : ItemTreeNode
        {
            /// <summary>
            /// Gets or sets the entity type.
            /// </summary>
            /// <value>
            /// The entity type.
            /// </value>
            internal EntityType EntityType { get; set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="EventFilterTreeNode"/> class.
            /// </summary>
            /// <param name="entityType">Type of the entity.</param>
            public EventFilterTreeNode(EntityType entityType)
            {
                // The entity definition supplies the resource id for the localized label, and the
                // entity type gives the small icon.
                var entityDef = GlobalTypes.GetEntityDefinition(entityType);

                EntityType = entityType;
                Text = TLanguage.GetString(entityDef.NameResourceID);
                Icon = ImageProvider.GetImageSource(entityType.GetSmallImage());
            }
        }
    }
}
