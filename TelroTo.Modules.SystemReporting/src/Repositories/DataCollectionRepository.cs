/*
 * Reads a product's signed data collection manifest and prepares the files it lists. LoadManifest
 * looks for a fixed file name in the install folder. It checks that file's signature through the
 * manifest manager and only then has the file manager deserialize it.
 * GetCopiedFilePathAfterParsing has the file manager copy one listed file. It reads the copy into
 * a JObject to confirm there is data and returns the copy's location.
 */
using System;
using System.IO;
using TelroTo.Common.Logging;
using TelroTo.Modules.Exceptions;
using TelroTo.Modules.SystemReporting.Managers;
using TelroTo.Modules.SystemReporting.Models;
using Newtonsoft.Json.Linq;

namespace TelroTo.Modules.SystemReporting.Repositories
{
    public class DataCollectionRepository : IDataCollectionRepository
    {
        public const string DATA_COLLECTION_MANIFEST_PATH = "dataCollectionManifest_signed.xml";
        private readonly ILoggerHelper _logger;
        private readonly IDataCollectionFileManager _fileManager;
        private readonly IDataCollectionManifestManager _manifestManager;

        public DataCollectionRepository(
            ILogHelperFactory logHelperFactory,
            IDataCollectionFileManager fileManager,
            IDataCollectionManifestManager manifestManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DataCollectionRepository));
            _fileManager = fileManager;
            _manifestManager = manifestManager;
        }

        public DataCollectionManifest LoadManifest(Uri installLocation)
        {
            if (installLocation == null)
            {
                throw new ArgumentNullException(nameof(installLocation));
            }

            var signedManifestFilePath = Path.Combine(installLocation.LocalPath, DATA_COLLECTION_MANIFEST_PATH);
            // A missing manifest returns null instead of throwing, so callers must handle a null
            // manifest.
            if (!File.Exists(signedManifestFilePath))
            {
                return null;
            }

            // Validation comes before parsing and throws on failure, so an unsigned or altered
            // manifest never reaches deserialization.
            _manifestManager.ValidateSignature(signedManifestFilePath);
            return _fileManager.GetFileData<DataCollectionManifest>(signedManifestFilePath, null);
        }

        public Uri GetCopiedFilePathAfterParsing(Guid productId, DataCollectionFileInformation file)
        {
            // An empty Guid is rejected with ArgumentNullException, the same exception type used
            // for a null file.
            if (productId == Guid.Empty)
            {
                throw new ArgumentNullException(nameof(productId));
            }

            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            var temporaryDataCollectionFilePath = _fileManager.GetCopiedFile(productId, file.FilePath, file.Type);
            // The copied file's contents are read only to confirm they yield something; a null
            // result throws NoDataFoundException naming the manifest's path for the file.
            if (_fileManager.GetFileData<JObject>(temporaryDataCollectionFilePath, file.Type) == null)
            {
                throw new NoDataFoundException("No data found for " + file.FilePath);
            }

            return new Uri(temporaryDataCollectionFilePath);
        }
    }
}
