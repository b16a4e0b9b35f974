using System;

namespace Lantedor.Synergis.Tiles
{
    //*********************************************************************
    /// <summary>
    /// Arguments to be passed along for raising events.
    /// </summary>
    //*********************************************************************
    public sealed class PackedEventArgs : EventArgs
    {
        //*********************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        //*********************************************************************
        public PackedEventArgs()
        {
        }
    };
}
