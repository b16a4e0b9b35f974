/*
 * Declares cache clearing for one stream group and a camera transfer from an old stream group ID
 * to a new one.
 */
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud
{
    public interface ICameraInfoProvider : ICloudService
    {
        void ClearCache(StringId<StreamGroupId> sgId);

        void TransferCamera(StringId<StreamGroupId> oldSgId, StringId<StreamGroupId> newSgId);
    }
}
