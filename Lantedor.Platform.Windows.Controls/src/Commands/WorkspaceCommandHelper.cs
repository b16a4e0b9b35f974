/*
 * Shows a warning message box that names an entity type's plural and an area, and reports whether
 * the user chose the first button.
 */
using Lantedor.Sentinel.Common.Config.Define;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Windows.Controls;

namespace Lantedor.Platform.Windows.Controls.Commands
{
    public static class WorkspaceCommandHelper
    {
        /// <summary>
        /// Looks up the lower-case plural name of entityType, formats it with area.Name into the
        /// localized message, and returns true only when the box closes with Button1; area must not
        /// be null, since its Name is read.
        /// </summary>
        public static bool AskConfirmation(EntityType entityType, IBOArea area)
        {
            var entityDefinition = GlobalTypes.GetEntityDefinition(entityType);
            var pluralName = TLanguage.GetString(entityDefinition.PluralNameLowerCaseResourceID);

            var messageBoxResult = new EmoMessageBoxResult();
            var message = string.Format(TLanguage.GetString(6716), pluralName, area.Name);

            messageBoxResult = WorkspaceMessageBox.Show(TLanguage.GetString(220), message, TLanguage.GetString(6717), TLanguage.GetString(18), string.Empty, EmoMessageBoxImage.Warning, EmoMessageBoxInput.Button1);

            return messageBoxResult.Input == EmoMessageBoxInput.Button1;
        }
    }
}
