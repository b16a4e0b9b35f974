/*
 * Each instance serves one URI scheme and holds every extension contract registered for it. A
 * create method first finds the one contract that claims the source URI. It then gets a session
 * for that contract from the shared ExtensionSessionProvider, asks the session for an extension of
 * the needed interface, and wraps it in the matching engine. Video and export engines are
 * initialized before they are returned. Dispose disposes the contracts once, and a second call
 * does nothing.
 */
using System;
using Lantedor.Diagnostics.Logging;
using Lantedor.Media;
using Lantedor.Media.Audio;
using Lantedor.Media.Core;
using Lantedor.Media.Core.MediaPlayer;
using Lantedor.Media.Export;
using Lantedor.Media.MediaExtensions;
using Lantedor.Media.Ptz;
using Lantedor.Media.Rendering.Outputs;
using Lantedor.Sdk.Media.Extension.Audio;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.Sdk.Media.Extension.Export;
using Lantedor.Sdk.Media.Extension.Video;
using Lantedor.Media.Video;
using Lantedor.ServiceModel.Publishing.Messaging;
using Lantedor.Sentinel.Common.Config.Enumerations;
using Lantedor.VideoSurveillance.StreamProvider.Security;

namespace Lantedor.Sdk.Media.Extension.Engines
{
    /// <summary>
    /// A factory to create external media engines. 
    /// </summary>
    internal sealed class ExternalMediaFactory : IMediaEngineFactory, IExternalMediaEngineFactory
    {
        #region Members

        private readonly IInstanceLogger m_logger;

        private readonly string m_scheme;

        private bool m_isDisposed;

        /// <summary>
        /// Contracts arrive through AddContract in registration order; FindContract scans every one
        /// of them.
        /// </summary>
        private readonly System.Collections.Generic.List<IExtensionContract> m_knownContracts;

        #endregion

        #region Constructors

        public ExternalMediaFactory(string scheme)
        {
            m_scheme = scheme;
            m_knownContracts = new System.Collections.Generic.List<IExtensionContract>();
            // The logger is tagged with the scheme, so errors from different schemes' factories
            // can be told apart.
            m_logger = GlobalLogManager.CreateInstanceLogger(this, scheme);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Releases all resources used by the wrapper.
        /// </summary>
        public void Dispose()
        {
            // This guard makes Dispose idempotent, so the contracts are never disposed twice.
            if (m_isDisposed)
            {
                return;
            }

            m_isDisposed = true;
            m_logger.Dispose();

            foreach (IExtensionContract contract in m_knownContracts)
            {
                contract.Dispose();
            }

            // After clearing, FindContract matches nothing, so any later create call throws
            // MediaExtensionException.
            m_knownContracts.Clear();
        }

        public IAudioPlayerEngine CreateAudioPlayerEngine(Uri source, string friendlyName, MediaContext context)
        {
            // This overload always throws; engines are created through the overload that takes a
            // request channel and an extension identifier.
            throw new NotSupportedException("Call IExternalMediaFactory.CreateVideoEngine instead");
        }

        public IAudioPlayerEngine CreateAudioPlayerEngine(Uri source, string friendlyName, RequestChannel requestChannel, MediaExtensionIdentifier mediaExtensionId)
        {
            // The session returned through GetExtension is handed to the engine together with the
            // extension.
            return new ExtensionAudioPlayerEngine(GetExtension<IAudioPlayerExtension>(source, friendlyName, mediaExtensionId, requestChannel, out var session), session);
        }

        public IAudioRecorderEngine CreateAudioRecorderEngine(Uri source, string friendlyName, MediaContext context, SecurityInformationSource securityInformationSource)
        {
            // The extension object itself is cast to IAudioRecorderEngine, so the result is null
            // if it does not implement that interface. An empty identifier and no request channel
            // are used.
            return GetExtension<IAudioRecorderExtension>(source, friendlyName, new MediaExtensionIdentifier(), null, out var _) as IAudioRecorderEngine;
        }

        public IExtensionRequestEngine CreateExtensionRequestEngine(Uri source, string friendlyName, RequestChannel requestChannel, MediaExtensionIdentifier mediaExtensionId)
        {
            return new RequestHandlerExtensionEngine(GetExtension<IRequestHandlerExtension>(source, friendlyName, mediaExtensionId, requestChannel, out var session), session);
        }

        public IExporterEngine CreateExportEngine(IExportConfiguration exportConfiguration, MediaContext context)
        {
            // StreamId must be an absolute URI string, or the Uri constructor throws
            // UriFormatException.
            var uri = new Uri(exportConfiguration.StreamId);
            var engine = new ExtensionExporterEngine(GetExtension<IExportExtension>(uri, exportConfiguration.FriendlyName, new MediaExtensionIdentifier(), null, out var session), session);
            Init(engine);
            return engine;
        }

        public IPtzCoordinatesManagerEngine CreatePtzEngine(Uri source, MediaContext context, Guid localNetworkId)
        {
            // The context id stands in as the friendly name. As with the recorder, the result is
            // null unless the extension implements IPtzCoordinatesManagerEngine.
            return GetExtension<IPtzExtension>(source, context.ContextId, new MediaExtensionIdentifier(), null, out var _) as IPtzCoordinatesManagerEngine;
        }

        public IMediaOutput CreateMediaOutput(IPlayerEngine playerEngine, IMediaPlayerConfiguration config, Guid mediaType)
        {
            // Video output combines the extension's own output with one that forwards frames to
            // the host-process sink. The player engine must be an ExtensionVideoPlayerEngine, or
            // the cast throws InvalidCastException. Audio follows the same pattern, and any other
            // media type throws.
            if (StreamingType.IsVideo(mediaType))
            {
                return
                    CompositeVideoOutput.From(config.MediaContext.ContextId, mediaType,
                        new ExtensionVideoOutput((ExtensionVideoPlayerEngine) playerEngine),
                        new ToHostProcessVideoOutput(config.MediaContext, config.RenderingSpecifications, config.Usage,
                            playerEngine.Sink));
            }

            if (StreamingType.IsAudio(mediaType))
            {
                return
                    CompositeOutput.From(new ExtensionOutput(),
                        new ToHostProcessOutput(config.MediaContext, config.Usage, playerEngine.Sink));
            }

            throw new NotSupportedException($"MediaType {mediaType} is not supported.");
        }

        public IVideoPlayerEngine CreateVideoEngine(IMediaPlayerConfiguration configuration)
        {
            throw new NotSupportedException("Call IExternalMediaFactory.CreateVideoEngine instead");
        }

        public IVideoPlayerEngine CreateVideoEngine(Uri source, string friendlyName, RequestChannel requestChannel, MediaExtensionIdentifier mediaExtensionId)
        {
            // Only video passes true for recreateIfAlreadyExists to GetSession; every other
            // creator goes through the overload that passes false.
            var extVideoEngine = new ExtensionVideoPlayerEngine(GetExtension<IVideoExtension>(source, friendlyName, mediaExtensionId, requestChannel, out var session, true), session);
            Init(extVideoEngine);
            return extVideoEngine;
        }

        internal void AddContract(IExtensionContract contract)
        {
            // The session provider reads the contract when it is registered, before it becomes
            // visible to FindContract.
            ExtensionSessionProvider.Instance.ReadContract(contract);
            m_knownContracts.Add(contract);
        }

        private static void Init<TExtension>(ExtensionEngineBase<TExtension> engine)
            where TExtension : class, IMediaExtension
        {
            engine.InitializeEngine();
        }

        /// <summary>
        /// Exactly one contract must claim the URI. For example, if contracts A and B both return
        /// true from IsSpecificUri, the scan throws on reaching B; if none returns true, it throws
        /// after the loop. Both errors are logged before they are thrown.
        /// </summary>
        private IExtensionContract FindContract(Uri source)
        {
            IExtensionContract result = null;

            foreach (IExtensionContract knownContract in m_knownContracts)
            {
                if (result == null)
                {
                    //First time we find a contract matching the source, we take it
                    if (knownContract.IsSpecificUri(source))
                    {
                        result = knownContract;
                    }
                }
                else
                {
                    //Second time we find a contract matching the source, we fail
                    if (knownContract.IsSpecificUri(source))
                    {
                        MediaExtensionException exception = new MediaExtensionException("Two different assemblies are fighting to handle the " + m_scheme + " scheme. Check the executing folder to find old assemblies.");
                        m_logger.TraceError(exception, "Error while loading media extension. See exception details.");
                        throw exception;
                    }
                }
            }

            if (result == null)
            {
                var exception = new MediaExtensionException("The given source URI is not specifically handled by any external engine for scheme " + m_scheme + ".");
                m_logger.TraceError(exception, "Error while loading media extension. See exception details.");
                throw exception;
            }

            return result;
        }

        private TExtension GetExtension<TExtension>(Uri source, string friendlyName, MediaExtensionIdentifier identifier, RequestChannel requestChannel, out ExtensionSession extensionSession)
            where TExtension : class, IMediaExtension
        {
            return GetExtension<TExtension>(source, friendlyName, identifier, requestChannel, out extensionSession, false);
        }

        private TExtension GetExtension<TExtension>(Uri source, string friendlyName, MediaExtensionIdentifier identifier, RequestChannel requestChannel, out ExtensionSession extensionSession, bool recreateIfAlreadyExists)
            where TExtension : class, IMediaExtension
        {
            var contract = FindContract(source);
            extensionSession = ExtensionSessionProvider.Instance.GetSession(identifier, requestChannel, contract, recreateIfAlreadyExists);

            // A null extension becomes an EngineInitializationException, so callers of
            // GetExtension never receive null.
            var extension = extensionSession.Get<TExtension>(friendlyName);
            if (extension == null)
            {
                throw new EngineInitializationException("Could not create a proper extension for source=" + source);
            }

            return extension;
        }

        #endregion
    }
}
