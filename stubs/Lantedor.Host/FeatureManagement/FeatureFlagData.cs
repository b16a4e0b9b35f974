// Stand-in for the host platform's value of one feature flag (null when the flag has no value).
namespace Lantedor.FeatureManagement
{
    public class FeatureFlagData
    {
        public FeatureFlagData(string key, bool? value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }

        public bool? Value { get; }
    }
}
