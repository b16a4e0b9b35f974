/*
 * Maps a legacy stream resolution to a pixel aspect ratio. Known QCIF, CIF, 4CIF and D1 sizes with
 * an NTSC or PAL height get a ratio derived from a 4:3 image shape, the same sizes turned on their
 * side get one from 3:4, and any other size keeps square pixels. The single method does this with
 * two switches run in turn, the first keyed on width and the second on height.
 */
namespace Lantedor.Media.Common.Video
{
    /// <summary>
    /// A static class containing helper methods to extract frame dimensions based on resolution for non Lantedor Servers
    /// </summary>
    public static class LegacyVideoDimensionsHelper
    {
        /// <summary>
        /// Widths are shared by NTSC and PAL; only the height tells the two systems apart.
        /// </summary>
        private const int StreamWidthNtscPalQcif = 176;
        private const int StreamWidthNtscPalCif = 352;
        private const int StreamWidthNtscPal4Cif = 352 * 2;
        private const int StreamWidthNtscPalD1 = 720; //can't multiply due to 90k clock

        /// <summary>
        /// NTSC heights are 120 times 1, 2 and 4, and PAL heights are 144 times the same factors.
        /// </summary>
        private const int StreamHeightNtscQcif = 120;
        private const int StreamHeightNtscCif = StreamHeightNtscQcif * 2;
        private const int StreamHeightNtsc4Cif = StreamHeightNtscQcif * 4;
        private const int StreamHeightPalQcif = 144;
        private const int StreamHeightPalCif = StreamHeightPalQcif * 2;
        private const int StreamHeightPal4Cif = StreamHeightPalQcif * 4;

        /// <summary>
        /// Gets the legacy aspect ratio from a resolution with legacy (Pre 6.6) onvif streams.
        /// </summary>
        /// <param name="streamDimensions">the resolution of the stream from which to retrieve aspect ratio</param>
        /// <returns>The Pixel aspect ratio of the stream</returns>
        public static PixelAspectRatio GetLegacyAspectRatio(Resolution streamDimensions)
        {
            // Kept for any size the switches do not list, such as 640x480, whose width matches no
            // case.
            PixelAspectRatio aspectRatio = PixelAspectRatio.Square;

            switch (streamDimensions.Width)
            {
                // QCIF accepts only the two QCIF heights, for example 176x144 or 176x120.
                case StreamWidthNtscPalQcif when streamDimensions.Height == StreamHeightNtscQcif || streamDimensions.Height == StreamHeightPalQcif:
                    aspectRatio = PixelAspectRatio.FromImageAspectRatio(in streamDimensions, 4, 3);

                    break;

                // Widths 352, 704 and 720 share one body and accept any CIF or 4CIF height, so
                // 704x480 and 352x576 both get the 4:3 ratio.
                case StreamWidthNtscPalCif when streamDimensions.Height == StreamHeightNtscCif ||
                        streamDimensions.Height == StreamHeightPalCif ||
                        streamDimensions.Height == StreamHeightNtsc4Cif ||
                        streamDimensions.Height == StreamHeightPal4Cif:
                case StreamWidthNtscPal4Cif when streamDimensions.Height == StreamHeightNtscCif ||
                        streamDimensions.Height == StreamHeightPalCif ||
                        streamDimensions.Height == StreamHeightNtsc4Cif ||
                        streamDimensions.Height == StreamHeightPal4Cif:
                case StreamWidthNtscPalD1 when streamDimensions.Height == StreamHeightNtscCif ||
                        streamDimensions.Height == StreamHeightPalCif ||
                        streamDimensions.Height == StreamHeightNtsc4Cif ||
                        streamDimensions.Height == StreamHeightPal4Cif:
                    aspectRatio = PixelAspectRatio.FromImageAspectRatio(in streamDimensions, 4, 3);
                    break;
            }

            // The same table with width and height swapped, for portrait streams; here the width
            // constants stand for heights. For 480x720 the height 720 and width 480 match, giving
            // the 3:4 ratio. The heights matched here (176, 352, 704, 720) are none of the heights
            // the first switch accepts, so at most one switch assigns a value.
            switch (streamDimensions.Height)
            {
                case StreamWidthNtscPalQcif when streamDimensions.Width == StreamHeightNtscQcif ||
                        streamDimensions.Width == StreamHeightPalQcif:
                    aspectRatio = PixelAspectRatio.FromImageAspectRatio(in streamDimensions, 3, 4);

                    break;

                case StreamWidthNtscPalCif when streamDimensions.Width == StreamHeightNtscCif ||
                        streamDimensions.Width == StreamHeightPalCif ||
                        streamDimensions.Width == StreamHeightNtsc4Cif ||
                        streamDimensions.Width == StreamHeightPal4Cif:
                case StreamWidthNtscPal4Cif when streamDimensions.Width == StreamHeightNtscCif ||
                        streamDimensions.Width == StreamHeightPalCif ||
                        streamDimensions.Width == StreamHeightNtsc4Cif ||
                        streamDimensions.Width == StreamHeightPal4Cif:
                case StreamWidthNtscPalD1 when streamDimensions.Width == StreamHeightNtscCif ||
                        streamDimensions.Width == StreamHeightPalCif ||
                        streamDimensions.Width == StreamHeightNtsc4Cif ||
                        streamDimensions.Width == StreamHeightPal4Cif:
                    aspectRatio = PixelAspectRatio.FromImageAspectRatio(in streamDimensions, 3, 4);
                    break;
            }

            return aspectRatio;
        }
    }
}
