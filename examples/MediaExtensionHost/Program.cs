using System;
using Lantedor.Media.Audio;
using Lantedor.Media.Core;
using Lantedor.Media.Core.PlatformIntegration;
using Lantedor.Media.MediaExtensions;
using Lantedor.ServiceModel.Publishing.Messaging;
using Lantedor.Sdk.Media.Extension.Contract;

namespace MediaExtensionHost
{
    /// <summary>
    /// The media player's part: creates the loader (MediaEngineFactoryManager, which the player creates by name),
    /// lists the engine factories of the extensions found beside it, creates a request engine and an audio
    /// engine for a source, sends the extension a request (a camera name) and plays.
    /// Usage: MediaExtensionHost [source URI] (default sample://camera/lobby).
    /// </summary>
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var source = new Uri(args.Length > 0 ? args[0] : "sample://camera/lobby");

            var managerType = typeof(IExtensionContract).Assembly.GetType("Lantedor.Sdk.Media.Extension.Contract.MediaEngineFactoryManager", true);
            using (var manager = (IMediaEngineFactoryManager)Activator.CreateInstance(managerType, true))
            {
                var factories = manager.GetMediaFactories();
                Console.WriteLine($"{factories.Count} media extension scheme(s): {string.Join(", ", factories.Keys)}");
                if (!factories.TryGetValue(source.Scheme, out var factory))
                {
                    Console.Error.WriteLine($"No media extension handles {source.Scheme}://");
                    return 1;
                }

                var external = (IExternalMediaEngineFactory)factory;
                var channel = new RequestChannel();
                var identifier = new MediaExtensionIdentifier();

                using (var requestEngine = external.CreateExtensionRequestEngine(source, "Camera 1", channel, identifier))
                {
                    requestEngine.Initialize(new DirectoryProxyPlatformAdapter(new Uri("net.tcp://localhost/Directory")));
                    Console.WriteLine($"request engine: {requestEngine.GetType().Name}");

                    string reply = channel.EndSendRequest<string>(channel.BeginSendRequest(source.AbsolutePath.Trim('/'), null, null));
                    Console.WriteLine($"request answered: {reply}");
                }

                IAudioPlayerEngine audio = external.CreateAudioPlayerEngine(source, "Camera 1 audio", channel, identifier);
                Console.WriteLine($"audio engine: {audio.GetType().Name}");
                audio.Play();
                audio.Stop();
                audio.Dispose();
            }

            return 0;
        }
    }
}
