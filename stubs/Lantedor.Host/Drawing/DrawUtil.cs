// Stand-in for the host platform's drawing helpers (Lantedor.Drawing.DrawUtil).
using System;
using System.Windows;

namespace Lantedor.Drawing
{
    public static class DrawUtil
    {
        /// <summary>The largest size of <paramref name="size"/>'s aspect ratio that fits in <paramref name="maxSize"/>.</summary>
        public static Size SizeRectWithConstantAspectRatio(Size size, Size maxSize)
        {
            double factor = Math.Min(maxSize.Width / size.Width, maxSize.Height / size.Height);
            return new Size(size.Width * factor, size.Height * factor);
        }
    }
}
