// Stand-in for the host media stack's uses of a media player (Lantedor.Media.MediaUsage).

namespace Lantedor.Media
{
    public enum MediaUsage
    {
        Live,
        Playback,
        Export
    }
}
