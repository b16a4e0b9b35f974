namespace Lantedor.Media.Common {
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Resolution used for an image or video.
    /// </summary>
    [DataContract]
    public readonly struct Resolution : IEquatable<Resolution> {
        #region Constants

        /// <summary>
        /// Zero resolution.
        /// </summary>
        public static readonly Resolution Zero = new Resolution();

        #endregion Constants

        #region Read-only fields

        /// <summary>
        /// Serialized under the field names m_width and m_height, so renaming them changes the data
        /// contract.
        /// </summary>
        [DataMember]
        private readonly int m_width;

        [DataMember]
        private readonly int m_height;

        #endregion Read-only fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Resolution"/> class.
        /// </summary>
        /// <param name="width">Width in pixels.</param>
        /// <param name="height">Height in pixels.</param>
        /// <exception cref="System.ArgumentException">Width or height is negative.</exception>
        public Resolution(int width, int height) {
            // Zero is allowed (see Zero and IsEmpty); only negative values are rejected.
            Guard.ArgumentNotNegative(width, nameof(width));
            Guard.ArgumentNotNegative(height, nameof(height));
            this.m_width = width;
            this.m_height = height;
        }
        #endregion Constructors

        #region Operators

        /// <summary>
        /// Checks if both <see cref="Resolution"/> values are equal.
        /// </summary>
        public static bool operator ==(Resolution a, Resolution b) => a.Equals(b);

        /// <summary>
        /// Checks if both <see cref="Resolution"/> values are different.
        /// </summary>
        public static bool operator !=(Resolution a, Resolution b) => !(a == b);
        #endregion Operators

        #region Properties

        /// <summary>
        /// Gets the width in pixels.
        /// </summary>
        public int Width => this.m_width;

        /// <summary>
        /// Gets the height in pixels.
        /// </summary>
        public int Height => this.m_height;

        /// <summary>
        /// Gets the aspect ratio expressed as a decimal (width/height).
        /// </summary>
        public double AspectRatio => (double)this.Width / this.Height;

        /// <summary>
        /// If you have a Resolution.Width == 0 || Resolution.Height == 0 then you're in the empty space
        /// </summary>
        public bool IsEmpty => this.m_width == 0 || this.m_height == 0;

        /// <summary>
        /// The area of the resolution. Used to compare which one is superior to each other
        /// </summary>
        public int Area => this.Width * this.Height;

        #endregion Properties

        #region Public methods

        /// <summary>
        /// Parses <see cref="Resolution"/> from string.
        /// </summary>
        /// <param name="resolution"><see cref="Resolution"/> string.</param>
        /// <returns>Resolution.</returns>
        public static Resolution Parse(string resolution) {
            Guard.ArgumentNotNullOrEmptyString(resolution, nameof(resolution));

            // Only a lowercase 'x' separates the parts: "1920x1080" parses, but "1920X1080" does
            // not. int.TryParse accepts surrounding spaces and a sign, so "-5x10" parses and is
            // then rejected by the constructor.
            var parts = resolution.Split('x');
            if (parts.Length != 2 || !int.TryParse(parts[0], out var width) || !int.TryParse(parts[1], out var height)) {
                throw new ArgumentException($"'{resolution}' is not a valid resolution format", nameof(resolution));
            }

            return new Resolution(width, height);
        }

        /// <summary>
        /// Downscale a given resolution while keeping the original aspect ratio.
        /// </summary>
        /// <param name="maximum">Maximum resolution.</param>
        /// <returns>New scaled resolution.</returns>
        public Resolution Downscale(in Resolution maximum) {
            Guard.ArgumentNotBelowRange(1, maximum.Width, nameof(maximum.Width));
            Guard.ArgumentNotBelowRange(1, maximum.Height, nameof(maximum.Height));

            var width = Width;
            var height = Height;

            // The size is unchanged unless either side exceeds the maximum. The binding side is
            // set to its limit, and the other side follows the source aspect ratio but never drops
            // below 1. For example, 1920x1080 into 1280x1024 gives 1280x720.
            if (maximum.Width < width || maximum.Height < height) {
                if (AspectRatio <= maximum.AspectRatio) {
                    height = maximum.Height;
                    width = (int)Math.Max(1, Math.Round(height * AspectRatio));
                } else {
                    width = maximum.Width;
                    height = (int)Math.Max(1, Math.Round(width / AspectRatio));
                }
            }

            return new Resolution(width, height);
        }

        /// <summary>
        /// Upscale a given resolution while keeping the original aspect ratio.
        /// </summary>
        /// <param name="minimum">Minimum resolution.</param>
        /// <returns>New scaled resolution.</returns>
        public Resolution Upscale(in Resolution minimum) {
            Guard.ArgumentNotBelowRange(1, minimum.Width, nameof(minimum.Width));
            Guard.ArgumentNotBelowRange(1, minimum.Height, nameof(minimum.Height));

            int width;
            int height;

            // A source relatively narrower than the minimum is fitted by width and one relatively
            // wider by height, so both sides end at or above the minimum. For example, 640x480
            // with a minimum of 1280x720 gives 1280x960, and 640x360 with 800x800 gives 1422x800.
            // If both sides already meet the minimum, the size is returned unchanged.
            if (minimum.Width > Width && (minimum.Height == 0 || AspectRatio < minimum.AspectRatio)) {
                width = minimum.Width;
                height = (int)Math.Round(width / AspectRatio);
            } else if (minimum.Height > Height) {
                height = minimum.Height;
                width = (int)Math.Round(height * AspectRatio);
            } else {
                return this;
            }

            return new Resolution(width, height);
        }

        /// <summary>
        /// Round up to up a resolution to the next multiple of a given factor.
        /// </summary>
        /// <param name="factor">Factor size of the resolution to be a multiple of.</param>
        public Resolution UpscaleToMultipleOf(int factor) {
            // Rounds each side up to a multiple of factor: 1918x1080 with factor 16 gives
            // 1920x1088. A factor of 0 throws DivideByZeroException.
            int width = ((Width + factor - 1) / factor) * factor;
            int height = ((Height + factor - 1) / factor) * factor;
            return new Resolution(width, height);
        }

        /// <summary>
        /// Checks if the resolution is a multiple of a given factor.
        /// </summary>
        /// <param name="factor">Factor size to check if the resolution is a multiple of.</param>
        public bool IsMultipleOf(int factor) {
            Guard.ArgumentNotBelowRange(1, factor, nameof(factor));
            return Width % factor == 0 && Height % factor == 0;
        }

        /// <summary>
        /// Apply a given pixel aspect ratio to this resolution to stretch it.
        /// </summary>
        /// <param name="par">Pixel aspect ratio to apply.</param>
        public Resolution Apply(in PixelAspectRatio par) {
            return par.Apply(this);
        }

        /// <summary>
        /// Revert a pixel aspect ratio stretching of this resolution.
        /// </summary>
        /// <param name="par">Pixel aspect ratio to revert.</param>
        public Resolution Invert(in PixelAspectRatio par) {
            return par.Revert(this);
        }

        /// <summary>
        /// Crop this resolution.
        /// </summary>
        /// <param name="cropping">Crop dimensions.</param>
        public Resolution Crop(in CropDimension cropping) {
            return cropping.Crop(this);
        }
        #endregion Public methods

        #region System.Object methods

        /// <summary>
        /// Formats the resolution as a descriptive string.
        /// </summary>
        /// <returns>Descriptive string of the resolution.</returns>
        public override string ToString() {
            return $"{this.Width}x{this.Height}";
        }

        /// <summary>
        /// Checks is other is a equal to this.
        /// </summary>
        public override bool Equals(object? obj) {
            if (obj is Resolution res) {
                return this.Equals(res);
            } else {
                return false;
            }
        }

        #endregion System.Object methods

        #region IEquatable<Resolution> Members

        /// <inheritdoc />
        public bool Equals(Resolution other) {
            return this.Width == other.Width && this.Height == other.Height;
        }
        #endregion IEquatable<Resolution> Members

        #region System.Object methods

        /// <inheritdoc />
        public override int GetHashCode() {
            // Equal sizes give equal hashes. The multiplier spreads the width so that swapped
            // sides usually hash differently.
            return this.Width * 397 ^ this.Height;
        }
        #endregion System.Object methods
    }
}
