// Stand-in for Lantedor.Windows.Controls.LantedorNumericUpDown (host platform's themed numeric up/down box, assembly Lantedor.Windows.Controls).
namespace Lantedor.Windows.Controls
{
    public class LantedorNumericUpDown : NumericUpDown
    {
    }
}
