/*
 * Classifies decoder kinds by capability and carries a decoder-change notification. The
 * notification's zoom flag is derived from the decoder kind when the full constructor runs.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.Media.Common
{
    public static class DecoderTypeExtensions
    {
        public static bool IsHardwareAccelerated(this DecoderType decoderType)
        {
            return decoderType == DecoderType.Nvidia || decoderType == DecoderType.QuickSync;
        }

        public static bool HandlesDigitalZoom(this DecoderType decoderType)
        {
            return decoderType == DecoderType.AmpleyeJpeg2000;
        }

        public static int NumberOfDistinctDecoders()
        {
            // Counts every DecoderType member and subtracts four; for example, an enum with eleven
            // members yields seven.
            return Enum.GetValues(typeof(DecoderType)).Length - 4;
        }
    }

    [DataContract]
    public class DecodingModeChangeEventArgs : EventArgs
    {
        [DataMember]
        public DecoderType DecoderType { get; private set; }
        [DataMember]
        public VideoFrameFormat FrameFormat { get; private set; }
        [DataMember]
        public DecoderSelectionInquiries Inquiries { get; private set; }

        [DataMember]
        public bool HandlesDigitalZoom { get; set; }

        public DecodingModeChangeEventArgs()
        {
        }

        public DecodingModeChangeEventArgs(DecoderType decoderType, VideoFrameFormat frameFormat, DecoderSelectionInquiries inquiries)
        {
            DecoderType = decoderType;
            FrameFormat = frameFormat;
            Inquiries = inquiries;
            // Derived from the decoder kind only here; because the setter is public, the flag can
            // later be changed to disagree with DecoderType.
            HandlesDigitalZoom = decoderType.HandlesDigitalZoom();
        }
    }
}
