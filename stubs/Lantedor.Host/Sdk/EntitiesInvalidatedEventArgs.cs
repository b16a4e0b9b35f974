// Stand-in for the SDK's event arguments telling which entities were changed, added or removed.
using System;
using System.Collections.Generic;

namespace Lantedor.Sdk
{
    public class EntitiesInvalidatedEventArgs : EventArgs
    {
        public EntitiesInvalidatedEventArgs(IEnumerable<EntityUpdateInfo> entities) => Entities = new List<EntityUpdateInfo>(entities);

        public List<EntityUpdateInfo> Entities { get; }
    }
}
