/*
 * Pairs a camera with the stream group ID to give it, as input to
 * ICameraStreamGroupUpdater.AssignStreamGroupIds.
 */
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces
{
    public readonly struct StreamGroupIdAssignment
    {
        public Camera UpdatedCamera { get; }

        public StringId<StreamGroupId> StreamGroupId { get; }

        public StreamGroupIdAssignment(Camera updatedCamera, StringId<StreamGroupId> streamGroupId)
        {
            UpdatedCamera = updatedCamera;
            StreamGroupId = streamGroupId;
        }
    }
}
