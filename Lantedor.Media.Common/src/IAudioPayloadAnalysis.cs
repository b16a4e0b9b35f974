namespace Lantedor.Media.Common
{
    /// <summary>
    /// Interface that represents an object holding detailed audio information about a stream payload of the ISinkData.
    /// </summary>
    public interface IAudioPayloadAnalysis : IPayloadAnalysis
    {
        /// <summary>
        /// Decoding parameters that can be used to create the decoder
        /// </summary>
        Lantedor.VideoSurveillance.Common.Media.IAudioDecodingParameters DecodingParameters { get; }
    }
}
