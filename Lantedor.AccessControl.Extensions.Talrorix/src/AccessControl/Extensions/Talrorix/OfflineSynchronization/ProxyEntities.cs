using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.Talrorix.OfflineSynchronization
{
    /// <summary>Reading directory entities through the proxy for the synchronisation scanners.</summary>
    internal static class ProxyEntities
    {
        /// <summary>The entities of <paramref name="guids"/> the proxy has, of type <typeparamref name="T"/>; unknown ones are left out.</summary>
        public static IEnumerable<T> Get<T>(IDatastoreProxy proxy, IEnumerable<Guid> guids) where T : class, IBOEntity
            => (guids ?? Enumerable.Empty<Guid>()).Distinct().Select(g => proxy.EntityManager.GetEntity<T>(g)).Where(e => e != null);

        public static IEnumerable<T> All<T>(IDatastoreProxy proxy, EntityType type) where T : class, IBOEntity
            => Get<T>(proxy, proxy.EntityManager.GetEntityList(type));
    }
}
