// Stand-in for the host platform's configuration enumerations: the size of an image asked for.
namespace Lantedor.Sentinel.Common.Config.Enumerations
{
    public enum ImageSize
    {
        Small,
        Medium,
        Large,
        ExtraLarge,
    }
}
