using System.Threading.Tasks;

namespace Lantedor.Sentinel.DeviceExtension.Talrorix
{
    /// <summary>
    /// Represents and object that can be asynchronously disposed of.
    /// </summary>
    public interface IAsyncDisposable
    {
        /// <summary>
        /// Asynchronously releases resources held that are no longer needed.
        /// </summary>
        /// <returns>
        /// A task that represents the asynchronous dispose operation.
        /// </returns>
        Task DisposeAsync();
    }
}
