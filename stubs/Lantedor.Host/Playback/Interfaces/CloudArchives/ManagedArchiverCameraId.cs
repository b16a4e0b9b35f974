// Stand-in for the host's cloud-archive types: the tag type of GuidId<ManagedArchiverCameraId> / StringId<ManagedArchiverCameraId> ids.
namespace Lantedor.Playback.Interfaces.CloudArchives
{
    public abstract class ManagedArchiverCameraId
    {
    }
}
