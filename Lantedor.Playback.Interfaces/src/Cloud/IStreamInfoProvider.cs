using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud
{
    /// <summary>
    /// Batch lookup by stream id. The result is an unordered collection with no indexer, so match
    /// entries back to the input by StreamId.
    /// </summary>
    public interface IStreamInfoProvider : ICloudService
    {
        /// <summary>
        /// Retrieve metadata information about a certain number of blocks (also referred to as files)
        /// </summary>
        /// <param name="streamIds">List of file ids to query</param>
        /// <returns><see cref="IStreamInfo"/> list
        /// </returns>
        /// <exception cref="CloudException">if HTTP return code is not OK</exception>
        Task<IReadOnlyCollection<IStreamInfo>> GetStreamInfos(IReadOnlyCollection<StringId<StreamId>> streamIds, CancellationToken ct = default);
    }
}
