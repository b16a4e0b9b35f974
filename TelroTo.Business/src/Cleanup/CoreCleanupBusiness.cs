/*
 * Removes expired update requests and deletes two leftover Gpack artifacts: a "Gpack" folder
 * beside the running assembly and a "gpack.config" file in the updater service's program data
 * folder. Request expiry reads its day limit from the cleanup settings repository, while the two
 * deletions work only on the file system.
 */
namespace TelroTo.Business.Cleanup
{
    using System;
    using System.IO;
    using System.Reflection;
    using TelroTo.Common.Constants;
    using TelroTo.Common.Logging;
    using TelroTo.Business.Helpers;
    using TelroTo.Business.Managers;
    using TelroTo.Business.Model.Updates;
    using TelroTo.Business.Repositories;

    public class CoreCleanupBusiness : ICoreCleanupBusiness
    {
        private readonly ILoggerHelper _logger;
        private readonly ICoreCleanupSettingsRepository _coreCleanupSettingsRepository;
        private readonly IUpdateRequestManager _updateRequestManager;
        private readonly IGpackItemsJanitor _gpackItemsJanitor;
        public CoreCleanupBusiness(ILogHelperFactory logHelperFactory, ICoreCleanupSettingsRepository coreCleanupSettingsRepository, IUpdateRequestManager updateRequestManager, IGpackItemsJanitor gpackItemsJanitor)
        {
            _logger = logHelperFactory.CreateLoggerHelper("CoreCoreCleanupBusiness");
            _coreCleanupSettingsRepository = coreCleanupSettingsRepository;
            _updateRequestManager = updateRequestManager;
            _gpackItemsJanitor = gpackItemsJanitor;
        }

        public void CleanupUpdateRequest()
        {
            var updateRequests = _updateRequestManager.GetMultiple();
            // A null collection is treated as an error and thrown, whereas an empty one simply
            // falls through to the completion log.
            if (updateRequests == null)
            {
                throw new ArgumentNullException("updateRequests is null");
            }

            foreach (UpdateRequest updateRequest in updateRequests)
            {
                // Age is measured from DateTime.UtcNow in fractional days, and settings are
                // re-read for each request; with an expiry of 7, a request 7.5 days old is removed
                // and one 6.9 days old is kept.
                if ((DateTime.UtcNow - updateRequest.Timestamp).TotalDays >= _coreCleanupSettingsRepository.GetCoreCleanupSettings().UpdateRequestExpiryDays)
                {
                    _updateRequestManager.Remove(updateRequest.Id);
                }
            }
            _logger.TraceInformation("Completed update requests cleanup");
        }

        public void DeleteLegacyGpackSubFolder()
        {
            // Every exception here, such as locked files or denied access, is caught and ignored,
            // so this cleanup never stops its caller.
            try
            {
                var executingFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // If the assembly's directory cannot be resolved, nothing is deleted.
                if (string.IsNullOrEmpty(executingFolder))
                {
                    return;
                }
                var gpackPath = Path.Combine(executingFolder, "Gpack");
                if (Directory.Exists(gpackPath))
                {
                    // The recursive flag removes all files and subfolders along with the folder
                    // itself.
                    Directory.Delete(gpackPath, recursive: true);
                }
            }
            catch (Exception)
            {
            }
        }

        public void DeleteLegacyUpdatesConfig()
        {
            string path = Path.Combine(GlobalConstants.GetProgramDataFolderUpdaterService(), "gpack.config");
            // Unlike the folder deletion, this has no catch, so I/O errors from File.Delete reach
            // the caller.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
    }
}
