/*
 * Builds an item for a custom action. The base constructor first sets the generic custom-action
 * name and icon. These are then replaced by the type name and icon from the registered custom
 * action type descriptor, or, when none is found, by a localized unknown label with the action's
 * own name.
 */
using System.Drawing;
using System.Globalization;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Utils;
using SmallImage = Lantedor.Sentinel.Common.Enumerations.Images.SmallImage;

namespace Lantedor.Synergis.Windows.Data.Actions
{
    /// <summary>
    /// Represents an action type item that is not known.
    /// Useful when trying to display an unknown custom action type.
    /// </summary>
    public sealed class UnknownActionTypeItem : ActionTypeItem
    {
        public UnknownActionTypeItem(CustomAction customAction, IDatastoreProxy proxy)
            : base(customAction.CustomActionType)
        {
            var cad = ActionBuilder.GetCustomActionTypeDescriptor(customAction.CustomActionType);
            if (cad is null)
            {
                // For an action named X with no descriptor, the name is the localized unknown text
                // followed by " (X)".
                this.Name = TLanguage.GetString(Tkey.Misc_Unknown) + " (" + customAction.Name + ")";
                this.Icon = ImageProvider.GetImageSource(SmallImage.CustomAction);
            }
            else
            {
                // The type name is taken in the invariant culture, not the current UI culture.
                Name = cad.GetTypeName(CultureInfo.InvariantCulture);
                // Icon is fetched from the proxy's file cache by the descriptor's icon id; if the
                // file or image is missing the chain yields null, leaving Icon null instead of the
                // generic icon.
                Icon = proxy.FileCacheManager.GetFile(cad.GetIconGuid())?.GetImage()?.ToBitmapSource();
            }
        }
    }
}
