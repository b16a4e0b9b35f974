// Stand-in for the platform SDK's parameters a video extension starts with (Lantedor.Sdk.Media.Video.InitializationParameters).
using System;
using System.Windows.Controls;

namespace Lantedor.Sdk.Media.Video
{
    public class InitializationParameters
    {
        public InitializationParameters()
        {
        }

        /// <summary>Copies the media player's parameters.</summary>
        public InitializationParameters(Lantedor.Media.Events.InitializationParameters parameters)
        {
            if (parameters == null)
                throw new ArgumentNullException(nameof(parameters));
            VideoUri = parameters.VideoUri;
            AudioUri = parameters.AudioUri;
            PhysicalAddress = parameters.PhysicalAddress;
            RenderingSurface = parameters.RenderingSurface;
            StretchVideo = parameters.StretchVideo;
        }

        public string VideoUri { get; set; }

        public string AudioUri { get; set; }

        public string PhysicalAddress { get; set; }

        public Canvas RenderingSurface { get; set; }

        public bool StretchVideo { get; set; }
    }
}
