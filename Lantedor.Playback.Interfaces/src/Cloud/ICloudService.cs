namespace Lantedor.Playback.Interfaces.Cloud
{
    /// <summary>Common base of the services an ICloudFactory builds.</summary>
    public interface ICloudService
    {
    }
}
