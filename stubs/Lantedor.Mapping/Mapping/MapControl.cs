// Stand-in for Lantedor.Mapping.MapControl (host platform's map control, the base of 034's map control, assembly Lantedor.Mapping).
namespace Lantedor.Mapping
{
    public class MapControl : System.Windows.Controls.UserControl
    {
    }
}
