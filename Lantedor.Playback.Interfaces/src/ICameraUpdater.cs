/*
 * Extends the local-system updater with adding cameras from remote IDs; TRemoteCameraId is
 * contravariant, so an updater for a base type serves a derived one.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces
{

    public interface ICameraUpdater<in TRemoteCameraId> : ILocalSystemUpdater
    {
        Task<IReadOnlyCollection<Camera>> AddCameras(IReadOnlyCollection<TRemoteCameraId> managedArchiverCameras, CancellationToken ct = default);
    }
}
