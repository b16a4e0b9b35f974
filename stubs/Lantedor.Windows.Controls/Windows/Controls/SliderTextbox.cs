// Stand-in for Lantedor.Windows.Controls.SliderTextbox (host platform's slider with a text box, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class SliderTextbox : System.Windows.Controls.Slider
    {
    }
}
