// Stand-in for the platform SDK's player state change (Lantedor.Sdk.Media.Video.PlayerStateChangeEventArgs).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class PlayerStateChangeEventArgs : EventArgs
    {
        public PlayerStateChangeEventArgs(PlayerState state)
        {
            State = state;
        }

        public PlayerState State { get; }
    }
}
