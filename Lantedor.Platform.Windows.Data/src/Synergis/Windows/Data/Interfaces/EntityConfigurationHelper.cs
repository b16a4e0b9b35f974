using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Sentinel.DSProxy;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.Status;
using Lantedor.Windows.Controls;

namespace Lantedor.Synergis.Windows.Data.Interfaces
{
    /// <summary>
    /// Saving an entity's configuration and reporting what the Directory refused.
    /// </summary>
    public static class EntityConfigurationHelper
    {
        /// <summary>
        /// Shows the error of a refused save and brings the page that made it back to the front.
        /// </summary>
        public static void HandleProxyException(DirectoryProxyException exception, IConfigurationTabPage tabPage)
        {
            EmoMessageBox.Show(exception.Message, string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error);
            tabPage?.BringToFocus();
        }

        /// <summary>
        /// Saves the pending changes of the workspace's proxy; shows the error when the save fails.
        /// </summary>
        public static bool UpdateDS(IWorkspace workspace)
        {
            var proxy = workspace.Proxy;
            if (proxy.EntityManager.UpdateDS(out SystemError error))
            {
                return true;
            }

            DisplayErrorMessage(proxy, error);
            return false;
        }

        /// <summary>
        /// Shows the error of a failed save.
        /// </summary>
        public static void DisplayErrorMessage(IDatastoreProxy proxy, SystemError error)
        {
            if (error == null)
            {
                return;
            }

            EmoMessageBox.Show(error.ExceptionMessage, string.Empty, TLanguage.GetString(25), EmoMessageBoxImage.Error);
        }
    }
}
