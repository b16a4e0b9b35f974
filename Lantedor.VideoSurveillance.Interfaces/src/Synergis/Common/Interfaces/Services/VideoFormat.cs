namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// Represents format types for importing and exporting video.
    /// </summary>
    public enum VideoFormat
    {
        /// <summary>
        /// Lantedor proprietary format for video importing and exporting.
        /// This file can only be played with the CitySafe.
        /// </summary>
        G64 = 0,

        /// <summary>
        /// Lantedor Encrypted Export.
        /// This file can only be played with the CitySafe or Lantedor converter.
        /// </summary>
        G64X = 1,

        /// <summary>
        /// Microsoft ASF format for importing and exporting video.
        /// For future extensions & engine switching. Not supported yet.
        /// </summary>
        Asf = 2,

        /// <summary>
        /// MP4 format can be played on many different multimedia players.
        /// It was a .m4v file in AVSync System.
        /// </summary>
        Mp4 = 3
    }
}
