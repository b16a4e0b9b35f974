/*
 * Declares a cancellable cloud service that fetches managed archiver cameras and reports failures
 * as CloudException.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.OmnicastMediaServices;

namespace Lantedor.Playback.Interfaces.Cloud.OmnicastMediaServices
{
    public interface IManagedArchiverCameraDiscovererV2 : ICloudService
    {
        ///<exception cref="CloudException"></exception>
        Task<IReadOnlyCollection<IManagedArchiverCameraV2>> GetCameras(CancellationToken ct = default);
    }

}
