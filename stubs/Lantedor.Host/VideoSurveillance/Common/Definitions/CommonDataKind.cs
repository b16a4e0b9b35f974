// Stand-in for the host platform's video definitions: the kind of a piece of stream data.
namespace Lantedor.VideoSurveillance.Common.Definitions
{
    public enum CommonDataKind
    {
        Unknown = 0,
        Video,
        Audio,
        Metadata,
        AggregateOtherData,
    }
}
