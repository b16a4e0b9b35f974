// Stand-in for the host workspace's search service.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Config;
using Lantedor.Workspace.Services;

namespace Lantedor.Synergis.Common.Interfaces.Services
{
    public interface ISearchService : IService
    {
        void RegisterEntitySearchProvider(IEntityTypeCollectionData entityTypes, Type providerType);

        void UnregisterEntitySearchProvider(Type providerType);
    }
}
