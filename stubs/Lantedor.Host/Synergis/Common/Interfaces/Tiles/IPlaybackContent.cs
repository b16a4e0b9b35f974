// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.IPlaybackContent (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface IPlaybackContent
    {
        /// <summary>The start of the span played back.</summary>
        DateTime BeginTime { get; set; }

        /// <summary>The end of the span played back.</summary>
        DateTime EndTime { get; set; }
    }
}
