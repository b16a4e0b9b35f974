using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Lantedor.AccessControl.Common.Tools
{
    /// <summary>
    /// Define helpers for the proxy manipulation
    /// </summary>
    public static class ProxyHelpers
    {
        /// <summary>
        /// Gives all entities of the specific type
        /// </summary>
        /// <typeparam name="T">The expected entity</typeparam>
        /// <param name="guids">Guids to query</param>
        /// <param name="proxy">The datastore proxy</param>
        /// <param name="queryIfNotInCache">True to query the proxy if the entity is not in the entity manager cache</param>
        /// <param name="leaveNullsIn">True to leave nulls in the return collection or false to remove nulls from the collection</param>
        /// <returns>A collection of IBOEntity of type T</returns>
        public static IEnumerable<T> BOEntityOfType<T>(this IEnumerable<Guid> guids, IDatastoreProxy proxy, bool queryIfNotInCache = true, bool leaveNullsIn = false) where T : class, IBOEntity
        {
            // A null id sequence gives an empty result instead of throwing.
            if (guids == null)
            {
                return Enumerable.Empty<T>();
            }

            // Lazy: each id is looked up only when the result is enumerated, and again on every
            // re-enumeration. The lookup asks for IBOEntity so that entities of another type can
            // be handled below.
            var entities = guids.Select(id => proxy.EntityManager.GetEntity<IBOEntity>(id, queryIfNotInCache));

            // With leaveNullsIn, the output stays aligned one to one with the input ids, and
            // missing or other-typed entities become null. Otherwise OfType drops both.
            return leaveNullsIn ? entities.Select(e => e as T) : entities.OfType<T>();
        }
    }
}
