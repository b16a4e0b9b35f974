/*
 * Declares a cloud query that returns the streams related to one stream group, each as an
 * IStreamInfo, and reports failures as CloudException.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud.StreamGroupDiscovery
{

    public interface IStreamDiscoverer : ICloudService
    {
        ///<exception cref="CloudException"></exception>
        Task<IStreamGroupRelationsQueryResponse> QueryStreamGroupRelations(StringId<StreamGroupId> streamGroupId, CancellationToken ct = default);
    }

    public interface IStreamGroupRelationsQueryResponse
    {
        IReadOnlyCollection<IStreamInfo> Streams { get; }
    }
}
