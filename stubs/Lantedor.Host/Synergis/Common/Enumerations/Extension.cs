// Stand-in for the host platform's enumeration helpers called as Extension.X(value).
using Lantedor.Platform.BusinessObjects;
using Lantedor.Sentinel.Common.Enumerations.Images;

namespace Lantedor.Synergis.Common.Enumerations
{
    public static class Extension
    {
        /// <summary>The small image of the entity type (its EnumerationAttribute's, else none).</summary>
        public static SmallImage GetSmallImage(EntityType entityType) => EnumImageExtensions.GetSmallImage(entityType);
    }
}
