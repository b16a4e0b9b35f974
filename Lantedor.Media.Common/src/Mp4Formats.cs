/*
 * Publishes which video and audio codecs and which rendering transformations MP4 handling accepts.
 * The video list is rebuilt on every read from a fixed default set, with extra codecs appended
 * when configuration flags allow them. The audio list and transformation list are fixed, read-only
 * collections created once at type initialization.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.VideoSurveillance.Common.Enumerations;

namespace Lantedor.Media.Common
{
    /// <summary>The MP4Formats class defines the attributes of video and audio formats supported in MP4 files.</summary>
    /// <remarks>We don't export this class because it is not part of the stable API</remarks>
    public static class Mp4Formats
    {
        /// <summary>Supported video codecs by this format</summary>
        public static IReadOnlyCollection<SupportedCodec> SupportedVideoEncodings
        {
            // Each read builds a new list, so a changed configuration flag shows up on the next
            // read, and a caller altering one result cannot affect later reads.
            get
            {
                // The defaults are copied first, so optional codecs always follow them and the
                // shared default collection itself is never modified.
                var encodings = new List<SupportedCodec>(s_defaultSupportedCodecs);

                // The two flags are independent: with neither set the result holds four codecs,
                // with both set six, ending Mjpeg then H263.
                if (VideoFeaturesConfigurationSection.Default.AllowMjpegMp4Format)
                {
                    encodings.Add(new SupportedCodec(EncodingType.Mjpeg, NoEncoderParameters.Instance));
                }

                if (VideoFeaturesConfigurationSection.Default.AllowExoticMp4Formats)
                {
                    encodings.Add(new SupportedCodec(EncodingType.H263, NoEncoderParameters.Instance));
                }

                return encodings;
            }
        }

        /// <summary>
        /// Static field initializers run before any member of the class is used, so the getter sees
        /// this list although it is declared below it.
        /// </summary>
        private static readonly IReadOnlyCollection<SupportedCodec> s_defaultSupportedCodecs = new List<SupportedCodec>
                                                                                               {
                                                                                                   new SupportedCodec(EncodingType.H264, NoEncoderParameters.Instance),
                                                                                                   new SupportedCodec(EncodingType.Mpeg4, NoEncoderParameters.Instance),
                                                                                                   new SupportedCodec(EncodingType.Hevc, NoEncoderParameters.Instance),
                                                                                                   new SupportedCodec(EncodingType.Av1, NoEncoderParameters.Instance)
                                                                                               };

        /// <summary>Rendering transformations shared by all implementing classes</summary>
        public static readonly IReadOnlyCollection<RenderingTransformation> HandledTransformations =
            new ReadOnlyCollection<RenderingTransformation>(new List<RenderingTransformation> { RenderingTransformation.RotationCw180 });

        /// <summary> Supported audio codecs encodings </summary>
        public static readonly IReadOnlyCollection<SupportedCodec> SupportedAudioEncodings =
            new ReadOnlyCollection<SupportedCodec>(new List<SupportedCodec>() { new SupportedCodec(EncodingType.Aac, NoEncoderParameters.Instance) });
    }
}
