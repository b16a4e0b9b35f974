// Stand-in for the host platform's description of a well-known feature (the text id of its name).

namespace Lantedor.Sentinel.Common.Config
{
    public sealed class FeatureDescriptor
    {
        public FeatureDescriptor(int name)
        {
            Name = name;
        }

        /// <summary>The text id of the feature's name.</summary>
        public int Name { get; }
    }
}
