// Stand-in for the host workspace's SearchService: it keeps the entity search provider types the modules register, with their entity types.
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Config;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.Services;

namespace Lantedor.Workspace.Services
{
    public class SearchService : ISearchService
    {
        private readonly Dictionary<Type, IEntityTypeCollectionData> m_providers = new Dictionary<Type, IEntityTypeCollectionData>();

        /// <summary>The provider types that search entities of that type.</summary>
        public IList<Type> GetProviders(EntityType entityType) => m_providers.Where(p => p.Value.Contains(entityType)).Select(p => p.Key).ToList();

        public void RegisterEntitySearchProvider(IEntityTypeCollectionData entityTypes, Type providerType)
        {
            m_providers[providerType] = entityTypes ?? new EntityTypeCollectionData();
        }

        public void UnregisterEntitySearchProvider(Type providerType)
        {
            m_providers.Remove(providerType);
        }

        /// <summary>A provider of the first registered kind that searches one of those entity types (null when none does).</summary>
        public IEntitySearchProvider CreateEntitySearchProvider(IEntityTypeCollectionData entityTypes, IList<ApplicationType> applicationTypes, List<Guid> roleTypes, IList<ExternalSystemType> ownerTypes)
        {
            var providerType = m_providers.Where(p => entityTypes.Any(p.Value.Contains)).Select(p => p.Key).FirstOrDefault();
            if (providerType == null || providerType.IsAbstract || !typeof(IEntitySearchProvider).IsAssignableFrom(providerType))
            {
                return null;
            }
            var provider = (IEntitySearchProvider)Activator.CreateInstance(providerType);
            provider.EntityTypes = entityTypes;
            provider.EntityTypes.AddRoleSubType(roleTypes);
            provider.EntityOwnerTypes = ownerTypes;
            return provider;
        }
    }
}
