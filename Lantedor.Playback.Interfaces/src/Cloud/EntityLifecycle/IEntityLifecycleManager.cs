/*
 * Declares one cancellable cloud operation that deletes a stream together with its relations to
 * the given stream groups.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud.EntityLifecycle
{

    public interface IEntityLifecycleManager : ICloudService
    {
        Task DeleteStreamAndRelations(StringId<StreamId> streamId, IReadOnlyCollection<StringId<StreamGroupId>> streamGroupIds, CancellationToken ct = default);
    }
}
