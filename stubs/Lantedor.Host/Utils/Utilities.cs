// Stand-in for the host platform's utilities (Lantedor.Utils.Utilities): where this process's binaries are; times for logs.
using System;
using System.IO;
using System.Reflection;

namespace Lantedor.Utils
{
    public static class Utilities
    {
        /// <summary>The time as written in logs, with or without its milliseconds.</summary>
        public static string ToLogTime(DateTime time, bool withMilliseconds)
            => time.ToString(withMilliseconds ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>The folder of the program that started this process (its entry assembly), else the domain's base folder.</summary>
        public static string GetCurrentProcessBinariesPath()
        {
            var entry = Assembly.GetEntryAssembly();
            return entry != null && !string.IsNullOrEmpty(entry.Location)
                ? Path.GetDirectoryName(entry.Location)
                : AppDomain.CurrentDomain.BaseDirectory;
        }

        /// <summary>The time as logs write it.</summary>
        public static string ToLogTime(DateTime time) => time.ToLogTime();

        /// <summary>Renders the visual at 96 dpi into a writeable bitmap of that size.</summary>
        public static System.Windows.Media.Imaging.WriteableBitmap RenderWriteableBitmap(System.Windows.Media.Visual visual, System.Windows.Size size)
        {
            var target = new System.Windows.Media.Imaging.RenderTargetBitmap((int)size.Width, (int)size.Height, 96, 96, System.Windows.Media.PixelFormats.Pbgra32);
            target.Render(visual);
            return new System.Windows.Media.Imaging.WriteableBitmap(target);
        }

        /// <summary>The text without its accents (the combining marks of its decomposed form).</summary>
        public static string RemoveDiacritics(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var result = new System.Text.StringBuilder(text.Length);
            foreach (char c in text.Normalize(System.Text.NormalizationForm.FormD))
            {
                if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
                    result.Append(c);
            }
            return result.ToString().Normalize(System.Text.NormalizationForm.FormC);
        }

        /// <summary>Whether the text is a Guid.</summary>
        public static bool IsGuid(string text) => Guid.TryParse(text, out _);

        /// <summary>The bitmap as a frozen WPF image (through PNG, so transparency stays).</summary>
        public static System.Windows.Media.Imaging.BitmapImage ConvertBitmapToBitmapImage(System.Drawing.Bitmap bitmap)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                stream.Position = 0;
                var image = new System.Windows.Media.Imaging.BitmapImage();
                image.BeginInit();
                image.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                image.StreamSource = stream;
                image.EndInit();
                image.Freeze();
                return image;
            }
        }

        /// <summary>
        /// Whether the segment (x1, y1)-(x2, y2) meets the rectangle with corners (rx1, ry1) and (rx2, ry2) (in any order):
        /// an end inside, or a crossing of one of its sides (Liang-Barsky clipping).
        /// </summary>
        public static bool SegmentIntersectRectangle(double x1, double y1, double x2, double y2, double rx1, double ry1, double rx2, double ry2)
        {
            double left = Math.Min(rx1, rx2), right = Math.Max(rx1, rx2), bottom = Math.Min(ry1, ry2), top = Math.Max(ry1, ry2);
            double dx = x2 - x1, dy = y2 - y1, t0 = 0, t1 = 1;
            double[] p = { -dx, dx, -dy, dy };
            double[] q = { x1 - left, right - x1, y1 - bottom, top - y1 };
            for (int i = 0; i < 4; i++)
            {
                if (p[i] == 0)
                {
                    if (q[i] < 0)
                    {
                        return false;
                    }
                    continue;
                }
                double t = q[i] / p[i];
                if (p[i] < 0)
                {
                    t0 = Math.Max(t0, t);
                }
                else
                {
                    t1 = Math.Min(t1, t);
                }
                if (t0 > t1)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
