using System;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// Provides enumeration of Available Codec.
    /// </summary>
    [Serializable]
    [DataContract]
    public enum EncodingType
    {
        /// <summary>
        /// Represents an undefined type of Codec.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// The Motion-JPEG codec.
        /// </summary>
        [EnumMember]
        Mjpeg,

        /// <summary>
        /// The Mpeg v4 codec.
        /// </summary>
        [EnumMember]
        Mpeg4,

        /// <summary>
        /// The H264 codec.
        /// </summary>
        [EnumMember]
        H264,

        /// <summary>
        /// The H263 Codec.
        /// </summary>
        [EnumMember]
        H263,

        /// <summary>
        /// The IMJ
        /// </summary>
        [EnumMember]
        Wavelet,
        /// <summary>
        /// The Jpeg 2000 codec.
        /// </summary>
        [System.Obsolete]
        [EnumMember]
        Jpeg2000,

        /// <summary>
        /// Obsolete encoding.
        /// </summary>
        [System.Obsolete]
        [EnumMember]
        AmpleyeJpeg2000,

        /// <summary>
        /// The H265 Codec
        /// </summary>
        [EnumMember]
        Hevc,

        /// <summary>
        /// The Mpeg v2 codec.
        /// </summary>
        [EnumMember]
        Mpeg2,

        /// <summary>
        /// The Mx-Peg Codec from Axis Communications.
        /// </summary>
        [EnumMember]
        Mxpeg,

        /// <summary>
        /// The AV1 codec
        /// </summary>
        [EnumMember]
        Av1,

        /// <summary>
        /// Mpeg Audio
        /// </summary>
        [EnumMember]
        MpegAudio,

        /// <summary>
        /// G.711
        /// </summary>
        [EnumMember]
        G711,

        /// <summary>
        /// G.721
        /// </summary>
        [EnumMember]
        G721,

        /// <summary>
        /// MPEG-4 AAC
        /// </summary>
        [EnumMember]
        Aac,

        /// <summary>
        /// ADPCM-MS
        /// </summary>
        [EnumMember]
        AdpcmMs,

        /// <summary>
        /// PCM
        /// </summary>
        [EnumMember]
        Pcm,

        /// <summary>
        /// The Overlay Codec.
        /// </summary>
        [EnumMember]
        Overlay,

        /// <summary>
        /// Represents special payload containing encryption keys Codec.
        /// </summary>
        [EnumMember]
        EncryptionKeys,

        /// <summary>
        /// Represents a payload containing encrypted payload Codec.
        /// </summary>
        [EnumMember]
        EncryptedData,

        /// <summary>
        /// Represents metadata.
        /// </summary>
        [EnumMember]
        Metadata,

        /// <summary>
        /// Represents Onvif exported analytics.
        /// </summary>
        [EnumMember]
        OnvifAnalytics,

        // Other names the callers use for the members above, and the bounds of the video and audio ranges
        // that EncodingTypeExtensions tests.
        Unknown = None,
        FirstVideo = Mjpeg,
        LastVideo = Av1,
        FirstAudio = MpegAudio,
        LastAudio = Pcm,
        MJpeg = Mjpeg,
        Jpeg = Mjpeg,
        H265 = Hevc,
        MxPeg = Mxpeg,
        Mp3 = MpegAudio
    }
}
