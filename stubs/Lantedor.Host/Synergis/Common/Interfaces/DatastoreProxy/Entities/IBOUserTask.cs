// Stand-in for the host platform's public task entity.
using System;
using Lantedor.Synergis.Common.Interfaces;

namespace Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities
{
    public interface IBOUserTask : IBOEntity, IUserTask
    {
        new string Name { get; set; }
    }
}
