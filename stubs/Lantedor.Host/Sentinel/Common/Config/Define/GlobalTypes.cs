// Stand-in for the host platform's table of type definitions. The product's table is not here: a type is named by the text id its EnumerationAttribute gives, else by its number.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sentinel.Common.Config.Define
{
    public static class GlobalTypes
    {
        public static EntityTypeDefinition GetEntityDefinition(EntityType entityType)
            => new EntityTypeDefinition { NameResourceID = entityType.GetEnumerationAttribute()?.ResourceId ?? (int)entityType };

        public static ExternalSystemDefinition GetApplicationDefinition(ApplicationType applicationType)
            => new ExternalSystemDefinition { NameResourceID = (int)applicationType };

        /// <summary>The definition of a role type: no role type is known here, so none is a trademark and the name id is 0.</summary>
        public static ExternalSystemDefinition GetExternalSystemDefinition(Guid roleType)
            => new ExternalSystemDefinition();
    }
}
