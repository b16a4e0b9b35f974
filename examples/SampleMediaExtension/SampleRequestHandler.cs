using System;
using Lantedor.Sdk;
using Lantedor.Sdk.Media.Extension;
using Lantedor.Sdk.Media.Extension.Contract;
using Lantedor.Sdk.Media.Extension.Video;

namespace SampleMediaExtension
{
    /// <summary>
    /// Once its engine is initialized, answers the host's text requests (a camera name) on the session's request
    /// channel with its friendly name and the name in upper case.
    /// </summary>
    public sealed class SampleRequestHandler : IRequestHandlerExtension
    {
        public string FriendlyName { get; set; }

        public IHostingContext HostingContext { get; set; }

        public IEngine Engine { get; private set; }

        public void InitializeExtension()
        {
        }

        public void Initialize(IEngine engine)
        {
            Engine = engine;
            HostingContext.RequestChannel.AddRequestHandler<string, string>(name => $"{FriendlyName}: {name.ToUpperInvariant()}");
        }

        public void Dispose()
        {
            HostingContext?.RequestChannel?.RemoveRequestHandler<string>();
            Engine = null;
        }
    }
}
