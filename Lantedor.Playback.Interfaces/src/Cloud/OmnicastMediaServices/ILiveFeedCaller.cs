using System;
using System.Threading.Tasks;
using Lantedor.Playback.Interfaces.CloudArchives;

namespace Lantedor.Playback.Interfaces.Cloud.OmnicastMediaServices
{
    /// <summary>
    /// CallFeed results are cached only inside a scope from StartFeedCallingScope. Disposing the
    /// scope ends it.
    /// </summary>
    public interface ILiveFeedCaller : ICloudService
    {
        /// <summary>
        /// Returns scope during which live feed calling caching is performed
        /// </summary>
        IDisposable StartFeedCallingScope();

        ///<exception cref="CloudException"></exception>
        ///<exception cref="TaskCanceledException"></exception>
        Task<Uri> CallFeed(StringId<StreamGroupId> cameraId, StringId<StreamId> streamId, bool privacyEnabled);
    }
}
