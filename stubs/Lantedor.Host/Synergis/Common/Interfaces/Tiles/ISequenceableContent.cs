// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ISequenceableContent (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ISequenceableContent
    {
        /// <summary>Whether its sequence is running.</summary>
        bool IsRunning { get; }
    }
}
