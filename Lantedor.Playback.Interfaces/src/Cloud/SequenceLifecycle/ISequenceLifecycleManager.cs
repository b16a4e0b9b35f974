/*
 * Declares cloud operations on recorded sequences: deleting everything for a stream group,
 * rehydrating a time range for a stream group, and moving a time range of given streams to
 * archive. Each operation reports a failed HTTP POST as CloudException. The latter two return a
 * response carrying a PlaybackActionErrorCode.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceLifecycle
{
    public interface ISequenceLifecycleManager : ICloudService
    {
        ///<exception cref="CloudException">Whenever the HTTP POST command fails</exception>
        Task DeleteAll(StringId<StreamGroupId> streamGroupId, CancellationToken ct = default);

        ///<exception cref="CloudException">Whenever the HTTP POST command fails</exception>
        Task<ISequenceRehydrationResponse> Rehydrate(StringId<StreamGroupId> streamGroupId, DateTime startTime,
            DateTime endTime, CancellationToken ct = default);

        ///<exception cref="CloudException">Whenever the HTTP POST command fails</exception>
        Task<ISequenceRehydrationResponse> MoveToArchive(IReadOnlyCollection<StringId<StreamId>> streamIds, DateTime startTime,
            DateTime endTime, CancellationToken ct = default);
    }
    public interface ISequenceRehydrationResponse
    {
        PlaybackActionErrorCode ErrorCode { get; }
    }

    /// <summary>
    /// Values are explicit, from Success 0 to Timeout 7, so they keep their meaning when converted
    /// to or from int.
    /// </summary>
    public enum PlaybackActionErrorCode
    {
        Success = 0,
        PartialSuccess = 1,
        AlreadyPending = 2,
        Error= 3,
        PrivilegeDenied = 4,
        CameraNotFound = 5,
        CameraNotInRole = 6,
        Timeout = 7

    }
}
