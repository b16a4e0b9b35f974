// Stand-in for Lantedor.Windows.Controls.Animations.SpinningBallsAnimation (host platform's busy animation, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls.Animations
{
    public class SpinningBallsAnimation : System.Windows.Controls.Control
    {
    }
}
