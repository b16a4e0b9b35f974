namespace Lantedor.Sentinel.DeviceExtension.SMC
{
    using System.Threading.Tasks;

    /// <summary>
    ///     Signals that the connection to the unit was lost.
    /// </summary>
    public interface IDisconnector
    {
        /// <summary>
        ///     Raises the disconnection.
        /// </summary>
        /// <param name="details">Details about the disconnection.</param>
        Task RaiseDisconnectedAsync(string details);
    }
}
