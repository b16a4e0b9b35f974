// Stand-in for the host platform's names of entity types: the text of the id the type's EnumerationAttribute names, else the type's name.
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;

namespace Lantedor.Platform.Common.Resources.Names
{
    public static class EntityTypeNames
    {
        public static string GetName(this EntityType entityType)
        {
            var attribute = entityType.GetEnumerationAttribute();
            return attribute != null ? TLanguage.GetString(attribute.ResourceId) : entityType.ToString();
        }
    }
}
