// Stand-in for the host platform's Windows Forms skin manager (Lantedor.Windows.Forms): the skin shared by the Storm controls.
namespace Lantedor.Windows.Forms
{
    public class SkinManager
    {
    }
}
