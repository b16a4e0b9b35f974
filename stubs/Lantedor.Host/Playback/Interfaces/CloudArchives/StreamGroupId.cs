// Stand-in for the host's cloud-archive types: the tag type of GuidId<StreamGroupId> / StringId<StreamGroupId> ids.
namespace Lantedor.Playback.Interfaces.CloudArchives
{
    public abstract class StreamGroupId
    {
    }
}
