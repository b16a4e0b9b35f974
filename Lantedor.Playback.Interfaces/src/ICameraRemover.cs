/*
 * Declares camera removal from a Camera list, and a second removal driven by archiver cameras that
 * returns a Camera collection.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.OmnicastMediaServices;

namespace Lantedor.Playback.Interfaces
{
    public interface ICameraRemover
    {
        Task RemoveCameras(IReadOnlyCollection<Camera> cameras);

        Task<IReadOnlyCollection<Camera>> RemoveExtraArchiverCameras(IReadOnlyCollection<IManagedArchiverCameraV2> securityCenterArchiverCameras);
    }
}
