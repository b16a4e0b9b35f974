using System;

using Lantedor.Platform.Interfaces.Maps;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Wraps the event arguments associated with the selection of the result of a map search.
    /// </summary>
    public sealed class MapSearchSelectionEventArgs : EventArgs
    {
        /// <summary>
        /// Set once by the constructor; it may be null because the constructor does not check the
        /// argument.
        /// </summary>
        public MapSearcherResult Result { get; private set; }

        public MapSearchSelectionEventArgs(MapSearcherResult result)
        {
            Result = result;
        }
    }
}
