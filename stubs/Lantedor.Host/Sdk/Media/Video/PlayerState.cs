// Stand-in for the platform SDK's player states (Lantedor.Sdk.Media.Video.PlayerState).

namespace Lantedor.Sdk.Media.Video
{
    public enum PlayerState
    {
        Stopped,
        Initializing,
        Playing,
        Paused,
        Buffering,
        Error
    }
}
