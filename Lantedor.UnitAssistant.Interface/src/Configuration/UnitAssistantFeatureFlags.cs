/*
 * Declares unit assistant feature flags; the user-management flag defaults to enabled and is read
 * by name through GetValue.
 */
using Lantedor.FeatureManagement;

namespace Lantedor.UnitAssistant.Interface.Configuration
{
    public class UnitAssistantFeatureFlags
    {
        public class UserManagement : FeatureFlagCategory
        {
            /// <summary>
            /// Each read of Instance returns a new category object.
            /// </summary>
            public static UserManagement Instance => new UserManagement();

            [FeatureFlag("Deletes temporary users on UAR start", DefaultValue = true)]
            [FeatureFlagWorkItem(3730010)]
            public bool CleanupVideoUnitCredentials => GetValue(nameof(CleanupVideoUnitCredentials));
        }
    }
}
