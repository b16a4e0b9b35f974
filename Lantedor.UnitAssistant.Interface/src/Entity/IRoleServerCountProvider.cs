namespace Lantedor.UnitAssistant.Interface.Entity
{
    /// <summary>
    /// Provides the server count of elements in the same domain as the current role entity.
    /// </summary>
    public interface IRoleServerCountProvider
    {
        /// <summary>
        /// Gets the server count.
        /// </summary>
        uint ServerCount { get; }
    }
}
