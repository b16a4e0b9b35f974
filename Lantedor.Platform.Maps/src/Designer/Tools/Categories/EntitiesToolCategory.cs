/*
 * Sealed map tool category whose title is a localized string looked up by numeric key.
 */
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Maps.Designer.Tools.Categories
{
    public sealed class EntitiesToolCategory : MapToolCategory
    {
        public override string Title
        {
            get { return TLanguage.GetString(2071); }  // Entities
        }
    }
}
