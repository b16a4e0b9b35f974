/*
 * Declares paged discovery of stream group changes, where the paging token argument defaults to
 * null. Each query returns the added and removed stream group IDs, a token for the next page, and
 * whether sync is complete. Tokens can be converted to a string and back, so a position can be
 * held outside the process.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud.StreamGroupDiscovery
{
    public interface IStreamGroupDiscoverer : ICloudService
    {
        ///<exception cref="CloudException"></exception>
        Task<IStreamGroupsQueryResponse> QueryStreamGroupsUpdate(IStreamGroupUpdatePagingToken pagingToken = null, CancellationToken ct = default);

        string SerializePagingToken(IStreamGroupUpdatePagingToken token);

        IStreamGroupUpdatePagingToken DeserializePagingToken(string serializedToken);
    }

    public interface IStreamGroupsQueryResponse
    {
        IReadOnlyCollection<StringId<StreamGroupId>> Added { get; }
        IReadOnlyCollection<StringId<StreamGroupId>> Removed { get; }
        IStreamGroupUpdatePagingToken NextPagingToken { get; }
        bool IsSyncComplete { get; }
    }
}
