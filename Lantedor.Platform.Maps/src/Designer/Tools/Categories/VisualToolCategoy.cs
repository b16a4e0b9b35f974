/*
 * Sealed map tool category that supplies its title as a localized string looked up by key.
 */
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Maps.Designer.Tools.Categories
{
    public sealed class VisualToolCategoy : MapToolCategory
    {
        public override string Title
        {
            get { return TLanguage.GetString(1376); }  // Visuals
        }
    }
}
