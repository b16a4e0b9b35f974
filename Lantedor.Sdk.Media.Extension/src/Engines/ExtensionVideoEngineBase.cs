using System.Linq;
using System.Net.NetworkInformation;
using System.Windows.Controls;
using Lantedor.Media.Core;
using Lantedor.Media.Core.Helpers;
using Lantedor.Sdk.Media.Extension.Video;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    /// <summary>
    /// Extension provider engine for video extensions.
    /// </summary>
    /// <typeparam name="TExtension"></typeparam>
    abstract class ExtensionVideoEngineBase<TExtension> : ExtensionEngineBase<TExtension>
        where TExtension : class, IMediaExtension
    {
        #region Fields

        /// <summary>
        /// Always non-null. The constructor guards it.
        /// </summary>
        protected readonly VideoExtensionCapabilitySet CapabilitySet;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the event capabilities
        /// </summary>
        public Lantedor.Media.Events.EventCapabilities EventCapabilities
        {
            get { return this.CapabilitySet.EventCapabilities; }
        }

        /// <summary>
        /// Gets the feature capabilities based on Access rights.
        /// </summary>
        public Lantedor.Media.Events.FeatureCapabilities FeatureCapabilities
        {
            get { return this.CapabilitySet.FeatureCapabilities; }
        }

        /// <summary>
        /// Gets the playback capabilities based on Access rights.
        /// </summary>
        public Lantedor.Media.Events.PlaybackCapabilities PlaybackCapabilities
        {
            get { return this.CapabilitySet.PlaybackCapabilities; }
        }

        /// <summary>
        /// Gets the statistics capabilities based on Access rights.
        /// </summary>
        public Lantedor.Media.Events.StatisticsCapabilities StatisticsCapabilities
        {
            get { return this.CapabilitySet.StatisticsCapabilities; }
        }

        /// <summary>
        /// Returns the current streaming status.
        /// </summary>
        public Lantedor.Media.Diagnostics.StreamingConnectionStatus StreamingConnectionStatus
        {
            // Always returns the default status. Extensions report no streaming status here.
            get { return default(Lantedor.Media.Diagnostics.StreamingConnectionStatus); }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="extension"></param>
        /// <param name="session"></param>
        /// <param name="capabilitySet"></param>
        protected ExtensionVideoEngineBase(TExtension extension, ExtensionSession session, VideoExtensionCapabilitySet capabilitySet)
            : base(extension, session)
        {
            Guard.ArgumentNotNull(capabilitySet, nameof(capabilitySet));
            this.CapabilitySet = capabilitySet;
        }


        #endregion

        #region Protected Methods

        /// <summary>
        /// Read extensions parameters.
        /// </summary>
        protected static Lantedor.Media.Events.InitializationParameters ReadExtensionsParameters(IMediaPlayerConfiguration configuration)
        {
            // Without a network adapter binding, the string form of PhysicalAddress.None is passed
            // instead.
            string networkAdapter = configuration.StreamSpecifications.NetworkAdapterBinding?.ToString() ?? PhysicalAddress.None.ToString();
            // Only the first multicast video and audio-in streams are used. Each is null when none
            // exists.
            string video = configuration.StreamSpecifications.Streams.Get(StreamingType.Video, StreamingMode.Multicast).FirstOrDefault();
            string audio = configuration.StreamSpecifications.Streams.Get(StreamingType.AudioIn, StreamingMode.Multicast).FirstOrDefault();
            var UiElement = configuration.RenderingSpecifications.Compositor?.PrimaryOutputControl;

            // Each call adds one more child canvas to the output control, and the extension
            // receives that canvas, not the control itself.
            if (UiElement != null)
            {
                //We will only give the extensions a canvas to draw on instead of the actual Video container. 
                //The Reason behind this is the video container being used by the video magnification to apply the tranformation and any change to it 
                //like changing the visibility or the height/width of the container are prohibited.
                var canvas = new Canvas();
                UiElement.Children.Add(canvas);
                UiElement = canvas;
            }

            var parameters = new Lantedor.Media.Events.InitializationParameters
            {
                AudioUri = audio,
                VideoUri = video,
                PhysicalAddress = networkAdapter,
                RenderingSurface = (Canvas)UiElement,
                StretchVideo = configuration.RenderingSpecifications.StretchVideoToTile,
            };

            return parameters;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gets the value indicating whether this capability is available.
        /// </summary>
        internal bool Can(Lantedor.Media.Events.VideoMetadataCapabilities capability)
        {
            // All three overloads return false once the extension is gone, whatever the capability
            // set allows.
            return this.Extension != null && this.CapabilitySet.Can(capability);
        }

        /// <summary>
        /// Gets the value indicating whether this capability is available.
        /// </summary>
        internal bool Can(Lantedor.Media.Events.VideoFeedCapabilities capability)
        {
            return this.Extension != null && this.CapabilitySet.Can(capability);
        }

        /// <summary>
        /// Gets the value indicating whether this capability is available.
        /// </summary>
        internal bool Can(Lantedor.Media.Events.VideoPlaybackCapabilities capability)
        {
            return this.Extension != null && this.CapabilitySet.Can(capability);
        }

        #endregion

    }
}
