// Stand-in for the platform's video codec types (Lantedor.Codec.Video): what a hardware decoder favours.
namespace Lantedor.Codec.Video
{
    public enum PerformanceMode
    {
        Balanced = 0,
        Speed,
        Quality,
    }
}
