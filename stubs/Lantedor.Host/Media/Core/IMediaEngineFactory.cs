// Stand-in for the host media stack's factory of the engines of one URI scheme (Lantedor.Media.Core.IMediaEngineFactory).
using System;
using Lantedor.Media.Audio;
using Lantedor.Media.Export;
using Lantedor.Media.Ptz;
using Lantedor.Media.Rendering.Outputs;
using Lantedor.Media.Video;
using Lantedor.VideoSurveillance.StreamProvider.Security;

namespace Lantedor.Media.Core
{
    public interface IMediaEngineFactory : IDisposable
    {
        IAudioPlayerEngine CreateAudioPlayerEngine(Uri source, string friendlyName, MediaContext context);

        IAudioRecorderEngine CreateAudioRecorderEngine(Uri source, string friendlyName, MediaContext context, SecurityInformationSource securityInformationSource);

        IExporterEngine CreateExportEngine(IExportConfiguration exportConfiguration, MediaContext context);

        IPtzCoordinatesManagerEngine CreatePtzEngine(Uri source, MediaContext context, Guid localNetworkId);

        IMediaOutput CreateMediaOutput(IPlayerEngine playerEngine, IMediaPlayerConfiguration config, Guid mediaType);

        IVideoPlayerEngine CreateVideoEngine(IMediaPlayerConfiguration configuration);
    }
}
