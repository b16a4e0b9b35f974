// Stand-in for the host platform's Privilege.GetPrivilegesFeatureFlags (the feature flags each privilege is tied to), as a static extension of the enumeration.
using System.Collections.Generic;
using System.Reflection;
using Lantedor.FeatureManagement;

namespace Lantedor.Synergis.Common.Enumerations
{
    public static class PrivilegeFeatureFlags
    {
        extension(Privilege)
        {
            /// <summary>The privileges whose member carries feature flag attributes, with those attributes.</summary>
            public static Dictionary<Privilege, AssociatedFeatureFlagAttribute[]> GetPrivilegesFeatureFlags()
            {
                var result = new Dictionary<Privilege, AssociatedFeatureFlagAttribute[]>();
                foreach (FieldInfo field in typeof(Privilege).GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    var attributes = (AssociatedFeatureFlagAttribute[])field.GetCustomAttributes(typeof(AssociatedFeatureFlagAttribute), false);
                    if (attributes.Length > 0)
                    {
                        result[(Privilege)field.GetValue(null)] = attributes;
                    }
                }
                return result;
            }
        }
    }
}
