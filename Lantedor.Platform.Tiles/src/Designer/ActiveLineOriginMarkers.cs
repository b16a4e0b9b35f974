namespace Lantedor.Synergis.Tiles.Designer
{
    /// <summary>
    /// Which origin markers of a line are shown active; the others appear dimmed.
    /// </summary>
    public enum ActiveLineOriginMarkers
    {
        LeftOrTopOnly,
        RightOrBottomOnly,

        /// <summary>
        /// All origin markers are shown dimmed.
        /// </summary>
        None,

        /// <summary>
        /// Used for lines that can only have one origin position (e.g.: the solo line of the hierarchical layout doesn't have
        /// any relative position)
        /// </summary>
        Both,
    }
}
