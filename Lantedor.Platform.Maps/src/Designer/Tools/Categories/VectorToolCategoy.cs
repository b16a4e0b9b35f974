/*
 * Sealed map tool category whose only member is a title read from localized resources by numeric
 * key.
 */
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Maps.Designer.Tools.Categories
{
    public sealed class VectorToolCategoy : MapToolCategory
    {
        public override string Title
        {
            get { return TLanguage.GetString(13769); }  // Vector Objects
        }
    }
}
