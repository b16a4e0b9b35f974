// Stand-in for the host platform's playback modes of a Bosch VRM.
namespace Lantedor.VideoSurveillance.Common.Enumerations
{
    public enum VRMPlaybackMode
    {
        /// <summary>The VRM's own default (the value a new configuration holds).</summary>
        Default = 0
    }
}
