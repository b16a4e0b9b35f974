// Stand-in for the host platform's screen resolution helper (Lantedor.Windows.Data.Helpers.DpiHelper): the screen is high DPI above 96 dots per inch.
using System.Windows;

namespace Lantedor.Windows.Data.Helpers
{
    public static class DpiHelper
    {
        /// <summary>Whether the primary screen is scaled above 100% (more than 96 dots per inch).</summary>
        public static bool IsHighDpi => SystemParameters.PrimaryScreenHeight > 0 && System.Windows.Forms.Screen.PrimaryScreen != null
            && System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height > SystemParameters.PrimaryScreenHeight;
    }
}
