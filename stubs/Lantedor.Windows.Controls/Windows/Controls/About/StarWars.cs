// Stand-in for Lantedor.Windows.Controls.About.StarWars (host platform's hidden about-box panel, assembly Lantedor.Windows.Controls).
using System.Windows.Controls;

namespace Lantedor.Windows.Controls.About
{
    public class StarWars : UserControl
    {
    }
}
