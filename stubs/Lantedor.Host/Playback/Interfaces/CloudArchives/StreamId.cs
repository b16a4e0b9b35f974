// Stand-in for the host's cloud-archive types: the tag type of GuidId<StreamId> / StringId<StreamId> ids.
namespace Lantedor.Playback.Interfaces.CloudArchives
{
    public abstract class StreamId
    {
    }
}
