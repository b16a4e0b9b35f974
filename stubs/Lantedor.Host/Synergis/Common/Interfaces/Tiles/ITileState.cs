// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileState (the state of one tile: its content).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileState
    {
        ITileContentGroup Content { get; }
    }
}
