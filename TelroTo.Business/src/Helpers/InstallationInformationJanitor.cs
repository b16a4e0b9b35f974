/*
 * Deletes installation information files from the updater service's program data folder, logging
 * any failure instead of rethrowing it.
 */
using TelroTo.Common.Constants;
using TelroTo.Common.Logging;
using TelroTo.Common.Resources;
using System;
using System.IO;
using System.Linq;

namespace TelroTo.Business.Helpers
{
    public class InstallationInformationJanitor : IInstallationInformationJanitor
    {
        private readonly ILoggerHelper _logger;
        private readonly string INSTALLATION_INFORMATION_XML_FILE_NAME = "InstallationInformation.xml";

        public InstallationInformationJanitor(ILogHelperFactory logHelperFactory)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(InstallationInformationJanitor));
        }

        public void DeleteItems()
        {
            try
            {
                // The test is a case-insensitive substring match on the full path that GetFiles
                // returns, so a name like 'old_InstallationInformation.xml.bak' also matches.
                // Subfolders are not searched.
                var filesToDelete = Directory.GetFiles(GlobalConstants.GetProgramDataFolderUpdaterService()).Where(x => x.IndexOf(INSTALLATION_INFORMATION_XML_FILE_NAME, StringComparison.InvariantCultureIgnoreCase) >= 0);
                foreach (var file in filesToDelete)
                {
                    // Every delete runs inside the one try, so an error on one file leaves the
                    // remaining files in place.
                    File.Delete(file);      
                }
            }
            catch (Exception e)
            {
                _logger.TraceError(e, CommonResources.STE_OPERATION_FAILED);
            }
        }
    }
}
