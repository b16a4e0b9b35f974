// Stand-in for the host's cloud-archive types: the tag type of GuidId<CollectionId> / StringId<CollectionId> ids.
namespace Lantedor.Playback.Interfaces.CloudArchives
{
    public abstract class CollectionId
    {
    }
}
