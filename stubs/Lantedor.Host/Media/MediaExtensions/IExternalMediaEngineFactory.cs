// Stand-in for the host media stack's factory of the engines that media extensions provide (Lantedor.Media.MediaExtensions.IExternalMediaEngineFactory).
using System;
using Lantedor.Media.Audio;
using Lantedor.Media.Video;
using Lantedor.ServiceModel.Publishing.Messaging;

namespace Lantedor.Media.MediaExtensions
{
    public interface IExternalMediaEngineFactory
    {
        IAudioPlayerEngine CreateAudioPlayerEngine(Uri source, string friendlyName, RequestChannel requestChannel, MediaExtensionIdentifier mediaExtensionId);

        IExtensionRequestEngine CreateExtensionRequestEngine(Uri source, string friendlyName, RequestChannel requestChannel, MediaExtensionIdentifier mediaExtensionId);

        IVideoPlayerEngine CreateVideoEngine(Uri source, string friendlyName, RequestChannel requestChannel, MediaExtensionIdentifier mediaExtensionId);
    }
}
