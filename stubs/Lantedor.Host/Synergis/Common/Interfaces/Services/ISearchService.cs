// Stand-in for the host workspace's search service.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;
using Lantedor.Workspace.Services;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface ISearchService : IService
    {
        void RegisterEntitySearchProvider(IEntityTypeCollectionData entityTypes, Type providerType);

        void UnregisterEntitySearchProvider(Type providerType);

        /// <summary>A provider of the registered kind that searches those entity types (null when none does).</summary>
        IEntitySearchProvider CreateEntitySearchProvider(IEntityTypeCollectionData entityTypes, IList<ApplicationType> applicationTypes, List<Guid> roleTypes, IList<ExternalSystemType> ownerTypes);
    }
}
