using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// This class describes the encoding 'profile' for a video stream.
    /// </summary>
    [DataContract]
    public class EncoderParameters : IEncoderParameters, IEquatable<EncoderParameters>
    {
        /// <summary>
        /// The default image quality value (if not specified).
        /// </summary>
        public const int DefaultImageQuality = -1;

        /// <summary>
        /// Bitrate in bits per second.
        /// </summary>
        [DataMember]
        public int Bitrate { get; private set; }

        /// <summary>
        /// True if the video bitrate should remain constant.
        /// </summary>
        [DataMember]
        public bool ConstantBitrate { get; private set; }

        /// <summary>
        /// Gets the group of picture size.
        /// </summary>
        [DataMember]
        public int GopSize { get; private set; }

        /// <summary>
        /// Gets the maximum resolution and if the video image should be resized or not.
        /// </summary>
        [DataMember]
        public Resolution MaximumResolution { get; private set; }

        /// <summary>
        /// A number from 1 to 100 where 100 is the best image quality though also the biggest image size.
        /// </summary>
        [DataMember]
        public int ImageQuality { get; private set; }

        /// <summary>
        /// Target frame rate on which to send the stream, normally 30 fps.
        /// </summary>
        [DataMember]
        public int TargetFrameRate { get; private set; }

        /// <summary>Initializes a new instance of the <see cref="EncoderParameters"/> class.</summary>
        /// <param name="bitrate">The bitrate in bits per second.</param>
        /// <param name="isConstantBitRate">True if constant bit rate; If false, variable bit rate.</param>
        /// <param name="gopsize">Size of the group of picture.</param>
        /// <param name="maxResolution"> The maximum resolution and if the video image should be resized or not.</param>
        /// <param name="imageQuality">Image quality given in percents between 1 and 100</param>
        /// <param name="targetFrameRate">Target frame rate on which to send the stream, default 30 fps.</param>
        public EncoderParameters(int bitrate, bool isConstantBitRate,
            int gopsize, Resolution maxResolution, int imageQuality, int targetFrameRate = 30)
        {
            // Values are stored as given with no range check, so an ImageQuality of
            // DefaultImageQuality (-1) or a zero bitrate passes through unchanged.
            Bitrate = bitrate;
            ConstantBitrate = isConstantBitRate;
            GopSize = gopsize;
            MaximumResolution = maxResolution;
            ImageQuality = imageQuality;
            TargetFrameRate = targetFrameRate;
        }

        /// <summary>Determines whether the specified <see cref="object" /> is equal to this instance.</summary>
        /// <param name="obj">The object.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // A null argument is never equal, even though the instance itself is not null.
            if (obj == null)
            {
                return false;
            }

            // Same reference short-circuits before the field-by-field comparison.
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // A subclass instance passes this cast, so equality only compares the six fields
            // declared here.
            var other = obj as EncoderParameters;
            return other != null && Equals(other);
        }

        /// <summary>Returns an indication whether the current object is equal to another object of the same type.</summary>
        /// <returns>
        /// true if the current object is equal to the other parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(EncoderParameters other)
        {
            // Typed overload used by IEquatable; null gives false rather than throwing.
            if (other == null)
            {
                return false;
            }

            // Every field that feeds GetHashCode is compared here, so the two stay consistent; a
            // new field must be added to both.
            return Bitrate == other.Bitrate
                   && ConstantBitrate == other.ConstantBitrate
                   && GopSize == other.GopSize
                   && MaximumResolution == other.MaximumResolution
                   && ImageQuality == other.ImageQuality
                   && TargetFrameRate == other.TargetFrameRate;
        }

        /// <summary>Serves as a hash function for a particular type. </summary>
        /// <returns>A hash code for the current <see cref="T:System.Object" />.</returns>
        public override int GetHashCode()
        {
            // Overflow from the repeated multiply is expected and must wrap, not throw, even in a
            // checked build.
            unchecked
            {
                // Each step shifts the running hash by multiplying by the odd constant 397 before
                // XOR-ing the next field, so field order matters: swapping GopSize and
                // ImageQuality values gives a different hash.
                var hashCode = Bitrate;
                hashCode = (hashCode*397) ^ ConstantBitrate.GetHashCode();
                hashCode = (hashCode*397) ^ GopSize;
                hashCode = (hashCode*397) ^ MaximumResolution.GetHashCode();
                hashCode = (hashCode*397) ^ ImageQuality;
                hashCode = (hashCode*397) ^ TargetFrameRate;
                return hashCode;
            }
        }

        /// <summary>Returns a <see cref="T:System.String" /> that represents this instance.</summary>
        /// <returns>A <see cref="T:System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            // One field per line, separated by Environment.NewLine, with no trailing newline after
            // the last field.
            return string.Format("Bitrate: {0} bit/s{1}", Bitrate, Environment.NewLine) +
                   string.Format("ConstantBitrate: {0}{1}", ConstantBitrate, Environment.NewLine) +
                   string.Format("GopSize: {0} pictures{1}", GopSize, Environment.NewLine) +
                   string.Format("MaxResolution: {0}{1}", MaximumResolution, Environment.NewLine) +
                   string.Format("ImageQuality: {0}{1}", ImageQuality, Environment.NewLine) +
                   string.Format("TargetFrameRate: {0}", TargetFrameRate);
        }
    }
}
