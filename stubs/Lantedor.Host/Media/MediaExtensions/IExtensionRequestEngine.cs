// Stand-in for the host media stack's engine that lets a media extension handle the platform's requests (Lantedor.Media.MediaExtensions.IExtensionRequestEngine).
using System;
using Lantedor.Media.Core.PlatformIntegration;

namespace Lantedor.Media.MediaExtensions
{
    public interface IExtensionRequestEngine : IDisposable
    {
        void Initialize(IPlatformAdapter platformAdapter);
    }
}
