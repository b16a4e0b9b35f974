/*
 * Converts pixel sizes to and from inches using the bitmap's DPI, with every result computed as
 * pixels divided by (dpi / RatioToInches). Overriding RatioToInches lets a subclass express the
 * same conversions in another unit. For example, 1920 pixels at 96 dpi gives 1920 / 96 = 20
 * inches.
 */
namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;

    using Lantedor.Sentinel.Resources;

    using JetBrains.Annotations;

    internal class InchesCroppingUnit : ICroppingUnit
    {
        #region Private fields

        /// <summary>
        /// Used whenever the bitmap reports a DpiX or DpiY of zero or less.
        /// </summary>
        private const double DefaultDpi = 96;

        #endregion Private fields

        #region Public properties

        [NotNull]
        public virtual string Name => TLanguage.GetString(3831);

        public virtual int RequiredDecimalDigit => 2;

        #endregion Public properties

        #region Protected properties

        /// <summary>
        /// Target units per inch. Dividing the DPI by this gives pixels per target unit, so 1.0
        /// keeps inches.
        /// </summary>
        protected virtual double RatioToInches => 1.0;

        #endregion Protected properties

        #region Public methods

        public decimal ComputeMaxHeight(BitmapSource source)
        {
            var verticalDpi = source.DpiY > 0 ? source.DpiY : DefaultDpi;
            return (decimal)(source.PixelHeight / (verticalDpi / RatioToInches));
        }

        public decimal ComputeMaxWidth(BitmapSource source)
        {
            var horizontalDpi = source.DpiX > 0 ? source.DpiX : DefaultDpi;
            return (decimal)(source.PixelWidth / (horizontalDpi / RatioToInches));
        }

        public decimal ComputeMinHeight(BitmapSource source)
        {
            var verticalDpi = source.DpiY > 0 ? source.DpiY : DefaultDpi;
            // The minimum is a fixed 16 pixels expressed in units, so at 96 dpi it is 16 / 96 ≈
            // 0.1667 inch.
            return (decimal)(16 / (verticalDpi / RatioToInches));
        }

        public decimal ComputeMinWidth(BitmapSource source)
        {
            var horizontalDpi = source.DpiX > 0 ? source.DpiX : DefaultDpi;
            return (decimal)(16 / (horizontalDpi / RatioToInches));
        }

        public decimal ComputeRealHeight(double sourceOverViewBoxDim, Rectangle croppingRectangle, BitmapSource source)
        {
            double verticalDpi = source.DpiY > 0 ? source.DpiY : DefaultDpi;

            // Scales the rectangle's rendered ActualHeight by sourceOverViewBoxDim, then converts:
            // 2 × 150 / 96 = 3.125 inches. An infinite product makes the decimal cast throw
            // OverflowException.
            return (decimal)(sourceOverViewBoxDim * croppingRectangle.ActualHeight / (verticalDpi / RatioToInches));
        }

        public decimal ComputeRealWidth(double sourceOverViewBoxDim, Rectangle croppingRectangle, BitmapSource source)
        {
            double horizontalDpi = source.DpiX > 0 ? source.DpiX : DefaultDpi;

            return (decimal)(sourceOverViewBoxDim * croppingRectangle.ActualWidth / (horizontalDpi / RatioToInches));
        }

        public double ComputeRelativePixelHeight(double sourceOverViewBoxDim, BitmapSource source, decimal unitHeight)
        {
            double verticalDpi = source.DpiY > 0 ? source.DpiY : DefaultDpi;

            // Reverses ComputeRealHeight: 3.125 × 96 / 2 = 150. A zero sourceOverViewBoxDim gives
            // an infinite or NaN double rather than an exception.
            return (double)unitHeight * (verticalDpi / RatioToInches) / sourceOverViewBoxDim;
        }

        public double ComputeRelativePixelWidth(double sourceOverViewboxDim, BitmapSource source, decimal unitWidth)
        {
            double horizontalDpi = source.DpiX > 0 ? source.DpiX : DefaultDpi;

            return (double)unitWidth * (horizontalDpi / RatioToInches) / sourceOverViewboxDim;
        }

        #endregion Public methods
    }
}
