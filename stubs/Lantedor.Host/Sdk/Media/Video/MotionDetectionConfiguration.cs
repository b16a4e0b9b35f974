// Stand-in for the platform SDK's motion detection settings of an extension (Lantedor.Sdk.Media.Video.MotionDetectionConfiguration).
using System;

namespace Lantedor.Sdk.Media.Video
{
    public class MotionDetectionConfiguration
    {
        public MotionDetectionConfiguration()
        {
        }

        /// <summary>Copies the media player's settings.</summary>
        public MotionDetectionConfiguration(Lantedor.Codec.MotionDetectionConfiguration configuration)
        {
            if (configuration == null)
                return;
            Sensitivity = configuration.Sensitivity;
            Threshold = configuration.Threshold;
        }

        public int Sensitivity { get; set; }

        public int Threshold { get; set; }

        public Lantedor.Codec.MotionDetectionConfiguration ToInternal()
            => new Lantedor.Codec.MotionDetectionConfiguration { Sensitivity = Sensitivity, Threshold = Threshold };
    }
}
