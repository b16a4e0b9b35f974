/*
 * Keeps the product release cache current by pulling releases from the update web service at most
 * once every 24 hours, and serves reads from the release manager. RefreshProductReleases compares
 * now with the time of the last successful pull. Only when a full day has passed does it open a
 * web service, replace the manager's whole collection and record the new time. GetMultiple and
 * GetSingle never trigger a refresh, so callers that want fresh data call RefreshProductReleases
 * first.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Managers;
using TelroTo.Business.Model.ProductReleases;
using TelroTo.Common;
using TelroTo.Common.Logging;
using TelroTo.OnlineServiceProxy;

namespace TelroTo.Business.Repositories
{
    /// <summary>
    ///     Repository class used for ProductRelease processing.
    /// </summary>
    public class ProductReleaseRepository : IProductReleaseRepository
    {
        /// <summary>
        /// Minimum gap, in hours, between two successful pulls.
        /// </summary>
        private const int _refreshProductReleasesCacheDelayHours = 24;

        private readonly ILoggerHelper _logger;
        private readonly IProductReleaseManager _productReleaseManager;
        private readonly IUpdateWebServiceFactory _updateWebServiceFactory;

        /// <summary>
        /// Starts at DateTime.MinValue so the first refresh always runs, because the gap from then
        /// until now is far above 24 hours.
        /// </summary>
        private DateTime _productReleasesCacheLastRefreshTimestamp = DateTime.MinValue;

        /// <summary>
        ///     Default constructor.
        /// </summary>
        public ProductReleaseRepository(ILogHelperFactory logHelperFactory, IProductReleaseManager productReleaseManager, IUpdateWebServiceFactory updateWebServiceFactory)
        {
            _productReleaseManager = productReleaseManager;
            _updateWebServiceFactory = updateWebServiceFactory;
            _logger = logHelperFactory.CreateLoggerHelper("ProductReleaseRepository");
        }

        /// <summary>
        ///     Refreshes the ProductRelease cache incase it expires.
        /// </summary>
        public void RefreshProductReleases()
        {
            // Example: a last successful pull at 08:00 UTC and a call at 20:00 UTC give 12 hours,
            // which is under 24, so nothing happens. A call at 09:00 the next day gives 25 hours
            // and refreshes.
            if ((DateTime.UtcNow - _productReleasesCacheLastRefreshTimestamp).TotalHours < _refreshProductReleasesCacheDelayHours)
                return;

            using (var webService = _updateWebServiceFactory.GetUpdateWebService())
            {
                try
                {
                    var productReleases = webService.GetProductReleases();
                    _productReleaseManager.ReplaceAll(productReleases);

                    // Set only after ReplaceAll succeeds, so a failed pull keeps the old timestamp
                    // and the next call tries again instead of waiting a day.
                    _productReleasesCacheLastRefreshTimestamp = DateTime.UtcNow;
                }
                catch (Exception ex)
                {
                    // The error is logged and swallowed; nothing new is handed to the manager.
                    _logger.TraceError(ex, "Failed to get product releases");
                }
            }
        }

        /// <summary>
        ///     Retrieves all the ProductRelease.
        /// </summary>
        /// <param name="selector">The selector predicate.</param>
        /// <returns>ProductRelease list</returns>
        public IEnumerable<ProductRelease> GetMultiple(Func<ProductRelease, bool> selector = null)
        {
            return _productReleaseManager.GetMultiple(selector);
        }

        /// <summary>
        ///     Retrieves the ProductRelease corresponding to the given product id and version id.
        /// </summary>
        /// <param name="productId">Desired ProductRelease id.</param>
        /// <param name="version">Desired ProductRelease version.</param>
        /// <returns>ProductRelease instance.</returns>
        public ProductRelease GetSingle(Guid productId, Version version)
        {
            return _productReleaseManager.GetSingle(productId, version);
        }
    }
}
