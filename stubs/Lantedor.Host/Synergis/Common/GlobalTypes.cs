// Stand-in for the host platform's Lantedor.Synergis.Common.GlobalTypes (definitions of entity types and role types). The host's tables are not in this tree: an entity type's name text is the id of its EnumerationAttribute; no role definition is known.
using System;
using System.Reflection;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common
{
    public static class GlobalTypes
    {
        public static EntityDefinition GetEntityDefinition(EntityType entityType)
        {
            var attribute = typeof(EntityType).GetField(entityType.ToString())?.GetCustomAttribute<EnumerationAttribute>();
            return new EntityDefinition(entityType, attribute?.ResourceId ?? 0);
        }

        /// <summary>The definition of a role type, or null when it is not known.</summary>
        public static ExternalSystemDefinition GetExternalSystemDefinition(ExternalSystemType externalSystemType) => null;

        /// <summary>The definition of a role sub-type, or null when it is not known.</summary>
        public static ExternalSystemDefinition GetExternalSystemDefinition(Guid externalSystemSubType) => null;
    }
}
