// Stand-in for the host platform's video definitions: an event carried in a stream (marker).
namespace Lantedor.VideoSurveillance.Common.Definitions
{
    public interface IStreamEvent
    {
    }
}
