using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers
{
    /// <summary>
    /// Extension helpers for loading datastore entities by GUID.
    /// </summary>
    public static class EntityHelper
    {
        /// <summary>
        /// Gets the entities of type T given a list of entity unique identifier.
        /// </summary>
        /// <typeparam name="T">The type of the expected entities.</typeparam>
        /// <param name="guids">The list of guids corresponding to the entities to provide.</param>
        /// <param name="proxy">The proxy to which the request is sent.</param>
        public static IEnumerable<T> BOEntityOfType<T>(this IEnumerable<Guid> guids, IDatastoreProxy proxy)
            where T : IBOEntity
        {
            // A null list yields an empty sequence. Guids whose entity is not a T are silently
            // dropped by OfType.
            if (guids == null)
            {
                return Enumerable.Empty<T>();
            }

            // The query is lazy, so no entities are fetched until the result is enumerated, and
            // each enumeration fetches them again.
            return guids.Select((id) => proxy.EntityManager.GetEntity<IBOEntity>(id)).OfType<T>();
        }
    }
}
