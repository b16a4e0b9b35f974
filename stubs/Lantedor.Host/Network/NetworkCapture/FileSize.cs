// Stand-in for the host platform's network capture library: a file size limit.
namespace Lantedor.Network.NetworkCapture
{
    public struct FileSize
    {
        private FileSize(long bytes)
        {
            Bytes = bytes;
        }

        public long Bytes { get; }

        public long TotalMegs => Bytes / (1024 * 1024);

        public static FileSize FromMegs(long megs) => new FileSize(megs * 1024 * 1024);
    }
}
