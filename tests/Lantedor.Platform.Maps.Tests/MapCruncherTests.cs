using System;
using System.Windows;
using Lantedor.Platform.Maps.Tiles;
using Xunit;

namespace Lantedor.Platform.Maps.Tests
{
    // The tiles themselves are drawn with WPF, which Mono lacks; the plan of the cutting (the image squared into the
    // 256-pixel level-0 tile, scaled by 2^level, 4^level tiles a level) is the cruncher's own arithmetic.
    public class MapCruncherTests
    {
        [Fact]
        public void AWideImageIsCentredInTheSquareAndEachLevelDoublesItsResolution()
        {
            using (var cruncher = new MapCruncher(Guid.NewGuid()))
            {
                var resolutionBase = cruncher.CalculateResolutionBaseCoordinates(2000, 1000);
                var squaringBase = cruncher.CalculateSquaringBaseCoordinates(2000, 1000);

                Assert.Equal(new Point(1, 0.5), resolutionBase);
                Assert.Equal(new Point(0, 64), squaringBase);
                Assert.Equal(new Point(1024, 512), cruncher.CalculateRenderingResolution(2, resolutionBase));
                Assert.Equal(new Point(0, 256), cruncher.CalculateRenderingSquaringOffset(2, squaringBase));
                Assert.Equal(4 + 16 + 64, cruncher.GetImageCount(3));
            }
        }
    }
}
