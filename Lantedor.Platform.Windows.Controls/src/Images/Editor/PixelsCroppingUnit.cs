/*
 * Uses pixels as the unit. Bounds come straight from the bitmap's pixel dimensions, and
 * conversions only scale by sourceOverViewBoxDim, ignoring DPI and the source argument. The
 * minimum size is one pixel.
 */
namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    using System;
    using System.Windows.Shapes;

    using Lantedor.Sentinel.Resources;

    using JetBrains.Annotations;

    internal class PixelsCroppingUnit : ICroppingUnit
    {
        #region Public properties

        [NotNull]
        public string Name => TLanguage.GetString(8738);

        /// <summary>
        /// Sizes are whole pixels, so no decimal digits are needed.
        /// </summary>
        public int RequiredDecimalDigit => 0;

        #endregion Public properties

        #region Public methods

        public decimal ComputeMaxHeight(System.Windows.Media.Imaging.BitmapSource source)
        {
            return source.PixelHeight;
        }

        public decimal ComputeMaxWidth(System.Windows.Media.Imaging.BitmapSource source)
        {
            return source.PixelWidth;
        }

        public decimal ComputeMinHeight(System.Windows.Media.Imaging.BitmapSource source)
        {
            return 1;
        }

        public decimal ComputeMinWidth(System.Windows.Media.Imaging.BitmapSource source)
        {
            return 1;
        }

        public decimal ComputeRealHeight(double sourceOverViewBoxDim, Rectangle croppingRectangle, System.Windows.Media.Imaging.BitmapSource source)
        {
            // An infinite factor would make the decimal cast throw OverflowException, so zero is
            // returned instead.
            if (double.IsInfinity(sourceOverViewBoxDim))
                return 0.0M;
            // Uses the rectangle's Height property rather than ActualHeight, and Math.Round rounds
            // halves to even: 2 × 50.25 = 100.5 becomes 100.
            return (decimal)Math.Round(sourceOverViewBoxDim * croppingRectangle.Height);
        }

        public decimal ComputeRealWidth(double sourceOverViewBoxDim, Rectangle croppingRectangle, System.Windows.Media.Imaging.BitmapSource source)
        {
            if (double.IsInfinity(sourceOverViewBoxDim))
                return 0.0M;
            return (decimal)Math.Round(sourceOverViewBoxDim * croppingRectangle.Width);
        }

        public double ComputeRelativePixelHeight(double sourceOverViewBoxDim, System.Windows.Media.Imaging.BitmapSource source, decimal unitHeight)
        {
            // Reverses the scaling without rounding: 101 / 2 = 50.5. A zero factor gives an
            // infinite or NaN result instead of throwing.
            return (double)unitHeight / sourceOverViewBoxDim;
        }

        public double ComputeRelativePixelWidth(double sourceOverViewboxDim, System.Windows.Media.Imaging.BitmapSource source, decimal unitWidth)
        {
            return (double)unitWidth / sourceOverViewboxDim;
        }

        #endregion Public methods
    }
}
