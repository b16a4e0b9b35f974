using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Media.Common
{
    /// <summary>
    /// That class contains helper methods related to encoding types
    /// </summary>
    public static class EncodingTypeExtensions
    {
        /// <summary>
        /// List of audio <see cref="Lantedor.Media.Common.EncodingType"/>
        /// </summary>
        public static readonly IReadOnlyList<EncodingType> AllAudioTypes = new List<EncodingType>
        {
            EncodingType.MpegAudio,
            EncodingType.G711,
            EncodingType.G721,
            EncodingType.Aac,
            EncodingType.AdpcmMs,
            EncodingType.Pcm
        };

        /// <summary>
        /// Returns true if the <see cref="Lantedor.Media.Common.EncodingType"/> is a video type
        /// </summary>
        public static bool IsVideo(this EncodingType type)
        {
            // Relies on all video values lying between FirstVideo and LastVideo in the enum; a
            // video value added outside that range is not classed as video.
            return type >= EncodingType.FirstVideo && type <= EncodingType.LastVideo;
        }

        /// <summary>
        /// Returns true if the <see cref="Lantedor.Media.Common.EncodingType"/> is an audio type
        /// </summary>
        public static bool IsAudio(this EncodingType type)
        {
            // Same range rule for audio: only values from FirstAudio to LastAudio count.
            return type >= EncodingType.FirstAudio && type <= EncodingType.LastAudio;
        }

        /// <summary>
        /// Returns true if the <see cref="Lantedor.Media.Common.EncodingType"/> is a metadata type
        /// </summary>
        public static bool IsMetadata(this EncodingType type)
        {
            // Metadata is whatever is neither Unknown, video nor audio, so any new enum value
            // outside both ranges becomes metadata automatically.
            return type != EncodingType.Unknown && !IsVideo(type) && !IsAudio(type);
        }

        /// <summary>
        /// Returns true if the <see cref="Lantedor.Media.Common.EncodingType"/> is a video type supported by the MP4 file format
        /// </summary>
        public static bool IsVideoSupportedByMp4Format(this EncodingType type)
        {
            // A linear scan of the supported list on every call.
            return Mp4Formats.SupportedVideoEncodings.Any(se => se.EncodingType == type);
        }

        /// <summary>
        /// Returns true if the <see cref="Lantedor.Media.Common.EncodingType"/> is an audio type supported by the MP4 file format
        /// </summary>
        public static bool IsAudioSupportedByMp4Format(this EncodingType type)
        {
            return Mp4Formats.SupportedAudioEncodings.Any(se => se.EncodingType == type);
        }

        /// <summary>
        /// Returns true if all frames are key frame
        /// </summary>
        /// <remarks>
        /// This affects the GOP calculation
        /// </remarks>
        public static bool AllFramesAreKeyFrames(this EncodingType type)
        {
            // Only Mjpeg is treated as intra-only; every other codec is assumed to have predicted
            // frames.
            return type == EncodingType.Mjpeg;
        }

        /// <summary>
        /// Returns true if codec is high on CPU usage.
        /// </summary>
        public static bool IsHighCpuEncoding(this EncodingType type)
        {
            // Only Hevc and Av1 count as high CPU.
            return type == EncodingType.Hevc || type == EncodingType.Av1;
        }
    }
}
