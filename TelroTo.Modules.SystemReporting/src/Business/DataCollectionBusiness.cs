/*
 * Uploads the data files listed in each installed product's manifest to a remote service and
 * records every attempt in a journal kept per product and per file. Submit walks the installed
 * products, and PerformDataCollection loads each product's manifest. For each file,
 * ProcessDataCollectionFile decides from the journal's last entry and a fresh MD5 hash whether
 * collection is needed. An upload takes two service calls: GetFileUpload asks for an upload
 * location, then UploadFile streams the copied file to it. Once a copy exists, CleanAndLog writes
 * a journal entry and deletes the copy, whatever the outcome.
 */
using System;
using TelroTo.Common.Helpers;
using TelroTo.Business.Helpers;
using TelroTo.Business.Model;
using TelroTo.Common;
using TelroTo.Modules.SystemReporting.Repositories;
using TelroTo.Modules.SystemReporting.Managers;
using TelroTo.Modules.SystemReporting.Models;
using TelroTo.Modules.Core.Factories;
using TelroTo.Modules.Core.Proxies.Services;
using TelroTo.Modules.Core.Services;
using TelroTo.Common.Logging;
using System.IO;

namespace TelroTo.Modules.SystemReporting.Business
{
    using Modules.Core.Models;
    using UploadResult = TelroTo.Modules.SystemReporting.Business.Models.UploadResult;
    using FileUploadState = TelroTo.Modules.SystemReporting.Business.Models.FileUploadState;
    using FileUpload = TelroTo.Modules.SystemReporting.Business.Models.FileUpload;
    using FileUploadRequest = TelroTo.Modules.SystemReporting.Business.Models.FileUploadRequest;
    using Product = TelroTo.Modules.SystemReporting.Models.Product;

    /// <summary>
    /// Keeps no state between calls beyond its injected collaborators; what carries over from one
    /// run to the next is the journal that CleanAndLog writes.
    /// </summary>
    public class DataCollectionBusiness : IDataCollectionBusiness
    {
        private readonly IProductRepository _productRepository;
        private readonly ILoggerHelper _logger;
        private readonly IDataCollectionRepository _dataCollectionRepository;
        private readonly IDataCollectionJournalManager _journalManager;
        private readonly IDataCollectionFileManager _fileManager;
        /// <summary>
        /// Used twice per upload: with no argument to request the upload location, then with that
        /// location's scheme, host and port to send the file.
        /// </summary>
        private readonly IGusWebServiceFactory _gusWebServiceFactory;
        private readonly ISystemInformationService _systemInformationService;
        private readonly IMachineInformationService _machineInformationService;
        private readonly ISecurityCenterInfoManagerResolver _securityCenterInfoManagerResolver;
        private readonly IMappingHelper _mappingHelper;

        /// <summary>
        ///     Constructor for the Data collection business logic.
        /// </summary>
        public DataCollectionBusiness(ILogHelperFactory logHelperFactory,
                                      IProductRepository productRepository,
                                      IDataCollectionRepository dataCollectionRepository,
                                      IDataCollectionJournalManager journalManager,
                                      IDataCollectionFileManager fileManager,
                                      IGusWebServiceFactory gusWebServiceFactory,
                                      ISystemInformationService systemInformationService,
                                      IMachineInformationService machineInformationService,
                                      ISecurityCenterInfoManagerResolver securityCenterInfoManagerResolver,
                                      IMappingHelper mappingHelper)
        {
            _productRepository = productRepository;
            _logger = logHelperFactory.CreateLoggerHelper(nameof(DataCollectionBusiness));
            _dataCollectionRepository = dataCollectionRepository;
            _journalManager = journalManager;
            _fileManager = fileManager;
            _gusWebServiceFactory = gusWebServiceFactory;
            _systemInformationService = systemInformationService;
            _machineInformationService = machineInformationService;
            _securityCenterInfoManagerResolver = securityCenterInfoManagerResolver;
            _mappingHelper = mappingHelper;
        }

        /// <summary>
        /// Runs one collection pass, and an empty product list does nothing. Each product's work
        /// has its own try, so an exception for one product is logged and the loop goes on to the
        /// next.
        /// </summary>
        public void Submit()
        {
            var installedProducts = _productRepository.GetInstalledProducts();
            foreach (var product in installedProducts)
            {
                try
                {
                    PerformDataCollection(product);
                }

                catch (Exception e)
                {
                    _logger.TraceError(e, $"An exception has occurred while collecting data for {product.Name}");
                }
            }
        }

        private void PerformDataCollection(Product product)
        {
            var dataCollectionManifest = _dataCollectionRepository.LoadManifest(product.InstallLocation);
            // The journal manager throws on an empty Id, so products with an empty Id are skipped
            // here without a log entry even when their manifest loads; only a missing manifest is
            // reported below.
            if (dataCollectionManifest != null && product.Id != Guid.Empty)
            {
                foreach (var file in dataCollectionManifest.Files)
                {
                    ProcessDataCollectionFile(product, file);
                }
            }

            if (dataCollectionManifest == null)
            {
                _logger.TraceInformation($"Manifest file could not be found for {product.Name}");
            }
        }

        /// <summary>
        /// If collection is not needed, nothing is copied and no entry is written, so the journal
        /// keeps its previous result. Any exception becomes an Error result, but it is journaled
        /// only when a copy had already been made.
        /// </summary>
        private void ProcessDataCollectionFile(Product product, DataCollectionFileInformation file)
        {
            Uri copiedFilePath = null;
            OperationResult operationResult = null;
            try
            {
                if (IsDataCollectionNeeded(product.Id, file))
                {
                    // The copy, not the source, is uploaded and later deleted; from here on the
                    // finally block must journal and remove it.
                    copiedFilePath = _dataCollectionRepository.GetCopiedFilePathAfterParsing(product.Id, file);
                    var uploadResult = UploadFile(product, copiedFilePath.LocalPath);
                    operationResult = GetOperationResult(uploadResult);
                }
                else
                {
                    _logger.TraceInformation($"Data collection for file {file.FilePath} of {product.Name} is not needed");
                }                
            }
            catch (Exception e)
            {
                // The exception message becomes the result text in the journal, and an Error entry
                // makes IsDataCollectionNeeded return true on the next run.
                operationResult = new OperationResult(Result.Error, e.Message);
                _logger.TraceError(e, $"Failed to collect data from {file.FilePath} of {product.Name}");
            }
            finally
            {
                // Null means the failure came before a copy existed, so nothing is deleted and no
                // entry is written.
                if (copiedFilePath != default(Uri))
                {
                    CleanAndLog(operationResult, copiedFilePath, file.FilePath, product.Id);
                }
            }
        }

        /// <summary>
        /// Only Completed counts as success. Pending and Processing are recorded as Error like
        /// Failed and Cancelled, so such a file is sent again on the next run; unknown states also
        /// map to Error.
        /// </summary>
        private OperationResult GetOperationResult(UploadResult uploadResult)
        {
            switch (uploadResult.State)
            {
                case FileUploadState.Pending:
                case FileUploadState.Processing:
                case FileUploadState.Failed:
                case FileUploadState.Cancelled:
                    return new OperationResult(Result.Error, string.Empty);
                case FileUploadState.Completed:
                    return new OperationResult(Result.Success, string.Empty);
                default:
                    return new OperationResult(Result.Error, string.Empty);
            }
        }
        /// <summary>
        /// Returns true when there is no entry, the last entry failed, or it has no hash; otherwise
        /// it hashes the source and compares. Example: the last entry is Success with hash h1; a
        /// source that still hashes to h1 is skipped, and any other hash causes a new upload.
        /// </summary>
        private bool IsDataCollectionNeeded(Guid productId, DataCollectionFileInformation file)
        {
            // The journal is keyed by file name without extension, so a.log and a.txt of one
            // product share one journal.
            var fileName = Path.GetFileNameWithoutExtension(file.FilePath);
            var lastEntry = _journalManager.GetLastEntry(productId, fileName);

            if (lastEntry == null || lastEntry.OperationResult.Result == Result.Error ||
                string.IsNullOrWhiteSpace(lastEntry.HashValue))
            {
                return true;
            }

            // This hashes the source file, while CleanAndLog stores the hash of the copy; they
            // agree only when the copy has the same bytes as the source.
            var hashValue = _fileManager.GenerateMD5Hash(file.FilePath);
            return !lastEntry.HashValue.Equals(hashValue);
        }

        /// <summary>
        /// Both service calls block through GetAwaiter().GetResult(), so this runs synchronously on
        /// the calling thread and service exceptions surface unwrapped.
        /// </summary>
        private UploadResult UploadFile(Product product, string copiedFilePath)
        {
            var fileUpload = GetFileUpload(product, copiedFilePath);
            using (var fileStream = File.OpenRead(copiedFilePath))
            {
                // GetLeftPart(Authority) keeps the scheme, host and port as the service base, and
                // AbsolutePath passes the path, without any query string, to SubmitFile.
                var url = new Uri(fileUpload.Url.GetLeftPart(UriPartial.Authority));
                using (var gusWebService = _gusWebServiceFactory.GetGusWebService(url))
                {
                    var uploadResult = gusWebService.SubmitFile(fileUpload.Url.AbsolutePath, fileStream).GetAwaiter().GetResult();
                    // Logged for every call that returns, whatever state the service reports;
                    // GetOperationResult judges that state.
                    _logger.TraceInformation($"Performed data collection for {Path.GetFileName(copiedFilePath)} of {product.Name}");

                    return _mappingHelper.Map<Modules.Core.Proxies.GusWebServiceProxy.Models.UploadResult, UploadResult>(uploadResult);
                }
            }
        }

        private FileUpload GetFileUpload(Product product, string copiedFilePath)
        {
            var collectionPolicy = _systemInformationService.GetCollectionPolicy();
            var gus = _securityCenterInfoManagerResolver.Create().GetSecurityCenterInformation();
            var machine = _machineInformationService.GetMachineInformation();
            var fileInfo = new FileInfo(copiedFilePath);
            var digest = _fileManager.GenerateMD5Hash(copiedFilePath);
            // SystemId is sent only under the Full policy, while the hashed identifiers are always
            // sent. Digest is the 32-character hex MD5 with an md5: prefix, and FileType is the
            // extension without its dot, e.g. log for x_app.log.
            var fileUploadRequest = new Business.Models.FileUploadRequest
            {
                ProductId = product.Id,
                ProductVersion = product.Version.ToString(),
                FileName = fileInfo.Name,
                FileType = GetFileType(fileInfo.Extension),
                FileSize = fileInfo.Length,
                SystemId = collectionPolicy == CollectionPolicy.Full ? gus.SystemId : null,
                SystemIdHash = gus.SystemIdHash,
                WindowsSidHash = machine.WindowsSIDHash,
                MachineNameHash = machine.MachineNameHash,
                Digest = $"md5:{digest}",
            };

            var fileUploadRequestModel = _mappingHelper.Map<FileUploadRequest, Modules.Core.Proxies.GusWebServiceProxy.Models.FileUploadRequest>(fileUploadRequest);
            using (var gusWebService = _gusWebServiceFactory.GetGusWebService())
            {
                var fileUploadModel = gusWebService.RequestUpload(fileUploadRequestModel).GetAwaiter().GetResult();
                return _mappingHelper.Map<Modules.Core.Proxies.GusWebServiceProxy.Models.FileUpload, FileUpload>(fileUploadModel);
            }
        }

        /// <summary>
        /// TrimStart drops every leading dot, so .log and ..log both give log; a file with no
        /// extension gives an empty type.
        /// </summary>
        private string GetFileType(string fileExtension)
        {
            // Removing leading dot.
            fileExtension = fileExtension.TrimStart('.');
            return fileExtension;
        }

        /// <summary>
        ///     This method cleans (delete the copied file/s) after successfully sent the file.
        ///     It also logs the last data collection in the journal
        /// </summary>
        /// <param name="operationResult">This parameter indicates the result of the operation(success or failed) </param>
        /// <param name="copiedFilePath">This paramter represent the copied file path (all the data of this product)</param>
        /// <param name="sourceFilePath">The parameter represent the source file path containing the data. (e.g. C:\LogFile\xxx.log) </param>
        /// <param name="productId"> The parameter represent the productId (e.g. "41E4A37A-7B0A-4305-B056-17C7EFE9F9B1"). </param>
        private void CleanAndLog(OperationResult operationResult, Uri copiedFilePath, string sourceFilePath, Guid productId)
        {
            // An Error result stores a null hash, which IsDataCollectionNeeded treats as needing
            // collection. The hash must be taken before the copy is deleted below.
            var hashValue = operationResult.Result == Result.Error ? null : _fileManager.GenerateMD5Hash(copiedFilePath.LocalPath);
            // The entry records the source path, not the copy, and the Uri constructor needs that
            // path to be absolute.
            var newLog = new DataCollectionLogEntry(new Uri(sourceFilePath), operationResult, hashValue);

            _journalManager.AddEntry(productId, newLog);
            // Deletion comes after the entry is written, so the journal records the attempt even
            // though the copy is gone.
            File.Delete(copiedFilePath.LocalPath);
        }
    }
}
