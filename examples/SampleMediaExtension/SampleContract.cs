/*
 * Declares what the sample extension serves and which classes implement its services.
 * IsSpecificUri accepts a source only when both its scheme and its host match. ExtensionMappings
 * ties each service id to the SDK interface it fulfils and to the class in this assembly that
 * implements it, together with where that service may be hosted.
 */
using System;
using System.Collections.Generic;
using Lantedor.Sdk.Media.Extension.Audio;
using Lantedor.Sdk.Media.Extension.Common;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.Sdk.Media.Extension.Video;

namespace SampleMediaExtension
{
    /// <summary>
    /// The extension's contract: it handles "sample://" sources whose host is "camera", with a request handler
    /// and an audio player.
    /// </summary>
    public sealed class SampleContract : IExtensionContract
    {
        public const string SchemeName = "sample";

        public string Scheme => SchemeName;

        public bool IsDispatcherThreadRequired => false;

        /// <summary>
        /// The array is built once per contract instance. The request handler is limited to
        /// HostingCapabilities.Locally, while the audio player is given HostingCapabilities.All.
        /// </summary>
        public IEnumerable<ExtensionMapping> ExtensionMappings { get; } = new[]
        {
            new ExtensionMapping { ServiceId = "sample.requests", MediaExtensionType = typeof(IRequestHandlerExtension), ClientImplementation = typeof(SampleRequestHandler), HostingCapability = HostingCapabilities.Locally },
            new ExtensionMapping { ServiceId = "sample.audio", MediaExtensionType = typeof(IAudioPlayerExtension), ClientImplementation = typeof(SampleAudioPlayer), HostingCapability = HostingCapabilities.All },
        };

        public bool IsSpecificUri(Uri source) => source.Scheme == SchemeName && source.Host == "camera";

        public void Dispose()
        {
        }
    }
}
