// Stand-in for the host platform's source of an action: an event type with the entity types that raise it (Lantedor.Synergis.Common.Interfaces.Actions.SourceIdentity).
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Actions
{
    public class SourceIdentity
    {
        public SourceIdentity(EventTypeData eventTypeData, IEnumerable<EntityTypeData> entityTypeDatas)
        {
            EventTypeData = eventTypeData;
            EntityTypeDatas = entityTypeDatas?.ToList() ?? new List<EntityTypeData>();
        }
    
        public SourceIdentity(EventTypeData eventTypeData, EntityTypeData entityTypeData)
            : this(eventTypeData, entityTypeData == null ? null : new[] { entityTypeData })
        {
        }
    
        public EventTypeData EventTypeData { get; }
    
        public IReadOnlyList<EntityTypeData> EntityTypeDatas { get; }
    }
}
