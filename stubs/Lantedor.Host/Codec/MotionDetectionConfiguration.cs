// Stand-in for the host media stack's motion detection settings of a decoder (Lantedor.Codec.MotionDetectionConfiguration).

namespace Lantedor.Codec
{
    public class MotionDetectionConfiguration
    {
        public int Sensitivity { get; set; }

        public int Threshold { get; set; }
    }
}
