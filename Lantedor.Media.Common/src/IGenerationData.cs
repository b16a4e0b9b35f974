namespace Lantedor.Media.Common
{
    /// <summary>
    /// Interfaces used to define a class that contains a generation ID.
    /// </summary>
    public interface IGenerationData
    {
        /// <summary>
        /// Gets or sets the generation of video this instance is part of.
        /// </summary>
        Generation Generation { get; set; }
    }
}
