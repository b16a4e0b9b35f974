namespace Lantedor.Media.Common
{
    /// <summary>
    /// Provides an interface for classes containing parameters for video encoder.
    /// </summary>
    public interface IEncoderParameters
    {
        /// <summary>
        /// Gets the maximum resolution supported by the Encoder.
        /// </summary>
        Resolution MaximumResolution { get; }
    }
}
