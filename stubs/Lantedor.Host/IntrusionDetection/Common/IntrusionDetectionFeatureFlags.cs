// Stand-in for the host platform's intrusion-detection feature flags. Feature availability stand-ins answer "not enabled".
namespace Lantedor.IntrusionDetection.Common
{
    public static class IntrusionDetectionFeatureFlags
    {
        public sealed class VirtualInputs
        {
            public static VirtualInputs Instance { get; } = new VirtualInputs();

            private VirtualInputs()
            {
            }

            /// <summary>Virtual inputs of intrusion units.</summary>
            public bool IsEnabled => false;
        }
    }
}
