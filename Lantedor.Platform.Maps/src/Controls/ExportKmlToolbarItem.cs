using Lantedor.Platform.Maps.Resources;
using Lantedor.Platform.Windows.Controls;
using Lantedor.Platform.Windows.Controls.Tools;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Images = Lantedor.Sentinel.Common.Enumerations.Images;
using Lantedor.Synergis.Common.Interfaces.Mapping;
using Lantedor.Windows.Controls.SurfaceEditor;

namespace Lantedor.Platform.Maps.Controls
{
    /// <summary>
    /// Defines a tool to execute the export KML action.
    /// </summary>
    public sealed class ExportKmlToolbarItem : ButtonTool
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportKmlToolbarItem"/> class.
        /// </summary>
        public ExportKmlToolbarItem()
        {
            // The title comes from the localized string table, so it follows the user's language.
            Title = TLanguage.GetString(LMapsEditor.LMapsEditor_ExportKmlToolTitle_ExportKml);
            // The icon is a small image, sized for a toolbar button.
            Icon = ImageProvider.GetImageSource(Images.SmallImage.Map_Export);
        }
    }
}
