// Stand-in for the host platform's page query of the cardholders of one kind (cardholders or visitors).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class CardholderPageQuery : EntityPageQuery
    {
        public CardholderPageQuery(EntityType entityType)
        {
            EntityTypes.Add(entityType);
        }
    }
}
