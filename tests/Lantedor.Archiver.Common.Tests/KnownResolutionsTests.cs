/*
 * Checks that 720 x 576 at 50 Hz, with both NTSC dimensions zero, resolves to D1.
 */
using Lantedor.Sentinel.Common.Config.Enumerations;
using Xunit;

namespace Lantedor.Archiver.Common.Tests
{
    public class KnownResolutionsTests
    {
        [Fact]
        public void A_pal_size_given_without_the_ntsc_one_gives_its_resolution()
        {
            Assert.Equal(KnownResolutions.D1, KnownResolutionsHelpers.GetKnownResolution(0, 0, 720, 576, false, VideoSignalRate.Rate50));
        }
    }
}
