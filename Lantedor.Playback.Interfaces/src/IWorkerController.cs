/*
 * Mirrors the agent's batch camera operations and stream group transfer for a controller, and adds
 * a settable asynchronous callback with no arguments, named for agent creation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces
{
    public interface IWorkerController
    {
        Task AddCameras(IReadOnlyCollection<Camera> cameras);
        Task RemoveCameras(IReadOnlyCollection<Camera> cameras);
        Task UpdateCameras(IReadOnlyCollection<Camera> cameras);

        Task TransferCamera(StringId<StreamGroupId> oldSgId, StringId<StreamGroupId> newSgId);
        OnAgentCreated OnAgentCreatedNotification { get; set; }
    }

    public delegate Task OnAgentCreated();
}
