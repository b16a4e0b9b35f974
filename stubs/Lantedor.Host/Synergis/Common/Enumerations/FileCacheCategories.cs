// Stand-in for the host platform's categories of the files kept in the directory's file cache.

namespace Lantedor.Synergis.Common.Enumerations
{
    public enum FileCacheCategories
    {
        None,
        AudioPlaybackFile,
    }
}
