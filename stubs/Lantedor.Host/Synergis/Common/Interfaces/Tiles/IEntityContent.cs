// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IEntityContent (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IEntityContent
    {
        Guid EntityGuid { get; }
    }
}
