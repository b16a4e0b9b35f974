namespace Lantedor.Sentinel.DeviceExtension.SMC.Communication
{
    using System.Threading.Tasks;

    /// <summary>
    ///     Represents an object that releases its resources asynchronously.
    /// </summary>
    public interface IAsyncDisposable
    {
        /// <summary>
        ///     Releases the resources asynchronously.
        /// </summary>
        Task DisposeAsync();
    }
}
