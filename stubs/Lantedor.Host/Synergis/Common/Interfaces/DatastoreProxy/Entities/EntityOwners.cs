// Stand-in for the host's owners of an entity (the application that masters it).
using System;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public class EntityOwners
    {
        public EntityOwners(Guid masterApplication)
        {
            MasterApplication = masterApplication;
        }

        public Guid MasterApplication { get; }
    }
}
