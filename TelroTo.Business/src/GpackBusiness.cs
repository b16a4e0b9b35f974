/*
 * Turns a set of updates into an ordered, filtered list of gpack items, then extracts each item's
 * downloaded package from the shared gpack folder. BuildGpackItems runs the items through a
 * validation command, orders them by default-order group and prerequisites, and drops items that
 * are not required. GetGpackItems and GetInstallableGpackItems share that pipeline but differ in
 * how they treat empty results, errors and non-installable items. ExtractItems checks for the
 * package file, its signature and the free disk space before extracting. Each extraction outcome,
 * successful or faulted, is reported through GpackExtractionCompleted, and a faulted result also
 * marks the item PreparationFailed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelroTo.Business.Commands;
using TelroTo.Business.Exceptions.Faults;
using TelroTo.Business.Helpers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Model;
using TelroTo.Business.Model.AsyncResults;
using TelroTo.Business.Model.Events;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.Updates;
using TelroTo.Business.Signing;
using TelroTo.Common;
using TelroTo.Common.CommandStructure;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy;
using TelroTo.Common.Resources;

namespace TelroTo.Business {

    /// <summary>
    /// Implements IDisposable only to release the logger it creates in its constructor.
    /// </summary>
    public class GpackBusiness : IGpackBusiness, IDisposable {

        private readonly IFileHelper _fileHelper;
        /// <summary>
        /// Supplies the test-unit flag sent with gpack requests and the shared folder where
        /// downloaded packages are looked up.
        /// </summary>
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IGpackExtractionManager _gpackExtractionManager;
        private readonly IGpackItemsJanitor _gpackItemsJanitor;
        private readonly ILoggerHelper _logger;
        private readonly IServiceManager _serviceManager;
        private readonly IUpdateServiceCommandManager _updateServiceCommandManager;
        private readonly IRegistryManager _registryManager;
        private readonly ILogHelperFactory _logHelperFactory;
        private readonly IUpdateWebServiceFactory _updateWebServiceFactory;
        private readonly INetworkServiceFactory _networkServiceFactory;
        private readonly IGpackItemsCreator _gpackItemsCreator;
        /// <summary>
        /// Created here from the log helper factory rather than injected; OrderGpackItems relies on
        /// it for prerequisite-based ordering.
        /// </summary>
        private readonly GpackItemsPrerequisiteManager _prerequisiteManager;
        private readonly IFileSigningManager _fileSigningManager;

        /// <summary>
        /// Raised for each extraction result, successful or faulted. Handlers run synchronously on
        /// the thread that calls ExtractItems or ExtractGpack.
        /// </summary>
        public event EventHandler<AsyncResultArgs<ExtractionModel>> GpackExtractionCompleted;

        #region Constructor

        public GpackBusiness(IGpackExtractionManager gpackExtractionManager, IGpackItemsJanitor gpackItemsJanitor,
            IServiceManager serviceManager, IUpdateServiceCommandManager updateServiceCommandManager,
            IFileHelper fileHelper, IUpdaterServiceParameters updaterServiceParameters,
            IRegistryManager registryManager, ILogHelperFactory logHelperFactory,
            IUpdateWebServiceFactory updateWebServiceFactory, INetworkServiceFactory networkServiceFactory, IGpackItemsCreator gpackItemsCreator,
            IFileSigningManager fileSigningManager) {

            _gpackExtractionManager = gpackExtractionManager;
            _updateServiceCommandManager = updateServiceCommandManager;
            _gpackItemsJanitor = gpackItemsJanitor;
            _serviceManager = serviceManager;
            _fileHelper = fileHelper;
            _updaterServiceParameters = updaterServiceParameters;
            _registryManager = registryManager;
            _updateWebServiceFactory = updateWebServiceFactory;
            _networkServiceFactory = networkServiceFactory;
            _gpackItemsCreator = gpackItemsCreator;
            _fileSigningManager = fileSigningManager;

            _logHelperFactory = logHelperFactory;
            _logger = _logHelperFactory.CreateLoggerHelper("GpackBusiness");

            _prerequisiteManager = new GpackItemsPrerequisiteManager(logHelperFactory);
        }

        #endregion

        /// <summary>
        /// Disposes only the logger this instance created; injected collaborators are not disposed
        /// here.
        /// </summary>
        public void Dispose() {
            _logger?.Dispose();
        }

        #region  Get Gpacks

        /// <summary>
        /// Returns an empty sequence, never null, when no ids are given or when the web service
        /// call throws; the failure is only logged.
        /// </summary>
        public IEnumerable<Gpack> GetGpacksOrDefault(IEnumerable<int> gpackIds) {

            if (gpackIds == null || !gpackIds.Any()) {
                return Enumerable.Empty<Gpack>();
            }

            try {
                var request = new GpacksRequest {
                    Ids = gpackIds,
                    IsTestUnit = _updaterServiceParameters.IsTestUnit
                };

                // A new web service client is obtained for each call and disposed when the call
                // returns.
                using (IUpdateWebService updateWebService = _updateWebServiceFactory.GetUpdateWebService()) {
                    return updateWebService.GetGpacks(request);
                }
            }
            catch (Exception exception) {
                _logger.TraceError(exception, "Failed to get gpacks from their ids");
            }

            return Enumerable.Empty<Gpack>();
        }

        #endregion

        public void ExtractItems(GpackItems itemsToExtract) {

            // Extract folders are cleaned once, before the loop over items starts.
            _gpackItemsJanitor.CleanupExtractFolders();

            var gpackItems = itemsToExtract.Items;
            foreach (var item in gpackItems) {
                try {

                    item.AddDetail(null, "Extration:Starting gpack extract.", null);

                    // The package is looked for in the shared gpack folder, named after the last
                    // segment of the download URL.
                    string gpackSharedFullPackagePath = GetSharedDownloadDestination(item.DownloadUrl, item.Name);

                    // An item whose preparation already failed is handled like a missing file: a
                    // faulted result is raised and the loop moves on to the next item.
                    if (item.PreparationFailed || !File.Exists(gpackSharedFullPackagePath)) {
                        _logger.TraceWarning(CommonResources.STE_LOG_GPACK_EXTRACTION_FAILED_MISSING_GPACK_FILE, gpackSharedFullPackagePath);
                        var mising_file_in_shared = new AsyncServiceResultWithType<ExtractionModel>(new ExtractionModel(item), new GpackExtractionFault(CommonResources.STE_GPACK_EXTRACTION_FAILED_MISSING_GPACK_FILE));
                        InvokeGpackExtractionCompleted(mising_file_in_shared);
                        continue;
                    }

                    // Throws InvalidGpackSignatureException when the signature does not verify or
                    // verification itself fails. The catch below turns that into a faulted result
                    // for this item only.
                    ValidateGpackSignature(gpackSharedFullPackagePath);

                    // The package's content size is checked against the free space at the item's
                    // target path before anything is written.
                    long requiredStorageSpace = _gpackExtractionManager.GetGpackContentSize(gpackSharedFullPackagePath);

                    if (_fileHelper.HasAvailableSpace(requiredStorageSpace, item.ItemPath)) {
                        // ExtractGpack raises its own success or failure event, so nothing more is
                        // raised here.
                        ExtractGpack(gpackSharedFullPackagePath, item); // this call is synchronous
                    }
                    else {
                        _logger.TraceWarning(CommonResources.STE_MISSING_DISK_SPACE_FOR_EXTRACTION);
                        var missing_space_result = new AsyncServiceResultWithType<ExtractionModel>(new ExtractionModel(item), new GpackExtractionFault( CommonResources.STE_MISSING_DISK_SPACE_FOR_EXTRACTION));
                        InvokeGpackExtractionCompleted(missing_space_result);
                    }
                }

                // Underlying problem in GPack package, skip his item and continue with others.
                catch (InvalidGpackSignatureException exception) { 
                    _logger.TraceError(exception, "Gpack extraction skipped due to invalid signature.");
                    item.AddDetail(null, "Extraction: Skipping Gpack extraction due to invalid gpack signature.", GusErrorCode.GPK_ECODE_INVALID_SIGNATURE);
                    var invalid_signature_result = new AsyncServiceResultWithType<ExtractionModel>(new ExtractionModel(item), new GpackExtractionFault(CommonResources.STE_FAILURE_GPACK_EXTRACTION + ": " + CommonResources.STE_FAILURE_INVALID_GPACK_SIGNATURE));
                    InvokeGpackExtractionCompleted(invalid_signature_result);
                }
                // Unexpected exception during Gpack extraction, skip his item and continue with others.
                catch (Exception exception) {
                    item.AddDetail(null, "Extraction:Unexpected error.", GusErrorCode.GPK_ECODE_INVALID_SIGNATURE);
                    var unhanded_exception = new AsyncServiceResultWithType<ExtractionModel>(new ExtractionModel(item), new GpackExtractionFault(CommonResources.STE_FAILURE_GPACK_EXTRACTION));
                    InvokeGpackExtractionCompleted(unhanded_exception);
                    _logger.TraceError(exception, CommonResources.STE_LOG_UNHANDLED_ERROR_EXTRACTION);
                }
            }
        }

        /// <summary>
        /// Throws ArgumentNullException for null updates, and a CustomException with a
        /// NotApplicableGpackFault when no item survives filtering. Any other exception yields
        /// null, so callers must handle a null result.
        /// </summary>
        public GpackItems GetGpackItems(IEnumerable<Update> updates) {
            if (updates == null) {
                throw new ArgumentNullException(nameof(updates));
            }

            try {
                _logger.TraceInformation(CommonResources.STE_LOG_ANALYSIS_UPDATE_STARTED);
                var items = BuildGpackItems(updates);
                if (!items.Items.Any()) {
                    _logger.TraceWarning(CommonResources.STE_LOG_NO_APPLICABLE_ITEMS_IN_GPACK);
                    throw new CustomException(CommonResources.STE_FAILURE_NO_ITEMS_TO_UPDATE, new NotApplicableGpackFault(CommonResources.STE_FAILURE_NO_ITEMS_TO_UPDATE));
                }

                return items;
            }
            catch (CustomException) {
                // ReSharper disable once RedundantJumpStatement
                // Rethrow this type, as it's been handled.
                throw;
            }
            catch (Exception) {
                // Switch cannot analyse the updates (might be caused by communication errors).
                return null;
            }
        }

        /// <summary>
        /// Unlike GetGpackItems, lets exceptions propagate, accepts an empty list, and drops items
        /// that are not installable.
        /// </summary>
        public GpackItems GetInstallableGpackItems(IEnumerable<Update> updates) {
            if (updates == null) {
                throw new ArgumentNullException(nameof(updates));
            }
            return BuildGpackItems(updates, true);
        }

        /// <summary>
        /// True when at least one local product lists an update. A null results object or a null
        /// product list gives false.
        /// </summary>
        public bool AreUpdatesApplicable(LocalProductsAndUpdatesResults slaveUpdates) {
            bool hasUpdate = false;

            //Verify if any of the local products have an update.
            if (slaveUpdates?.LocalProductsAndUpdates != null) {
                hasUpdate = slaveUpdates.LocalProductsAndUpdates.Any(product => product.Updates.Any());
            }

            return hasUpdate;
        }

        // Is an item failed for the same version than the Gus's version?
        // Necessary for knowing if a subsequent attempt to update Gus should be allowed.
        internal static bool IsGusItemFailedForSameVersion(GpackItems items, Version gusVersion) {
            // Matches both Gus and GpackUpdateInstaller items. The version must equal gusVersion
            // exactly and the item must be in the Failed state.
            return items.Items.Any(x => (x.Type == GpackItemType.GpackUpdateInstaller || x.Type == GpackItemType.Gus) && x.Version == gusVersion && x.InstallationState == InstallationProgress.Failed);
        }

        /// <summary>
        /// Reports the outcome through the completion event instead of throwing. A
        /// CustomException's message becomes the fault message; any other exception is logged and
        /// gets a generic extraction fault.
        /// </summary>
        internal void ExtractGpack(string packagePath, GpackItem item) {
            try {
                _logger.TraceInformation(CommonResources.STE_LOG_EXTRACTION_OF_GPACK, packagePath, item.ItemPath);
                _gpackExtractionManager.ExtractGpack(packagePath, item.ItemPath);

                var processResult = new AsyncServiceResultWithType<ExtractionModel>(new ExtractionModel(item));
                item.AddDetail(null, "Extraction:Completed.");
                InvokeGpackExtractionCompleted(processResult);
            }
            catch (CustomException exception) {
                item.AddDetail(CommonResources.STE_GPACK_EXTRACTION_FAILED, $"Extraction:FAILED {exception.Message}.", GusErrorCode.GPK_ECODE_INVALID_SIGNATURE);
                var exno_such_file_or_directory = new AsyncServiceResultWithType<ExtractionModel>(new ExtractionModel(item), new GpackExtractionFault(exception.Message));
                InvokeGpackExtractionCompleted(exno_such_file_or_directory);
            }
            catch (Exception exception) {
                _logger.TraceError(exception, string.Format(CommonResources.STE_LOG_ERROR_OCCURRED_EXTRACING_GPACK, packagePath));
                item.AddDetail(CommonResources.STE_GPACK_EXTRACTION_FAILED, "Extraction:Unexpected error.", GusErrorCode.GPK_ECODE_INVALID_SIGNATURE);
                var exerror_occurred = new AsyncServiceResultWithType<ExtractionModel>(new ExtractionModel(item), new GpackExtractionFault(CommonResources.STE_FAILURE_EXTRACTION));
                InvokeGpackExtractionCompleted(exerror_occurred);
            }
        }

        #region Verify Updates

        /// <summary>
        /// Validation, ordering and filtering run in this order. Filtering reads IsInstalled and
        /// IsInstallable, so it runs only after the validation command has processed every item.
        /// </summary>
        private GpackItems BuildGpackItems(IEnumerable<Update> updates, bool ignoreNonInstallableItems = false) {

            var gpackItems = new GpackItems { IsContentDownloaded = true, IsUpdateToolContentDownloaded = true };

            IEnumerable<GpackItem> items = _gpackItemsCreator.GetGpackItems(updates);
            SetInstallableItems(items);
            items = OrderGpackItems(items);
            items = FilterGpackItems(items, ignoreNonInstallableItems);
            gpackItems.Items = items.ToList();

            return gpackItems;
        }

        private void SetInstallableItems(IEnumerable<GpackItem> items) {
            // One validation command is created and executed on every item in turn.
            IBusinessCommand validationStep = _updateServiceCommandManager.CreateGpackItemValidationCommand(_serviceManager, _registryManager, _logHelperFactory);

            foreach (GpackItem item in items) {
                validationStep.Execute(item);
            }
        }

        /// <summary>
        /// Items are handled group by group on DefaultOrder. Within each group, prerequisite chains
        /// go through the prerequisite manager first and the remaining items are appended after
        /// them.
        /// </summary>
        private List<GpackItem> OrderGpackItems(IEnumerable<GpackItem> items) {
            var orderedItems = new List<GpackItem>();
            var order = 0;

            // Groups are visited by DefaultOrder ascending with the -1 group last, because
            // OrderBy(Key == -1) sorts false before true. For keys 2, -1 and 0 the visit order is
            // 0, 2, -1.
            foreach (var itemsByDefaultOrderGroup in items.GroupBy(x => x.DefaultOrder).OrderBy(x => x.Key == -1).ThenBy(x => x.Key)) {

                // Put the items in the correct first position
                foreach (var firstLevelPrerequisiteHash in _prerequisiteManager.GetFirstLevelPrerequisiteHashes(itemsByDefaultOrderGroup.ToList())) {
                    if (!string.IsNullOrWhiteSpace(firstLevelPrerequisiteHash)) {
                        // order and orderedItems are passed by ref, so numbering and the result
                        // list carry on across hashes and across groups. Blank hashes are skipped.
                        _prerequisiteManager.OrderItemsRecursive(itemsByDefaultOrderGroup.ToList(), firstLevelPrerequisiteHash, ref order, ref orderedItems);
                    }
                }

                // Put the other items
                orderedItems.AddRange(_prerequisiteManager.OrderItemsWithoutPrerequisites(itemsByDefaultOrderGroup, ref order));
            }

            // The final sort by Order fixes the output sequence, whatever order the items were
            // appended in.
            return orderedItems.OrderBy(x => x.Order).ToList();
        }

        private static IEnumerable<GpackItem> FilterGpackItems(IEnumerable<GpackItem> items, bool ignoreNonInstallableItems = false) {
            var filteredItems = new List<GpackItem>();
            foreach (GpackItem item in items) {

                // Filter out the items, which are not required (installed and not installable for example) 
                if (IsGpackItemRequired(item)) {

                    // Force to false the "installable" flag for gus/slave "installable" items who are already installed, 
                    // but version doesn't match since we don't want to install them again in the silent Gus installation
                    if (item.IsInstalled) {
                        // This changes the item object itself, so anyone holding the item later
                        // sees IsInstallable as false.
                        item.IsInstallable = false;
                    }

                    // With ignoreNonInstallableItems false, every required item is kept; with
                    // true, only installable ones are kept. For example, an installed non-Gus item
                    // becomes non-installable just above and is dropped only when the flag is
                    // true.
                    if (item.IsInstallable || !ignoreNonInstallableItems) {
                        filteredItems.Add(item);
                    }
                }
            }

            return filteredItems;
        }

        /// <summary>
        /// Only Gus and GpackUpdateInstaller items can be excluded: they are required only when
        /// they are installable and not installed. Items of every other type are always required.
        /// </summary>
        private static bool IsGpackItemRequired(GpackItem gpackItem) {
            switch (gpackItem.Type) {
                case GpackItemType.Gus:
                case GpackItemType.GpackUpdateInstaller:
                    // For gus, we want to update the item if it's installable and it's not installed with a version which doesn't match.
                    if (gpackItem.IsInstalled || !gpackItem.IsInstallable) {
                        return false;
                    }
                    break;
            }

            return true;
        }

        #endregion

        #region private

        private string GetSharedDownloadDestination(string downloadUrl, string gpackName) {
            // Path.GetFileName returns null only for a null URL, so the name-plus-.gpack fallback
            // applies just then; ?? binds looser than +, so the fallback is the whole
            // concatenation. A URL ending in /abc.gpack maps to abc.gpack inside the shared
            // folder.
            return Path.Combine(_updaterServiceParameters.SharedGpackFolderPath, Path.GetFileName(downloadUrl) ?? gpackName + ".gpack");
        }

        private void InvokeGpackExtractionCompleted(AsyncServiceResultWithType<ExtractionModel> gpackExtractionResult) {
            // A faulted result marks the item PreparationFailed and records the fault message with
            // an internal error code, so later checks such as the one in ExtractItems see that the
            // item failed.
            if (!gpackExtractionResult.IsSuccessful) {
                gpackExtractionResult.Result.GpackItem.PreparationFailed = true;
                gpackExtractionResult.Result.GpackItem.AddDetail(gpackExtractionResult.Fault.Message, null, GusErrorCode.GPK_ECODE_INTERNAL_ERROR);
            }

            // The delegate is copied to a local before the null check, so a handler removed
            // concurrently cannot cause a null invocation.
            EventHandler<AsyncResultArgs<ExtractionModel>> args = GpackExtractionCompleted;
            args?.Invoke(this, new AsyncResultArgs<ExtractionModel>(gpackExtractionResult));
        }

        private void ValidateGpackSignature(string gpackFilePath) {
            try {
                // .Result blocks until the asynchronous verification completes. A fault in it
                // surfaces here as an exception and lands in the catch below.
                bool isValid = _fileSigningManager.Verify(gpackFilePath).Result;

                string statusMessage = isValid ? CommonResources.STE_LOG_VALIDATING_GPACK_SIGNATURE : CommonResources.STE_LOG_INVALID_GPACK_SIGNATURE;
                _logger.TraceDebug(string.Format(statusMessage, gpackFilePath));

                // Only a positive verification returns. Both a false result and a verification
                // error fall through to the throw below.
                if (isValid) {
                    return;
                }
            }
            catch (Exception e) {
                _logger.TraceError(e, string.Format(CommonResources.STE_LOG_ERROR_WHILE_VALIDATING_SIGNATURE, gpackFilePath));
            }

            throw new InvalidGpackSignatureException(CommonResources.STE_FAILURE_INVALID_GPACK_SIGNATURE);
        }
        #endregion
    }
}
