/*
 * Event data holding one flag, RespectAR, set once in the constructor and read-only afterwards.
 */
using System;

namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    public sealed class RespectARChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The private setter stops handlers from changing the flag.
        /// </summary>
        public bool RespectAR { get; private set; }
        public RespectARChangedEventArgs(bool respectAR)
        {
            RespectAR = respectAR;
        }
    }
}
