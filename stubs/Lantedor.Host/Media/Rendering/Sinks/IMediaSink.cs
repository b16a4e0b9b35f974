// Stand-in for the host media stack's sink a player pushes its buffers into (Lantedor.Media.Rendering.Sinks.IMediaSink).

namespace Lantedor.Media.Rendering.Sinks
{
    public interface IMediaSink
    {
        void Push(SinkBuffer buffer);
    }
}
