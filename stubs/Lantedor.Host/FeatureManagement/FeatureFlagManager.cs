// Stand-in for the host platform's feature flag manager of a directory connection. No flag service runs here:
// a category reads its flags' declared defaults, and a flag named by key is known only once set.
using System.Collections.Generic;
using Lantedor.Platform.Interfaces.DatastoreProxy.Workflows;

namespace Lantedor.FeatureManagement
{
    public class FeatureFlagManager : IWFFeatureFlag
    {
        private readonly Dictionary<string, bool?> m_flags = new Dictionary<string, bool?>();

        public T GetCategory<T>() where T : FeatureFlagCategory, new() => new T();

        /// <summary>The flag of that key, or null when the directory has none.</summary>
        public FeatureFlagData GetFeatureFlagData(string key)
        {
            lock (m_flags)
            {
                return m_flags.TryGetValue(key, out var value) ? new FeatureFlagData(key, value) : null;
            }
        }

        public void SetFeatureFlag(string key, bool? value)
        {
            lock (m_flags)
            {
                m_flags[key] = value;
            }
        }

        /// <summary>The value of the attribute's flag; false when the directory has no value for it.</summary>
        public bool IsFeatureEnabled(AssociatedFeatureFlagAttribute attribute)
        {
            return GetFeatureFlagData(attribute.FeatureFlagKey)?.Value ?? false;
        }
    }
}
