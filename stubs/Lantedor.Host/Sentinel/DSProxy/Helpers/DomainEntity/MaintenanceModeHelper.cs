// Stand-in for the host platform's maintenance mode helper of domain entities (Lantedor.Sentinel.DSProxy.Helpers.DomainEntity.MaintenanceModeHelper).
// No domain entity wraps another here: every entity is its own underlying entity.
using System;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;

namespace Lantedor.Sentinel.DSProxy.Helpers.DomainEntity
{
    public static class MaintenanceModeHelper
    {
        /// <summary>The entity whose maintenance mode stands for that of <paramref name="entity"/>: the entity itself.</summary>
        public static Guid GetUnderlyingGuid(IDatastoreProxy proxy, Guid entity) => entity;
    }
}
