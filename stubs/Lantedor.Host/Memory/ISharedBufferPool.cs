// Stand-in for the host platform's memory library: lends buffers that go back to the pool when disposed.
namespace Lantedor.Memory
{
    public interface ISharedBufferPool
    {
        /// <summary>A buffer of at least <paramref name="size"/> bytes; <paramref name="owner"/> names the user for diagnostics.</summary>
        IBuffer GetBuffer(int size, string owner);
    }
}
