// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ITileContentGroup (not in this tree).
using System;
using System.Collections.Generic;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ITileContentGroup : Lantedor.Platform.Interfaces.Video.IContent
    {
        /// <summary>The content shown now.</summary>
        ITileContent Current { get; }

        IList<ITileContent> Contents { get; }

        /// <summary>The content shown instead of <see cref="Current"/> for now, or null.</summary>
        ITileContent CurrentOverride { get; }
    }
}
