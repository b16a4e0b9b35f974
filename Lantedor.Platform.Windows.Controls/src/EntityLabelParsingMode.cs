namespace Lantedor.Platform.Windows.Controls
{
    /// <summary>
    /// Defines the format to parse entity display labels.
    /// </summary>
    public enum EntityLabelParsingMode
    {
        /// <summary>
        /// A display label containing a guid, may have brackets or not.
        /// </summary>
        AnyGuid,

        /// <summary>
        /// A display label containing a guid, mandatory brackets around the guid.
        /// </summary>
        MandatoryBrackets,

        /// <summary>
        /// Custom parsing rules.
        /// </summary>
        Custom,

        /// <summary>
        /// No parsing.
        /// </summary>
        NoParsing
    }
}
