// Stand-in for the media player's parameters for starting a video extension (Lantedor.Media.Events.InitializationParameters).
using System.Windows.Controls;

namespace Lantedor.Media.Events
{
    public class InitializationParameters
    {
        public string AudioUri { get; set; }

        public string VideoUri { get; set; }

        public string PhysicalAddress { get; set; }

        public Canvas RenderingSurface { get; set; }

        public bool StretchVideo { get; set; }
    }
}
