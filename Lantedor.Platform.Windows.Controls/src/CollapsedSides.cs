namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Defines all possible collapsed sides options
    /// </summary>
    public enum CollapsedSides
    {
        /// <summary>
        /// The left.
        /// </summary>
        Left,

        /// <summary>
        /// The right.
        /// </summary>
        Right
    }
}
