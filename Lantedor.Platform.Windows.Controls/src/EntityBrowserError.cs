namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// An enumeration listing all possible error status in the entity explorer.
    /// </summary>
    public enum EntityBrowserError
    {
        /// <summary>
        /// No error
        /// </summary>
        None,

        /// <summary>
        /// The query to get the data generated too many results.
        /// </summary>
        TooManyResults,

        /// <summary>
        /// The query to get the data took too long.
        /// </summary>
        Timeout
    }
}
