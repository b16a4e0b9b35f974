using System;

namespace Lantedor.Synergis.Tiles
{
    /// <summary>Arguments of two tiles of a layout exchanging their places (zero-based positions).</summary>
    public class SwapTileEventArgs : EventArgs
    {
        public SwapTileEventArgs(int source, int destination)
        {
            Source = source;
            Destination = destination;
        }

        public int Source { get; }

        public int Destination { get; }
    }
}
