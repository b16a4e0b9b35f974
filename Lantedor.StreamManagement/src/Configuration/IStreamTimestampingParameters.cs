namespace Lantedor.StreamManagement.Configuration
{
    /// <summary>
    /// An interface for StreamTimestampingParameters
    /// </summary>
    public interface IStreamTimestampingParameters
    {
        /// <summary>
        /// Gets or sets the frequency in number of frames
        /// where the stamping packet is being sent alongside
        /// the video packet.
        /// </summary>
        int TimestampingFrequency { get; set; }
    }
}
