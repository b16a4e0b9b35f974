/*
 * Sealed category derived from MapEditorToolCategory, not MapToolCategory. Its title is a
 * localized string looked up by numeric key.
 */
using Lantedor.Platform.Maps.Editor.ToolCategories;
using Lantedor.Sentinel.Resources;

namespace Lantedor.Platform.Maps.Designer.Tools.Categories
{
    public sealed class CustomToolCategory : MapEditorToolCategory
    {
        public override string Title
        {
            get { return TLanguage.GetString(4332); }  // Custom
        }
    }
}
