/*
 * Class-level attribute that builds an EntityTypeCollectionData from its arguments: plain entity
 * types, one type with a byte subtype, or one type with a subtype GUID given as text.
 */
using System;

namespace Lantedor.Synergis.Windows.Data.Configurations
{
    using Lantedor.Synergis.Common.Config;
    using Lantedor.Synergis.Common.Enumerations;

    [AttributeUsage(AttributeTargets.Class)]
    public class EntityConfigurationSubPageAttribute : Attribute
    {
        public IEntityTypeCollectionData EntityTypes { get; protected set; }

        public EntityConfigurationSubPageAttribute(params EntityType[] entityTypes)
        {
            EntityTypes = new EntityTypeCollectionData(entityTypes);
        }

        public EntityConfigurationSubPageAttribute(EntityType entityType, byte subType)
        {
            var entityTypeCollectionData = new EntityTypeCollectionData();
            entityTypeCollectionData.Add(entityType, subType);

            EntityTypes = entityTypeCollectionData;
        }

        public EntityConfigurationSubPageAttribute(EntityType entityType, string subTypeGuid)
        {
            // Guid.Parse throws if subTypeGuid is null or not valid GUID text, so a bad value
            // fails when the attribute is instantiated rather than at compile time.
            EntityTypes = new EntityTypeCollectionData
                          {
                              { entityType, System.Guid.Parse(subTypeGuid) }
                          };
        }
    }
}
