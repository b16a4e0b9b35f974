// Stand-in for the host platform's legacy entity business object (Lantedor.Sentinel.DSProxy.BO.TBOEntity), the base of
// the proxy's entities; an interface here so that it stays in step with IBOEntity as members are added there.
using System;
using System.Collections.Generic;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Sentinel.DSProxy.BO
{
    public interface TBOEntity : IBOEntity
    {
        /// <summary>The entities that stop this one from being deleted (null when none are known).</summary>
        List<Guid> DeleteDependencies { get; }

        /// <summary>The name the entity is listed under in deletion messages.</summary>
        string DeleteDisplayName { get; }
    }
}
