using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Defines a color in the HSV (Hue-Saturation-Value) space.
    /// </summary>
    internal struct HsvColor
    {
        public HsvColor(double h, double s, double v)
        {
            H = h;
            S = s;
            V = v;
        }

        /// <summary>
        /// Hue and is defined on the range [0, 360]
        /// </summary>
        public double H;

        /// <summary>
        /// Saturation and is defined on the range [0, 1]
        /// </summary>
        public double S;

        /// <summary>
        /// Value defined on the rang [0, 1]
        /// </summary>
        public double V;
    }

    internal static class ColorUtilities
    {
        /// <summary>
        /// Arguments come in r, b, g order. Returns H in degrees [0, 360), S in [0, 1] and V scaled
        /// from 0..255 to [0, 1]. For example, r=255, b=0, g=0 gives H=0, S=1, V=1.
        /// </summary>
        public static HsvColor ConvertRgbToHsv(int r, int b, int g)
        {
            double delta, min;
            double h = 0, s;

            min = Math.Min(Math.Min(r, g), b);//minimum of rgb
            var v = Math.Max(Math.Max(r, g), b);// v

            delta = v - min;

            // Black has no saturation, and this check avoids dividing by zero.
            if (v == 0.0)
            {
                s = 0;
            }
            else
            {
                s = delta / v;
            }

            // Greys have an undefined hue, so 0 is used.
            if (s == 0)
            {
                h = 0.0;
            }
            else
            {
                if (r == v)
                {
                    h = (g - b) / delta;
                }
                else if (g == v)
                {
                    h = 2 + (b - r) / delta;
                }
                else if (b == v)
                {
                    h = 4 + (r - g) / delta;
                }

                // The sector offset becomes degrees here. A red maximum with g < b goes negative
                // and is wrapped below. For example, r=255, g=0, b=128 gives -128/255*60 ≈ -30.1,
                // which becomes 329.9.
                h *= 60;

                if (h < 0.0)
                {
                    h = h + 360;
                }
            }

            return new HsvColor { H = h, S = s, V = v / 255.0 };
        }

        /// <summary>
        /// Converts an HSV color to RGB color space.
        /// </summary>
        /// <param name="h">Hue must be on the range [0, 360]</param>
        /// <param name="s">Saturation must be on the range [0, 1]</param>
        /// <param name="v">Value must be on the range [0, 1]</param>
        /// <returns>The RGB color.</returns>
        public static Color ConvertHsvToRgb(double h, double s, double v)
        {
            double r, g, b;

            if (s == 0)
            {
                //achromatic (grey)
                r = v;
                g = v;
                b = v;
            }
            else
            {
                // A hue of 360 is mapped to sector 0 so that it yields the same colour as 0.
                if (h == 360)
                {
                    h = 0;
                }
                else
                {
                    h = h / 60;
                }

                // i is the 60-degree sector (0..5) and f is the position inside it. For example,
                // h=90 gives 1.5, so i=1 and f=0.5.
                var i = (int)Math.Truncate(h);
                var f = h - i;                      //fractional part of hue

                var aa = v * (1 - s);
                var bb = v * (1 - (s * f));
                var cc = v * (1 - (s * (1 - f)));
                switch (i)
                {
                    case 0:
                        r = v;
                        g = cc;
                        b = aa;
                        break;
                    case 1:
                        r = bb;
                        g = v;
                        b = aa;
                        break;
                    case 2:
                        r = aa;
                        g = v;
                        b = cc;
                        break;
                    case 3:
                        r = aa;
                        g = bb;
                        b = v;
                        break;
                    case 4:
                        r = cc;
                        g = aa;
                        b = v;
                        break;
                    default:
                        r = v;
                        g = aa;
                        b = bb;
                        break;
                }
            }

            // The casts truncate rather than round, so 0.999*255 = 254.7 becomes 254.
            return Color.FromArgb(255, (byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
        }

        /// <summary>
        /// Generates a list of colors traversing the hue spectrum.
        /// </summary>
        public static List<Color> GenerateHsvSpectrum()
        {
            var colorList = new List<Color>(8);
            // Steps of 12 degrees from 0 to 336, then red is added again to close the ring, giving
            // 30 colours in all.
            for (var i = 0; i < 29; i++)
            {
                colorList.Add(ConvertHsvToRgb(i * 12, 1.0, 1.0));
            }
            colorList.Add(ConvertHsvToRgb(0, 1.0, 1.0));

            return colorList;
        }
    }
}
