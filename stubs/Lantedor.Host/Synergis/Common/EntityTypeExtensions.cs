// Stand-in for the host's entity and event type helpers. The host's images are not in this tree: every entity
// type's small image is None. Related entities of an event are those the event's class declares (RelatedEntities on a
// VehicleCheckInEvent): cardholders and visitors, whatever the source.
using Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Events;

namespace Lantedor.Synergis.Common
{
    public static class EntityTypeExtensions
    {
        public static SmallImage GetSmallImage(this EntityType entityType) => SmallImage.None;

        public static IEntityTypeCollectionData GetEventConditionnalEntityTypes(this EventType eventType, EntityType sourceType)
        {
            var types = new EntityTypeCollectionData();
            if (EventBuilder.Build(new EventTypeData(eventType), false) is VehicleCheckInEvent)
            {
                types.Add(EntityType.Cardholder);
                types.Add(EntityType.Visitor);
            }
            return types;
        }
    }
}
