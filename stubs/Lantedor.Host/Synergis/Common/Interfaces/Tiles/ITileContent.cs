// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileContent (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileContent
    {
        /// <summary>The value of the content's field of that name, or the type's default when it has none.</summary>
        T GetValueOrDefault<T>(string name);
    }
}
