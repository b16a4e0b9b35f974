// Stand-in for the host platform's animation frame rate setting (Lantedor.Windows.Data): applied to WPF timelines.
using System.Windows.Media.Animation;

namespace Lantedor.Windows.Data
{
    public static class FrameRateHelper
    {
        private static int? s_desiredFrameRate;

        public static int? DesiredFrameRate
        {
            get => s_desiredFrameRate;
            set
            {
                s_desiredFrameRate = value;
                if (value.HasValue)
                    Timeline.DesiredFrameRateProperty.OverrideMetadata(typeof(Timeline), new System.Windows.FrameworkPropertyMetadata(value));
            }
        }
    }
}
