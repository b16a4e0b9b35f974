/*
 * Wraps the GUS online service for the download module and turns its failures into module
 * exceptions. DownloadRequest and GetDownloadRequest turn an HTTP 404 into
 * ResourceNotFoundException. DownloadRequest maps its other failures to DownloadModuleException
 * with an error code. GetDownloadRequest maps the returned model to the business DownloadRequest
 * and wraps other service errors in a plain Exception. The remaining methods pass straight through
 * to the service without any translation.
 */
using System;
using System.Linq;
using System.Net;
using TelroTo.Business.Model;
using TelroTo.Common.Exceptions.ProxyExceptions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Models;
using TelroTo.Modules.Download.Business.Models;
using TelroTo.Modules.Download.Exceptions;
using TelroTo.OnlineServiceProxy;
using OnlineServiceException = TelroTo.OnlineServiceProxy.OnlineServiceException;

namespace TelroTo.Modules.Download.Proxies.Gus
{
    public class GusServiceProxy : IGusServiceProxy
    {
        private readonly ILoggerHelper _logger;
        private readonly IMappingHelper _mappingHelper;
        private readonly IGusService _gusService;

        public GusServiceProxy(ILogHelperFactory logHelperFactory, IMappingHelper mappingHelper, IGusService gusService)
        {
            _logger = logHelperFactory.CreateLoggerHelper("GusServiceProxy");
            _mappingHelper = mappingHelper;
            _gusService = gusService;
        }

        public Guid DownloadRequest(int gpackId)
        {
            try
            {
                return _gusService.DownloadRequest(gpackId);
            }
            catch (OnlineServiceException e)
            {
                if (e.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new ResourceNotFoundException("Download request resource not found", e);
                }

                // Only the first reported error sets the code. An Errors collection that is null
                // or empty falls through to DownloadRequestFailed.
                var error = e.Errors?.FirstOrDefault();

                if (error != null)
                {
                    // A service code that matches a defined DownloadModuleErrorCodes member is
                    // cast over directly; a code such as 9999, if it is not a member, becomes
                    // Failure.
                    throw new DownloadModuleException(new Error<DownloadModuleErrorCodes>(
                        Enum.IsDefined(typeof(DownloadModuleErrorCodes), error.ErrorCode) ? (DownloadModuleErrorCodes)error.ErrorCode : DownloadModuleErrorCodes.Failure, 
                        $"Failed to fulfill DownloadRequest for GpackId={gpackId}"), e);
                }

                throw new DownloadModuleException(
                    new Error<DownloadModuleErrorCodes>(DownloadModuleErrorCodes.DownloadRequestFailed,
                        $"Failed to fulfill DownloadRequest for GpackId={gpackId}"), e);
            }
            catch (Exception e)
            {
                // Reached only for exceptions other than OnlineServiceException. Exceptions thrown
                // from the handler above leave the method directly and are not wrapped again here.
                throw new DownloadModuleException(
                    new Error<DownloadModuleErrorCodes>(DownloadModuleErrorCodes.DownloadRequestFailed,
                        $"Failed to fulfill DownloadRequest for GpackId={gpackId}"), e);
            }
        }

        public Business.Models.DownloadRequest GetDownloadRequest(Guid id)
        {
            try
            {
                var downloadRequest = _gusService.GetDownloadRequest(id);
                // Only OnlineServiceException is caught, so any other failure from the service
                // call or the mapping leaves this method unwrapped.
                return _mappingHelper.Map<OnlineServiceProxy.Models.Gus.DownloadRequest, Business.Models.DownloadRequest>(downloadRequest);
            }
            catch (OnlineServiceException e)
            {
                if (e.StatusCode == HttpStatusCode.NotFound)
                {
                    throw new ResourceNotFoundException("Download request resource not found", e);
                }

                // Any service error other than 404 becomes a plain Exception. The service
                // exception is kept as the inner exception, so its status code is still reachable
                // there.
                throw new Exception($"Failed to retrieve DownloadRequest Id={id}", e);
            }
        }

        /// <summary>
        /// This method and the legacy calls below let any service exception pass through unchanged.
        /// </summary>
        public CurrentDownloadInfo GetCurrentDownloadInfo()
        {
            return _gusService.GetCurrentDownloadInfo();
        }
        public bool IsLocal()
        {
            return _gusService.IsLocal();
        }
        public string LegacyGetDownloadToken()
        {

            return _gusService.LegacyGetDownloadToken();
        }
        public bool LegacyHasDiskSpace(string fileUrl)
        {
            return _gusService.LegacyHasDiskSpace(fileUrl);
        }
        public bool LegacyHasInternetConnection()
        {
            return _gusService.LegacyHasInternetConnection();
        }
        public string LegacyDownloadRequest(GpackItemAndRegexWrapper item)
        {
            return _gusService.LegacyDownloadRequest(item);
        }
    }
}
