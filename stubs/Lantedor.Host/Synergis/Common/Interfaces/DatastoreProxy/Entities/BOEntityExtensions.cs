// Stand-in for the host platform's helper that turns entity Guids into the entities of one kind.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public static class BOEntityExtensions
    {
        /// <summary>The entities of type T among the given Guids; Guids of other kinds or of no entity are skipped.</summary>
        public static IEnumerable<T> BOEntityOfType<T>(this IEnumerable<Guid> guids, IDatastoreProxy proxy) where T : class, IBOEntity
            => (guids ?? Enumerable.Empty<Guid>()).Select(g => proxy.EntityManager.GetEntity<T>(g)).Where(e => e != null);
    }
}
