/*
 * Accumulates the capabilities an extension reports. It keeps the raw video feed, playback and
 * metadata flags, along with the legacy feature, statistics, event and playback flags derived from
 * them. Every FillIn call ORs flags in, so repeated calls only add bits and never clear them. Can
 * reports whether all bits of the queried value are set.
 */
using System;
using System.Linq;
using Lantedor.Media.Events;
using Lantedor.Media.MediaExtensions;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    internal sealed class VideoExtensionCapabilitySet
    {
        #region Properties

        internal EventCapabilities EventCapabilities { get; set; }

        internal VideoFeedCapabilities ExtensionVideoFeedCapabilities { get; set; }

        internal VideoPlaybackCapabilities ExtensionVideoPlaybackCapabilities { get; set; }

        internal VideoMetadataCapabilities ExtensionVideoMetadataCapabilities { get; set; }

        internal FeatureCapabilities FeatureCapabilities { get; set; }

        internal PlaybackCapabilities PlaybackCapabilities { get; set; }

        internal StatisticsCapabilities StatisticsCapabilities { get; set; }

        #endregion

        internal bool Can(VideoPlaybackCapabilities capability)
        {
            // For example, with 0b0110 stored, asking 0b0100 returns true and asking 0b0101
            // returns false; asking for zero always returns true.
            return (ExtensionVideoPlaybackCapabilities & capability) == capability;
        }

        internal bool Can(VideoMetadataCapabilities capability)
        {
            return (ExtensionVideoMetadataCapabilities & capability) == capability;
        }

        internal bool Can(VideoFeedCapabilities capability)
        {
            return (ExtensionVideoFeedCapabilities & capability) == capability;
        }

        /// <summary>
        /// Fills in the legacy capabilities from the extension capabilities.
        /// </summary>
        internal void FillInExtensionCapabilities(VideoPlaybackCapabilities capability)
        {
            ExtensionVideoPlaybackCapabilities |= capability;

            // The cast to Enum selects the shared overload; without it, overload resolution would
            // pick this same method again and recurse.
            FillInExtensionCapabilities((Enum)capability);
        }

        /// <summary>
        /// Fills in the legacy capabilities from the extension capabilities.
        /// </summary>
        internal void FillInExtensionCapabilities(VideoFeedCapabilities capability)
        {
            ExtensionVideoFeedCapabilities |= capability;

            FillInExtensionCapabilities((Enum)capability);
        }

        internal void FillInExtensionCapabilities(Enum extensionCapabilities)
        {
            // Each legacy set gets the converted bits of the same extension value ORed in.
            this.FeatureCapabilities |= ExtensionCapabilityConverter.Convert<FeatureCapabilities>(extensionCapabilities);
            this.StatisticsCapabilities |= ExtensionCapabilityConverter.Convert<StatisticsCapabilities>(extensionCapabilities);
            this.EventCapabilities |= ExtensionCapabilityConverter.Convert<EventCapabilities>(extensionCapabilities);
            // FrameStepTime is added on every call, whatever the extension reports.
            this.PlaybackCapabilities |= ExtensionCapabilityConverter.Convert<PlaybackCapabilities>(extensionCapabilities) | PlaybackCapabilities.FrameStepTime;
        }

        internal void FillInExtensionCapabilities(VideoMetadataCapabilities capability)
        {
            ExtensionVideoMetadataCapabilities |= capability;

            FillInExtensionCapabilities((Enum)capability);
        }
    }
}
