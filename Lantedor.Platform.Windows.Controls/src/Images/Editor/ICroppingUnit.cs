/*
 * Declares a unit for cropping sizes. Each unit supplies a display name, a count of decimal
 * digits, minimum and maximum sizes derived from a bitmap, and conversions between a cropping
 * rectangle's on-screen size and the unit.
 */
namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    using System.Windows.Media.Imaging;
    using System.Windows.Shapes;

    public interface ICroppingUnit
    {
        #region Public properties

        string Name
        {
            get;
        }

        int RequiredDecimalDigit
        {
            get;
        }

        #endregion Public properties

        #region Public methods

        decimal ComputeMaxHeight(BitmapSource source);

        decimal ComputeMaxWidth(BitmapSource source);

        decimal ComputeMinHeight(BitmapSource source);

        decimal ComputeMinWidth(BitmapSource source);

        /// <summary>
        /// In the implementations here, the ComputeReal and ComputeRelativePixel methods are
        /// inverse pairs. One multiplies a rectangle size by sourceOverViewBoxDim into units, and
        /// the other divides the units back out.
        /// </summary>
        decimal ComputeRealHeight(double sourceOverViewBoxDim, Rectangle croppingRectangle, BitmapSource source);

        decimal ComputeRealWidth(double sourceOverViewBoxDim, Rectangle croppingRectangle, BitmapSource source);

        double ComputeRelativePixelHeight(double sourceOverViewBoxDim, BitmapSource source, decimal unitHeight);

        double ComputeRelativePixelWidth(double sourceOverViewboxDim, BitmapSource source, decimal unitWidth);

        #endregion Public methods
    }
}
