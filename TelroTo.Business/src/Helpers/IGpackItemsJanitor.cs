using TelroTo.Business.Model.Items;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// The interface for a gpack items janitor.
    /// </summary>
    public interface IGpackItemsJanitor
    {
        /// <summary>
        /// Removes gpack files and extract folders from local storage.
        /// </summary>
        void CleanupLantedorGpackFolders();
        void CleanupExtractFolders();
        void CleanupOnlineGpackFolders();
        /// <summary>
        /// Deletes only the files of the given items.
        /// </summary>
        void DeleteItems(GpackItems items);
    }
}
