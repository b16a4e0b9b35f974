namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// An enumeration specifying the sort mode considered
    /// by the entity browser.
    /// </summary>
    public enum EntityBrowserSorting
    {
        /// <summary>
        /// Sort by name.
        /// </summary>
        Name,

        /// <summary>
        /// Sort by type.
        /// </summary>
        Type
    }
}
