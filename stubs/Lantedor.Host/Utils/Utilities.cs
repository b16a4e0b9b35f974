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
    }
}
