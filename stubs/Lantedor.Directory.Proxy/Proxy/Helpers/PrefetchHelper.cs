// Stand-in for the host's prefetch of entities into the proxy: asks the proxy for each entity (the stand-in proxy holds them all already).
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Queries;

namespace Lantedor.Directory.Proxy.Helpers
{
    public static class PrefetchHelper
    {
        /// <summary>How many of the entities the proxy has.</summary>
        public static int PrefetchEntitiesStandard(IDatastoreProxy proxy, IEnumerable<Guid> entities, EntityType type, ValidFlags flags, SortingOption sorting)
        {
            var found = 0;
            foreach (var entity in entities)
            {
                if (proxy.EntityManager.EntityExist(entity, false))
                    found++;
            }
            return found;
        }
    }
}
