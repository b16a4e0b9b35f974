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

        /// <summary>The colour of a packed 32-bit ARGB value (alpha in the high byte).</summary>
        public static Color FromArgb(this int argb)
        {
            return Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        /// <summary>The packed 32-bit ARGB value of a colour (alpha in the high byte).</summary>
        public static int ToArgb(this Color color)
        {
            return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
        }
    }
}
