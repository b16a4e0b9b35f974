/*
 * Extends the system configuration with a lookup of the event types a given entity type can raise.
 * It merges the custom events declared for that entity type with, for custom entities, the
 * non-custom events supported by capable descriptors.
 */
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Windows.Data.Events;
using System.Collections.Generic;
using System.Linq;


namespace Lantedor.Platform.Windows.Data.Events
{
    /// <summary>
    /// Extensions for custom events.
    /// </summary>
    public static class CustomEventExtension
    {
        /// <summary>
        /// Get all custom events associated to select entity type.
        /// </summary>
        /// <param name="sysConfig">The system configuration</param>
        /// <param name="selectedEntityType">The selected entity type</param>
        public static IEnumerable<EventTypeItem> GetCustomEventsForEntityType(this IBOSystemConfiguration sysConfig, EntityType selectedEntityType)
        {
            // A null configuration yields null rather than an empty sequence, so callers must
            // check for it.
            if (sysConfig == null)
            {
                return null;
            }

            var cstEvtList = new List<EventTypeItem>();
            // Custom events are kept only on an exact entity-type match and are wrapped as
            // EventTypeItem.
            cstEvtList.AddRange(sysConfig.CustomEvents
                .Where(custom => custom.SupportedEntityType == selectedEntityType)
                .Select(x => new EventTypeItem(x))
                .ToList());


            // For custom entities, add their supported custom events as well.
            if (selectedEntityType == EntityType.CustomEntity)
            {
                var customDescriptors = sysConfig.ListCustomEntityTypeDescriptors();
                if (customDescriptors != null)
                {
                    // Only descriptors with the SupportIntegrationEvent capability contribute.
                    // Their entries of type EventType.CustomEvent are left out, so only their
                    // other supported event types are appended.
                    cstEvtList.AddRange(
                        customDescriptors
                        .Where(d => d.HasCapability(CustomEntityTypeCapabilities.SupportIntegrationEvent))
                        .SelectMany(d =>
                            d.SupportedEvents
                                .Where(e => e.EventType != EventType.CustomEvent)
                                .Select(e => new EventTypeItem(e))));
                }
            }
            return cstEvtList;
        }
    }
}
