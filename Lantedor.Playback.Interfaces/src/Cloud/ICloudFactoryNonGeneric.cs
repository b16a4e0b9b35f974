namespace Lantedor.Playback.Interfaces.Cloud
{
    /// <summary>Non-generic view of ICloudFactory&lt;T&gt;, so factories of different services can be held together.</summary>
    public interface ICloudFactory
    {
    }
}
