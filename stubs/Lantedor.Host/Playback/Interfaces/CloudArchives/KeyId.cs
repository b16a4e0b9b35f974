// Stand-in for the host's cloud-archive types: the tag type of GuidId<KeyId> / StringId<KeyId> ids.
namespace Lantedor.Playback.Interfaces.CloudArchives
{
    public abstract class KeyId
    {
    }
}
