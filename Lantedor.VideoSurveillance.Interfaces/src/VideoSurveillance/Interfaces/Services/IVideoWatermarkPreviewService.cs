using Lantedor.Synergis.Common.Interfaces.User;
using Lantedor.Media.Common;
using Lantedor.Workspace;
using Lantedor.Workspace.Services;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Renders a watermark overlay for preview without needing live video, and returns the result
    /// as a JPEG byte array.
    /// </summary>
    public interface IVideoWatermarkPreviewService : IService, IWorkspaceExtension
    {
        /// <summary>
        /// Preview watermark
        /// </summary>
        /// <param name="userBurningConfiguration">user burning configuration</param>
        /// <param name="text">text to preview</param>
        /// <param name="previewResolution">resolution of preview</param>
        /// <returns>preview as jpeg image</returns>
        byte[] Preview(UserBurningConfiguration userBurningConfiguration, string text, Resolution previewResolution);
    }
}
