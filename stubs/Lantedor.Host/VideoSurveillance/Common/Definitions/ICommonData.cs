// Stand-in for the host platform's video definitions: a piece of stream data.
namespace Lantedor.VideoSurveillance.Common.Definitions
{
    public interface ICommonData
    {
        CommonDataKind Kind { get; }
    }
}
