using System;
using System.IO;

namespace Lantedor.UnitAssistant.Enrollment.Interface.Products
{
    /// <summary>
    /// Each method returns an array of FileInfo that callers enumerate. The instance is disposable,
    /// so release it with Dispose.
    /// </summary>
    public interface IVideoUnitFileFinder : IDisposable
    {
        /// <summary>
        /// Finds all cam2 files.
        /// </summary>
        /// <returns>The found cam2 files.</returns>
        FileInfo[] FindCam2Files();

        /// <summary>
        /// Finds all cam files.
        /// </summary>
        /// <returns>The found cam files.</returns>
        FileInfo[] FindCamFiles();

        /// <summary>
        /// Finds all cam extensions xml files.
        /// </summary>
        /// <returns>The found cam extensions xml files.</returns>
        FileInfo[] FindExtensionXmlFiles();
    }
}
