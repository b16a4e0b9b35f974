// Stand-in for the host platform's pairing of an entity imported from Active Directory with the local entity it merges into.
using System;

namespace Lantedor.Platform.Common.Core.ExternalSystem
{
    public class ActiveDirectoryConflictEntry
    {
        public ActiveDirectoryConflictEntry()
        {
        }

        public ActiveDirectoryConflictEntry(Guid localEntity, Guid importedEntity, int entityType)
        {
            LocalEntity = localEntity;
            ImportedEntity = importedEntity;
            EntityType = entityType;
        }

        public Guid LocalEntity { get; set; }

        public Guid ImportedEntity { get; set; }

        public int EntityType { get; set; }
    }
}
