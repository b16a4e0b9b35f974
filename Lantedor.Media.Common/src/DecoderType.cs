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
        [EnumMember]
        None,

        /// <summary>
        /// Represents the old Avcodec Decoder.
        /// </summary>
        [EnumMember]
        AvCodecLegacy,

        /// <summary>
        /// Represents a Wavelet Decoder.
        /// </summary>
        [EnumMember]
        Wavelet,

        /// <summary>
        /// Represents a GE Decoder.
        /// </summary>
        [EnumMember]
        GeWavelet,

        /// <summary>
        /// Represents a GE J2K Decoder
        /// </summary>
        [System.Obsolete]
        [EnumMember]
        GeJpeg2000,

        /// <summary>
        /// Represents a Ampleye J2K Decoder
        /// </summary>
        [System.Obsolete]
        [EnumMember]
        AmpleyeJpeg2000,

        /// <summary>
        /// Represents a video decoding on NVIDIA GPU, also called Jpeg2000 Accelerated (Nvidia)
        /// </summary>
        [EnumMember]
        Nvidia,

        /// <summary>
        /// Represents a video decoding on Intel Chip, also called Jpeg2000 Accelerated (Quicksync)
        /// </summary>
        [EnumMember]
        QuickSync,

        /// <summary>
        /// Represents the Omnicast Decoder (Software or Hardware).
        /// </summary>
        [EnumMember]
        Omnicast,

        /// <summary>
        /// Represents the Avcodec Decoder.
        /// </summary>
        [EnumMember]
        AvCodec,

        /// <summary>
        /// Represents the Avcodec H263 Decoder.
        /// </summary>
        [EnumMember]
        AvCodecH263,
    }
}
