// Stand-in for the host platform's colour helpers (Lantedor.Drawing.ColorExtensions).
using System.Windows.Media;

namespace Lantedor.Drawing
{
    public static class ColorExtensions
    {
        /// <summary>A white that is all but transparent (alpha 1): it shows nothing yet still takes the mouse.</summary>
        public static Color GetAlmostTransparent()
        {
            return Color.FromArgb(1, 255, 255, 255);
        }
    }
}
