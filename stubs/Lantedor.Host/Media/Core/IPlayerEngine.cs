// Stand-in for the host media stack's engine of a media player (Lantedor.Media.Core.IPlayerEngine).
using System;
using Lantedor.Media.Rendering.Sinks;

namespace Lantedor.Media.Core
{
    public interface IPlayerEngine : IDisposable
    {
        /// <summary>Where the engine's buffers go.</summary>
        IMediaSink Sink { get; }
    }
}
