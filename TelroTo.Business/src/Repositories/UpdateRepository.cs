/*
 * Fetches the updates this system may install from the update web service, with a short-lived
 * cache for a request that contains only the security center product. GetValidUpdates first
 * requires the system to be verified and to have a system id, then checks the products. It then
 * either returns a cached result or sends a request carrying the system id, machine and OEM
 * details, and both product lists. Service failures are translated into GenericException with a
 * GetValidUpdatesErrorCode. The cache lives in MemoryCache.Default under one key, so all instances
 * in the process share it, and every verification failure clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using TelroTo.Business.Exceptions;
using TelroTo.Business.Helpers;
using TelroTo.Business.Model;
using TelroTo.Business.Model.Products;
using TelroTo.Business.Model.Updates;
using TelroTo.Common;
using TelroTo.Common.Constants;
using TelroTo.Common.Extensions;
using TelroTo.Common.Helpers;
using TelroTo.Common.Logging;
using TelroTo.Common.Models;
using TelroTo.OnlineServiceProxy;
using TelroTo.OnlineServiceProxy.Models.Online.Exceptions;
using Version = System.Version;

namespace TelroTo.Business.Repositories
{
    /// <summary>
    ///     Repository class used for Update processing.
    /// </summary>
    public class UpdateRepository : IUpdateRepository
    {
        private readonly ILoggerHelper _logger;
        private readonly IUpdaterServiceParameters _updaterServiceParameters;
        private readonly IUpdateWebServiceFactory _updateWebServiceFactory;
        private readonly IRegistryManager _registryManager;
        /// <summary>
        /// The single MemoryCache.Default key for the security-center-only result; every cache
        /// read, write and removal uses it.
        /// </summary>
        private readonly string _cachedSecurityCenterUpdatesKey = "CachedSecurityCenterUpdates";

        /// <summary>
        ///     Default constructor.
        /// </summary>
        public UpdateRepository(ILogHelperFactory logHelperFactory, IUpdaterServiceParameters updaterServiceParameters, IUpdateWebServiceFactory updateWebServiceFactory, IRegistryManager registryManager)
        {
            _logger = logHelperFactory.CreateLoggerHelper("UpdateRepository");
            _updaterServiceParameters = updaterServiceParameters;
            _updateWebServiceFactory = updateWebServiceFactory;
            _registryManager = registryManager;
        }

        /// <summary>
        ///     Retrieves all the ValidUpdates the updater service can install on the system.
        /// </summary>
        /// <param name="products">Products installed on the system.</param>
        /// <param name="compatibilityProducts">Compatibility products to use to check compatible updates for the system.</param>
        /// <returns>A collection of all the Updates valid for installation on the system.</returns>
        /// <exception cref="GenericException">Thrown if the Products are invalid or if the System ID doesn't match any in the database.</exception>
        public IEnumerable<Update> GetValidUpdates(IEnumerable<Product> products, IEnumerable<Product> compatibilityProducts, bool refresh = false)
        {
            _logger.TraceInformation("Requesting valid updates");

            // Runs first so that an unverified system throws and clears the cache even when a
            // cached result exists.
            EnsureSystemIsVerified();

            var systemId = GetSystemId();
            if (string.IsNullOrWhiteSpace(systemId))
            {
                // A missing system id also drops the cached result, since that result was stored
                // for a system id.
                MemoryCache.Default.Remove(_cachedSecurityCenterUpdatesKey);
                throw new GenericException(new Error<int>((int)GetValidUpdatesErrorCode.InvalidSystemId), "Invalid System Id");
            }

            if (products.IsNullOrEmpty())
                throw new GenericException(new Error<int>((int)GetValidUpdatesErrorCode.InvalidRequestProducts), "Invalid products");

            // True only for exactly one product that is the security center, with no compatibility
            // products; any other request neither reads nor writes the cache.
            var securityCenterUpdatesOnly = IsSecurityCenterUpdatesOnly(products, compatibilityProducts);
            // With refresh set, the cache is not read, but the fresh result is still written
            // below, so refresh renews the entry.
            if (securityCenterUpdatesOnly && !refresh)
            {
                if (MemoryCache.Default.Get(_cachedSecurityCenterUpdatesKey) is CachedValidUpdates cachedSecurityCenterUpdates)
                {
                    // Indexing is safe here because the security-center-only check guarantees
                    // exactly one product.
                    var securityCenter = products.ToList()[0];
                    // An entry that is not valid for this system id and product falls through to
                    // the web service.
                    if (cachedSecurityCenterUpdates.IsValid(systemId, securityCenter))
                    {
                        return cachedSecurityCenterUpdates.Updates;
                    }
                }
            }

            try
            {
                using (var updateWebService = _updateWebServiceFactory.GetUpdateWebService())
                {
                    var request = new GetValidUpdatesRequest
                    {
                        SystemId = systemId,
                        MachineInformation = GetMachineInformation(),
                        Products = products,
                        CompatibilityProducts = compatibilityProducts
                    };

                    var validUpdates = updateWebService.GetValidUpdates(request);

                    if (securityCenterUpdatesOnly)
                    {
                        // MemoryCache.Add does not overwrite an existing key, so the old entry is
                        // removed first to let the new result be stored.
                        MemoryCache.Default.Remove(_cachedSecurityCenterUpdatesKey);

                        var securityCenter = products.ToList()[0];
                        var cachedUpdates = new CachedValidUpdates(systemId, validUpdates, securityCenter);
                        // Absolute expiry twelve hours ahead: an entry added at 10:00 UTC is gone
                        // after 22:00 UTC.
                        MemoryCache.Default.Add(_cachedSecurityCenterUpdatesKey, cachedUpdates, GetCacheDateTimeOffset());
                    }

                    return validUpdates;
                }
            }
            catch (ForbiddenException)
            {
                // The service refused the system, so this is handled like a failed verification,
                // including clearing the cache.
                InvalidateCache();
                throw new GenericException(new Error<int>((int)GetValidUpdatesErrorCode.SystemNotVerified), "Unable to perform this operation because the System is not verified.");
            }
            catch (WebServiceException ex)
            {
                // Service error codes are mapped to this layer's codes; UnknownSystemId becomes
                // InvalidSystemId, the same code used for a missing local id.
                if (ex.ErrorCode == (int)OnlineServiceProxy.Models.Online.Responses.ValidUpdatesErrorCode.UnknownSystemId)
                    throw new GenericException(new Error<int>((int)GetValidUpdatesErrorCode.InvalidSystemId), "Invalid System Id");

                if (ex.ErrorCode == (int)OnlineServiceProxy.Models.Online.Responses.ValidUpdatesErrorCode.UnallowedUpdate)
                    throw new GenericException(new Error<int>((int)GetValidUpdatesErrorCode.UpdateNotAllowed), "System updates managed by Lantedor's support team.");

                if (ex.ErrorCode == (int)OnlineServiceProxy.Models.Online.Responses.ValidUpdatesErrorCode.InvalidRequest)
                    throw new GenericException(new Error<int>((int)GetValidUpdatesErrorCode.InvalidRequestProducts), "Invalid request to retrieve Valid Updates");

                // Any other service error code is rethrown unchanged; exceptions of other types
                // are not caught at all.
                throw;
            }
        }

        private bool IsSecurityCenterUpdatesOnly(IEnumerable<Product> products, IEnumerable<Product> compatibilityProducts)
        {
            if (products.IsNullOrEmpty())
            {
                return false;
            }

            var productsList = products.ToList();

            // Uses IsNullOrEmpty from the common extensions, so a null compatibility list counts
            // the same as an empty one.
            return productsList.Count == 1 && productsList[0].Id == ProductIds.SecurityCenter && compatibilityProducts.IsNullOrEmpty();
        }

        /// <summary>
        /// Returns null both when no system id information exists and when the id is blank, so
        /// callers need only one check.
        /// </summary>
        private string GetSystemId()
        {
            if (_updaterServiceParameters.SystemIdInformation == null)
                return null;

            if (!string.IsNullOrWhiteSpace(_updaterServiceParameters.SystemIdInformation.SystemId))
                return _updaterServiceParameters.SystemIdInformation.SystemId;

            return null;
        }

        private MachineInformation GetMachineInformation()
        {
            var machineInformation = new MachineInformation();
            machineInformation.IsTestUnit = _updaterServiceParameters.IsTestUnit;

            // OEM details are optional; without them the request still carries the test-unit flag.
            var oemInfo = GetOemInformation();
            if (oemInfo != null)
            {
                machineInformation.ApplianceHardwareModel = oemInfo.HardwareModel;
                machineInformation.ApplianceImageVersion = oemInfo.SoftwareRevision;
                machineInformation.LantedorPartNumber = oemInfo.LantedorPartNumber;
                machineInformation.LantedorSerialNumber = oemInfo.LantedorSerialNumber;
            }

            return machineInformation;
        }

        private OemInformation GetOemInformation()
        {
            try
            {
                // Any failure while reading or parsing the model from the registry yields null
                // instead of stopping the update request.
                return OemInformationHelper.GetOemInformationFromSvModel(_registryManager.GetSvModel());
            }
            catch
            {
                return null;
            }
        }

        private void EnsureSystemIsVerified()
        {
            var systemVerificationResult = _updateWebServiceFactory.GetSystemVerificationResult();

            if (!systemVerificationResult.IsSystemVerified)
            {
                InvalidateCache();
                throw new GenericException(new Error<int>((int)GetValidUpdatesErrorCode.SystemNotVerified), "Unable to perform this operation because the System is not verified.");
            }
        }

        private void InvalidateCache()
        {
            MemoryCache.Default.Remove(_cachedSecurityCenterUpdatesKey);
        }

        /// <summary>
        /// A fixed twelve-hour lifetime counted from the moment of caching.
        /// </summary>
        private DateTimeOffset GetCacheDateTimeOffset()
        {
            return DateTimeOffset.UtcNow.AddHours(12);
        }
    }
}
