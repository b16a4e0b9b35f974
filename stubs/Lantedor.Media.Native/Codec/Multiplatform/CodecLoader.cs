// Stand-in for the platform's codec loader (Lantedor.Codec.Multiplatform), which loads the native codec libraries
// once per process. The libraries here are the system's FFmpeg, loaded by the runtime on first call: nothing to do
// but remember it was asked.
namespace Lantedor.Codec.Multiplatform
{
    public static class CodecLoader
    {
        public static bool IsLoaded { get; private set; }

        public static void EnsureLoaded() => IsLoaded = true;
    }
}
