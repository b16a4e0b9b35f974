/*
 * Declares a product release source that refreshes without arguments and reads by an optional
 * selector or by product id plus Version.
 */
using System;
using System.Collections.Generic;
using TelroTo.Business.Model.ProductReleases;

namespace TelroTo.Business.Repositories
{
    public interface IProductReleaseRepository
    {
        void RefreshProductReleases();
        IEnumerable<ProductRelease> GetMultiple(Func<ProductRelease, bool> selector = null);
        ProductRelease GetSingle(Guid productId, Version version);
    }
}
