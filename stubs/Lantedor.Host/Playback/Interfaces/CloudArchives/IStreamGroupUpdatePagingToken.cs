// Stand-in for the host's cloud-archive types: the opaque position of an incremental stream group sync.
namespace Lantedor.Playback.Interfaces.CloudArchives
{
    public interface IStreamGroupUpdatePagingToken
    {
    }
}
