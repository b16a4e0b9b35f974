/*
 * Sealed map tool category that adds only a title, fetched as a localized string by key.
 */
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Maps.Designer.Tools.Categories
{
    public sealed class SelectToolCategory : MapToolCategory
    {
        public override string Title
        {
            get { return TLanguage.GetString(9714); }  // Select
        }
    }
}
