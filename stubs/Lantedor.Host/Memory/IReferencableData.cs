// Stand-in for the host platform's memory library: data shared by reference count.
namespace Lantedor.Memory
{
    public interface IReferencableData
    {
        /// <summary>Takes one more reference; returns the new count.</summary>
        int AddRef();

        /// <summary>Gives one reference back; the data is freed when the count reaches zero. Returns the new count.</summary>
        int Release();
    }
}
