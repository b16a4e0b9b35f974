using Lantedor.VideoSurveillance.Interfaces.Controls;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// A configuration page view that can show a video preview of the configured entity.
    /// </summary>
    public interface IVideoPreviewSupport
    {
        /// <summary>Gets or sets the video preview control shown by the view.</summary>
        IEntityPreviewControl VideoPreviewControl { get; set; }
    }
}
