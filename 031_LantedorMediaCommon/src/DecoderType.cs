using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Represents an enum of different types of video/audio decoders.
    /// </summary>
    [DataContract]
    public enum DecoderType
    {
        /// <summary>
        /// Represents a None Decoder.
        /// </summary>
        None,

        /// <summary>
        /// Represents the old Avcodec Decoder.
        /// </summary>
        AvCodecLegacy,

        /// <summary>
        /// Represents a Wavelet Decoder.
        /// </summary>
        Wavelet,

        /// <summary>
        /// Represents a GE Decoder.
        /// </summary>
        GeWavelet,

        /// <summary>
        /// Represents a GE J2K Decoder
        /// </summary>
        [System.Obsolete]
        GeJpeg2000,

        /// <summary>
        /// Represents a Ampleye J2K Decoder
        /// </summary>
        [System.Obsolete]
        AmpleyeJpeg2000,

        /// <summary>
        /// Represents a video decoding on NVIDIA GPU, also called Jpeg2000 Accelerated (Nvidia)
        /// </summary>
        Nvidia,

        /// <summary>
        /// Represents a video decoding on Intel Chip, also called Jpeg2000 Accelerated (Quicksync)
        /// </summary>
        QuickSync,

        /// <summary>
        /// Represents the Omnicast Decoder (Software or Hardware).
        /// </summary>
        Omnicast,

        /// <summary>
        /// Represents the Avcodec Decoder.
        /// </summary>
        AvCodec,

        /// <summary>
        /// Represents the Avcodec H263 Decoder.
        /// </summary>
        AvCodecH263,
    }
}
