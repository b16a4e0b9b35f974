/*
 * Maps a pair of NTSC dimensions (x, y) and a pair of PAL dimensions (xp, yp), together with a
 * crop flag and the signal rate, to a named resolution. The branches are tested in order and the
 * first match wins. When nothing matches, the result is Unknown.
 */
using Lantedor.Sentinel.Common.Config.Enumerations;

namespace Lantedor.Archiver.Common
{
    /// <summary>
    /// Class containing set of helper method to deal with <see cref="KnownResolutions"/>.
    /// </summary>
    public static class KnownResolutionsHelpers
    {
        #region Methods

        /// <summary>
        /// Gets the known resolution based on the signal rate.
        /// </summary>
        /// <param name="x">Maximum width of the image.</param>
        /// <param name="y">Maximum height of the image.</param>
        /// <param name="xp">Maximum width of the image.</param>
        /// <param name="yp">Maximum height of the image.</param>
        /// <param name="crop">Indicates the image is crop to the active picture.</param>
        /// <param name="videoSignalRate">Video signal rate.</param>
        /// <returns>Resolution according to if given values.</returns>
        public static KnownResolutions GetKnownResolution(int x, int y, int xp, int yp, bool crop, VideoSignalRate videoSignalRate)
        {
            var knownResolution = KnownResolutions.Unknown;
            // All four dimensions at zero give no information, so the method returns Unknown
            // straight away.
            if (x == 0 && y == 0 && xp == 0 && yp == 0)
            {
                return knownResolution;
            }

            var isNtsc = videoSignalRate == VideoSignalRate.Rate60;
            var isPal = videoSignalRate == VideoSignalRate.Rate50;
            var isAutoDetect = x == 0 && y == 0;
            // With a 50 rate, or with x and y both zero and a rate other than 60, only the PAL
            // pair is checked. With a 60 rate, only the NTSC pair is checked. With any other rate
            // and a non-zero x or y, both pairs must match. The two flags are never true together.
            // For example, at Rate50 with xp 352 and yp 288, the first two branches fail on xp and
            // yp, and the third returns Cif.
            var shouldBePal = isPal || (isAutoDetect && !isNtsc);
            var shouldBeNtsc = isNtsc;
            if ((shouldBePal || x == 176 && y == 120) && (shouldBeNtsc || xp == 176 && yp == 144))
            {
                knownResolution = KnownResolutions.QCif;
            }
            else if ((shouldBePal || x == 176 && y == 240) && (shouldBeNtsc || xp == 176 && yp == 288))
            {
                knownResolution = KnownResolutions.HalfCif;
            }
            else if ((shouldBePal || x == 352 && y == 240) && (shouldBeNtsc || xp == 352 && yp == 288))
            {
                knownResolution = KnownResolutions.Cif;
            }
            else if ((shouldBePal || x == 704 && y == 240 && !crop) && (shouldBeNtsc || xp == 704 && yp == 288 && !crop))
            {
                knownResolution = KnownResolutions.TwoCif;
            }
            else if ((shouldBePal || x == 352 && y == 384) && (shouldBeNtsc || xp == 352 && yp == 480))
            {
                knownResolution = KnownResolutions.TwoCif;
            }
            else if ((shouldBePal || x == 704 && y == 240 && crop) && (shouldBeNtsc || xp == 704 && yp == 288 && crop))
            {
                knownResolution = KnownResolutions.TwoCifHorizontal;
            }
            else if ((shouldBePal || x == 352 && y == 480) && (shouldBeNtsc || xp == 352 && yp == 576))
            {
                knownResolution = KnownResolutions.TwoCifVertical;
            }
            else if ((shouldBePal || x == 704 && y == 480 && crop) && (shouldBeNtsc || xp == 704 && yp == 576 && crop))
            {
                knownResolution = KnownResolutions.TwoCifExp;
            }
            else if ((shouldBePal || x == 704 && y == 480 && !crop) && (shouldBeNtsc || xp == 704 && yp == 576 && !crop))
            {
                knownResolution = KnownResolutions.FourCif;
            }
            else if ((shouldBePal || x == 480 && y == 480) && (shouldBeNtsc || xp == 480 && yp == 576))
            {
                knownResolution = KnownResolutions.TwoThirdD1;
            }
            else if ((shouldBePal || x == 528 && y == 480) && (shouldBeNtsc || xp == 528 && yp == 576))
            {
                knownResolution = KnownResolutions.ThreeQuarterD1;
            }
            else if ((shouldBePal || x == 720 && y == 480) && (shouldBeNtsc || xp == 720 && yp == 576))
            {
                knownResolution = KnownResolutions.D1;
            }
            else if ((shouldBePal || x == 640 && y == 480) && (shouldBeNtsc || xp == 640 && yp == 480))
            {
                knownResolution = KnownResolutions.Vga;
            }

            return knownResolution;
        }
        #endregion
    }
}
