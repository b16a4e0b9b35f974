// Stand-in for the host platform's numeric helpers (Lantedor.Platform.Common.MathHelper).
namespace Lantedor.Platform.Common
{
    public static class MathHelper
    {
        /// <summary>The value held between min and max.</summary>
        public static double Clamp(double value, double min, double max) => value < min ? min : (value > max ? max : value);
    }
}
