/*
 * Supplies the entity types and event type items an event browser lists, with event types
 * optionally filtered by entity type.
 */
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Windows.Data.Enums;
using Lantedor.Synergis.Windows.Data.Events;
using System.Collections.Generic;

namespace Lantedor.Platform.Windows.Data.Actions
{
    public interface IEventBrowserDataProvider
    {
        IList<EnumerationItem> GetEntityTypes();

        IList<EventTypeItem> GetEventTypeItems(EntityType entityTypeFilter = (EntityType)0);
    }
}
