namespace Lantedor.Platform.Windows.Controls.Images.Editor
{
    /// <summary>
    /// What the image being edited is for: the image editor describes an exported image by it.
    /// </summary>
    public enum ImageExtractorContext
    {
        /// <summary>A plain image.</summary>
        None,

        /// <summary>The picture of a card (cardholder, visitor, credential).</summary>
        Card,

        /// <summary>An image field of a card.</summary>
        CardField
    }
}
