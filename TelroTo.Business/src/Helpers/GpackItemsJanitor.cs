using TelroTo.Business.Model;
using TelroTo.Business.Model.Items;
using TelroTo.Common.Constants;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.IO;
using System.Linq;

namespace TelroTo.Business.Helpers
{
    /// <summary>
    /// Class in charge of the cleaning of the Lantedor temp folders.
    /// </summary>
    public class GpackItemsJanitor : IGpackItemsJanitor
    {
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly ILoggerHelper _logger;

        public GpackItemsJanitor(IUpdaterServiceParameters updaterServiceParameters, ILogHelperFactory logHelperFactory)
        {
            _updaterServiceParameters = updaterServiceParameters;
            _logger = logHelperFactory.CreateLoggerHelper(nameof(GpackItemsJanitor));
        }

        /// <summary>
        /// Cleanup all the folders used to extract GpackItemss
        /// </summary>
        public void CleanupExtractFolders()
        {
            _logger.TraceInformation(CommonResources.STE_LOG_CLEANING_EXTRACT_FOLDERS);

            try
            {
                string extractFolder = _updaterServiceParameters.ExtractGpackFolderPath;

                DeleteFolderContent(extractFolder);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_CLEAN_EXTRACT_FOLDER);
            }
        }

        /// <summary>
        /// Cleanup all the folders of the Lantedor temp folders which creates and modifies the Lantedor Gpack folders.
        /// </summary>
        public void CleanupLantedorGpackFolders()
        {
            _logger.TraceInformation(CommonResources.STE_LOG_CLEANING_GPACK_FOLDERS);

            try
            {
                string lantedorGpackFolder = GetLantedorGpackFolder();

                DeleteFolderContent(lantedorGpackFolder);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_CLEAN_GPACK_FOLDER);
            }
        }

        /// <summary>
        /// Cleanup the folder where the downloaded gpack are staged before being moved to the Lantedor Gpack Folder.
        /// </summary>
        public void CleanupOnlineGpackFolders()
        {
            _logger.TraceInformation(CommonResources.STE_LOG_CLEANUP_ONLINE_GPACK_FOLDER);

            try
            {
                string tempFolder = _updaterServiceParameters.OnlineGpackFolderPath;

                DeleteFolderContent(tempFolder);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_CLEANUP_ONLINE_GPACK_FOLDER);
            }
        }

        /// <summary>
        /// Delete the list of GpackItemss
        /// </summary>
        /// <param name="items">The list of GpackItemss to delete</param>
        public void DeleteItems(GpackItems items)
        {
            try
            {
                // A null container or a null item list is treated as nothing to delete.
                if (items?.Items == null)
                {
                    return;
                }

                // Locations are lowercased and deduplicated because many items share one folder;
                // each folder is then deleted once, whatever its letter case.
                foreach (string folderToDelete in items.Items.Where(x => !string.IsNullOrWhiteSpace(x.GpackLocation))
                                                             .Select(x => x.GpackLocation.ToLower())
                                                             .Distinct()
                                                             .ToList())
                {
                    DirectoryInfo directoryInfo = new DirectoryInfo(folderToDelete);
                    // Failures for one folder are logged inside DeleteFolder, so the loop goes on
                    // with the remaining folders.
                    DeleteFolder(directoryInfo);
                }
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_FAILED_TO_DELETE_GPACK_ITEMS_FILES);
            }
        }

        private static string GetLantedorGpackFolder()
        {
            return GlobalConstants.GpackFolderPath;
        }

        private void DeleteFilesFromCurrentFolder(string folderPath)
        {
            foreach (string file in Directory.GetFiles(folderPath))
            {
                File.Delete(file);
            }
        }

        private void DeleteFolder(DirectoryInfo directoryInfo)
        {
            try
            {
                if (!directoryInfo.Exists)
                {
                    // Folder has already been deleted
                    return;
                }

                // It deletes recursively:
                // Most of the folder's attributes are set to hidden/read-only making it impossible to delete them otherwise
                directoryInfo.Delete(true);
            }
            catch (Exception ex)
            {
                _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_UNHANDLED);
            }
        }

        /// <summary>
        /// Removes everything inside the folder but keeps the folder itself; a missing folder is
        /// silently ignored.
        /// </summary>
        private void DeleteFolderContent(string folderPath)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(folderPath);

            if (!directoryInfo.Exists)
            {
                return;
            }

            // Subfolder failures are logged one by one, but a failing file delete below throws and
            // stops the remaining file deletions, leaving it to the caller's catch.
            foreach (DirectoryInfo currentFolderToDelete in directoryInfo.GetDirectories())
            {
                DeleteFolder(currentFolderToDelete);
            }

            DeleteFilesFromCurrentFolder(folderPath);
        }
    }
}
