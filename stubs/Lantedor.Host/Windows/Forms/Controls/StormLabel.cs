// Stand-in for the host platform's Windows Forms toolkit control StormLabel (Lantedor.Windows.Forms.Controls): the framework's Label.
namespace Lantedor.Windows.Forms.Controls
{
    public class StormLabel : System.Windows.Forms.Label
    {
    }
}
