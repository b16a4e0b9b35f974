using System;
using System.Drawing;
using System.Runtime.Serialization;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Defines the cropping required on each side of an image.<br/>
    /// The maximum cropping that can be performed on each side is 63 pixels.
    /// </summary>
    [DataContract]
    public readonly struct CropDimension : IEquatable<CropDimension>
    {
        #region Fields

        /// <summary>The maximum cropping dimensions</summary>
        public const int MaximumCropping = 63;

        /// <summary>No cropping</summary>
        public static readonly CropDimension Empty = new(0, 0, 0, 0);

        #endregion

        #region Properties

        /// <summary>Gets the Left dimension of cropping.</summary>
        [DataMember]
        public int Left { get; }

        /// <summary>Gets the Top dimension of cropping.</summary>
        [DataMember]
        public int Top { get; }

        /// <summary>Gets the Right dimension of cropping.</summary>
        [DataMember]
        public int Right { get; }

        /// <summary>Gets the Bottom dimension of cropping.</summary>
        [DataMember]
        public int Bottom { get; }

        /// <summary>Gets the horizontal cropping i.e. the sum of the left and right cropping.</summary>
        public int Horizontal => Left + Right;

        /// <summary>Gets the vertical cropping i.e. the sum of the top and the bottom cropping.</summary>
        public int Vertical => Top + Bottom;

        #endregion

        #region Constructors

        /// <summary>
        /// Each side must lie in 0..MaximumCropping inclusive. Empty, the + operator, MakeCropEven
        /// and Rotate all build their results through this range check, so a sum of two crops can
        /// fail it.
        /// </summary>
        public CropDimension(int left, int top, int right, int bottom)
        {
            Guard.ArgumentInRange(0, MaximumCropping, left, nameof(left));
            Guard.ArgumentInRange(0, MaximumCropping, top, nameof(top));
            Guard.ArgumentInRange(0, MaximumCropping, right, nameof(right));
            Guard.ArgumentInRange(0, MaximumCropping, bottom, nameof(bottom));

            Left = (left);
            Top = (top);
            Right = (right);
            Bottom = (bottom);
        }

        /// <summary>
        /// Internal constructor that skips the boundary check.
        /// </summary>
        #pragma warning disable IDE0060 // Remove unused parameter
        private CropDimension(bool obsoleteMethodFlag, int left, int top, int right, int bottom)
        #pragma warning restore IDE0060 // Remove unused parameter
        {
            // Needed for testing : Previously the did not do activate the boundary check
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// Used only for testing
        /// </summary>
        internal static CropDimension ForTests(int left, int top, int right, int bottom)
        {
            // Skips the range check so tests can build values outside 0..MaximumCropping, such as
            // negative sides or 64.
            return new CropDimension(obsoleteMethodFlag: true, left, top, right, bottom);
        }

        #endregion

        #region Methods

        public override string ToString() => $@"Crop(Left={Left} Top={Top} Right={Right} Bot={Bottom})";

        public bool Equals(CropDimension other) =>
            Left == other.Left &&
            Top == other.Top &&
            Right == other.Right &&
            Bottom == other.Bottom;

        public override bool Equals(object obj) =>
            obj is CropDimension other &&
            Equals(other);

        /// <summary>
        /// Hashes the same four fields that Equals compares, so equal crops always hash alike.
        /// </summary>
        public override int GetHashCode() => (Left, Top, Right, Bottom).GetHashCode();

        public static bool operator ==(CropDimension a, CropDimension b) => a.Equals(b);
        public static bool operator !=(CropDimension a, CropDimension b) => !(a == b);

        /// <summary>Computes the sum of two cropping.</summary>
        /// <param name="a">First cropping operand.</param>
        /// <param name="b">Second cropping operand.</param>
        /// <returns>The sum of two <see cref="CropDimension"/>.</returns>
        public static CropDimension operator +(CropDimension a, CropDimension b) =>
            new(a.Left + b.Left,
                a.Top + b.Top,
                a.Right + b.Right,
                a.Bottom + b.Bottom);

        /// <summary>
        /// Computes the resolution obtained once the cropping is applied to the specified source resolution.
        /// </summary>
        /// <param name="resolution">The source resolution.</param>
        public Resolution Crop(in Resolution resolution) =>
            new(resolution.Width - Horizontal, resolution.Height - Vertical);

        /// <summary>Gets the actual area of the image once cropping is applied.</summary>
        /// <returns>A <see cref="Rectangle"/> representing the actual image.</returns>
        public Rectangle ComputeRectangle(in Resolution resolution) => new(
            x: Left,
            y: Top,
            width: resolution.Width - Horizontal,
            height: resolution.Height - Vertical
        );

        /// <summary>
        /// Adjust the cropping to take the pixel aspect ratio into account.
        /// A ratio above 1 scales the left and right cropping by the ratio,
        /// any other known ratio divides the top and bottom cropping by it.
        /// </summary>
        public CropDimension ApplyApprox(in PixelAspectRatio pixelAspectRatio)
        {
            // Square and Unknown return the crop unchanged; only other ratios reach the scaling
            // below.
            if (pixelAspectRatio == PixelAspectRatio.Square || pixelAspectRatio == PixelAspectRatio.Unknown)
                return this;

            var par = pixelAspectRatio.Value;
            // Math.Ceiling rounds up so no partial pixel is dropped: Left 5 with a ratio of 1.5
            // gives 8, from 7.5.
            if (par > 1)
            {
                // The unchecked constructor is used, so scaled sides may exceed MaximumCropping:
                // Left 63 with a ratio of 1.5 gives 95.
                return new CropDimension(true,
                    left: (int)Math.Ceiling(Left * par),
                    top: Top,
                    right: (int)Math.Ceiling(Right * par),
                    bottom: Bottom);
            }

            // Any other ratio divides the vertical sides instead: Top 9 with a ratio of 0.75 gives
            // 12.
            return new CropDimension(true,
                left: Left,
                top: (int)Math.Ceiling(Top / par),
                right: Right,
                bottom: (int)Math.Ceiling(Bottom / par));
        }

        /// <summary>Makes sure the cropping in the new instance is even (i.e. multiple of 2).</summary>
        /// <returns>A cropping with even dimensions.</returns>
        public CropDimension MakeCropEven()
        {
            var newTop = this.Top;
            var newBottom = this.Bottom;
            var newLeft = this.Left;
            var newRight = this.Right;

            // Adding the low bit rounds odd values up and leaves even ones: 5 becomes 6, 4 stays
            // 4. Rounding never goes down, so the remaining area can only shrink.
            newTop += newTop & 0x01;
            newBottom += newBottom & 0x01;
            newLeft += newLeft & 0x01;
            newRight += newRight & 0x01;

            // The result passes through the range check, so a side already at 63 becomes 64 and
            // fails it.
            return new CropDimension(newLeft, newTop, newRight, newBottom);
        }

        public bool TryCrop(Resolution res, out Resolution croppedResolution)
        {
            // A crop equal to the full width or height passes and gives a zero dimension. Width
            // 100 with Horizontal 100 gives 0; only a negative result fails.
            if (res.Width - Horizontal < 0 ||
                res.Height - Vertical < 0)
            {
                // On failure the output is the input resolution unchanged, so callers must test
                // the return value rather than the output.
                croppedResolution = res;
                return false;
            }
            croppedResolution = Crop(res);
            return true;
        }

        /// <summary>
        /// Returns new CropDimensions for the provided rotation.<br/>
        /// This assumes that the Crop was done BEFORE the rotation.<br/>
        /// The calling code should always apply the crop before the rotation.
        /// </summary>
        /// <param name="rotation">The rotation to apply, in multiples of 90 degrees.</param>
        public CropDimension Rotate(VideoRotation rotation) =>
            rotation.Angle switch
            {
                0 => this,
                90 => new CropDimension(left: Bottom, top: Left, right: Top, bottom: Right),
                180 => new CropDimension(left: Right, top: Bottom, right: Left, bottom: Top),
                270 => new CropDimension(left: Top, top: Right, right: Bottom, bottom: Left),
                _ => throw new ArgumentException($"Invalid rotation :{rotation}"),
            };

        #endregion
    }
}
