// Stand-in for the host platform's business-object entity base.
using System;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOEntity
    {
        Guid EntityGuid { get; }
        string Name { get; }
        EntityType EntityType { get; }
    }
}
