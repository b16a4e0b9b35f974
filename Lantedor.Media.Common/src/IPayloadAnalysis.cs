namespace Lantedor.Media.Common
{
    /// <summary>What parsing an encoded payload told about it; IVideoPayloadAnalysis and IAudioPayloadAnalysis add the details.</summary>
    public interface IPayloadAnalysis
    {
    }
}
