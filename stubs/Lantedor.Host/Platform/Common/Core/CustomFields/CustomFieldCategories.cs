// Stand-in for the host platform's custom-field loading categories (Lantedor.Platform.Common.Core.CustomFields.CustomFieldCategories).
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Common.Core.CustomFields
{
    public static class CustomFieldCategories
    {
        /// <summary>What to load with an entity so that its custom fields come with it.</summary>
        public static readonly ValidFlags ValidFlags = ValidFlags.CustomFields | ValidFlags.IncludeCustomFields;
    }
}
