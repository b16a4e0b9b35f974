// Stand-in for the host platform's Lantedor.Synergis.Common.Interfaces.Tiles.ISourceContent (not in this tree).
using System;

namespace Lantedor.Synergis.Common.Interfaces.Tiles
{
    public interface ISourceContent
    {
        /// <summary>Raised when the content the source points to changes.</summary>
        event EventHandler SourceContentChanged;
    }
}
