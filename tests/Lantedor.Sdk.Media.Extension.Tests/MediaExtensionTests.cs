/*
 * Tests how external media factories resolve a source URI to one extension contract, create
 * engines from its mappings, share hosting sessions and guard them with per-session locks. Test
 * contracts are built from a scheme, a predicate that decides which URIs they claim, and a list of
 * mappings; the Factory helper registers them on one ExternalMediaFactory. The loader test instead
 * relies on MediaEngineFactoryManager finding a sample extension in the test output folder. The
 * lock tests go through the static ServiceRepository, so each ends with Clean to leave no
 * registered contexts for other tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Media.Core;
using Lantedor.Media.Core.PlatformIntegration;
using Lantedor.Media.MediaExtensions;
using Lantedor.ServiceModel.Publishing.Messaging;
using Lantedor.Sdk;
using Lantedor.Sdk.Media.Extension.Audio;
using Lantedor.Sdk.Media.Extension.Common;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.Sdk.Media.Extension.Engines;
using Lantedor.Sdk.Media.Extension.Video;
using Xunit;
using Events = Lantedor.Media.Events;

namespace Lantedor.Sdk.Media.Extension.Tests
{
    public class MediaExtensionTests
    {
        /// <summary>
        /// The adapter passed to engine Initialize in the loader test; the claims test shows a
        /// different adapter type being refused.
        /// </summary>
        private static readonly DirectoryProxyPlatformAdapter Directory = new DirectoryProxyPlatformAdapter(new Uri("net.tcp://localhost/Directory"));

        private sealed class TestContract : IExtensionContract
        {
            private readonly Func<Uri, bool> m_claims;

            public TestContract(string scheme, Func<Uri, bool> claims, params ExtensionMapping[] mappings)
            {
                Scheme = scheme;
                m_claims = claims;
                ExtensionMappings = mappings;
            }

            public string Scheme { get; }
            public IEnumerable<ExtensionMapping> ExtensionMappings { get; }
            public bool IsDispatcherThreadRequired => false;
            /// <summary>
            /// The predicate decides claims, so a test can make a contract claim a single host or
            /// every URI.
            /// </summary>
            public bool IsSpecificUri(Uri source) => m_claims(source);
            public void Dispose() { }
        }

        /// <summary>
        /// Records its engine and its disposal so that tests can see whether a session disposed it.
        /// It implements only the request-handler interface.
        /// </summary>
        public sealed class TestRequestHandler : IRequestHandlerExtension
        {
            public string FriendlyName { get; set; }
            public IHostingContext HostingContext { get; set; }
            public IEngine Engine { get; private set; }
            public bool IsDisposed { get; private set; }
            public void InitializeExtension() { }
            public void Initialize(IEngine engine) => Engine = engine;
            public void Dispose() => IsDisposed = true;
        }

        private static ExtensionMapping Map<TExtension, TClass>()
            => new ExtensionMapping { MediaExtensionType = typeof(TExtension), ClientImplementation = typeof(TClass), HostingCapability = HostingCapabilities.Locally };

        /// <summary>
        /// The factory takes its scheme from the first contract, so at least one contract must be
        /// passed; an empty array throws IndexOutOfRangeException.
        /// </summary>
        private static ExternalMediaFactory Factory(params IExtensionContract[] contracts)
        {
            var factory = new ExternalMediaFactory(contracts[0].Scheme);
            foreach (var contract in contracts)
                factory.AddContract(contract);
            return factory;
        }

        [Fact]
        public void Loader_finds_the_extension_beside_it_and_creates_its_engines()
        {
            using (var manager = new MediaEngineFactoryManager())
            {
                var factory = (IExternalMediaEngineFactory)manager.GetMediaFactories()["sample"];
                var channel = new RequestChannel();
                var source = new Uri("sample://camera/lobby");

                using (var engine = factory.CreateExtensionRequestEngine(source, "Lobby", channel, new MediaExtensionIdentifier()))
                {
                    engine.Initialize(Directory);
                    // The sample extension is expected to answer with the engine's friendly name
                    // and the upper-cased payload: "hall" sent to Lobby comes back as "Lobby:
                    // HALL".
                    Assert.Equal("Lobby: HALL", channel.EndSendRequest<string>(channel.BeginSendRequest("hall", null, null)));
                }

                // Created from the same factory and channel after the request engine has been
                // disposed.
                var audio = (ExtensionAudioPlayerEngine)factory.CreateAudioPlayerEngine(source, "Lobby audio", channel, new MediaExtensionIdentifier());
                audio.Play();
                Assert.True(audio.IsPlaying);
                audio.Stop();
                Assert.False(audio.IsPlaying);
            }
        }

        [Fact]
        public void A_source_must_be_claimed_by_exactly_one_contract_that_maps_the_engine()
        {
            var uri = new Uri("test://camera/1");
            var handler = new TestContract("test", u => u.Host == "camera", Map<IRequestHandlerExtension, TestRequestHandler>());

            // The door host fails the handler's predicate, so no contract claims the source.
            Assert.Throws<MediaExtensionException>(() => Factory(handler).CreateExtensionRequestEngine(new Uri("test://door/1"), "x", null, new MediaExtensionIdentifier()));
            // The second contract claims every URI, so two contracts claim the source, which is
            // also refused.
            Assert.Throws<MediaExtensionException>(() => Factory(handler, new TestContract("test", u => true)).CreateExtensionRequestEngine(uri, "x", null, new MediaExtensionIdentifier()));
            // Claimed, but no audio player is mapped.
            Assert.Throws<EngineInitializationException>(() => Factory(handler).CreateAudioPlayerEngine(uri, "x", null, new MediaExtensionIdentifier()));

            var engine = Factory(handler).CreateExtensionRequestEngine(uri, "x", null, new MediaExtensionIdentifier());
            // The engine was created without an adapter. It is expected to refuse OtherAdapter,
            // which implements IPlatformAdapter and nothing more.
            Assert.Throws<ArgumentException>(() => engine.Initialize(new OtherAdapter()));
        }

        private sealed class OtherAdapter : IPlatformAdapter
        {
        }

        [Fact]
        public void Sessions_are_shared_per_identifier_recreated_on_demand_and_dispose_their_extensions()
        {
            // The second mapping declares TestRequestHandler as an audio player, although it does
            // not implement IAudioPlayerExtension.
            var contract = new TestContract("s", u => true, Map<IRequestHandlerExtension, TestRequestHandler>(), Map<IAudioPlayerExtension, TestRequestHandler>());
            var provider = new ExtensionSessionProvider(ExtensionFactory.Instance);
            provider.ReadContract(contract);
            var id = new MediaExtensionIdentifier();

            // With the last argument false, the existing session for this identifier is returned.
            // With true, as used below, it is replaced.
            var session = provider.GetSession(id, null, contract, false);
            Assert.Same(session, provider.GetSession(id, null, contract, false));
            // Extensions are fetched by a string key and receive the session as their hosting
            // context.
            var extension = session.Get<IRequestHandlerExtension>("one");
            Assert.Same(session, extension.HostingContext);
            // The mapping whose class is no audio player was left out.
            Assert.Null(session.Get<IAudioPlayerExtension>("two"));
            // Load is expected to throw on this session, even though the same interface can be
            // fetched with Get.
            Assert.Throws<InvalidOperationException>(() => session.Load<IRequestHandlerExtension>());

            var recreated = provider.GetSession(id, null, contract, true);
            Assert.NotSame(session, recreated);
            // Replacing a session is expected to dispose the extensions of the old one.
            Assert.True(((TestRequestHandler)extension).IsDisposed);

            recreated.Dispose();
            // Disposing the only live session removes it from the provider, leaving the count at
            // zero.
            Assert.Equal(0, provider.SessionCount);
        }

        private sealed class HostingContext : IHostingContext
        {
            public HostingContext(string sessionId) => SessionId = sessionId;
            public string SessionId { get; }
            public IRequestChannel RequestChannel => null;
            public void RaiseUnhandledException(Exception exception) { }
            /// <summary>
            /// The double cast lets the generic method return the handler; any T that
            /// TestRequestHandler does not implement would fail with InvalidCastException.
            /// </summary>
            public T Load<T>() where T : class, IMediaExtension => (T)(IMediaExtension)new TestRequestHandler();
            public void Unload(IMediaExtension extension) => extension.Dispose();
        }

        [Fact]
        public void A_reader_waiting_for_a_writer_does_not_hold_up_other_sessions()
        {
            // Two contexts with different session ids, so the repository locks them separately.
            var (first, second) = (new HostingContext("first"), new HostingContext("second"));
            ServiceRepository<IMediaExtension>.Create(first);
            ServiceRepository<IMediaExtension>.Create(second);
            using (ServiceRepository<IMediaExtension>.GetWriteAccess(first))
            {
                // Not awaited: this reader blocks on the held write lock and completes only after
                // the using block releases it.
                Task.Run(() => ServiceRepository<IMediaExtension>.GetReadAccess(first).Dispose());
                // Gives the blocked reader time to start waiting before the second session is
                // tried.
                Thread.Sleep(100);
                // A read on the other session must finish within two seconds while the first
                // session has a writer and a waiting reader.
                Assert.True(Task.Run(() => ServiceRepository<IMediaExtension>.GetReadAccess(second).Dispose()).Wait(2000));
            }
            // Clears the static repository so that registered contexts do not leak into other
            // tests.
            ServiceRepository<IMediaExtension>.Clean();
        }

        [Fact]
        public void A_writer_waits_for_the_reader_and_then_gets_access()
        {
            var context = new HostingContext("shared");
            ServiceRepository<IMediaExtension>.Create(context);
            var reader = ServiceRepository<IMediaExtension>.GetReadAccess(context);
            var writer = Task.Run(() => ServiceRepository<IMediaExtension>.GetWriteAccess(context).Dispose());
            // Still blocked after 100 ms because the reader holds the lock.
            Assert.False(writer.Wait(100));
            reader.Dispose();
            Assert.True(writer.Wait(2000));
            ServiceRepository<IMediaExtension>.Clean();
        }

        [Fact]
        public void Capabilities_convert_between_the_sdk_and_the_player()
        {
            var playback = EnumerationConverter<Events.VideoPlaybackCapabilities>.ConvertToInternal(Video.VideoPlaybackCapabilities.Pause | Video.VideoPlaybackCapabilities.Seek);
            Assert.Equal(Events.VideoPlaybackCapabilities.Pause | Events.VideoPlaybackCapabilities.Seek, playback);
            Assert.Equal(Video.VideoFeedCapabilities.None, EnumerationConverter<Video.VideoFeedCapabilities>.ConvertToExternal(Events.VideoFeedCapabilities.None));
            // Converts in the other direction, from the shared enumerations' command type to the
            // SDK's.
            Assert.Equal(Lantedor.Sdk.PtzCommandType.GoToPreset, EnumerationConverter<Lantedor.Sdk.PtzCommandType>.ConvertToExternal(Lantedor.Synergis.Common.Enumerations.PtzCommandType.GoToPreset));

            var set = new VideoExtensionCapabilitySet();
            set.FillInExtensionCapabilities(playback);
            Assert.True(set.Can(Events.VideoPlaybackCapabilities.Pause));
            Assert.False(set.Can(Events.VideoPlaybackCapabilities.Play));
            // The set is expected to report FrameStepTime as well, although only Pause and Seek
            // were filled in.
            Assert.Equal(Events.PlaybackCapabilities.Pause | Events.PlaybackCapabilities.Seek | Events.PlaybackCapabilities.FrameStepTime, set.PlaybackCapabilities);
        }
    }
}
