namespace Lantedor.Media.Common {
    using System;
    using System.Runtime.Serialization;
    using Lantedor.VideoSurveillance.Common.Enumerations;

    /// <summary>
    /// An instance of a PixelAspectRatio.
    /// </summary>
    [DataContract]
    public readonly struct PixelAspectRatio : IEquatable<PixelAspectRatio> {
        /// <summary>
        /// The unknown pixel aspect ratio.
        /// </summary>
        public static readonly PixelAspectRatio Unknown = default;

        /// <summary>
        /// The square pixel aspect ratio.
        /// </summary>
        public static readonly PixelAspectRatio Square = new PixelAspectRatio(1, 1);

        /// <summary>
        /// Numerator of the fraction representing the pixel aspect ratio.
        /// </summary>
        [field: DataMember(Name = nameof(Numerator))]
        public int Numerator {
            get;
        }

        /// <summary>
        /// Denominator of the fraction representing the pixel aspect ratio.
        /// </summary>
        [field: DataMember(Name = nameof(Denominator))]
        public int Denominator {
            get;
        }

        /// <summary>
        /// Fraction value representing the pixel aspect ratio.
        /// </summary>
        public double Value => (double)Numerator / Denominator;

        /// <summary>
        /// Initializes a new instance of the <see cref="PixelAspectRatio"/> struct.
        /// </summary>
        /// <param name="numerator">Numerator value.</param>
        /// <param name="denominator">Denominator value.</param>
        public PixelAspectRatio(int numerator, int denominator) {
            // Zero or negative terms are rejected, so only Unknown (the default, 0:0) has zero
            // terms. Value on Unknown is NaN.
            if (numerator <= 0 || denominator <= 0) {
                throw new ArgumentException($"Pixel aspect ratio {numerator}:{denominator} is invalid");
            }

            // Storing the reduced fraction makes equal ratios compare and hash equal: 32:30 is
            // kept as 16:15.
            int denom = GetGreatestCommonDenom(numerator, denominator);

            Numerator = numerator / denom;
            Denominator = denominator / denom;
        }

        /// <summary>
        /// Get pixel aspect ratio for stretching the original picture, so it can maintain its aspect ratio.
        /// </summary>
        /// <param name="resolution">Original resolution.</param>
        /// <param name="numerator">Aspect ratio numerator.</param>
        /// <param name="denominator">Aspect ratio denominator.</param>
        public static PixelAspectRatio FromImageAspectRatio(in Resolution resolution, int numerator, int denominator) {
            // Example: 720x576 shown as 4:3 gives 2304:2160, which reduces to 16:15. A zero width
            // or height throws in the constructor.
            return new PixelAspectRatio(numerator * resolution.Height, denominator * resolution.Width);
        }

        /// <summary>
        /// Get AspectRatio as integers based on target resolution.
        /// </summary>
        /// <param name="frameBufferSize">Resolution for converting pixel aspect ratio to regular image aspect ratio.</param>
        public (int numerator, int denominator) ToImageAspectRatio(in Resolution frameBufferSize) {
            // Example: 16:15 on 720x576 gives 11520:8640, which reduces to 4:3. A zero width gives
            // a numerator of 0, the helper then returns 1, and the pair is returned unreduced.
            int numerator = Numerator * frameBufferSize.Width;
            int denominator = Denominator * frameBufferSize.Height;

            int denom = GetGreatestCommonDenom(numerator, denominator);

            return (numerator / denom, denominator / denom);
        }

        /// <summary>
        /// Stretch a given resolution to according to this pixel aspect ratio.
        /// </summary>
        /// <param name="resolution">Resolution to stretch according to this pixel aspect ratio.</param>
        public Resolution Apply(in Resolution resolution) {
            // This also holds for Unknown (0 == 0), so Unknown leaves the size untouched.
            if (Numerator == Denominator) {
                return resolution;
            }

            // Only one side is ever enlarged, never reduced: wide pixels widen the frame and tall
            // pixels heighten it. Rounding up keeps the whole source covered: 4:3 on 720x576 gives
            // 960x576, and 8:9 gives 720x648.
            if (Numerator > Denominator) {
                return new Resolution((int)Math.Ceiling(resolution.Width * Numerator / (double)Denominator), resolution.Height);
            } else {
                int height = (int)Math.Ceiling(resolution.Height * Denominator / (double)Numerator);
                return new Resolution(resolution.Width, height);
            }
        }

        /// <summary>
        /// Reverts your stretch to according to this pixel aspect ratio.
        /// </summary>
        /// <param name="resolution">Stretched resolution.</param>
        public Resolution Revert(in Resolution resolution) {
            if (Numerator == Denominator) {
                return resolution;
            }

            // Mirrors Apply but rounds down: 960x576 reverted by 4:3 gives 720x576.
            if (Numerator > Denominator) {
                return new Resolution((int)Math.Floor(resolution.Width * Denominator / (double)Numerator), resolution.Height);
            } else {
                int height = (int)Math.Floor(resolution.Height * Numerator / (double)Denominator);
                return new Resolution(resolution.Width, height);
            }
        }

        /// <summary>
        /// Create a new pixel aspect ratio to compensate for a video rotation.
        /// </summary>
        /// <param name="r">Video rotation to compensate for.</param>
        public PixelAspectRatio Rotate(VideoRotation r) {
            // Any angle that is not a multiple of 180, such as 90 or 270, swaps the terms, because
            // the frame's axes trade places.
            if (r.Angle % 180 != 0 && this != Unknown) {
                return new PixelAspectRatio(Denominator, Numerator);
            } else {
                return this;
            }
        }

        /// <summary>
        /// Checks if both values are equal.
        /// </summary>
        public static bool operator ==(PixelAspectRatio a, PixelAspectRatio b) => a.Equals(b);

        /// <summary>
        /// Checks if both values are different.
        /// </summary>
        public static bool operator !=(PixelAspectRatio a, PixelAspectRatio b) => !(a == b);

        /// <inheritdoc />
        public bool Equals(PixelAspectRatio other) {
            return Numerator == other.Numerator && Denominator == other.Denominator;
        }

        /// <inheritdoc />
        public override bool Equals(object? obj) {
            if (obj is PixelAspectRatio par) {
                return Equals(par);
            } else {
                return false;
            }
        }

        /// <inheritdoc />
        public override int GetHashCode() {
            return (Numerator, Denominator).GetHashCode();
        }

        /// <inheritdoc />
        public override string ToString() {
            return (this != Unknown) ? $"{Numerator}:{Denominator} (~{Value:F4})" : "Unknown";
        }

        #region Helpers

        /// <summary>
        /// Euclid's algorithm. For example, gcd(2304, 2160) finds the remainder 144 and then ends.
        /// It returns 1 when either input is zero.
        /// </summary>
        private static int GetGreatestCommonDenom(int int1, int int2) {
            int max = Math.Max(int1, int2);
            int min = Math.Min(int1, int2);

            while (min != 0) // euclids algorithm
            {
                int tmp = max % min;

                if (tmp == 0) {
                    return min;
                } else {
                    max = min;
                    min = tmp;
                }
            }

            return 1;
        }
        #endregion Helpers
    }
}
