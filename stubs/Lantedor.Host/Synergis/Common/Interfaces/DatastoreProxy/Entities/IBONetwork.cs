// Stand-in for the host's network entity.
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBONetwork : IBOEntity
    {
        IList<Guid> Servers { get; }
        /// <summary>Adds a sub-network (moving it from its former parent when asked).</summary>
        void AddSubNetwork(Guid network, bool move);
        void RemoveSubNetwork(Guid network);
        void AddServer(Guid server);
        void RemoveServer(Guid server);
    }
}
