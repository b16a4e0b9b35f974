using System;
using Lantedor.Synergis.Common.Interfaces.Tiles;

namespace Lantedor.Synergis.Tiles
{
    //*********************************************************************
    /// <summary>
    /// Arguments to be passed along for raising events.
    /// </summary>
    //*********************************************************************
    public sealed class UnpackedEventArgs : EventArgs
    {

        /// <summary>
        /// Property State.
        /// </summary>
        public ITileState State
        {
            get;
            // Only the constructor sets State, so handlers can read it but not replace it. A null
            // state is stored as given, without a check.
            private set;
        }

        //*********************************************************************
        /// <summary>
        /// Constructor.
        /// </summary>
        //*********************************************************************
        public UnpackedEventArgs(ITileState state)
        {
            State = state;
        }
    };
}
