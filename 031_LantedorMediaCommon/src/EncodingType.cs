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
        None = 0,

        /// <summary>
        /// The Motion-JPEG codec.
        /// </summary>
        Mjpeg,

        /// <summary>
        /// The Mpeg v4 codec.
        /// </summary>
        Mpeg4,

        /// <summary>
        /// The H264 codec.
        /// </summary>
        H264,

        /// <summary>
        /// The H263 Codec.
        /// </summary>
        H263,

        /// <summary>
        /// The IMJ
        /// </summary>
        Wavelet,
        /// <summary>
        /// The Jpeg 2000 codec.
        /// </summary>
        [System.Obsolete]
        Jpeg2000,

        /// <summary>
        /// Obsolete encoding.
        /// </summary>
        [System.Obsolete]
        AmpleyeJpeg2000,

        /// <summary>
        /// The H265 Codec
        /// </summary>
        Hevc,

        /// <summary>
        /// The Mpeg v2 codec.
        /// </summary>
        Mpeg2,

        /// <summary>
        /// The Mx-Peg Codec from Axis Communications.
        /// </summary>
        Mxpeg,

        /// <summary>
        /// The AV1 codec
        /// </summary>
        Av1,

        /// <summary>
        /// Mpeg Audio
        /// </summary>
        MpegAudio,

        /// <summary>
        /// G.711
        /// </summary>
        G711,

        /// <summary>
        /// G.721
        /// </summary>
        G721,

        /// <summary>
        /// MPEG-4 AAC
        /// </summary>
        Aac,

        /// <summary>
        /// ADPCM-MS
        /// </summary>
        AdpcmMs,

        /// <summary>
        /// PCM
        /// </summary>
        Pcm,

        /// <summary>
        /// The Overlay Codec.
        /// </summary>
        Overlay,

        /// <summary>
        /// Represents special payload containing encryption keys Codec.
        /// </summary>
        EncryptionKeys,

        /// <summary>
        /// Represents a payload containing encrypted payload Codec.
        /// </summary>
        EncryptedData,

        /// <summary>
        /// Represents metadata.
        /// </summary>
        Metadata,

        /// <summary>
        /// Represents Onvif exported analytics.
        /// </summary>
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
