// Stand-in for the host platform's image catalogue (small images). The host's images are not in this tree: only None.
namespace Lantedor.Sentinel.Common.Enumerations.Images
{
    public enum SmallImage
    {
        None = 0,
        Unknown,
        Ok,
        Task_Database_16x16,
    }
}
