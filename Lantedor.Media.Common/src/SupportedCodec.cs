using System;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// A Codec that can be used to encode a video or exported video stream.
    /// </summary>
    [DataContract]
    public class SupportedCodec : IEquatable<SupportedCodec>
    {
        /// <summary>
        /// No Codec. No parameter.
        /// </summary>
        public static readonly SupportedCodec None = new SupportedCodec(EncodingType.None, NoEncoderParameters.Instance);

        /// <summary>
        /// The type of encoding.
        /// </summary>
        [DataMember]
        public EncodingType EncodingType { get; private set; }

        /// <summary>
        /// Encoder parameters for this codec.
        /// </summary>
        [DataMember]
        public IEncoderParameters EncoderParameters { get; private set; }

        /// <summary>
        /// Construct a mint instance of <see cref="SupportedCodec"/>
        /// </summary>
        /// <param name="encodingType">The <see cref="EncodingType"/> for this codec.</param>
        /// <param name="encoderParam">Allowed encoder parameters.</param>
        public SupportedCodec(EncodingType encodingType, IEncoderParameters encoderParam)
        {
            // A null parameter object is rejected. Codecs with no parameters use
            // NoEncoderParameters.Instance, as None does.
            Guard.ArgumentNotNull(encoderParam, nameof(encoderParam));

            EncodingType = encodingType;
            EncoderParameters = encoderParam;
        }

        /// <inheritdoc />
        public override string ToString()
        {
            return $"{EncodingType} ({EncoderParameters})";
        }

        /// <summary>
        /// Returns the frame dimension the encoder is capable of producing.
        /// </summary>
        /// <param name="inputFrameDimension"></param>
        /// <returns></returns>
        public VideoFrameDimension GetEncodingFrameDimension(in VideoFrameDimension inputFrameDimension)
        {
            VideoFrameDimension result = inputFrameDimension;

            // Pixels are squared before downscaling, so the maximum resolution limits the squared
            // size, not the original one.
            if (EncodingType == EncodingType.Mjpeg)
            {
                // M-JPEG does not support non-square pixels.
                result = result.MakePixelsSquare();
            }

            // Resolution.Zero means the encoder has no size limit, and the input passes through
            // unchanged.
            if (EncoderParameters.MaximumResolution != Resolution.Zero)
            {
                var maximumResolution = EncoderParameters.MaximumResolution;
                result = result.Downscale(in maximumResolution);
            }
            
            return result;
        }
        public bool Equals(SupportedCodec other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Codecs are equal when they share an encoding type and their EncoderParameters
            // compare equal by that type's own Equals.
            return EncodingType == other.EncodingType && Equals(EncoderParameters, other.EncoderParameters);
        }

        public override bool Equals(object obj)
        {
            SupportedCodec other = obj as SupportedCodec;
            return other != null && EncodingType == other.EncodingType && Equals(EncoderParameters, other.EncoderParameters);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // 397 spreads the encoding type's bits before the XOR. Unchecked lets the
                // multiplication wrap around instead of throwing.
                return ((int)EncodingType * 397) ^ (EncoderParameters != null ? EncoderParameters.GetHashCode() : 0);
            }
        }
    }
}
