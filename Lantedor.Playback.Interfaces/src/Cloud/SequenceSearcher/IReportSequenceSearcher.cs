/*
 * Adds two stream group history queries to the sequence searcher, one with no time bounds and one
 * bounded by start and end times, each with a managed-archiver flag defaulting to false.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    public interface IReportSequenceSearcher : ISequenceSearcher
    {
        Task<ISequenceQueryResponse> QueryStreamGroupHistory(StringId<StreamGroupId> streamGroupId, bool isManagedArchiverCamera = false, CancellationToken ct = default);
        Task<ISequenceQueryResponse> QueryStreamGroupHistory(StringId<StreamGroupId> streamGroupId, DateTime startTime, DateTime endTime, bool isManagedArchiverCamera = false, CancellationToken ct = default);
    }
}
