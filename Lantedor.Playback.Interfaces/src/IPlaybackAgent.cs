/*
 * Declares the camera operations an agent accepts: add, remove and update batches of cameras, and
 * move a camera from one stream group ID to another.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces
{
    public interface IPlaybackAgent
    {
        Task AddCameras(IReadOnlyCollection<Camera> cameras);
        Task RemoveCameras(IReadOnlyCollection<Camera> cameras);
        Task UpdateCameras(IReadOnlyCollection<Camera> cameras);
        Task TransferCamera(StringId<StreamGroupId> oldSgId, StringId<StreamGroupId> newSgId);
    }
}
