// Stand-in for the host platform's ids of its translated texts (their numbers are the tree's own; TLanguage gives the id back).
namespace Lantedor.Sentinel.Common
{
    public enum SystemText
    {
        lblReader,
    }
}
