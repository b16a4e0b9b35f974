/*
 * Starts, runs and reports on update requests and proxy downloads. An update request is built from
 * the selected gpacks and registered with the update request manager. Each of its download
 * operations is then downloaded in turn, the matching gpack items are flagged with the outcome,
 * and the items go to CompleteDownload. ServiceState is the shared gate: both update entry points
 * require Ready and move to Busy. On failure it goes back to Ready and in-progress requests become
 * Failed, unless the state has already reached Updating. The remaining members queue proxy
 * downloads for peers or pass reads through to the business, settings and download objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using TelroTo.Business.Exceptions;
using TelroTo.Business;
using TelroTo.Business.Factories;
using TelroTo.Business.Helpers;
using TelroTo.Business.Interfaces;
using TelroTo.Business.Managers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Certificates;
using TelroTo.Business.Model.DownloadRequests;
using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.Initialization;
using TelroTo.Business.Model.Items;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.ProductModels;
using TelroTo.Business.Model.Updates;
using TelroTo.Core.Models;
using TelroTo.Common;
using TelroTo.Common.Exceptions;
using TelroTo.Common.Exceptions.Faults;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Models;
using TelroTo.Common.RequestHandlers;
using TelroTo.Common.Resources;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Exceptions;
using TelroTo.Modules.Download.Services;
using Unity;
using DownloadRequest = TelroTo.Modules.Download.Business.Models.DownloadRequest;
using ProxyDownloadRequest = TelroTo.Modules.Download.Business.Models.ProxyDownloadRequest;

namespace TelroTo.Core
{
   /// <summary>
   /// System wide logic
   /// </summary>
   public partial class UpdateServiceBehavior : IUpdateServiceBehavior
      , IDisposable
      , IRequestHandler<InitializeMasterConnection>
      , IRequestHandler<InitializeMasterConnection, VoidType>
      , IRequestHandler<RestartWebApiRequest>
      , IRequestHandler<RestartWebApiRequest, VoidType>
   {
      /// <summary>
      /// Returns the new request id as soon as the request is registered; downloading runs in the
      /// background through Task.Run, so progress has to be read back with GetUpdateRequest. Any
      /// exception from the background work stays inside that unobserved task and never reaches
      /// this caller.
      /// </summary>
      public Guid StartUpdateInstallations(int[] gpackIds)
      {
         // Runs before the state check, so anything a failed earlier request left behind is dealt
         // with before Ready is required.
         CancelFailedUpdateRequest();

         // The updates are resolved with the install flag set to true, and this happens before the
         // state is checked; a rejected call still performs the lookup.
         var updates = _updateBusiness.GetSelectedUpdates(gpackIds, true);
         // Any state other than Ready, such as Busy or Updating, rejects the call with a
         // CannotExecuteRequestFault, and nothing has been changed at that point.
         if (ServiceState != UpdateServiceState.Ready)
         {
            throw new CustomException(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST, new CannotExecuteRequestFault(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST));
         }

         UpdateRequest updateRequest;

         try
         {
            // Busy is set before the request is built, so a second call arriving while this one
            // runs fails the Ready check above.
            ServiceState = UpdateServiceState.Busy;

            updateRequest = _updateRequestFactory.GetUpdateRequest(updates, true);
            updateRequest.State = new UpdateRequestState(UpdateRequestStatus.InProgress);
            _updateRequestManager.AddOrReplaceExisting(updateRequest);
         }
         catch (Exception e)
         {
            // If building or registering the request throws, the state goes back to Ready so later
            // calls are not blocked; the cause is kept as the inner exception.
            ServiceState = UpdateServiceState.Ready;
            throw new Exception("Unable to create update request.", e);
         }

         // The state stays Busy while this task runs; the catch block in ProcessUpdateRequest
         // resets it if the download phase fails.
         Task.Run(() => ProcessUpdateRequest(updateRequest, updates, true));

         return updateRequest.Id;
      }


      /// <summary>
      /// A plain lookup by id in the update request manager; what comes back for an unknown id is
      /// decided by GetSingle.
      /// </summary>
      public UpdateRequest GetUpdateRequest(Guid id)
      {
         return _updateRequestManager.GetSingle(id);
      }

      /// <summary>
      /// Same download loop as the async DownloadAndInstall, except that the request was already
      /// created and registered by StartUpdateInstallations, and CompleteDownload always receives
      /// autoUpdate as false.
      /// </summary>
      private async Task ProcessUpdateRequest(UpdateRequest updateRequest, IEnumerable<Update> updates, bool install = false)
      {
         try
         {
            // In some cases, a previously failed update request may have left the state in "Busy" mode.
            CancelFailedUpdateRequest();

            // Where to download the installation packages
            var gpackItems = _gpackBusiness.GetGpackItems(updates);

            // Remove all items in the destination folder
            _gpackItemsJanitor.DeleteItems(gpackItems);

            // Only DownloadOperation entries are processed here; other operation kinds in the
            // request are skipped by this loop.
            var operations = updateRequest.Operations.Where(o => o as DownloadOperation != null);
            foreach (var operation in operations)
            {
               var downloadOperation = operation as DownloadOperation;

               // The download module has its own model, so the operation's id, name, URL and size
               // are copied and its gpack type is mapped between the two GpackType enums through
               // _mappingHelper.
               var downloadRequest = new DownloadRequest
               {
                  Download = new Modules.Download.Business.Models.Download
                  {
                     Id = downloadOperation.GpackId,
                     Name = downloadOperation.Name,
                     Type = _mappingHelper.Map<Business.Model.Gpacks.GpackType, Modules.Download.Business.Models.GpackType>(downloadOperation.GpackType),
                     DownloadUrl = downloadOperation.DownloadUrl,
                     FileSize = downloadOperation.FileSize
                  }
               };

               // The download request id is recorded on the update request before the download
               // starts, so the request already points at its download while that download is
               // still running.
               _updateRequestManager.Update(updateRequest.Id, request => request.DownloadRequests.Add(new RequestDetails { Id = downloadRequest.Id }));

               // Each download is awaited before the next one is built, so packages download one
               // at a time in operation order, and one throwing download ends the whole loop.
               await _downloadService.DownloadAsync(downloadRequest);

               // Despite the variable name, this selects every gpack item whose Id equals the
               // operation's GpackId, failed or not. Example: if two items share GpackId 7, both
               // receive the same PreparationFailed value and details from that one download.
               var gpackitemsfailed = gpackItems.Items.Where(g => g.Id == downloadOperation.GpackId);

               foreach (var gpackitem in gpackitemsfailed)
               {
                  gpackitem.PreparationFailed = HasDownloadRequestFailed(downloadRequest.Id);
                  SetDetails(gpackitem, downloadRequest.Id);
               }
            }

            // Only reached when every download call returned without throwing; a download that
            // merely failed is reported through PreparationFailed instead.
            CompleteDownload(gpackItems, install, false);

         }
         catch (Exception ex)
         {
            // Updating means the installation phase has already begun, so the state and request
            // status are left as they are. Otherwise the state returns to Ready and every
            // InProgress request, not just this one, is marked Failed.
            if (ServiceState != UpdateServiceState.Updating)
            {
               //Update the update request state as failed
               ServiceState = UpdateServiceState.Ready;
               _updateRequestManager.UpdateMultiple(i => i.State.Status == UpdateRequestStatus.InProgress, i => i.State = new UpdateRequestState(UpdateRequestStatus.Failed));
            }

            _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_WHILE_DOWNLOADING_AND_INSTALL);
            // The exception is logged and then rethrown; on the Task.Run path it ends up only in
            // the discarded task.
            throw;
         }
      }

      /// <summary>
      /// Validates the state and the input before setting Busy, so a rejected call changes nothing.
      /// Unlike StartUpdateInstallations, it clears the destination folder before it creates and
      /// registers the update request itself.
      /// </summary>
      public async Task DownloadAndInstall(IEnumerable<Update> updates, bool install, bool autoUpdate = false)
      {
         //Before validation, verify if an automation is already in progress
         if (ServiceState != UpdateServiceState.Ready)
         {
            throw new CustomException(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST, new CannotExecuteRequestFault(CommonResources.STE_FAILURE_CANNOT_EXECUTE_REQUEST));
         }

         // A null or empty update list is rejected with a no-items fault, before the service is
         // marked Busy.
         if (updates.IsNullOrEmpty())
         {
            throw new CustomException(CommonResources.STE_FAILURE_NO_ITEMS_TO_UPDATE, new CustomFault(CommonResources.STE_FAILURE_NO_ITEMS_TO_UPDATE));
         }

         // Busy is set outside the try, but every later failure is caught below, which resets the
         // state unless it has reached Updating.
         ServiceState = UpdateServiceState.Busy;

         try
         {
            // In some cases, a previously failed update request may have left the state in "Busy" mode.
            CancelFailedUpdateRequest();

            // Where to download the installation packages
            var gpackItems = _gpackBusiness.GetGpackItems(updates);

            // Remove all items in the destination folder
            _gpackItemsJanitor.DeleteItems(gpackItems);

            // Create update request
            var updateRequest = _updateRequestFactory.GetUpdateRequest(updates, install);
            updateRequest.State = new UpdateRequestState(UpdateRequestStatus.InProgress);

            // Registration replaces any matching existing request instead of adding a duplicate.
            _updateRequestManager.AddOrReplaceExisting(updateRequest);

            var operations = updateRequest.Operations.Where(o => o as DownloadOperation != null);
            foreach (var operation in operations)
            {
               var downloadOperation = operation as DownloadOperation;

               var downloadRequest = new DownloadRequest
               {
                  Download = new Modules.Download.Business.Models.Download
                  {
                     Id = downloadOperation.GpackId,
                     Name = downloadOperation.Name,
                     Type = _mappingHelper.Map<Business.Model.Gpacks.GpackType, Modules.Download.Business.Models.GpackType>(downloadOperation.GpackType),
                     DownloadUrl = downloadOperation.DownloadUrl,
                     FileSize = downloadOperation.FileSize
                  }
               };

               _updateRequestManager.Update(updateRequest.Id, request => request.DownloadRequests.Add(new RequestDetails { Id = downloadRequest.Id }));

               await _downloadService.DownloadAsync(downloadRequest);

               var gpackitemsfailed = gpackItems.Items.Where(g => g.Id == downloadOperation.GpackId);

               foreach (var gpackitem in gpackitemsfailed)
               {
                  gpackitem.PreparationFailed = HasDownloadRequestFailed(downloadRequest.Id);
                  SetDetails(gpackitem, downloadRequest.Id);
               }
            }

            // autoUpdate is passed through unchanged; the sync overload and
            // StartUpdateInstallations both send false.
            CompleteDownload(gpackItems, install, autoUpdate);
         }
         catch (Exception ex)
         {
            if (ServiceState != UpdateServiceState.Updating)
            {
               //Update the update request state as failed
               ServiceState = UpdateServiceState.Ready;
               _updateRequestManager.UpdateMultiple(i => i.State.Status == UpdateRequestStatus.InProgress, i => i.State = new UpdateRequestState(UpdateRequestStatus.Failed));
            }

            _logger.TraceError(ex, CommonResources.STE_LOG_ERROR_WHILE_DOWNLOADING_AND_INSTALL);
            throw;
         }
      }

      /// <summary>
      /// Resolves the selected product ids to updates and starts the async overload without
      /// awaiting it. State and empty-list rejections are therefore thrown inside that task and
      /// never reach this caller.
      /// </summary>
      public void DownloadAndInstall(ProductUpdateInformations productsToUpdate)
      {
         var ids = productsToUpdate.ProductUpdateInformation.Select(x => x.Id).ToList();

         var updates = _updateBusiness.GetSelectedUpdates(ids, productsToUpdate.Install);

         // StartNew with an async lambda yields a nested task that nobody observes, so the method
         // returns before any validation runs.
         Task.Factory.StartNew(() => DownloadAndInstall(updates, productsToUpdate.Install, false));
      }

      /// <summary>
      /// Queues a download on behalf of a peer, reusing the peer's token as the download request
      /// id. All errors are caught and logged, and nothing is returned, so the caller cannot tell
      /// whether queuing succeeded.
      /// </summary>
      public void DownloadGpackItemForPeer(GpackItemAndRegexWrapper item)
      {
         try
         {
            // A null wrapper or a null GpackItem raises an exception that the catch block below
            // turns into a log entry.
            if (item?.GpackItem == null)
            {
               throw new ArgumentNullException(nameof(GpackItemAndRegexWrapper));
            }

            // The token must parse as a Guid, because it becomes the proxy request's Id; a token
            // such as "abc" fails here and is only logged.
            if (!Guid.TryParse(item.Token, out var downloadRequestId))
            {
               throw new ArgumentException(nameof(downloadRequestId));
            }

            var gpackId = item.GpackItem.Id;

            // Check if gpackitem exists
            var gpack = GetGpacks(new List<int> { gpackId })?.SingleOrDefault();
            // The gpack must exist locally. No match gives null and this exception, and more than
            // one match makes SingleOrDefault throw; both end up in the catch block.
            if (gpack == null)
            {
               throw new ArgumentException($"Gpack {gpackId} not found");
            }

            // The id comes from the peer's token, and the route is fixed to a single "LegacyGusId"
            // entry instead of coming from the caller.
            var downloadRequest = new ProxyDownloadRequest
            {
               Id = downloadRequestId,
               Download = new Modules.Download.Business.Models.Download
               {
                  Id = gpack.GpackId,
                  Name = gpack.Name,
                  Type = _mappingHelper.Map<Business.Model.Gpacks.GpackType, Modules.Download.Business.Models.GpackType>(gpack.GpackType),
                  DownloadUrl = gpack.DownloadUrl,
                  FileSize = gpack.FileSize
               },
               GusRouteIds = new[]
               {
                  "LegacyGusId"
               }
            };

            // With the fixed route above, the trace route always logs as LegacyGusId; the null
            // fallback only matters if the array is replaced.
            var traceRoute = string.Join(",", downloadRequest.GusRouteIds ?? new string[0]);

            _logger.TraceInformation($"Queuing legacy proxy download request... (GpackId={downloadRequest.Download.Id}, TraceRoute={traceRoute})");

            var id = _downloadService.QueueDownload(downloadRequest);

            _logger.TraceInformation($"Legacy proxy download request queued. (Id={id}, GpackId={downloadRequest.Download.Id})");
         }
         catch (Exception e)
         {
            _logger.TraceError(e, $"An error occured while queuing legacy proxy download request. (GpackId={item?.GpackItem?.Id})");
         }
      }

      /// <summary>
      /// Validates the request, queues it with the download service and returns the queued id.
      /// Failures become GenericException: validation errors and unexpected exceptions carry code
      /// 1, and download module errors keep their own code.
      /// </summary>
      public Guid QueueDownloadRequest(Business.Model.DownloadRequests.ProxyDownloadRequest proxyDownloadRequest)
      {
         // A null request or a request without Download is rejected with code 1 before any lookup.
         if (proxyDownloadRequest?.Download == null)
         {
            var error = new Error<int>(1, "Invalid download request.");
            throw new GenericException(error, error.Message);
         }

         // Only the gpack id is taken from the caller. Name, type, URL and size come from the
         // local gpack record, so a caller cannot choose what is downloaded beyond the id.
         var gpackId = proxyDownloadRequest.Download.Id;

         // Check if gpackitem exists
         var gpack = GetGpacks(new List<int> { gpackId })?.SingleOrDefault();
         // An unknown gpack id gets the same code 1 error as a malformed request.
         if (gpack == null)
         {
            var error = new Error<int>(1, "Invalid download request.");
            throw new GenericException(error, error.Message);
         }

         // Queue download
         try
         {
            // Create value object
            var downloadRequest = new ProxyDownloadRequest
            {
               Download = new Modules.Download.Business.Models.Download
               {
                  Id = gpack.GpackId,
                  Name = gpack.Name,
                  Type = _mappingHelper.Map<Business.Model.Gpacks.GpackType, Modules.Download.Business.Models.GpackType>(gpack.GpackType),
                  DownloadUrl = gpack.DownloadUrl,
                  FileSize = gpack.FileSize
               },
               GusRouteIds = proxyDownloadRequest.GusRouteIds
            };

            // The caller's route ids are copied as they are; a null list logs as an empty trace
            // route.
            var traceRoute = string.Join(",", downloadRequest.GusRouteIds ?? new string[0]);

            _logger.TraceInformation($"Queuing proxy download request... (GpackId={downloadRequest.Download.Id}, TraceRoute={traceRoute})");

            var id = _downloadService.QueueDownload(downloadRequest);

            _logger.TraceInformation($"Proxy download request queued. (Id={id}, GpackId={downloadRequest.Download.Id})");

            return id;
         }
         catch (DownloadModuleException e)
         {
            _logger.TraceError(e, $"Unable to queue proxy download request. (GpackId={gpackId})");

            // The module's error code is cast to int and its message is kept, so callers see the
            // download module's own error, with the original exception attached.
            var error = new Error<int>((int)e.Error.ErrorCode, e.Error.Message);
            throw new GenericException(error, error.Message, e);
         }
         catch (Exception e)
         {
            _logger.TraceError(e, $"An error occured while queuing proxy download request. (GpackId={gpackId})");

            // Any other exception becomes code 1 carrying the exception's message.
            var error = new Error<int>(1, e.Message);
            throw new GenericException(error, error.Message, e);
         }
      }
      
      /// <summary>
      /// A null or empty token is logged and returns false without reaching the setting business;
      /// otherwise the result of _settingBusiness.EnableInternet is returned.
      /// </summary>
      public bool EnableInternet(string token)
      {
         if (string.IsNullOrEmpty(token))
         {
            _logger.TraceError(CommonResources.STE_LOG_FAILED_ENABLE_INTERNET);
            return false;
         }
         return _settingBusiness.EnableInternet(token);
      }

      /// <summary>
      /// This method removes the GpackItems that are not meant to be automatically installed due to product warnings.
      /// </summary>
      private void FilterGpackItemsForAutoUpdate(GpackItems gpackItems)
      {
         // The original list is kept for enumeration while Items is replaced by a copy, so
         // removals do not modify the list being iterated. Example: Items [A, B, C] with B
         // disallowed ends as [A, C], while the original list object still holds all three.
         var gpackItemList = gpackItems.Items;
         gpackItems.Items = new List<GpackItem>(gpackItems.Items);

         foreach (var item in gpackItemList)
         {
            if (!IsAutomaticInstallationAllowed(item))
            {
               _logger.TraceInformation(string.Format(CommonResources.STE_LOG_SKIPPING_INSTALLATION_DUE_TO_PRODUCT_CONFIG, item.Name));
               gpackItems.Items.Remove(item);
            }
         }
      }

      /// <summary>
      /// This method returns the progress of the current download
      /// </summary>
      public DownloadDetail GetCurrentDownloadInformation()
      {
         // Only download requests in the InProgress status are considered.
         var downloads = _downloadService.GetDownloadRequests(x => x.State.Status == Modules.Download.Business.Models.DownloadStatus.InProgress);

         // A proxy download wins over a generic one. Types are compared exactly, so subclasses
         // match neither check. Only the gpack Id is filled in the result.
         var proxyDownload = downloads?.FirstOrDefault(x => x.GetType() == typeof(ProxyDownloadRequest));
         if (proxyDownload != null)
         {
            return new DownloadDetail
            {
               GpackItem = new GpackItem
               {
                  Id = proxyDownload.Download.Id
               }
            };
         }

         var genericDownload = downloads?.FirstOrDefault(x => x.GetType() == typeof(DownloadRequest));
         if (genericDownload != null)
         {
            return new DownloadDetail
            {
               GpackItem = new GpackItem
               {
                  Id = genericDownload.Download.Id
               }
            };
         }

         // No in-progress download of either type, or a null result from the download service,
         // gives null.
         return null;
      }

      /// <summary>
      /// This method changes the passwords for the SC
      /// </summary>
      /// <param name="password"></param>
      public void SetServerAdminPassword(string password)
      {
         //Update all the passwords
         var passwordDictionary = new Dictionary<int, string>();

         _logger.TraceInformation(CommonResources.STE_LOG_CHANGING_SECURITY_CENTER_CRED);
         // The dictionary is created empty and not read again after this call.
         _masterBusiness.SetServerAdminPassword(password, passwordDictionary);
      }

      #region UpdateControllerData
      /// <summary>
      /// This method gets all the current update items. 
      /// 
      /// If a install or onlinecheck is currently running, it gets it from the datastore.
      /// Otherwise it returns the current download items
      /// <returns></returns>
      /// </summary>
      public List<GpackItem> GetCurrentUpdateItems()
      {
         // Only InProgress requests count; if there are several, the first one returned by the
         // manager is used.
         var updateRequests = _updateRequestManager.GetMultiple(request => request.State.Status == UpdateRequestStatus.InProgress);

         var currentUpdateRequest = updateRequests?.FirstOrDefault();

         // The source depends on the state. Busy reads the download operations of the in-progress
         // request, and Updating asks the installation business. Every other state, or Busy with
         // no request or no download operations, returns null.
         if (ServiceState == UpdateServiceState.Busy)
         {
            if (currentUpdateRequest != null)
            {
               var downloadRequests = currentUpdateRequest.Operations.OfType<DownloadOperation>();

               if (downloadRequests.Any())
               {
                  // Each operation is turned into a GpackItem carrying only id, name and a type
                  // converted by GetGpackItemType.
                  return downloadRequests.Select(downloadOperation => new GpackItem { Id = downloadOperation.GpackId, Name = downloadOperation.Name, Type = GetGpackItemType(downloadOperation.GpackType) }).ToList();
               }
            }
         }
         else if (ServiceState == UpdateServiceState.Updating)
         {
            return _installationBusiness.GetItemsFromInstallationRequest();
         }

         return null;
      }

      /// <summary>
      /// This method gets the download settings
      /// </summary>
      /// <returns></returns>
      public DownloadSettings GetDownloadSettings()
      {
         return _settingBusiness.GetDownloadSettings();
      }

      /// <summary>
      /// This method gets the legacy download service token.
      /// </summary>
      /// <returns>Token</returns>
      public Guid? GetLegacyDownloadToken()
      {
         return _downloadService.GetLegacyDownloadToken();
      }

      /// <summary>
      /// This method gets the last time the online gpack was checked.
      /// </summary>
      /// <returns>Last online check</returns>
      public DateTime? GetLastOnlineCheck()
      {
         return _updaterServiceParameters.LastOnlineCheck;
      }

      public InstallationRequests GetLatestInstallationResults()
      {
         var installRequests = _installationBusiness.GetLatestInstallationResults();

         // No results, whether a null container, a null list or an empty list, give null instead
         // of an empty container.
         if (installRequests?.InstallationRequestsList == null || !installRequests.InstallationRequestsList.Any())
         {
            return null;
         }
         
         return installRequests;
      }

      /// <summary>
      /// This method gets the log settings
      /// </summary>
      /// <returns></returns>
      public LogSettings GetLogSettings()
      {
         return _settingBusiness.GetLogSettings();
      }

      /// <summary>
      /// This method gets the latest successful license refresh
      /// </summary>
      /// <returns></returns>
      public DateTime? GetLatestSuccessfulLicenseRefresh()
      {
         return _settingBusiness.GetLatestSuccessfulLicenseRefresh();
      }

      /// <summary>
      /// This method gets the master gus for slave communication
      /// </summary>
      /// <returns></returns>
      public string GetMasterGus()
      {
         // The stored master address is returned only when this instance's GUS type is Master;
         // every other type gets an empty string.
         if (_settingBusiness.GetGusType() == GusType.Master)
         {
            return _updaterServiceParameters.MasterGus.Address;
         }

         return string.Empty;
      }

      /// <summary>
      /// This method gets the master gus parameters
      /// </summary>
      /// <returns></returns>
      public MasterGusParameters GetMasterGusParameters()
      {
         // The as cast yields null when the stored parameters are not a MasterGusParameters
         // instance.
         return _masterGusParameters as MasterGusParameters;
      }

      /// <summary>
      /// This method gets the master address for master slave communication
      /// </summary>
      /// <returns></returns>
      public string GetMasterAddress()
      {
         return _slaveBusiness.GetMasterAddress();
      }

      /// <summary>
      /// This method gets the peer configurations
      /// </summary>
      /// <returns></returns>
      public IEnumerable<PeerConfiguration> GetPeerConfigurations()
      {
         return _updaterServiceParameters.PeerConfigurations;
      }

      /// <summary>
      /// This method gets the server addresses
      /// </summary>
      /// <returns></returns>
      public IEnumerable<ServerAddress> GetServerAddresses()
      {
         return _masterGusParameters.ServerAddresses;
      }

      /// <summary>
      /// This method determines the list of products that can be updated
      /// </summary>
      /// <returns></returns>
      public IEnumerable<Product> GetUpdatableProducts()
      {
         return _updateBusiness.GetUpdatableProducts();
      }

      /// <summary>
      /// This method gets the messages that shall be displayed for certain onlined gpack items
      /// </summary>
      /// <returns></returns>
      public Dictionary<GpackItemType, string> GetProductNotes()
      {
         return _productBusiness.GetProductNotes();
      }

      /// <summary>
      /// This method gets the warnings that may be associated with the update instruction
      /// </summary>
      /// <returns></returns>
      public List<ProductWarnings> GetUpdateWarnings(List<ProductSelectedUpdate> selectedProducts)
      {
         return _updateBusiness.GetWarnings(selectedProducts);
      }

      /// <summary>
      /// Gets the update service state
      /// </summary>
      /// <returns></returns>
      public UpdateServiceState GetUpdateServiceState()
      {
         return ServiceState;
      }

      /// <summary>
      /// Gets the update service state, but requires a token
      /// </summary>
      /// <returns></returns>
      public UpdateServiceState GetUpdateServiceState(string token)
      {
         // A missing token and a token the setting business refuses both give Unknown, but only
         // the missing-token case is logged.
         if (string.IsNullOrEmpty(token))
         {
            _logger.TraceError(CommonResources.STE_LOG_FAILED_TO_GET_UPDATE_SERVICE_STATE);
            return UpdateServiceState.Unknown;
         }

         if (!_settingBusiness.IsGetUpdateServiceStateAllowed(token))
         {
            return UpdateServiceState.Unknown;
         }

         return ServiceState;
      }
      #endregion

   }
}
