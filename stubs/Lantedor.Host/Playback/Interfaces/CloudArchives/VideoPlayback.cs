// Stand-in for the host's cloud-archive types: the tag type of GuidId<VideoPlayback> / StringId<VideoPlayback> ids.
namespace Lantedor.Playback.Interfaces.CloudArchives
{
    public abstract class VideoPlayback
    {
    }
}
