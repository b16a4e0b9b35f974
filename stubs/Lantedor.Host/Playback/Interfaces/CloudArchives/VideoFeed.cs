// Stand-in for the host's cloud-archive types: the tag type of GuidId<VideoFeed> / StringId<VideoFeed> ids.
namespace Lantedor.Playback.Interfaces.CloudArchives
{
    public abstract class VideoFeed
    {
    }
}
