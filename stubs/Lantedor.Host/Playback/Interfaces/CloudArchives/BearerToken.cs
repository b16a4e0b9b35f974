// Stand-in for the host's cloud-archive types: the tag type of GuidId<BearerToken> / StringId<BearerToken> ids.
namespace Lantedor.Playback.Interfaces.CloudArchives
{
    public abstract class BearerToken
    {
    }
}
