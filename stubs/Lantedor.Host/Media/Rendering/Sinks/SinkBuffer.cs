// Stand-in for the host media stack's buffer passed from a player to its outputs (Lantedor.Media.Rendering.Sinks.SinkBuffer).

namespace Lantedor.Media.Rendering.Sinks
{
    public class SinkBuffer
    {
        public SinkBuffer(object data)
        {
            Data = data;
        }

        public object Data { get; }
    }
}
