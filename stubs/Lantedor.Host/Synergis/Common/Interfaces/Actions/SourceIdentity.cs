// Stand-in for the host platform's source of an action: the event that triggers it and the entity types that raise it.
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Actions
{
    public class SourceIdentity
    {
        public SourceIdentity(EventTypeData eventTypeData, EntityTypeData entityTypeData)
            : this(eventTypeData, entityTypeData == null ? new EntityTypeData[0] : new[] { entityTypeData })
        {
        }

        public SourceIdentity(EventTypeData eventTypeData, IEnumerable<EntityTypeData> entityTypeDatas)
        {
            EventTypeData = eventTypeData;
            EntityTypeDatas = entityTypeDatas?.ToList() ?? new List<EntityTypeData>();
        }

        public EventTypeData EventTypeData { get; }

        public IList<EntityTypeData> EntityTypeDatas { get; }
    }
}
