using System;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud.SequenceSearcher
{
    public interface ISequenceSearcher : ICloudService
    {
        /// <summary>
        /// Queries a certain number of stream sequences(one after the other, consecutively) given a stream group ID and a time interval.
        /// With this query it's also possible to specify if the request is for a Managed Archiver Camera.
        /// <para>
        /// Note: The query interval (<paremref name="startTime"/> - <paramref name="endTime"/>) can not exceed a certain time limit defined server side.
        /// </para>
        /// </summary>
        /// <exception cref="CloudException"></exception>
        ///<exception cref="TaskCanceledException"></exception>
        Task<ISequenceQueryResponse> QueryStreamGroupSequences(StringId<StreamGroupId> streamGroupId, DateTime startTime, DateTime endTime, bool isManagedArchiverCamera = false, CancellationToken ct = default);

        /// <summary>
        /// Clears cached results for one stream group over the given range. Longer spans must be
        /// split across several queries because of the server-side limit.
        /// </summary>
        Task ClearCaches(StringId<StreamGroupId> streamGroupId, DateTime startTime, DateTime endTime, CancellationToken ct = default);
    }
}
