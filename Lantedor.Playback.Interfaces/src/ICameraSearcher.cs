/*
 * Looks up cameras three ways: by camera IDs, returning a list, or by partial name or by managed
 * archiver cameras, both returning collections.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.OmnicastMediaServices;

namespace Lantedor.Playback.Interfaces
{

    public interface ICameraSearcher
    {
        Task<IReadOnlyList<Camera>> GetCameras(IReadOnlyList<GuidId<CameraId>> cameraIds);
        Task<IReadOnlyCollection<Camera>> GetCameras(string partialName);
        Task<IReadOnlyCollection<Camera>> GetCameras(IReadOnlyCollection<IManagedArchiverCameraV2> managedArchiverCameras);
    }
}
