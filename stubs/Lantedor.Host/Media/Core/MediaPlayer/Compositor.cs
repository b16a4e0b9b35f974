// Stand-in for the host media stack's compositor of a player's outputs (Lantedor.Media.Core.MediaPlayer.Compositor).
using System.Windows.Controls;

namespace Lantedor.Media.Core.MediaPlayer
{
    public class Compositor
    {
        /// <summary>The WPF panel the player's video is shown in.</summary>
        public Panel PrimaryOutputControl { get; set; }
    }
}
