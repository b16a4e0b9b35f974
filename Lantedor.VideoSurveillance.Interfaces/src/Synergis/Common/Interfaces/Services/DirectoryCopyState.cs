namespace Lantedor.Synergis.Common.Interfaces.Services
{
    /// <summary>
    /// Enumerates the possible states when export video contents.
    /// </summary>
    public enum DirectoryCopyState
    {
        /// <summary>
        /// The state of the export is undefined.
        /// </summary>
        Undefined,

        /// <summary>
        /// The full sequence is successfully exported.
        /// </summary>
        Successful,

        /// <summary>
        /// The export is cancelled explicitly by the user during processing.
        /// </summary>
        Cancelled
    }
}
