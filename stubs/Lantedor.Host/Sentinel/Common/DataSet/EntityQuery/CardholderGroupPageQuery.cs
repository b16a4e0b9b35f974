// Stand-in for the host platform's page query of cardholder groups (all of them, or the visitor groups only).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.DataSet.EntityQuery
{
    public class CardholderGroupPageQuery : EntityPageQuery
    {
        public CardholderGroupPageQuery()
        {
            EntityTypes.Add(EntityType.CardholderGroup);
        }

        /// <summary>Only the groups that hold visitors.</summary>
        public bool VisitorGroupsOnly { get; set; }
    }
}
