/*
 * Builds a tree node for one entity type that lists the events it can report. The event source is
 * chosen by whether the type is treated as an indirect source, is a role, or neither. Events with
 * a negative type are not listed but mark the node as supporting custom events. The visible,
 * non-excluded events are grouped by type: a type seen once becomes a direct child, while a type
 * seen several times becomes a parent node holding one child per variation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Interfaces;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Synergis.Windows.Data.Events
{
    /// <summary>
    /// EntityTypeTreeNode class.
    /// </summary>
    public sealed class EntityTypeTreeNode : ItemTreeNode
    {
        /// <summary>
        /// Set only in the constructor; stays false unless some reported event has a negative type.
        /// </summary>
        readonly bool m_bSupportCustomEvents;

        //Some Entity accept CustomEvent as trigger. The tree view will need this information to display them
        public bool SupportCustomEvents
        {
            get { return m_bSupportCustomEvents; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="proxy">The current proxy.</param>
        /// <param name="entityType">The entity type.</param>
        /// <param name="exclusions">List of unsupported events..</param>
        /// <param name="indirectedSource">Determine if the entity type should be treated as indirect source.</param>
        public EntityTypeTreeNode(Common.Interfaces.DatastoreProxy.IDatastoreProxy proxy, Common.Enumerations.EntityType entityType, Guid roleType, IList<EventTypeData> exclusions, bool indirectedSource)
        {
            var entityTypeDefinition = Sentinel.Common.Config.Define.GlobalTypes.GetEntityDefinition(entityType);
            
            Text = TLanguage.GetString(entityTypeDefinition.NameResourceID);
            Icon = Sentinel.Resources.ImageProvider.GetImageSource(entityType.GetSmallImage());

            List<EventTypeData> events;
            // indirectedSource is checked first, so roleType is read only for a Role entity that
            // is not an indirect source.
            if (indirectedSource)
            {
                events = proxy.GetIndirectSourceEvents(new[] { entityType });
            }
            else if (entityType == Common.Enumerations.EntityType.Role)
            {
                events = proxy.GetRoleReportedEvents(roleType);
            }
            else
            {
                events = proxy.GetEntityReportedEvents(new[] { entityType });
            }

            List<EventTypeData> eventList = new List<EventTypeData>();
            foreach (EventTypeData eventTypeData in events)
            {
                if (eventTypeData.Type >= 0)
                {
                    // exclusions is dereferenced here, so it must not be null once any
                    // non-negative event is reached; matching goes through the list's Contains
                    // equality on EventTypeData.
                    if (Routables.Events.EventBuilder.IsVisible(eventTypeData) && !exclusions.Contains(eventTypeData))
                    {
                        eventList.Add(eventTypeData);
                    }
                }
                else
                {
                    m_bSupportCustomEvents = true;
                }
            }

            // GroupBy keeps the order in which each type first appears, so children follow the
            // source order.
            var eventGroupingByType = eventList.GroupBy((e) => e.Type);
            foreach (var eventGroup in eventGroupingByType)
            {
                if (eventGroup.Count() > 1)
                {
                    // Example: if two entries of type 5 remain, a parent built from type 5 alone
                    // is added under this node, and both entries become its children with the
                    // parent as their owner.
                    EventTreeNode commonEventNode = new EventTreeNode(new EventTypeData(eventGroup.First().Type), this);
                    List<EventTreeNode> variations = new List<EventTreeNode>();
                    foreach (EventTypeData event2Add in eventGroup)
                    {
                        EventTreeNode detailedNode = new EventTreeNode(event2Add, commonEventNode);
                        variations.Add(detailedNode);
                    }
                    commonEventNode.AddRange(variations);
                    m_items.Add(commonEventNode);
                }
                else
                {
                    // The group holds exactly one entry here, so Single returns it directly.
                    EventTreeNode simpleNode = new EventTreeNode(eventGroup.Single(), this);
                    m_items.Add(simpleNode);
                }

            }
        }
    }
}
